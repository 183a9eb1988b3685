using System.Windows.Input;
using Prism.Commands;

namespace LormeNix.Common.UI.Helpers
{
    /// <summary>
    /// Commands held as <see cref="ICommand"/> (a gadget's RefreshCommand) told to ask again whether
    /// they can execute.
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>
        /// Raises CanExecuteChanged of a Prism delegate command; any other command is asked again
        /// through WPF's command manager.
        /// </summary>
        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            if (command is DelegateCommandBase delegateCommand)
            {
                delegateCommand.RaiseCanExecuteChanged();
            }
            else if (command != null)
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }
    }
}
