/*
 * Code-behind for the dictionary editing page; it only loads its content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// ReportDictionaryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDictionaryPage : Page
    {
        public ReportDictionaryPage()
        {
            InitializeComponent();
        }
    }
}
