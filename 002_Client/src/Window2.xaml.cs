/*
 * Empty window whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// Window2.xaml 的交互逻辑
    /// </summary>
    public partial class Window2 : Window
    {
        public Window2()
        {
            InitializeComponent();
        }
    }
}
