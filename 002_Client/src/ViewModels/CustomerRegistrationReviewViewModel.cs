/*
 * Shows customers with status 0, oldest registration first, and lets users with W_ClientAuditing
 * pass or refuse the checked ones. Audit posts a status update for each checked customer, 1 for
 * pass and 2 for refuse, then reloads so processed customers drop out of the list.
 */
using Client.Data;
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Data;
using System.Linq;
using System.Windows;

namespace Client.ViewModels
{
    /// <summary>
    /// 客户注册审核：待审核的客户，通过或拒绝勾选的客户
    /// </summary>
    public class CustomerRegistrationReviewViewModel : NotificationObject
    {
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand PassCommand { get; private set; }
        public DelegateCommand RefuseCommand { get; private set; }

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; RaisePropertyChanged("DataTable"); }
        }

        private Visibility _menuVisible = Visibility.Collapsed;
        public Visibility MenuVisible
        {
            get { return _menuVisible; }
            set { _menuVisible = value; RaisePropertyChanged("MenuVisible"); }
        }

        public CustomerRegistrationReviewViewModel()
        {
            if (UserPermition.HasPermition("W_ClientAuditing"))
            {
                MenuVisible = Visibility.Visible;
            }
            RefreshCommand = new DelegateCommand(Query);
            PassCommand = new DelegateCommand(() => Audit(1));
            RefuseCommand = new DelegateCommand(() => Audit(2));
            Query();
        }

        public void Query()
        {
            string sql = "select t.id,t.name,t.contact,t.phone,t.address,t.memo,t.create_date from t_customer t where t.status = 0 order by t.create_date";
            // Only status 0 rows are listed, so a customer updated to 1 or 2 leaves the list on
            // the next Query.
            DataTable = DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }

        /// <summary>
        /// 审核：1 通过，2 拒绝
        /// </summary>
        public void Audit(int status)
        {
            var rows = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (rows.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            // Each customer is updated in its own request.
            foreach (var row in rows)
            {
                string json = JsonConvert.SerializeObject(new { id = Converter.Convert<int?>(row["ID"]), status });
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/customer/update", json);
                // On the first failure the loop stops and the list reloads, so customers already
                // updated disappear and the rest can be checked again.
                if (result == null || result.Status != Result<int?>.SUCCESS)
                {
                    MessageBox.Show(Language.Get("Lang.DoFailed") + " " + result?.Message);
                    Query();
                    return;
                }
            }
            Toast.Show(Language.Get("Lang.DoSuccess"));
            Query();
        }
    }
}
