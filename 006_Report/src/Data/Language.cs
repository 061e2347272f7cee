using Common;
using System;
using System.Reflection;
using System.Windows.Markup;

namespace Report.Data
{
    /// <summary>
    /// 多语言 Resource StaticResource 扩展类
    /// </summary>
    public class Language : MarkupExtension
    {
        private static readonly LanguageResource _languageResource = new LanguageResource(Assembly.GetExecutingAssembly());

        private readonly string _key;

        public Language(string key)
        {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _languageResource[_key];
        }

        public static string Get(string key)
        {
            return _languageResource[key];
        }

        public static string Get(string key, string arg)
        {
            return _languageResource[key, new string[] { arg }];
        }
    }
}
