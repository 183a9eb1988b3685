// Stand-in for DevExpress.Mvvm's AsyncCommand: a command that runs an asynchronous delegate and
// cannot run again while that runs.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public class AsyncCommand : ICommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public AsyncCommand(Func<Task> executeMethod) : this(executeMethod, null)
        {
        }

        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod;
        }

        public bool IsExecuting { get; private set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => !IsExecuting && (_canExecute == null || _canExecute());

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        /// <summary>Runs the delegate where the command can run; the command cannot run again until it ends.</summary>
        public async Task ExecuteAsync(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            IsExecuting = true;
            RaiseCanExecuteChanged();
            try
            {
                await _execute();
            }
            finally
            {
                IsExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}

namespace DevExpress.Mvvm.Native
{
    /// <summary>
    /// The common UI's summary template selector (part 233) imports this namespace and calls none of
    /// its types; this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
