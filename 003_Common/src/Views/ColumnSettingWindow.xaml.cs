using Common.Ext.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Common.Views
{
    /// <summary>
    /// ColumnSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnSettingWindow : Window
    {
        public ObservableCollection<Column> ColumnSource { get; set; }
        /// <summary>
        /// Set by lbx_GotFocus; until a list box receives focus it stays null and moving up or down
        /// does nothing.
        /// </summary>
        private ListBox _listbox;

        public List<Column> SelectedColumns { get; set; }

        public ColumnSettingWindow(List<Column> columns)
        {
            // Sorting changes the caller's list in place, and Column must be comparable or
            // List.Sort throws InvalidOperationException.
            columns.Sort();
            ColumnSource = new ObservableCollection<Column>();
            foreach (var c in columns)
            {
                ColumnSource.Add(c);
            }
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both list boxes share one collection, so any reorder or flag change shows in both.
            this.lbx_fields_display.ItemsSource = ColumnSource;
            this.lbx_fields_available.ItemsSource = ColumnSource;
        }


        //确认设置
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // Example: A (displayed), B (not), C (displayed) gives A index 0 and C index 1, and B
            // is left out.
            SelectedColumns = new List<Column>();
            int seq = 0;
            foreach (Column c in ColumnSource)
            {
                if (!c.IsSelected) continue;
                c.DisplayIndex = seq++;
                SelectedColumns.Add(c);
            }
            this.DialogResult = true;
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        //上移
        private void ToUp(object sender, RoutedEventArgs e)
        {
            if (_listbox == null) return;
            Column c = _listbox.SelectedItem as Column;
            if (c == null) return;
            int index = ColumnSource.IndexOf(c);
            if (index <= 0) return;
            // If no earlier item belongs to the same group, toIndex stays 0 and the column moves
            // to the front.
            int toIndex = 0;
            for (int i = index - 1; i >= 0; i--)
            {
                if (ColumnSource[i].IsSelected == c.IsSelected)
                {
                    toIndex = i;
                    break;
                }
            }
            if (toIndex < 0) return;
            // toIndex lies before the old position, so removing first does not shift it. Example:
            // the order [S,U,S] with the last S moving up gives [S,S,U].
            ColumnSource.Remove(c);
            ColumnSource.Insert(toIndex, c);

        }


        //下移
        private void ToDown(object sender, RoutedEventArgs e)
        {
            if (_listbox == null) return;
            Column c = _listbox.SelectedItem as Column;
            if (c == null) return;
            int index = ColumnSource.IndexOf(c);
            if (index >= ColumnSource.Count - 1) return;
            // If no later item belongs to the same group, the column goes to the end.
            int toIndex = ColumnSource.Count - 1;
            for (int i = index + 1; i < ColumnSource.Count; i++)
            {
                if (ColumnSource[i].IsSelected == c.IsSelected)
                {
                    toIndex = i;
                    break;
                }
            }
            if (toIndex > ColumnSource.Count - 1) return;
            // After Remove the later items shift down by one, so inserting at toIndex puts the
            // column just past the matched item. Example: [A,B,C] with A matching C gives [B,C,A].
            ColumnSource.Remove(c);
            ColumnSource.Insert(toIndex, c);


        }

        private void ToLeft(object sender, RoutedEventArgs e)
        {
            foreach (Column c in ColumnSource)
            {
                // Only columns that are flagged in the available list and not yet displayed are
                // moved, and both side flags are cleared afterwards.
                if (c.IsSelected2 == true && c.IsSelected == false)
                {
                    c.IsSelected = true;
                    c.IsSelected1 = false;
                    c.IsSelected2 = false;
                }
            }
        }

        private void ToRight(object sender, RoutedEventArgs e)
        {
            foreach (Column c in ColumnSource)
            {
                // This mirrors ToLeft: columns that are displayed and flagged in the display list
                // leave the display, and their flags are cleared.
                if (c.IsSelected1 == true && c.IsSelected == true)
                {
                    c.IsSelected = false;
                    c.IsSelected1 = false;
                    c.IsSelected2 = false;
                }
            }
        }

        /// <summary>
        /// Any list box wired to this handler becomes the target of the next up or down move.
        /// </summary>
        private void lbx_GotFocus(object sender, RoutedEventArgs e)
        {
            _listbox = sender as ListBox;
        }

    }
}
