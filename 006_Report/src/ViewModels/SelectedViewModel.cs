/*
 * Backs a generic pick-list dialog. Fill loads an ID column and a name column from a table into
 * Items, pre-checking the IDs the caller already holds. After the dialog closes with OK, the
 * caller reads Checked, or Current for a single highlighted item.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Report.Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Report.ViewModels
{
    /// <summary>
    /// 选择窗口：勾选若干项，或选中一项
    /// </summary>
    public class SelectedViewModel : NotificationObject
    {
        public DelegateCommand<Window> OKCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        public IList<SelectedItem> Items { get; private set; } = new List<SelectedItem>();

        public SelectedItem Current { get; set; }

        public SelectedViewModel()
        {
            OKCommand = new DelegateCommand<Window>(w => { w.DialogResult = true; w.Close(); });
            CancelCommand = new DelegateCommand<Window>(w => { w.DialogResult = false; w.Close(); });
        }

        /// <summary>
        /// 用表中的 ID 与名称列填充，已有的 ID 勾选
        /// </summary>
        public void Fill(DataTable table, string idColumn, string nameColumn, IEnumerable<string> checkedIds)
        {
            // checkedIds is enumerated once into a list. Matching compares text, so the IDs must
            // match the table values' ToString output. A null table gives an empty list.
            var ids = checkedIds.ToList();
            Items = table == null ? new List<SelectedItem>() : table.AsEnumerable().Select(r => new SelectedItem
            {
                Id = r[idColumn].ToString(),
                Name = r[nameColumn].ToString(),
                IsSelected = ids.Contains(r[idColumn].ToString())
            }).ToList();
            // Items has a private setter, so the change is announced here to rebind the list.
            RaisePropertyChanged("Items");
        }

        public List<SelectedItem> Checked
        {
            // Built anew on each read from the current check states, so each caller gets a
            // separate list.
            get { return Items.Where(i => i.IsSelected).ToList(); }
        }
    }
}
