/*
 * Checks a new password entered twice and, only when it is non-empty and both entries match, posts
 * it with the user's Id to /user/update, then shows a toast on success or a message box on any
 * failure.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Windows;
using User.Data;

namespace User.ViewModels
{
    /// <summary>
    /// 设置用户密码：新密码输入两次
    /// </summary>
    public class UserSettingPasswordViewModel : NotificationObject
    {
        public int? Id { get; set; }

        private string _account;

        public string Account
        {
            get { return _account; }
            set { _account = value; RaisePropertyChanged("Account"); }
        }

        /// <summary>
        /// Returns true only when the server answers SUCCESS; each false return has already shown
        /// the user a message box.
        /// </summary>
        public bool Save(string password, string confirmPassword)
        {
            if (string.IsNullOrEmpty(password))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.NewPassword"));
                return false;
            }
            if (password != confirmPassword)
            {
                MessageBox.Show(Language.Get("Lang.PasswordsDiffer"));
                return false;
            }
            // Id may be null, and JsonConvert's default settings still write the key, so the
            // server then gets "id": null.
            string json = JsonConvert.SerializeObject(new { id = Id, password });
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/user/update", json);
            if (result != null && result.Status == Result<int?>.SUCCESS)
            {
                Toast.Show(Language.Get("Lang.SaveSuccess"));
                return true;
            }
            MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
            return false;
        }
    }
}
