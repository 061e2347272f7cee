/*
 * Code-behind for the report permission window; the constructor only loads the layout defined in
 * XAML.
 */
using Common;
using Report.Models;
using System.Windows;
using Report.ViewModels;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportPermissionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReportPermissionWindow : Window
    {
        public ReportPermissionWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ReportPermissionViewModel).Load();
        }

    }
}
