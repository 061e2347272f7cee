/*
 * Backs the new-user dialog and serves as the base of the edit dialog. The constructor loads the
 * organization list for selection, and SelectRole copies role IDs and names from a role picker.
 * Save asks the virtual Data for the payload, posts it to the virtual SaveUrl, and closes with
 * DialogResult true only on success. The edit subclass overrides Data and SaveUrl, so this Save
 * flow is shared by adding and editing.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Data;
using System.Windows;
using User.Data;
using User.Views;

namespace User.ViewModels
{
    /// <summary>
    /// 新增用户：账号、密码、姓名、组织、角色
    /// </summary>
    public class UserManagementAddViewModel : NotificationObject
    {
        public DelegateCommand SelectRoleCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        private string _account;
        private string _password;
        private string _name;
        private string _organizationId;
        private string _roleId;
        private string _roleName;

        public string Account
        {
            get { return _account; }
            set { _account = value; RaisePropertyChanged("Account"); }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged("Password"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// 组织ID，与组织列表的 ID 列一样是文本
        /// </summary>
        public string OrganizationId
        {
            get { return _organizationId; }
            set { _organizationId = value; RaisePropertyChanged("OrganizationId"); }
        }

        /// <summary>
        /// 角色ID，逗号分隔
        /// </summary>
        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; RaisePropertyChanged("RoleId"); }
        }

        /// <summary>
        /// Display text for the chosen roles. Only RoleId is sent to the server.
        /// </summary>
        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; RaisePropertyChanged("RoleName"); }
        }

        /// <summary>
        /// Loaded once in the constructor and not refreshed while the dialog is open.
        /// </summary>
        public DataTable Organization { get; private set; }

        public UserManagementAddViewModel()
        {
            SelectRoleCommand = new DelegateCommand(SelectRole);
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
            Organization = DataProvider.LoadOrganization();
        }

        public void SelectRole()
        {
            // RoleId and RoleName change only when the picker is confirmed. Both come from the
            // picker's DataContext, which must be a SelectRoleViewModel.
            SelectRoleWindow window = new SelectRoleWindow();
            if (window.ShowDialog() == true)
            {
                var role = window.DataContext as SelectRoleViewModel;
                RoleId = role.RoleId;
                RoleName = role.RoleName;
            }
        }

        /// <summary>
        /// Returns the object to serialize, or null to stop Save after showing a message. An
        /// account with only spaces, or an empty password, is rejected.
        /// </summary>
        protected virtual object Data()
        {
            if (string.IsNullOrWhiteSpace(Account) || string.IsNullOrEmpty(Password))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.AccountAndPassword"));
                return null;
            }
            // OrganizationId is kept as text for binding and converted to int? for the payload.
            return new { account = Account, password = Password, name = Name, organizationId = Converter.Convert<int?>(OrganizationId), roleId = RoleId };
        }

        /// <summary>
        /// Endpoint used by Save, which the edit subclass replaces.
        /// </summary>
        protected virtual string SaveUrl
        {
            get { return "/user/add"; }
        }

        public void Save(Window window)
        {
            // A null payload means validation has already reported the problem.
            var data = Data();
            if (data == null)
            {
                return;
            }
            Result<int?> result = DataAccess.DataRequest.Post<int?>(SaveUrl, JsonConvert.SerializeObject(data));
            // Only a successful status closes the dialog. Otherwise the entered values stay for
            // another try, and the message has no details when no result came back.
            if (result != null && result.Status == Result<int?>.SUCCESS)
            {
                Toast.Show(Language.Get("Lang.SaveSuccess"));
                window.DialogResult = true;
                window.Close();
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
            }
        }

        public void Cancel(Window window)
        {
            // Only a true result makes the user list reload, so false skips it.
            window.DialogResult = false;
            window.Close();
        }
    }
}
