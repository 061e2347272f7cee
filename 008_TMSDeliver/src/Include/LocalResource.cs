/*
 * Resolves keys against a shared ResourceDictionary loaded from the Resource.xaml pack URI in
 * TMS.Base, both for XAML markup and for code through FindResource.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace TMS.Deliver.Include
{
    /// <summary>
    ///本地资源获取
    /// </summary>
    public class LocalResource : MarkupExtension
    {
        private string _key;

        private static ResourceDictionary _resource;

        public LocalResource(string key)
        {
            _key = key;

            // Only the constructor loads the dictionary. FindResource therefore relies on at least
            // one instance having been constructed first.
            if (_resource == null)
            {
                _resource = new ResourceDictionary()
                {
                    Source = new Uri("pack://application:,,,/TMS.Base;component/Resource.xaml")
                };
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_resource.Contains(_key))
            {
                return _resource[_key];
            }
            else
            {
                // A missing key falls back to the key text itself, so the markup shows the key
                // instead of failing; FindResource has no such fallback.
                return _key;
            }
        }

        /// <summary>
        /// 资源获取
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object FindResource(string key)
        {
            return _resource[key];
        }
    }
}
