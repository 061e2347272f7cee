/*
 * Dialog view model holding a price template expression and two commands that take the hosting
 * Window as parameter: Confirm closes it with a true dialog result, Cancel closes it without one.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;

namespace Common.Price.ViewModels
{
    /// <summary>
    /// PriceTemplateViewModel
    /// </summary>
    public class PriceTemplateViewModel : NotificationObject
    {
        #region 变量

        private string _priceTemplate;

        #endregion

        #region 委托

        public DelegateCommand<Window> ConfirmCommand { get; private set; }

        public DelegateCommand<Window> CancelCommand { get; private set; }

        #endregion

        #region 属性

        /// <summary>
        /// 运价规则表达式
        /// </summary>
        public string PriceTemplate
        {
            get => _priceTemplate;
            set
            {
                _priceTemplate = value;
                RaisePropertyChanged("PriceTemplate");
            }
        }

        #endregion

        public PriceTemplateViewModel()
        {
            // Both commands are built without a can-execute check, so they are always enabled.
            ConfirmCommand = new DelegateCommand<Window>(Confirm);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }
        
        /// <summary>
        /// 确认窗口
        /// </summary>
        /// <param name="window"></param>
        public void Confirm(Window window)
        {
            // Setting DialogResult works only on a window opened with ShowDialog, whose caller
            // then gets true.
            window.DialogResult = true;
            window.Close();
        }
        
        /// <summary>
        /// 取消窗口
        /// </summary>
        /// <param name="window"></param>
        public void Cancel(Window window)
        {
            // DialogResult stays unset, so ShowDialog returns false to the caller.
            window.Close();
        }
    }
}
