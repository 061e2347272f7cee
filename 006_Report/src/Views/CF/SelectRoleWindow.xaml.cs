/*
 * Code-behind for the role selection window; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.Views.CF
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
