/*
 * Lists customers whose name contains the search text, and lets users with the W_ClientManage
 * permission edit them in the grid, then save or delete them through the server. Query reloads
 * DataTable and marks every row unchanged, so the row states Save checks reflect only later grid
 * edits. Save posts each modified row. Delete posts the checked rows' ids and reloads on success.
 */
using Client.Data;
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Client.ViewModels
{
    /// <summary>
    /// 客户资料管理：全部客户，按名称查询，修改后保存，删除勾选的客户
    /// </summary>
    public class CustomerDataManagementListViewModel : NotificationObject
    {
        public DelegateCommand SearchCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; RaisePropertyChanged("SearchText"); }
        }

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; RaisePropertyChanged("DataTable"); }
        }

        /// <summary>
        /// Starts hidden; the constructor shows it only with W_ClientManage, and IsReadOnly follows
        /// from it.
        /// </summary>
        private Visibility _menuVisible = Visibility.Collapsed;
        public Visibility MenuVisible
        {
            get { return _menuVisible; }
            set { _menuVisible = value; RaisePropertyChanged("MenuVisible"); }
        }

        public bool IsReadOnly
        {
            get { return MenuVisible != Visibility.Visible; }
        }

        public CustomerDataManagementListViewModel()
        {
            if (UserPermition.HasPermition("W_ClientManage"))
            {
                MenuVisible = Visibility.Visible;
            }
            SearchCommand = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            // The first load runs with SearchText still null.
            Query();
        }

        public void Query()
        {
            string sql = "select t.id,t.name,t.contact,t.phone,t.address,t.memo,t.status,t.create_date from t_customer t where t.name like ? order by t.id";
            // A null SearchText concatenates as empty, giving '%%', which matches every non-null
            // name.
            var dt = DataAccess.DataRequest.Query(sql, new object[] { "%" + SearchText + "%" }, DataColumnUtils.IsSelectedDefaultFalse);
            // Accepting changes makes every loaded row Unchanged, so Save posts only rows edited
            // afterwards.
            dt?.AcceptChanges();
            DataTable = dt;
        }

        /// <summary>
        /// 保存修改过的客户
        /// </summary>
        public void Save()
        {
            // The rows are copied to a list first, so calling AcceptChanges on each row inside the
            // loop doesn't disturb the filter being enumerated.
            foreach (var row in DataTable.AsEnumerable().Where(i => i.RowState == DataRowState.Modified).ToList())
            {
                // Status and create date are not sent; only the id and the five text fields are.
                string json = JsonConvert.SerializeObject(new
                {
                    id = Converter.Convert<int?>(row["ID"]),
                    name = Converter.Convert<string>(row["NAME"]),
                    contact = Converter.Convert<string>(row["CONTACT"]),
                    phone = Converter.Convert<string>(row["PHONE"]),
                    address = Converter.Convert<string>(row["ADDRESS"]),
                    memo = Converter.Convert<string>(row["MEMO"])
                });
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/customer/update", json);
                // Stops at the first failure. Rows already posted were accepted and won't be sent
                // again, while the failed row and any after it stay Modified for the next save.
                if (result == null || result.Status != Result<int?>.SUCCESS)
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
                    return;
                }
                row.AcceptChanges();
            }
            Toast.Show(Language.Get("Lang.SaveSuccess"));
        }

        public void Delete()
        {
            // Checked rows are found by parsing the IsSelected value as text, so it must read as
            // True or False.
            var rows = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (rows.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            if (MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.Customer"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
            // Sends one {"id": n} object per checked row in a single request.
            var list = rows.Select(i => new Dictionary<string, long> { { "id", long.Parse(i["ID"].ToString()) } }).ToList();
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/customer/delete", JsonConvert.SerializeObject(list));
            if (result != null && result.Status == Result<int?>.SUCCESS)
            {
                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                // Reloads only after success, which also clears the check marks and any unsaved
                // grid edits.
                Query();
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result?.Message);
            }
        }
    }
}
