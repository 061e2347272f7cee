/*
 * Backs the role picker dialog. On construction it loads the role table from
 * DataProvider.LoadRole. On OK it joins the names and ids of the checked rows into comma-separated
 * RoleName and RoleId, then closes the window with DialogResult true. Callers read those two
 * properties after the dialog returns. Cancel closes with DialogResult false and leaves them
 * unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using User.Data;

namespace User.ViewModels
{
    public class SelectRoleViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public Microsoft.Practices.Prism.Commands.DelegateCommand<Window> OKCommand { get; private set; }
        public Microsoft.Practices.Prism.Commands.DelegateCommand<Window> CancelCommand { get; private set; }

        private DataTable _dataTable;
        private string _roleName;
        private string _roleId;

        /// <summary>
        /// 表格数据源
        /// </summary>
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; this.RaisePropertyChanged("DataTable"); }
        }

        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; this.RaisePropertyChanged("RoleName"); }
        }

        public string RoleId
        {
            get { return _roleId; }
            set { _roleId = value; this.RaisePropertyChanged("RoleId"); }
        }
        public SelectRoleViewModel()
        {
            OKCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<Window>(OK);
            CancelCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<Window>(Cancel);

            DataTable = DataProvider.LoadRole();
        }

        public void OK(Window window)
        {
            // Each row's IsSelected value is parsed as a boolean. With nothing checked, both lists
            // stay empty and RoleName and RoleId become empty strings.
            List<DataRow> drList = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (drList != null)
            {
                List<string> nameList = new List<string>();
                List<string> idList = new List<string>();
                foreach (DataRow dr in drList)
                {
                    // A row whose NAME equals the localized Lang.None text is skipped. For
                    // example, checking Admin, that row and Audit gives RoleName "Admin,Audit",
                    // with the ids in the same order.
                    if (dr["NAME"].ToString() != Language.Get("Lang.None"))
                    {
                        nameList.Add(dr["NAME"].ToString());
                        idList.Add(dr["ID"].ToString());
                    }
                }

                RoleName = string.Join(",", nameList);
                RoleId = string.Join(",", idList);

                // The window arrives as the command parameter. If it is null, the properties are
                // still set but nothing closes.
                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
            }
        }
        public void Cancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
