/*
 * Checks credentials against the server for the login dialog. Login validates the input and posts
 * account and password to a DataRequest built from the server.url resource. It writes any failure
 * reason into Message for display. On success it stores the session values in
 * Application.Current.Properties, where other code in the application can read them.
 */
using Common;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace Starter.ViewModels
{
    /// <summary>
    /// 登录：把账号和密码提交到服务器的 /login，成功后保存账号、密码和权限
    /// </summary>
    public class LoginViewModel : NotificationObject
    {
        private string _account;
        private string _message;

        public string Account
        {
            get { return _account; }
            set { _account = value; RaisePropertyChanged("Account"); }
        }

        /// <summary>
        /// 登录失败的原因
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; RaisePropertyChanged("Message"); }
        }

        public bool Login(string password)
        {
            // The account must contain non-space characters, while any non-empty password, even
            // spaces only, is accepted.
            if (string.IsNullOrWhiteSpace(Account) || string.IsNullOrEmpty(password))
            {
                Message = "请输入账号和密码";
                return false;
            }
            var request = new DataRequest { URL = Application.Current.FindResource("server.url") as string };
            var result = request.Post<string>("/login", new Dictionary<string, string> { { "account", Account }, { "password", password } });
            // A null result is treated as no connection, while any other non-success status shows
            // the server's own message.
            if (result == null)
            {
                Message = "无法连接服务器";
                return false;
            }
            if (!Result<string>.SUCCESS.Equals(result.Status))
            {
                Message = result.Message;
                return false;
            }
            Application.Current.Properties["Account"] = Account;
            Application.Current.Properties["Password"] = password;
            // Permission is stored as an empty string when the server returns no data, so the
            // stored value is always a string.
            Application.Current.Properties["Permission"] = result.Data ?? "";
            return true;
        }
    }
}
