using System;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportRunPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportRunPage : Page
    {
        public ReportRunPage()
        {
            InitializeComponent();
        }

        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // A column generated for an IsSelected property stays collapsed and is not shown with
            // the report data.
            if (e.PropertyName.Equals("IsSelected"))
            {
                e.Column.Visibility = Visibility.Collapsed;
            }
        }
    }
}
