/*
 * Shows a topmost message window as soon as it is constructed and closes it after the given number
 * of seconds, using a dispatcher timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Common {
    /// <summary>
    /// ToastWindow
    /// </summary>
    public partial class ToastWindow : Window {
        /// <summary>
        /// 设置提示信息内容和提示消失的时间
        /// </summary>
        /// <param name="aTip">提示信息内容</param>
        /// <param name="time">时间，单位是秒</param>
        public ToastWindow(string aTip, double time) {
            InitializeComponent();
            Topmost = true;
            Tip.Content = aTip;
            StartCloseTimer(time);
            Show();
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        private void StartCloseTimer(double time) {
            DispatcherTimer tim = new DispatcherTimer();
            // time is in seconds and may be fractional, so 2.5 closes the window after 2.5 s.
            tim.Interval = TimeSpan.FromSeconds(time);
            tim.Tick += TimerTick;
            tim.Start();
        }

        private void TimerTick(object sender, EventArgs e) {
            DispatcherTimer tim = (DispatcherTimer)sender;
            tim.Stop();
            // Stopping the timer and detaching the handler makes the tick fire only once before
            // the window closes.
            tim.Tick -= TimerTick;
            Close();
        }
    }
}
