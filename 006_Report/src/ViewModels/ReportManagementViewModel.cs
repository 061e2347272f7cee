/*
 * Maintains the reports in t_report through a list and an edit form bound to Id, Name, Sql,
 * Variables and Memo. Selecting a list row copies its fields into the form through Row and
 * ReportSelected. Save adds when Id is null and updates otherwise, Delete removes the report with
 * the current Id, and both reload the list. EditSql edits Sql in a larger dialog, and Permission
 * opens the permission window for the current report.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Report.Data;
using Report.Views;
using Report.Views.WIN;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using ToastWindow = Report.Views.WIN.ToastWindow;

namespace Report.ViewModels
{
    /// <summary>
    /// 报表设置：报表的名称、SQL、变量（每行一个，"名称" 或 "名称=字典名"）、备注与权限
    /// </summary>
    public class ReportManagementViewModel : NotificationObject
    {
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand NewCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand EditSqlCommand { get; private set; }
        public DelegateCommand PermissionCommand { get; private set; }

        private DataTable _reports;
        private int? _id;
        private string _name;
        private string _sql;
        private string _variables;
        private string _memo;

        public DataTable Reports
        {
            get { return _reports; }
            set { _reports = value; RaisePropertyChanged("Reports"); }
        }

        /// <summary>
        /// The selected list row, set from the view; ReportSelected reads it and does nothing when
        /// it is null.
        /// </summary>
        public DataRowView Row { get; set; }

        /// <summary>
        /// Null means the form holds a new report; this decides add or update in Save and blocks
        /// Delete and Permission.
        /// </summary>
        public int? Id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("Id"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        public string Sql
        {
            get { return _sql; }
            set { _sql = value; RaisePropertyChanged("Sql"); }
        }

        public string Variables
        {
            get { return _variables; }
            set { _variables = value; RaisePropertyChanged("Variables"); }
        }

        public string Memo
        {
            get { return _memo; }
            set { _memo = value; RaisePropertyChanged("Memo"); }
        }

        public ReportManagementViewModel()
        {
            RefreshCommand = new DelegateCommand(Query);
            NewCommand = new DelegateCommand(New);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            EditSqlCommand = new DelegateCommand(EditSql);
            PermissionCommand = new DelegateCommand(Permission);
            Query();
        }

        public void Query()
        {
            // Names are sorted by Chinese pinyin through Oracle's nlssort.
            string sql = "select t.id,t.name,t.sql,t.variables,t.memo,t.modify_user,t.modify_date from t_report t order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Reports = DataAccess.DataRequest.Query(sql);
        }

        public void ReportSelected()
        {
            if (Row == null)
            {
                return;
            }
            // The fields are copied, so edits in the form don't touch the list row until Save and
            // Query reload it.
            Id = Converter.Convert<int?>(Row["ID"]);
            Name = Converter.Convert<string>(Row["NAME"]);
            Sql = Converter.Convert<string>(Row["SQL"]);
            Variables = Converter.Convert<string>(Row["VARIABLES"]);
            Memo = Converter.Convert<string>(Row["MEMO"]);
        }

        public void New()
        {
            // Clearing Id switches Save to adding a new report.
            Id = null;
            Name = null;
            Sql = null;
            Variables = null;
            Memo = null;
        }

        public void Save()
        {
            // Only the name is required; SQL, variables and memo may be empty.
            if (string.IsNullOrWhiteSpace(Name))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                return;
            }
            string json = JsonConvert.SerializeObject(new { id = Id, name = Name, sql = Sql, variables = Variables, memo = Memo });
            Result<int?> result = DataAccess.DataRequest.Post<int?>(Id == null ? "/report/add" : "/report/update", json);
            if (result == null || result.Status != Result<int?>.SUCCESS)
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
                return;
            }
            if (Id == null)
            {
                // After an add, the returned id is kept, so saving again updates this report
                // instead of adding another.
                Id = result.Data;
            }
            new ToastWindow(Language.Get("Lang.SaveSuccess"), 2);
            // Reloading replaces Reports so the list shows the saved values, while the form keeps
            // its fields.
            Query();
        }

        public void Delete()
        {
            if (Id == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Report"));
                return;
            }
            if (MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.Report"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
            // The endpoint takes a list of {"id": n} objects, here with a single entry.
            var list = new List<Dictionary<string, long>> { new Dictionary<string, long> { { "id", Id.Value } } };
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/report/delete", JsonConvert.SerializeObject(list));
            if (result == null || result.Status != Result<int?>.SUCCESS)
            {
                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result?.Message);
                return;
            }
            new ToastWindow(Language.Get("Lang.DeleteSuccess"), 2);
            // The form is cleared before reloading, so it no longer refers to the deleted report.
            New();
            Query();
        }

        /// <summary>
        /// 在文本窗口中编辑SQL
        /// </summary>
        public void EditSql()
        {
            var window = new TextWindow();
            window.Text = Sql;
            window.TextLanguage = "SQL";
            window.ShowLineNumbers = true;
            window.IsEditable = true;
            // The text is taken only when the dialog returns true; cancelling keeps Sql unchanged.
            if (window.ShowDialog() == true)
            {
                Sql = window.Text;
            }
        }

        public void Permission()
        {
            if (Id == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Report"));
                return;
            }
            // The window's view model gets the report id before the modal dialog opens.
            var window = new ReportPermissionWindow();
            (window.DataContext as ReportPermissionViewModel).ReportId = Id.Value;
            window.ShowDialog();
        }
    }
}
