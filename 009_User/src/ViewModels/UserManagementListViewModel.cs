/*
 * Backs the user list. Search runs BaseSql with the search text, fills each row's role names from
 * the role table, and publishes the table. Add, Update and SetPassword open dialogs, and Delete
 * posts the checked rows. After a successful change, Add, Update and Delete run Search("") again,
 * which resets any filter to the full list. The action menu is shown only when the W_User check
 * passes.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using User.Data;
using User.Views;

namespace User.ViewModels
{
    public class UserManagementListViewModel : NotificationObject
    {
        /// <summary>
        /// Search is exposed as a delegate so the view can call it with the entered text.
        /// </summary>
        public System.Action<string> SearchAction { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand PasswordCommand { get; private set; }

        /// <summary>
        /// 基础SQL
        /// </summary>
        public string BaseSql { get; set; }

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; RaisePropertyChanged("DataTable"); }
        }

        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set { _row = value; RaisePropertyChanged("Row"); }
        }

        /// <summary>
        /// Collapsed by default, and the constructor makes it visible for users who pass the W_User
        /// check.
        /// </summary>
        private Visibility _menuVisible = Visibility.Collapsed;
        public Visibility MenuVisible
        {
            get { return _menuVisible; }
            set { _menuVisible = value; RaisePropertyChanged("MenuVisible"); }
        }

        public UserManagementListViewModel()
        {
            if (UserPermition.HasPermition("W_User"))
            {
                MenuVisible = Visibility.Visible;
            }

            AddCommand = new DelegateCommand(Add);
            UpdateCommand = new DelegateCommand(Update);
            DeleteCommand = new DelegateCommand(Delete);
            PasswordCommand = new DelegateCommand(SetPassword);
            SearchAction = Search;

            // Both parameters take the same LIKE pattern, so a row matches on either name or
            // account. role_name is a null placeholder column that Search fills in on the client.
            BaseSql = @"select u.id,
                               u.account,
                               u.name,
                               o.name as organization_name,
                               u.role_id,
                               null as role_name,
                               u.create_date
                          from t_user u left join t_organization o on u.organization_id = o.id
                         where u.name like ? or u.account like ?
                         order by nlssort(u.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            // Empty text gives the pattern %%, which lists every user with a non-null name or
            // account.
            Search("");
        }

        /// <summary>
        /// 角色ID（逗号分隔）对应的角色名称
        /// </summary>
        public static string RoleNames(DataTable roles, string roleId)
        {
            // Example: roles 1, 2, 3 named A, B, C with roleId "3,1" give "A,C". Names follow the
            // role table's order, not roleId's. IDs with no matching role are skipped, and a null
            // roleId gives an empty string. roles must not be null.
            var ids = (roleId ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(",", roles.AsEnumerable().Where(r => ids.Contains(r["ID"].ToString())).Select(r => r["NAME"].ToString()));
        }

        /// <summary>
        /// 按姓名或账号搜索
        /// </summary>
        public void Search(string name)
        {
            // The text is wrapped in % for a contains match, so li becomes %li%.
            string like = "%" + name + "%";
            DataTable dt = DataAccess.DataRequest.Query(BaseSql, new object[] { like, like }, DataColumnUtils.IsSelectedDefaultFalse);
            DataTable roles = DataProvider.LoadRole();
            // If the role table could not be loaded, ROLE_NAME stays empty but the user list is
            // still shown.
            if (dt != null && roles != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    row["ROLE_NAME"] = RoleNames(roles, row["ROLE_ID"].ToString());
                }
            }
            DataTable = dt;
        }

        public void Add()
        {
            if (new UserManagementAddWindow().ShowDialog() == true)
            {
                // The list reloads only after a confirmed save.
                Search("");
            }
        }

        public void Update()
        {
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            // The edit view model loads by Id, so Id is set here before the dialog is shown.
            UserManagementEditWindow w = new UserManagementEditWindow();
            (w.DataContext as UserManagementEditViewModel).Id = Converter.Convert<int?>(Row["ID"]);
            if (w.ShowDialog() == true)
            {
                Search("");
            }
        }

        public void SetPassword()
        {
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            // The password dialog gets both Id and Account from the selected row. The list is not
            // reloaded afterwards, since it shows no password data.
            UserSettingPpasswordWindow w = new UserSettingPpasswordWindow();
            var viewModel = w.DataContext as UserSettingPasswordViewModel;
            viewModel.Id = Converter.Convert<int?>(Row["ID"]);
            viewModel.Account = Converter.Convert<string>(Row["ACCOUNT"]);
            w.ShowDialog();
        }

        public void Delete()
        {
            // Deletion uses the checked IsSelected column, not the highlighted Row. Each value's
            // text must parse as a boolean.
            List<DataRow> delList = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (delList.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            if (MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.User"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
            // The payload is a JSON array of {id} objects, for example [{"id":7},{"id":9}].
            var paramList = delList.Select(i => new Dictionary<string, long> { { "id", long.Parse(i["ID"].ToString()) } }).ToList();
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/user/delete", JsonConvert.SerializeObject(paramList));
            if (result != null && result.Status == Result<int?>.SUCCESS)
            {
                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                // The list reloads only on success. On failure the checks stay as they were.
                Search("");
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result?.Message);
            }
        }
    }
}
