/*
 * Code-behind for the report variable window; its constructor only loads the XAML layout and adds
 * no behavior of its own.
 */
using Common;
using Common.Utils;
using Report.Data;
using Report.Models;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportVariableWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReportVariableWindow : Window
    {
        public ReportVariableWindow()
        {
            InitializeComponent();
        }
    }
}
