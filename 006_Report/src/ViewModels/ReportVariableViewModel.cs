/*
 * Backs the dialog where report variables are filled in before a run. Run assigns Variables and
 * checks the dialog result, which OK and Cancel set. Pick lets the user choose a value for a
 * dictionary variable from the t_report_dictionary rows whose name equals the variable's
 * Dictionary.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Report.Models;
using Report.Views.WIN;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Report.ViewModels
{
    /// <summary>
    /// 运行报表前输入变量；字典变量从字典项中选择
    /// </summary>
    public class ReportVariableViewModel : NotificationObject
    {
        public DelegateCommand<ReportVariable> PickCommand { get; private set; }
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        private IList<ReportVariable> _variables;

        public IList<ReportVariable> Variables
        {
            get { return _variables; }
            set { _variables = value; RaisePropertyChanged("Variables"); }
        }

        public ReportVariableViewModel()
        {
            PickCommand = new DelegateCommand<ReportVariable>(Pick);
            OKCommand = new DelegateCommand<Window>(w => { w.DialogResult = true; w.Close(); });
            CancelCommand = new DelegateCommand<Window>(w => { w.DialogResult = false; w.Close(); });
        }

        public void Pick(ReportVariable variable)
        {
            string sql = "select t.code,t.text from t_report_dictionary t where t.name = ? order by t.code";
            var window = new SelectedWindow();
            var selected = window.DataContext as SelectedViewModel;
            // Nothing is pre-checked. Items use CODE as Id and TEXT as Name, in code order.
            selected.Fill(DataAccess.DataRequest.Query(sql, new object[] { variable.Dictionary }), "CODE", "TEXT", new string[0]);
            if (window.ShowDialog() == true)
            {
                // A checked item wins, and otherwise the highlighted Current item is used. With
                // neither, or on cancel, the variable keeps its value.
                var item = selected.Checked.FirstOrDefault() ?? selected.Current;
                if (item != null)
                {
                    variable.Pick(item);
                }
            }
        }
    }
}
