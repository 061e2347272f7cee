/*
 * Code-behind for a selection window; the constructor only loads the layout defined in its XAML.
 */
using Common;
using Common.Utils;
using Report.Data;
using Report.Models;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views.WIN
{
    /// <summary>
    /// SelectedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedWindow : Window
    {
        public SelectedWindow()
        {
            InitializeComponent();
        }
    }
}
