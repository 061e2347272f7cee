/*
 * Page for the organization list. The search button passes the search box text to the view model's
 * SearchAction, which runs a filtered name query.
 */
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

        private void Search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as OrganizationListViewModel).SearchAction(SearchBox.Text);
        }
    }
}
