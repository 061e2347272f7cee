/*
 * Page that the plug-in's menu entry opens by pack URI; its constructor only loads the markup.
 */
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
    }
}
