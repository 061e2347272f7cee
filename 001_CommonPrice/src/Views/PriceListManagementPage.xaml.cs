/*
 * Page that the plug-in's menu entry opens by pack URI. It loads the price lists when it opens and
 * hands each list's selection to the view model.
 */
using Common.Price.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Common.Price.Views
{
    /// <summary>
    /// PriceListManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class PriceListManagementPage : Page
    {
        public PriceListManagementPage()
        {
            InitializeComponent();
        }

        private PriceListManagementViewModel ViewModel
        {
            get { return DataContext as PriceListManagementViewModel; }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.RefreshCommand.Execute(null);
        }

        private void Price_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.PriceSelectedCommand.Execute(null);
        }

        private void Area_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.AreaSelectedCommand.Execute(null);
        }

        private void PriceItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.PriceItemSelectionChangedCommand.Execute(null);
        }
    }
}
