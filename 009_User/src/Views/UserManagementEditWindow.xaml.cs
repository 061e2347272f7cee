/*
 * Window for editing a user. Once loaded, it calls Load on its UserManagementEditViewModel data
 * context, so data is filled in after construction.
 */
using System.Windows;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// UserManagementEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementEditWindow : Window
    {
        public UserManagementEditWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as UserManagementEditViewModel).Load();
        }
    }
}
