/*
 * Edits the rows of t_report_dictionary in one grid, where rows with the same name form one
 * dictionary of code and text pairs. Query loads all rows and marks them unchanged, and Add
 * appends a blank row. Save posts each new or modified row to the add or update endpoint. Delete
 * removes the checked rows on the server and reloads.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Report.Data;
using Report.Views.WIN;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ToastWindow = Report.Views.WIN.ToastWindow;

namespace Report.ViewModels
{
    /// <summary>
    /// 字典设置：字典是 t_report_dictionary 中同名的行（代码、文本）；新增的行与修改过的行一起保存
    /// </summary>
    public class ReportDictionaryViewModel : NotificationObject
    {
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }

        private DataTable _dataTable;

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; RaisePropertyChanged("DataTable"); }
        }

        public ReportDictionaryViewModel()
        {
            RefreshCommand = new DelegateCommand(Query);
            AddCommand = new DelegateCommand(Add);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            Query();
        }

        public void Query()
        {
            string sql = "select t.id,t.name,t.code,t.text from t_report_dictionary t order by t.name,t.code";
            var dt = DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
            // Marking rows unchanged makes the Added and Modified states in Save reflect only grid
            // edits.
            dt?.AcceptChanges();
            DataTable = dt;
        }

        public void Add()
        {
            // The new row is in Added state with no ID; nothing happens while DataTable is null.
            DataTable?.Rows.Add(DataTable.NewRow());
        }

        public void Save()
        {
            // Snapshot first, since AcceptChanges in the loop changes the states the filter tests.
            foreach (var row in DataTable.AsEnumerable().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified).ToList())
            {
                // A blank name or code stops the whole save at that row; rows before it have
                // already been saved.
                if (string.IsNullOrWhiteSpace(row["NAME"].ToString()) || string.IsNullOrWhiteSpace(row["CODE"].ToString()))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.NameAndCode"));
                    return;
                }
                bool added = row.RowState == DataRowState.Added;
                // New rows send a null id.
                string json = JsonConvert.SerializeObject(new
                {
                    id = added ? null : Converter.Convert<int?>(row["ID"]),
                    name = row["NAME"].ToString(),
                    code = row["CODE"].ToString(),
                    text = row["TEXT"].ToString()
                });
                Result<int?> result = DataAccess.DataRequest.Post<int?>(added ? "/reportDictionary/add" : "/reportDictionary/update", json);
                if (result == null || result.Status != Result<int?>.SUCCESS)
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
                    return;
                }
                if (added)
                {
                    // The id returned by the add is written back, so a later edit of this row goes
                    // to update.
                    row["ID"] = result.Data;
                }
                // Accepting the row makes it Unchanged, so it is not sent again.
                row.AcceptChanges();
            }
            new ToastWindow(Language.Get("Lang.SaveSuccess"), 2);
        }

        public void Delete()
        {
            // Rows in Deleted state are skipped because their current values can't be read.
            var rows = DataTable.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && bool.Parse(r["IsSelected"].ToString())).ToList();
            if (rows.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            if (MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.Dictionary"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
            // Rows only added in the grid have no server id and are left out; the reload after
            // success drops them from the grid.
            var list = rows.Where(r => r.RowState != DataRowState.Added).Select(r => new Dictionary<string, long> { { "id", long.Parse(r["ID"].ToString()) } }).ToList();
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/reportDictionary/delete", JsonConvert.SerializeObject(list));
            if (result == null || result.Status != Result<int?>.SUCCESS)
            {
                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result?.Message);
                return;
            }
            new ToastWindow(Language.Get("Lang.DeleteSuccess"), 2);
            Query();
        }
    }
}
