// Stand-in for Prism.Commands.CompositeCommand (Prism.Core): a command that runs the commands
// registered with it; when it monitors their activity, only those that are active (IActiveAware).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Prism.Commands
{
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _registeredCommands = new List<ICommand>();
        private readonly bool _monitorCommandActivity;

        public CompositeCommand() : this(false)
        {
        }

        public CompositeCommand(bool monitorCommandActivity)
        {
            _monitorCommandActivity = monitorCommandActivity;
        }

        public event EventHandler CanExecuteChanged;

        public IList<ICommand> RegisteredCommands
        {
            get { lock (_registeredCommands) return _registeredCommands.ToList(); }
        }

        public virtual void RegisterCommand(ICommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            if (command == this) throw new ArgumentException("A composite command cannot register itself.");
            lock (_registeredCommands)
            {
                if (_registeredCommands.Contains(command)) throw new InvalidOperationException("The command is already registered.");
                _registeredCommands.Add(command);
            }
            command.CanExecuteChanged += OnRegisteredCommandCanExecuteChanged;
            if (_monitorCommandActivity && command is IActiveAware activeAware)
                activeAware.IsActiveChanged += OnRegisteredCommandCanExecuteChanged;
            OnCanExecuteChanged();
        }

        public virtual void UnregisterCommand(ICommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));
            bool removed;
            lock (_registeredCommands) removed = _registeredCommands.Remove(command);
            if (!removed) return;
            command.CanExecuteChanged -= OnRegisteredCommandCanExecuteChanged;
            if (_monitorCommandActivity && command is IActiveAware activeAware)
                activeAware.IsActiveChanged -= OnRegisteredCommandCanExecuteChanged;
            OnCanExecuteChanged();
        }

        public virtual bool CanExecute(object parameter)
        {
            var commands = RegisteredCommands.Where(ShouldExecute).ToList();
            return commands.Count > 0 && commands.All(c => c.CanExecute(parameter));
        }

        public virtual void Execute(object parameter)
        {
            foreach (var command in RegisteredCommands.Where(ShouldExecute))
                command.Execute(parameter);
        }

        protected virtual bool ShouldExecute(ICommand command)
        {
            return !_monitorCommandActivity || !(command is IActiveAware activeAware) || activeAware.IsActive;
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnRegisteredCommandCanExecuteChanged(object sender, EventArgs e)
        {
            OnCanExecuteChanged();
        }
    }
}
