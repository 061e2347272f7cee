using System.Windows;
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
    }
}
