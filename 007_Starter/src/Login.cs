/*
 * Exported to MEF as ILogin. Check blocks on the modal login dialog and calls the callback
 * synchronously after it closes. On cancel, the callback runs before Shutdown is requested.
 */
using PluginAPI;
using Starter.Views;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Starter
{
    /// <summary>
    /// 登录：成功后回调 true；取消则回调 false 并退出程序
    /// </summary>
    [Export("ILogin", typeof(ILogin))]
    public class Login : ILogin
    {
        public void Check(Action<bool> cb)
        {
            if (new LoginWindow().ShowDialog() == true)
            {
                cb(true);
            }
            else
            {
                cb(false);
                Application.Current.Shutdown();
            }
        }
    }
}
