using System.Windows;
using System.Windows.Controls;

namespace User.Views
{
    /// <summary>
    /// OrganizationInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationInputWindow : Window
    {
        public OrganizationInputWindow()
        {
            InitializeComponent();
        }
    }
}
