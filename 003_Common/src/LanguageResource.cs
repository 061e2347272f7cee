/*
 * Loads a per-language XAML resource dictionary from a given assembly and looks up localized
 * strings by key, returning the key itself when no entry exists.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Common {
    public class LanguageResource {
        private ResourceDictionary _resource;
        public LanguageResource(Assembly assembly) {
            string assemblyName = assembly.GetName().Name;
            string lang = Application.Current.Properties["Lang"] as string;
            if (string.IsNullOrEmpty(lang)) {
                lang = "zh-cn";
            }
            // For example, assembly "App" with Lang "en-us" loads Language/en-us.xaml from inside
            // that assembly.
            string path = string.Format("pack://application:,,,/{0};component/Language/{1}.xaml", assemblyName, lang);
            try {
                _resource = new ResourceDictionary();
                // Setting Source loads the file immediately; on failure the path is shown and the
                // exception rethrown, so the constructor fails.
                _resource.Source = new Uri(path, UriKind.Absolute);
            } catch (Exception e) {
                MessageBox.Show(path);
                throw e;
            }

        }

        public string this[string key] {
            get {
                if (_resource.Contains(key)) {
                    return _resource[key] as string;
                } else {
                    return key;
                }
            }
        }

        /// <summary>
        /// Each args entry is itself a resource key whose text fills the matching placeholder in
        /// the format.
        /// </summary>
        public string this[string key, string[] args] {
            get {
                string format = this[key];
                string[] texts = new string[args.Length];
                for (var i = 0; i < args.Length; i++) {
                    texts[i] = _resource[args[i]] as string;
                }
                return string.Format(format, texts);
            }
        }
    }
}
