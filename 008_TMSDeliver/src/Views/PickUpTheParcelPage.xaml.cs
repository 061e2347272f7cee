/*
 * Code-behind for a page that only loads its XAML and has no logic of its own.
 */
using System.Windows.Controls;

namespace TMS.Deliver.Views
{
    /// <summary>
    /// PickUpTheParcelPage.xaml 的交互逻辑
    /// </summary>
    public partial class PickUpTheParcelPage : Page
    {
        public PickUpTheParcelPage()
        {
            InitializeComponent();
        }
    }
}
