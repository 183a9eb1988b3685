/*
 * Adapts delegates to WPF's ICommand in two forms: an untyped one and a typed one whose parameter
 * is cast from object. Neither form raises CanExecuteChanged on its own, so callers must call
 * RaiseCanExecuteChanged when the condition behind canExecute changes.
 */
using System;
using System.Windows.Input;

namespace LormeNix.Foundation.Utilities.UI
{
    public sealed class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// The untyped form never passes the command parameter to execute; only canExecute sees it.
        /// A null canExecute means the command is always enabled.
        /// </summary>
        public DelegateCommand(Action execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }

    public sealed class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(T parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// The cast throws when the parameter is not a T, and that includes null when T is a value
        /// type.
        /// </summary>
        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }
        /// <summary>
        /// For a value-type T, a null parameter cannot be cast, so this reports false instead. For
        /// reference types, null is passed on to canExecute.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            if (parameter == null && default(T) != null)
            {
                return false;
            }
            return CanExecute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }
}
