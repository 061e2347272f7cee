/*
 * Edits which roles, organizations and users may run one report. Load reads the report's current
 * grants for ReportId into _current and splits them by type into three lists, keyed by the same
 * type strings stored in the table. Each select command lets the user replace one list through a
 * check-list dialog. Save then deletes every grant row read by the last Load and posts one add per
 * listed item. Load has to run after ReportId is set and before Save, because Save deletes only
 * the rows _current holds.
 */
using Common;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Report.Data;
using Report.Models;
using Report.Views.CF;
using Report.Views.WIN;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ToastWindow = Report.Views.WIN.ToastWindow;

namespace Report.ViewModels
{
    /// <summary>
    /// 报表权限：授予角色、组织与用户（t_report_permission 的 type 为 ROLE、ORGANIZATION、USER）
    /// </summary>
    public class ReportPermissionViewModel : NotificationObject
    {
        public DelegateCommand SelectRoleCommand { get; private set; }
        public DelegateCommand SelectOrganizationCommand { get; private set; }
        public DelegateCommand SelectUserCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        /// <summary>
        /// Keys are the literal type values written to and read from t_report_permission. Load, Set
        /// and Save all walk this dictionary, and the three bound lists are read from it.
        /// </summary>
        private Dictionary<string, List<SelectedItem>> _granted = new Dictionary<string, List<SelectedItem>>
        {
            { "ROLE", new List<SelectedItem>() }, { "ORGANIZATION", new List<SelectedItem>() }, { "USER", new List<SelectedItem>() }
        };
        /// <summary>
        /// Rows from the last Load, including the permission row IDs. Save deletes exactly these
        /// rows, so nothing is deleted while it is null after a failed query.
        /// </summary>
        private DataTable _current;

        public int ReportId { get; set; }

        public List<SelectedItem> Roles
        {
            get { return _granted["ROLE"]; }
        }

        public List<SelectedItem> Organizations
        {
            get { return _granted["ORGANIZATION"]; }
        }

        public List<SelectedItem> Users
        {
            get { return _granted["USER"]; }
        }

        public ReportPermissionViewModel()
        {
            // Each command builds a fresh window and reloads its source table every time it runs,
            // because the lambdas evaluate these calls on execution rather than once here.
            SelectRoleCommand = new DelegateCommand(() => Select("ROLE", new SelectRoleWindow(), DataProvider.LoadRole()));
            SelectOrganizationCommand = new DelegateCommand(() => Select("ORGANIZATION", new SelectedWindow(), DataProvider.LoadOrganization()));
            SelectUserCommand = new DelegateCommand(() => Select("USER", new SelectedWindow(), DataProvider.LoadUser()));
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(w => w.Close());
        }

        public void Load()
        {
            // Each left join is limited to one type, so only the join matching the row's type can
            // supply a name, and coalesce picks it. A target that no longer exists yields a null
            // name.
            string sql = @"select p.id, p.type, p.target_id, coalesce(r.name, o.name, u.name) as name
                             from t_report_permission p
                             left join t_role r on p.type = 'ROLE' and r.id = p.target_id
                             left join t_organization o on p.type = 'ORGANIZATION' and o.id = p.target_id
                             left join t_user u on p.type = 'USER' and u.id = p.target_id
                            where p.report_id = ?";
            _current = DataAccess.DataRequest.Query(sql, new object[] { ReportId });
            // On a failed query the lists keep their previous contents, while _current becomes
            // null.
            if (_current == null)
            {
                return;
            }
            // ToList snapshots the keys because Set replaces values in _granted inside the loop.
            // Columns are read by upper-case names, and a type with no rows gets an empty list.
            foreach (var type in _granted.Keys.ToList())
            {
                Set(type, _current.AsEnumerable().Where(r => r["TYPE"].ToString() == type)
                    .Select(r => new SelectedItem { Id = r["TARGET_ID"].ToString(), Name = r["NAME"].ToString() }).ToList());
            }
        }

        /// <summary>
        /// Replaces one type's list with a new list object instead of editing it. All three
        /// property names are raised because the type is not mapped to a single one.
        /// </summary>
        private void Set(string type, List<SelectedItem> items)
        {
            _granted[type] = items;
            RaisePropertyChanged("Roles");
            RaisePropertyChanged("Organizations");
            RaisePropertyChanged("Users");
        }

        /// <summary>
        /// 在选择窗口中勾选，已授予的预先勾选
        /// </summary>
        private void Select(string type, Window window, DataTable table)
        {
            // The window's DataContext has to be a SelectedViewModel. Fill pre-checks the IDs
            // already granted for this type.
            var selected = window.DataContext as SelectedViewModel;
            selected.Fill(table, "ID", "NAME", _granted[type].Select(i => i.Id));
            // Only a confirmed dialog changes the grants, and cancelling keeps the current list.
            // Nothing reaches the server until Save.
            if (window.ShowDialog() == true)
            {
                Set(type, selected.Checked);
            }
        }

        /// <summary>
        /// 保存：删除原有的授权，再逐条新增
        /// </summary>
        public void Save(Window window)
        {
            // Builds the delete payload as a JSON array of {id} objects, one per permission row
            // from the last Load. For example, rows 5 and 8 give [{"id":5},{"id":8}]. With no
            // rows, an empty array is still posted.
            var old = (_current == null ? Enumerable.Empty<DataRow>() : _current.AsEnumerable())
                .Select(r => new Dictionary<string, long> { { "id", long.Parse(r["ID"].ToString()) } }).ToList();
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/reportPermission/delete", JsonConvert.SerializeObject(old));
            // Adds are sent only while the last result succeeded. After the first failure, each
            // remaining item breaks out at once, so no further adds are posted and result keeps
            // the failure. Every item's Id must parse as a long.
            foreach (var grant in _granted)
            {
                foreach (var item in grant.Value)
                {
                    if (result == null || result.Status != Result<int?>.SUCCESS)
                    {
                        break;
                    }
                    string json = JsonConvert.SerializeObject(new { reportId = ReportId, type = grant.Key, targetId = long.Parse(item.Id) });
                    result = DataAccess.DataRequest.Post<int?>("/reportPermission/add", json);
                }
            }
            // With no grants at all, result is still the delete response. On failure, Load
            // re-reads the server state, so the lists and _current match the rows actually stored.
            if (result == null || result.Status != Result<int?>.SUCCESS)
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
                Load();
                return;
            }
            // DialogResult true tells the caller that the grants were saved.
            new ToastWindow(Language.Get("Lang.SaveSuccess"), 2);
            window.DialogResult = true;
            window.Close();
        }
    }
}
