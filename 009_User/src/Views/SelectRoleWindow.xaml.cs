/*
 * Role picker window whose code-behind only runs InitializeComponent to build its XAML layout.
 */
using System.Windows;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// SelectRoleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectRoleWindow : Window
    {
        public SelectRoleWindow()
        {
            InitializeComponent();
        }
    }
}
