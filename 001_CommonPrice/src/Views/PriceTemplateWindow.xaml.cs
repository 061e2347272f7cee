/*
 * Window whose code-behind only calls InitializeComponent to build its empty Grid from XAML.
 */
using System.Windows;

namespace Common.Price.Views
{
    /// <summary>
    /// PriceTemplateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PriceTemplateWindow : Window
    {
        public PriceTemplateWindow()
        {
            InitializeComponent();
        }
    }
}
