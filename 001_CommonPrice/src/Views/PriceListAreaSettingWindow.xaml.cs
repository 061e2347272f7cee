/*
 * Code-behind whose constructor only loads this window's markup, which holds one empty Grid.
 */
using System.Windows;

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
    }
}
