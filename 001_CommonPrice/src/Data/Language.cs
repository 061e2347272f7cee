using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace Common.Price.Data
{
    /// <summary>
    /// 多语言 Resource StaticResource 扩展类
    /// </summary>
    public class Language : MarkupExtension
    {
        private static readonly LanguageResource _languageResource = new LanguageResource(Assembly.GetExecutingAssembly());

        private string _key;

        public Language(string key)
        {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _languageResource[_key];
        }

        /// <summary>
        /// 获取语言资源
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>语言资源值</returns>
        public static string Get(string key)
        {
            return _languageResource[key];
        }

        /// <summary>
        /// 获取语言资源
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="arg">参数</param>
        /// <returns>语言资源值</returns>
        public static string Get(string key, string arg)
        {
            return _languageResource[key, new string[] { arg }];
        }

        /// <summary>
        /// 获取语言资源
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="arg1">参数1</param>
        /// <param name="arg2">参数2</param>
        /// <returns>语言资源值</returns>
        public static string Get(string key, string arg1, string arg2)
        {
            return _languageResource[key, new string[] { arg1, arg2 }];
        }

        /// <summary>
        /// 获取语言资源
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="arg1">参数1</param>
        /// <param name="arg2">参数2</param>
        /// <param name="arg3">参数3</param>
        /// <returns>语言资源值</returns>
        public static string Get(string key, string arg1, string arg2, string arg3)
        {
            return _languageResource[key, new string[] { arg1, arg2, arg3 }];
        }

        /// <summary>
        /// 获取语言资源
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="args">参数</param>
        /// <returns>语言资源值</returns>
        public string Get(string key, string[] args)
        {
            return _languageResource[key, args];
        }
    }
}
