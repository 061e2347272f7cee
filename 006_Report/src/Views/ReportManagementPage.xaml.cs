/*
 * Code-behind for the report management page; it also strips the toolbar's default chrome on load.
 */
using Report.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportManagementPage : Page
    {
        public ReportManagementPage()
        {
            InitializeComponent();
        }
        private void Reports_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ReportManagementViewModel).ReportSelected();
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            var toolBar = sender as ToolBar;
            // Looks up named parts of the ToolBar template. Hiding OverflowGrid removes the
            // overflow button, a zero Thickness clears MainPanelBorder's margin, and the null
            // checks skip any part a template lacks.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                mainPanelBorder.Margin = new Thickness();
            }
        }
    }
}
