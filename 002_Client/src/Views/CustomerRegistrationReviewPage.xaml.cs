/*
 * Code-behind for the registration review page, which only initializes its XAML components.
 */
using System.Windows.Controls;

namespace Client.Views
{
    /// <summary>
    /// CustomerRegistrationReviewPage.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerRegistrationReviewPage : Page
    {
        public CustomerRegistrationReviewPage()
        {
            InitializeComponent();
        }
    }
}
