/*
 * Looks up localized strings from the assembly of T, both in XAML as a markup extension and in
 * code through Get.
 */
using System;
using System.Windows.Markup;

namespace Common {
    /// <summary>
    /// 多语言 Resource StaticResource 扩展类：T 所在程序集的 Language/{lang}.xaml
    /// </summary>
    public class LanguageExtension<T> : MarkupExtension {
        /// <summary>
        /// Static per closed generic type, so Client.Data.Language and Report.Data.Language each
        /// share one resource built from their own assembly.
        /// </summary>
        private static readonly LanguageResource _languageResource = new LanguageResource(typeof(T).Assembly);

        private readonly string _key;

        public LanguageExtension(string key) {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return _languageResource[_key];
        }

        public static string Get(string key) {
            return _languageResource[key];
        }

        public static string Get(string key, string arg) {
            // The single argument is wrapped in a one-element array for the indexer.
            return _languageResource[key, new string[] { arg }];
        }
    }
}
