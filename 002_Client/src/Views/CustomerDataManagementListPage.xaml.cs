using System.Windows.Controls;

namespace Client.Views
{
    /// <summary>
    /// CustomerDataManagementListPage.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerDataManagementListPage : Page
    {
        public CustomerDataManagementListPage()
        {
            InitializeComponent();
        }
    }
}
