// Stand-in for DevExpress.Mvvm's AsyncCommand: a command that runs an asynchronous delegate and
// cannot run again while that runs; AsyncCommand<T>, the same with a typed parameter.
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

    public class AsyncCommand<T> : ICommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public AsyncCommand(Func<T, Task> executeMethod) : this(executeMethod, null)
        {
        }

        public AsyncCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod;
        }

        public bool IsExecuting { get; private set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => !IsExecuting && (_canExecute == null || _canExecute(parameter));

        public async void Execute(T parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            IsExecuting = true;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                await _execute(parameter);
            }
            finally
            {
                IsExecuting = false;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter is T typed ? typed : default(T));

        void ICommand.Execute(object parameter) => Execute(parameter is T typed ? typed : default(T));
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

    /// <summary>
    /// Stand-in for DevExpress.Mvvm's sequence helpers: ForEach runs an action on each item, as the
    /// management notification service (part 150) calls it.
    /// </summary>
    public static class LinqExtensions
    {
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
