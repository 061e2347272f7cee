/*
 * Markup extension that looks up keys in one ResourceDictionary, loaded once from the Common.Price
 * Resource.xaml pack URI and shared by every instance and by FindResource.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Common.Price.Data
{
    /// <summary>
    /// 本地 Resource StaticResource 扩展类
    /// </summary>
    public class LocalResource : MarkupExtension
    {
        private static ResourceDictionary _resource;

        private string _key;

        /// <summary>
        /// Runs once before first use; if the dictionary fails to load, the type fails to
        /// initialize and every later use throws.
        /// </summary>
        static LocalResource()
        {
            //特定资源文件
            _resource = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Common.Price;component/Resource.xaml") };
        }

        public LocalResource(string key)
        {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_resource.Contains(_key)) 
            {
                return _resource[_key];
            }
            else
            {
                // An unknown key falls back to the key text itself, so it shows up as its own
                // name.
                return _key;
            }
        }

        /// <summary>
        /// 获取静态资源
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object FindResource(string key)
        {
            // Unlike ProvideValue, no Contains check and no fallback to the key.
            return _resource[key];
        }
    }
}
