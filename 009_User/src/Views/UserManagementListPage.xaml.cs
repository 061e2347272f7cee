/*
 * Page for the user list. The search button sends the search box text to the
 * UserManagementListViewModel's SearchAction, which decides how to filter.
 */
using System.Windows.Controls;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// UserManagementListPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementListPage : Page
    {
        public UserManagementListPage()
        {
            InitializeComponent();
        }

        private void Search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as UserManagementListViewModel).SearchAction(SearchBox.Text);
        }
    }
}
