/*
 * Base class for items with a check mark, where setting IsSelected notifies bindings; SelectedItem
 * in the report module derives from it.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Common {
    /// <summary>
    /// 可勾选的数据
    /// </summary>
    public class Selectable : NotificationObject {
        private bool _isSelected;

        public bool IsSelected {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }
    }
}
