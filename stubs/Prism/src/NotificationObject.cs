/*
 * Stand-in for Prism 4's NotificationObject (Microsoft.Practices.Prism.ViewModel), which NuGet does
 * not serve: a base class that raises PropertyChanged by property name.
 */
using System.ComponentModel;

namespace Microsoft.Practices.Prism.ViewModel
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
