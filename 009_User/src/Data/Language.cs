using Common;

namespace User.Data
{
    /// <summary>
    /// 多语言 Resource StaticResource 扩展类
    /// </summary>
    public class Language : LanguageExtension<Language>
    {
        public Language(string key) : base(key)
        {
        }
    }
}
