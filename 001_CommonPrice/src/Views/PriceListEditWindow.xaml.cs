/*
 * Code-behind of the price list edit window: loads the price list when the window opens.
 */
using Common.Price.ViewModels;
using System.Windows;

namespace Common.Price.Views
{
    /// <summary>
    /// PriceListEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PriceListEditWindow : Window
    {
        public PriceListEditWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as PriceListEditViewModel).QueryCommand.Execute(null);
        }
    }
}
