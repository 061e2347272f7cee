/*
 * Stand-in for Prism 4's DelegateCommand and DelegateCommand<T> (Microsoft.Practices.Prism.Commands),
 * which NuGet does not serve: commands that run a delegate and can always execute.
 */
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _executeMethod(parameter == null ? default(T) : (T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : base(o => executeMethod())
        {
        }
    }
}
