/*
 * Code-behind of the area setting window: loads the price list's areas when the window opens and
 * hands a selected area to the view model.
 */
using Common.Price.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Common.Price.Views
{
    /// <summary>
    /// PriceListAreaSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PriceListAreaSettingWindow : Window
    {
        public PriceListAreaSettingWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as PriceListAreaSettingViewModel).Load();
        }

        private void Area_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as PriceListAreaSettingViewModel).AreaSelected((sender as DataGrid).SelectedValue);
        }
    }
}
