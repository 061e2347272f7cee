/*
 * Backs the organization list page. It loads t_organization rows into a bindable DataTable on a
 * BackgroundWorker, filters them by name, opens OrganizationInputWindow to add or edit, and posts
 * selected ids to a delete endpoint. BaseSql holds the select with a {0} slot, which Query, Search
 * and UpdateRow each fill with their own where clause. IsLoading stays true from the start of a
 * load until the worker completes. After an add the whole list reloads, while an edit refreshes
 * only the edited row.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using User.Data;
using User.Views;

namespace User.ViewModels
{
    public class OrganizationListViewModel : NotificationObject
    {
        /// <summary>
        /// Exposed as a delegate so the page's Search_Click can call Search with the search box
        /// text.
        /// </summary>
        public System.Action<string> SearchAction { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }

        /// <summary>
        /// 基础SQL
        /// </summary>
        public string BaseSql { get; set; }
        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; RaisePropertyChanged("IsLoading"); }
        }

        private DataTable _dataTable;

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; RaisePropertyChanged("DataTable"); }
        }

        /// <summary>
        /// The grid's current row. Update reads its ID column and only shows a warning when it is
        /// null.
        /// </summary>
        private DataRowView _row;

        public DataRowView Row
        {
            get { return _row; }
            set { _row = value; RaisePropertyChanged("Row"); }
        }

        /// <summary>
        /// Stays collapsed unless the constructor finds the W_Organization permission.
        /// </summary>
        private Visibility _menuVisible = Visibility.Collapsed;

        public Visibility MenuVisible
        {
            get { return _menuVisible; }
            set { _menuVisible = value; RaisePropertyChanged("MenuVisible"); }
        }

        public OrganizationListViewModel()
        {

            if (UserPermition.HasPermition("W_Organization"))
            {
                MenuVisible = Visibility.Visible;
            }

            AddCommand = new DelegateCommand(Add);
            DeleteCommand = new DelegateCommand(Delete);
            UpdateCommand = new DelegateCommand(Update);
            SearchAction = Search;

            // Query, Search and UpdateRow each fill {0} with a where clause. Changing the column
            // list therefore changes all three results, including the ID and IsSelected columns
            // that Update, Delete and UpdateRow read.
            BaseSql = @"select o.id,
	                                                o.name,
	                                                o.alias,
	                                                o.type,
	                                                o.address,
	                                                o.contact,
	                                                o.phone,
                                                    o.status,
	                                                o.memo
                                                from
	                                                t_organization o {0}";

            // Loading starts in the constructor, so the list begins filling as soon as the view
            // model is created.
            Query();
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="name"></param>
        public void Search(string name)
        {

            // Single quotes are doubled, so a'b becomes like '%a''b%'. A null name produces like
            // '%%'.
            string whereSql = string.Format("  where o.name like '%{0}%'", name?.Replace("'", "''"));
            string sql = string.Format(BaseSql, whereSql);

            if (!string.IsNullOrEmpty(sql))
            {
                // Clearing the old rows first leaves the grid empty while the new query runs.
                DataTable?.Clear();
                IsLoading = true;
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                // The query runs on the worker thread. If it throws, e.Result stays null, and the
                // completed handler then sets DataTable to null.
                backgroundWorker.DoWork += (sender, e) =>
                {
                    try
                    {
                        DataTable dt = DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                        e.Result = dt;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                };

                // BackgroundWorker raises RunWorkerCompleted on the starting thread's
                // synchronization context, so DataTable and IsLoading change on the UI thread.
                backgroundWorker.RunWorkerCompleted += (sender, e) =>
                {
                    DataTable = (DataTable)e.Result;
                    IsLoading = false;
                };

                backgroundWorker.RunWorkerAsync();
            }
        }

        public void Query()
        {
            try
            {
                // where 1=1 fills the slot without filtering, which gives the full list.
                string sql = string.Format(BaseSql, "where 1=1");
                if (!string.IsNullOrEmpty(BaseSql))
                {
                    DataTable?.Clear();
                    IsLoading = true;
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            DataTable dt = DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                            e.Result = dt;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    };

                    backgroundWorker.RunWorkerCompleted += (sender, e) =>
                    {
                        DataTable = (DataTable)e.Result;
                        IsLoading = false;
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        public void Add()
        {
            try
            {
                OrganizationInputWindow w = new OrganizationInputWindow();
                bool? result = w.ShowDialog();
                // Only a dialog result of true reloads the list. Closing the dialog any other way
                // leaves the rows as they are.
                if (result == true)
                {
                    Query();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public void Update()
        {
            int? id = null;
            if (Row != null)
            {
                // The id is given to the dialog's view model before ShowDialog, so the window's
                // Loaded handler can load that organization.
                id = Converter.Convert<int?>(Row["ID"]);
                try
                {
                    OrganizationInputWindow w = new OrganizationInputWindow();
                    (w.DataContext as OrganizationInputViewModel).Id = id;
                    bool? result = w.ShowDialog();
                    if (result == true)
                    {
                        // Only the edited row is re-queried, which keeps the rest of the grid and
                        // its checkboxes unchanged.
                        UpdateRow(id);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            try
            {
                // Checked rows are found by parsing IsSelected as a boolean. A null DataTable or
                // an unparsable value throws, and the outer catch reports it.
                List<DataRow> delList = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
                if (delList.Count > 0)
                {
                    MessageBoxResult answer = MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.Organization"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.OK)
                    {
                        List<object> paramList = new List<object>();
                        List<DataRow> removeList = new List<DataRow>();
                        foreach (var item in delList)
                        {
                            // Each id becomes its own object, so rows with ID 3 and 7 serialize as
                            // [{"id":3},{"id":7}].
                            Dictionary<string, long> param = new Dictionary<string, long>();
                            param.Add("id", long.Parse(item["ID"].ToString()));
                            paramList.Add(param);
                            removeList.Add(item);
                        }

                        try
                        {
                            string json = JsonConvert.SerializeObject(paramList);
                            Result<int?> result = DataAccess.DataRequest.Post<int?>("/organization/delete", json, 300000, true);
                            // Rows are removed locally only when the server reports success.
                            // Otherwise the grid keeps them and the message is shown.
                            if (result.Status == "success")
                            {
                                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                                foreach (var dr in removeList)
                                {
                                    DataTable.Rows.Remove(dr);
                                }

                                // ToTable builds a new table, and assigning it raises the
                                // DataTable notification so the bound grid shows the removals.
                                DataTable = DataTable.DefaultView.ToTable();
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Re-queries one organization by id and copies its values over the matching row, so the
        /// grid shows the edit without a full reload. A null id returns at once.
        /// </summary>
        private void UpdateRow(int? id)
        {
            if (id == null)
                return;

            string whereSql = string.Format("where o.id={0}", id);

            string sql = string.Format(BaseSql, whereSql);
            // This passes IsSelectedDefaultTrue, while the list loads use IsSelectedDefaultFalse.
            // Because the whole ItemArray is copied below, both tables must have the same columns
            // in the same order.
            DataTable dtc = DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultTrue);

            DataRow dRow = dtc?.Rows[0];

            // For id 5 this selects rows where [ID] = 5 and assigns each one dRow's values in a
            // single step.
            DataTable.Select(string.Format("[ID] = {0}", id))
            .ToList().ForEach(r => r.ItemArray = dRow.ItemArray);
        }
    }
}
