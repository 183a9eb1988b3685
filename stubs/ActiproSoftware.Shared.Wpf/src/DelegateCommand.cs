// Stand-in for Actipro's DelegateCommand<T> (ActiproSoftware.Shared.Wpf): a command that runs a
// delegate with its typed parameter, as the management contact search (part 150) builds its
// commands.
using System;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Input
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> executeMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter is T typed ? typed : default(T));
    }
}
