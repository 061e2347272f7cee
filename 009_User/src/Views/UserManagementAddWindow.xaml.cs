/*
 * Window for adding a user. Its code-behind only runs InitializeComponent to build the
 * XAML-defined content.
 */
using System.Windows;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// UserManagementAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementAddWindow : Window
    {
        public UserManagementAddWindow()
        {
            InitializeComponent();
        }
    }
}
