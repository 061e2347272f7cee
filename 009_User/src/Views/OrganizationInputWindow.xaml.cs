/*
 * Input dialog for an organization. Once loaded, it calls Load on its OrganizationInputViewModel,
 * so an Id set before ShowDialog is already in place.
 */
using System.Windows;
using System.Windows.Controls;
using User.ViewModels;

namespace User.Views
{
    /// <summary>
    /// OrganizationInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationInputWindow : Window
    {
        public OrganizationInputWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as OrganizationInputViewModel).Load();
        }
    }
}
