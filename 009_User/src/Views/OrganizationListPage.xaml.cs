using System.Windows.Controls;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// OrganizationListPage.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationListPage : Page
    {
        public OrganizationListPage()
        {
            InitializeComponent();
        }
    }
}
