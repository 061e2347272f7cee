/*
 * Empty user control whose constructor only loads its content-free XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// UserControl1.xaml 的交互逻辑
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
