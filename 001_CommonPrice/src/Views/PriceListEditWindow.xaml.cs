/*
 * Window class with no logic beyond loading its XAML, which contains one empty Grid.
 */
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
    }
}
