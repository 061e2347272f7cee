/*
 * Lists the reports the signed-in account may run, and runs the selected one. Query fills Reports
 * at construction and on refresh. Run reads the selected Row's variable definitions, asks for
 * values when there are any, and executes the report's SQL with them. It stores the full result in
 * _fullResult, with one Column entry per column. ColumnSetting then derives Result from
 * _fullResult, so column choices can change repeatedly without running the report again.
 */
using Common.Ext.Models;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Report.Data;
using Report.Models;
using Report.Views;
using Report.Views.WIN;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Report.ViewModels
{
    /// <summary>
    /// 报表查询：当前用户可运行的报表（授予用户本人、其组织或其角色），输入变量后运行
    /// </summary>
    public class ReportRunViewModel : NotificationObject
    {
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand RunCommand { get; private set; }
        public DelegateCommand ColumnSettingCommand { get; private set; }

        private DataTable _reports;
        private DataTable _result;
        /// <summary>
        /// Unfiltered table from the last Run. ColumnSetting always projects from it, so hidden
        /// columns can be shown again.
        /// </summary>
        private DataTable _fullResult;
        /// <summary>
        /// Column settings for the last Run, rebuilt by every Run.
        /// </summary>
        private List<Column> _columns = new List<Column>();

        public DataTable Reports
        {
            get { return _reports; }
            set { _reports = value; RaisePropertyChanged("Reports"); }
        }

        public DataRowView Row { get; set; }

        /// <summary>
        /// 报表结果，只含设置为显示的列
        /// </summary>
        public DataTable Result
        {
            get { return _result; }
            set { _result = value; RaisePropertyChanged("Result"); }
        }

        public ReportRunViewModel()
        {
            RefreshCommand = new DelegateCommand(Query);
            RunCommand = new DelegateCommand(Run);
            ColumnSettingCommand = new DelegateCommand(ColumnSetting);
            Query();
        }

        public void Query()
        {
            // Role grants match against u.role_id, a comma-separated list, by wrapping both sides
            // in commas. For role_id 12,3 the text searched is ,12,3, which contains ,3, but not
            // ,2, so target 2 does not match through 12. The parameter is the request's Key, bound
            // to u.account. Names sort in pinyin order.
            string sql = @"select r.id, r.name, r.sql, r.variables, r.memo
                             from t_report r
                            where exists (select 1
                                            from t_report_permission p, t_user u
                                           where p.report_id = r.id
                                             and u.account = ?
                                             and ((p.type = 'USER' and p.target_id = u.id)
                                               or (p.type = 'ORGANIZATION' and p.target_id = u.organization_id)
                                               or (p.type = 'ROLE' and instr(',' || u.role_id || ',', ',' || p.target_id || ',') > 0)))
                            order by nlssort(r.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            Reports = DataAccess.DataRequest.Query(sql, new object[] { DataAccess.DataRequest.Key });
        }

        /// <summary>
        /// 报表的变量，每行一个
        /// </summary>
        public static List<ReportVariable> Variables(string definition)
        {
            // Splitting on both CR and LF handles either line ending. The empty pieces between \r
            // and \n are dropped, and whitespace-only lines are filtered out. A null definition
            // yields an empty list.
            return (definition ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(l => l.Trim().Length > 0).Select(ReportVariable.Parse).ToList();
        }

        public void Run()
        {
            if (Row == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Report"));
                return;
            }
            // Variables are parsed afresh from the selected row on each run.
            var variables = Variables(Converter.Convert<string>(Row["VARIABLES"]));
            if (variables.Count > 0)
            {
                var window = new ReportVariableWindow();
                (window.DataContext as ReportVariableViewModel).Variables = variables;
                // Cancelling the variable dialog ends the run without querying.
                if (window.ShowDialog() != true)
                {
                    return;
                }
            }
            // Values are passed in definition order, so they bind positionally to the parameters
            // in the report SQL.
            var args = variables.Select(v => (object)v.Value).ToArray();
            var table = DataAccess.DataRequest.Query(Converter.Convert<string>(Row["SQL"]), args, DataColumnUtils.IsSelectedDefaultFalse);
            // On a failed query, the previous result and column settings stay as they were.
            if (table == null)
            {
                return;
            }
            _fullResult = table;
            // The IsSelected column is left out of the settings, and DisplayIndex counts only the
            // remaining columns. For example, columns A, IsSelected, B give A at 0 and B at 1.
            // Every column starts visible.
            _columns = table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "IsSelected")
                .Select((c, i) => new Column { Name = c.ColumnName, Header = c.ColumnName, DisplayIndex = i, IsSelected = true }).ToList();
            Result = table;
            new ToastWindow(string.Format(Language.Get("Lang.RowCount"), table.Rows.Count), 2);
        }

        /// <summary>
        /// 列设置：选择显示的列及其顺序
        /// </summary>
        public void ColumnSetting()
        {
            // There is nothing to configure before a successful Run.
            if (_fullResult == null)
            {
                return;
            }
            var window = new ColumnSettingWindow(_columns);
            if (window.ShowDialog() == true)
            {
                // ToTable with distinct false keeps every row and orders the columns as the
                // selected list does, so the chosen order becomes the display order. IsSelected is
                // appended so the selection column is kept whatever the user picks.
                var names = window.SelectedColumns.Select(c => c.Name).ToList();
                names.Add("IsSelected");
                Result = _fullResult.DefaultView.ToTable(false, names.ToArray());
            }
        }
    }
}
