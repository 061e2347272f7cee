/*
 * Shows a brief topmost notice that closes itself. The constructor sets the text, starts a
 * DispatcherTimer for the given number of seconds and shows the window without blocking. The first
 * tick stops the timer and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views.WIN
{
    /// <summary>
    /// ToastWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ToastWindow : Window
    {
        public ToastWindow(string aTip, double time)
        {
            InitializeComponent();
            this.Topmost = true;

            //加载提示信息
            Tip.Content = aTip;

            //启动窗体自动关闭定时器
            StartCloseTimer(time);
            //显示窗体
            this.Show();
        }

        /// <summary>
        /// 启动窗体自动关闭定时器
        /// </summary>
        private void StartCloseTimer(double time)
        {
            //实例化一个计时器
            System.Windows.Threading.DispatcherTimer closeTimer = new System.Windows.Threading.DispatcherTimer();

            //定义计时器间隔为指定秒数
            closeTimer.Interval = TimeSpan.FromSeconds(time);

            //挂载计时器触发方法
            closeTimer.Tick += TimerTick;

            //执行
            closeTimer.Start();
        }

        /// <summary>
        /// 定时关闭对话框
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            // The timer arrives as sender because no field keeps it; stopping it and removing the
            // handler means Close runs only once.
            System.Windows.Threading.DispatcherTimer closeTimer = (System.Windows.Threading.DispatcherTimer)sender;
            //暂停计时器
            closeTimer.Stop();
            closeTimer.Tick -= TimerTick;
            //关闭窗体对象
            this.Close();
        }
    }
}
