/*
 * Bindable record for one destination row: each property stores its backing field and then raises
 * a change notice through RaisePropertyChanged, so bound views refresh. Destination fills these
 * from the loaded table.
 */
using System;

namespace Common.Price.Models
{
    /// <summary>
    /// DestinationModel
    /// </summary>
    public class DestinationModel : Selectable
    {
        #region 变量

        /// <summary>
        /// Nullable so an entry without a database ID can exist; the "none" entry that Destination
        /// inserts sets only Name, leaving this null.
        /// </summary>
        private Nullable<int> _id;
        private string _name;
        private string _postcodeExpression;
        private string _phoneExpression;
        private string _code;
        private string _alias;

        #endregion

        #region 属性

        /// <summary>
        /// 目的地ID
        /// </summary>
        public Nullable<int> Id
        {
            get => _id;
            set
            {
                // The notice is raised on every set, even when the value is unchanged.
                _id = value;
                // Property names are passed as string literals, so renaming a property means
                // updating its string too, or bound views stop refreshing.
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// 目的地名称
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 邮编规则
        /// </summary>
        public string PostcodeExpression
        {
            // Holds the POSTCODE_EXPRESSION text as loaded; nothing here checks it.
            get => _postcodeExpression;
            set
            {
                _postcodeExpression = value;
                RaisePropertyChanged("PostcodeExpression");
            }
        }

        /// <summary>
        /// 电话规则
        /// </summary>
        public string PhoneExpression
        {
            get => _phoneExpression;
            set
            {
                _phoneExpression = value;
                RaisePropertyChanged("PhoneExpression");
            }
        }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                RaisePropertyChanged("Code");
            }
        }

        /// <summary>
        /// 别名
        /// </summary>
        public string Alias
        {
            get => _alias;
            set
            {
                _alias = value;
                RaisePropertyChanged("Alias");
            }
        }

        #endregion
    }
}
