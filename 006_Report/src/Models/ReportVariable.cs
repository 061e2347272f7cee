/*
 * Describes one report parameter and its current value, which is either typed in or picked from a
 * dictionary. Parse builds one from a definition line, Pick fills it from a chosen dictionary
 * item, and Value yields what is passed to the query.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Report.Models
{
    /// <summary>
    /// 报表变量：报表SQL中的一个 ?，按顺序；有字典时从字典中选择，值是字典项的代码
    /// </summary>
    public class ReportVariable : NotificationObject
    {
        private string _text;
        private string _code;

        public string Name { get; set; }

        /// <summary>
        /// 字典名，为空时直接输入
        /// </summary>
        public string Dictionary { get; set; }

        public bool HasDictionary
        {
            get { return !string.IsNullOrEmpty(Dictionary); }
        }

        /// <summary>
        /// 显示的文本
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; RaisePropertyChanged("Text"); }
        }

        /// <summary>
        /// 查询参数
        /// </summary>
        public string Value
        {
            // With a dictionary, the code set by Pick is used, otherwise the typed text; before
            // any Pick, a dictionary variable gives null.
            get { return HasDictionary ? _code : Text; }
        }

        public void Pick(SelectedItem item)
        {
            // The code is kept apart from the shown text, so changing Text later doesn't change
            // Value for a dictionary variable.
            _code = item.Id;
            Text = item.Name;
        }

        /// <summary>
        /// 变量定义：每行一个变量，"名称" 或 "名称=字典名"
        /// </summary>
        public static ReportVariable Parse(string line)
        {
            // Splits at the first '=' only: 'Region = Area' gives Name 'Region' and Dictionary
            // 'Area', 'A=B=C' gives Dictionary 'B=C', and 'Start' gives no dictionary.
            var parts = line.Split(new[] { '=' }, 2);
            return new ReportVariable { Name = parts[0].Trim(), Dictionary = parts.Length > 1 ? parts[1].Trim() : null };
        }
    }
}
