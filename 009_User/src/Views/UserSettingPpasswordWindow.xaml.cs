/*
 * Dialog for setting a password. Save_Click passes both password boxes to the view model's Save.
 * Only when Save returns true does it set DialogResult to true, which closes a modally shown
 * window; otherwise the window stays open.
 */
using System.Windows;
using User.ViewModels;
namespace User.Views
{
    /// <summary>
    /// UserSettingPpasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserSettingPpasswordWindow : Window
    {
        public UserSettingPpasswordWindow()
        {
            InitializeComponent();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if ((DataContext as UserSettingPasswordViewModel).Save(PasswordBox.Password, ConfirmPasswordBox.Password))
            {
                DialogResult = true;
            }
        }
    }
}
