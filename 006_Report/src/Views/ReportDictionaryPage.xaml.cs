/*
 * Code-behind for the dictionary editing page; it loads its content defined in XAML and ends a pending row edit before Save.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportDictionaryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDictionaryPage : Page
    {
        public ReportDictionaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存前先提交表格中未结束的行编辑，否则这一行仍是未修改状态
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            Grid.CommitEdit(DataGridEditingUnit.Row, true);
        }
    }
}
