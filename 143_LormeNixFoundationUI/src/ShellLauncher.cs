/*
 * Base for objects that start a shell: it exposes a label, a module identifier and a command that
 * calls the subclass's LaunchShell, and offers RestoreShell to bring a minimized shell window
 * back.
 */
namespace LormeNix.Foundation.UI
{
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.Utilities;
    using Prism.Commands;
    using System.Windows;
    using System.Windows.Input;

    public abstract class ShellLauncher : ObservableObject
    {
        #region Members

        private readonly string _moduleIdentifier;
        private readonly ICommand _launchShellCommand;
        private readonly string _label;

        #endregion Members

        #region Constructors

        public ShellLauncher(string label, string moduleIdentifier)
        {
            // Created without a canExecute delegate, so the command is always enabled and each
            // execution calls LaunchShell.
            _launchShellCommand = new DelegateCommand(LaunchShell);
            _label = label;
            _moduleIdentifier = moduleIdentifier;
        }

        #endregion Constructors

        #region Methods

        protected abstract void LaunchShell();

        #endregion Methods

        #region Properties

        public ICommand LaunchShellCommand
        {
            get { return _launchShellCommand; }
        }

        public string Label
        {
            get { return _label; }
        }

        public string ModuleIdentifier
        {
            get { return _moduleIdentifier; }
        }

        #endregion Properties

        #region Helpers

        protected void RestoreShell(IShellView shellView)
        {
            // Only a minimized Window changes state; a normal or maximized window, or a shell view
            // that is not a Window, is left alone, and the window is not activated.
            if (shellView is Window window && window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
        }

        #endregion Helpers
    }
}
