using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls.Commands
{
    /// <summary>
    /// Runs a control's command as a command source does (a button, for example): a routed command
    /// on its target, else on the control; any other command as it is.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Runs the command with the parameter where it can run; does nothing where it cannot.
        /// </summary>
        /// <returns>Whether the command ran.</returns>
        public static bool ExecuteCommand(IInputElement source, ICommand command, IInputElement commandTarget, object commandParameter)
        {
            if (command == null)
                return false;

            var routedCommand = command as RoutedCommand;
            if (routedCommand != null)
            {
                var target = commandTarget ?? source;
                if (!routedCommand.CanExecute(commandParameter, target))
                    return false;
                routedCommand.Execute(commandParameter, target);
                return true;
            }

            if (!command.CanExecute(commandParameter))
                return false;
            command.Execute(commandParameter);
            return true;
        }

        /// <summary>
        /// Runs the command for an input event; the event is handled once the command has run.
        /// </summary>
        public static bool ExecuteCommand(IInputElement source, ICommand command, IInputElement commandTarget, object commandParameter, RoutedEventArgs args)
        {
            var executed = ExecuteCommand(source, command, commandTarget, commandParameter);
            if (executed && args != null)
                args.Handled = true;
            return executed;
        }
    }
}
