/*
 * Code-behind for an empty window; the constructor only loads its XAML markup.
 */
using System.Windows;


namespace Common.Price
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

        }
    }
}
