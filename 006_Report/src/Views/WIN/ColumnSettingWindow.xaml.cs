/*
 * Dialog for choosing which columns to display and in what order. Both list boxes are bound to the
 * same ColumnSource. In it, IsSelected marks a displayed column, and IsSelected1 and IsSelected2
 * flag items for the ToRight and ToLeft moves. Up and down moves reorder ColumnSource itself.
 * Pressing OK renumbers DisplayIndex for the selected columns in that order and returns them in
 * SelectedColumns.
 */
using Common.Ext.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;

namespace Report.Views.WIN
{
    /// <summary>
    /// ColumnSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnSettingWindow : Window
    {
        private ListBox _listbox;

        /// <summary>
        /// 列
        /// </summary>
        public ObservableCollection<Column> ColumnSource { get; set; }
        /// <summary>
        /// Stays null until OK is pressed; then it holds only the selected columns, in list order.
        /// </summary>
        public List<Column> SelectedColumns { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="columns"></param>
        public ColumnSettingWindow(List<Column> columns)
        {
            // 以DisplayIndex属性做排序，DisplayIndex属性代表了列的排放顺序
            columns.Sort();
            // The constructor's Sort reorders the caller's list in place. Copying the columns into
            // an ObservableCollection lets Remove and Insert refresh both bound list boxes.
            ColumnSource = new ObservableCollection<Column>();
            foreach (var col in columns)
            {
                ColumnSource.Add(col);
            }
            InitializeComponent();
        }
        ///窗口加载时
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lbx_fields_display.ItemsSource = ColumnSource;
            lbx_fields_available.ItemsSource = ColumnSource;
        }

        ///按下确定按钮时
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // 返回对话框执行结果OK
            SelectedColumns = new List<Column>();
            // For example, with A (selected), B (not) and C (selected), A gets DisplayIndex 0 and
            // C gets 1, while B keeps its old index and is left out.
            int k = 0;
            foreach (Column col in ColumnSource)
            {
                if (col.IsSelected)
                {
                    col.DisplayIndex = k++;
                    SelectedColumns.Add(col);
                }
            }
            DialogResult = true;
        }

        ///按下取消按钮时
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            // 返回对话框执行结果Cancel
            DialogResult = false;
        }

        #region 界面上的几个按钮的功能实现
        ///向上
        private void ToUp(object sender, RoutedEventArgs e)
        {
            if (_listbox == null) return;
            var selItem = _listbox.SelectedItem as Column;
            if (selItem == null) return;

            // 先要在ColumnSource内查找和lbx_fields_display中Index相同level相同的元素并和自已交换
            int selItemIdx = ColumnSource.IndexOf(selItem);
            if (selItemIdx <= 0) return;

            // Walks back to the nearest earlier column with the same IsSelected state, so the move
            // skips entries that belong to the other list. With A, B (not selected) and C, moving
            // C up finds A at 0 and gives C, A, B.
            int findItemIdx = 0;
            for (int i = selItemIdx - 1; i >= 0; i--)
            {
                if (ColumnSource[i].IsSelected == selItem.IsSelected)
                {
                    findItemIdx = i;
                    break;
                }
            }
            if (findItemIdx < 0) return;

            ColumnSource.Remove(selItem);
            ColumnSource.Insert(findItemIdx, selItem);
        }
        ///向下
        private void ToDown(object sender, RoutedEventArgs e)
        {
            if (_listbox == null) return;
            var selItem = _listbox.SelectedItem as Column;
            if (selItem == null) return;
            // 先要在ColumnSource内查找和lbx_fields_display中Index相同level相同的元素并和自已交换
            int selItemIdx = ColumnSource.IndexOf(selItem);
            if (selItemIdx >= ColumnSource.Count - 1) return;

            // Because indexes shift after Remove, the item lands just after the found column. With
            // A, B (not selected) and C, moving A down finds C at 2, leaves B, C after removal,
            // and inserting at 2 gives B, C, A.
            var findItemIdx = ColumnSource.Count - 1;
            for (int i = selItemIdx + 1; i < ColumnSource.Count; i++)//查找子集元素
            {
                if (ColumnSource[i].IsSelected == selItem.IsSelected)//查找相同等级
                {
                    findItemIdx = i;
                    break;
                }
            }
            if (findItemIdx > (ColumnSource.Count - 1)) return;

            ColumnSource.Remove(selItem);
            ColumnSource.Insert(findItemIdx, selItem);
        }
        ///到左侧
        private void ToLeft(object sender, RoutedEventArgs e)
        {
            // Moves each column flagged by IsSelected2 and not yet displayed into the displayed
            // set, then clears both temporary flags.
            foreach (var column in ColumnSource)
            {
                if (column.IsSelected2 && column.IsSelected == false)
                {
                    column.IsSelected = true;//添加刷新信息
                    column.IsSelected1 = false;//移除临时删除
                    column.IsSelected2 = false;//移除缓存信息
                }
            }
        }
        ///到右侧
        private void ToRight(object sender, RoutedEventArgs e)
        {
            // Mirrors ToLeft: displayed columns flagged by IsSelected1 lose IsSelected, and both
            // flags are cleared.
            foreach (var column in ColumnSource)
            {
                if (column.IsSelected1 && column.IsSelected)
                {
                    column.IsSelected = false;//移除刷新信息
                    column.IsSelected1 = false;//移除临时删除
                    column.IsSelected2 = false;//移除缓存信息
                }
            }
        }
        #endregion

        private void lbx_GotFocus(object sender, RoutedEventArgs e)
        {
            _listbox = sender as ListBox;
        }

    }
}
