/*
 * Describes one grid column in the column settings window, notifying bindings when any of its
 * three selection flags changes. Lists of columns sort by DisplayIndex through CompareTo, and
 * ToString supplies the text shown in the list boxes.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace Common.Ext.Models {
    /// <summary>
    /// 列设置窗口的列：IsSelected 表示显示，IsSelected1、IsSelected2 是两个列表框里的选中标记，按 DisplayIndex 排序
    /// </summary>
    public class Column : NotificationObject, IComparable<Column> {
        private bool _isSelected;
        private bool _isSelected1;
        private bool _isSelected2;

        public string Name { get; set; }
        public string Header { get; set; }
        public int DisplayIndex { get; set; }

        public bool IsSelected {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        public bool IsSelected1 {
            get { return _isSelected1; }
            set { _isSelected1 = value; RaisePropertyChanged("IsSelected1"); }
        }

        public bool IsSelected2 {
            get { return _isSelected2; }
            set { _isSelected2 = value; RaisePropertyChanged("IsSelected2"); }
        }

        public int CompareTo(Column other) {
            // Ascending DisplayIndex, so a column at 3 sorts before one at 7; other must not be
            // null.
            return DisplayIndex.CompareTo(other.DisplayIndex);
        }

        public override string ToString() {
            // Falls back to Name when Header is null, but not when it is empty.
            return Header ?? Name;
        }
    }
}
