/*
 * Code-behind of the login dialog, which reads the password from the PasswordBox and passes it to
 * the view model.
 */
using Starter.ViewModels;
using System.Windows;

namespace Starter.Views
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog so ShowDialog returns true. A failed login
            // leaves it open.
            if ((DataContext as LoginViewModel).Login(PasswordBox.Password))
            {
                DialogResult = true;
            }
        }
    }
}
