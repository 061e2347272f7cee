/*
 * Bindable holder for a DataGrid selection unit. Its setter raises PropertyChanged for "Value" on
 * every assignment, even when the value does not change.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Controls;

namespace Common.ViewModels
{
    public class SelectionUnitViewModel: NotificationObject
    {
        private DataGridSelectionUnit _value;
        public DataGridSelectionUnit Value 
        {
            get 
            {
                return _value;
            }
            set 
            {
                _value = value;
                this.RaisePropertyChanged("Value");
            }
        }
    }
}
