/*
 * Collects error messages while system tracing is on and lets the user view or clear them through
 * a settings-menu command. SubscribeToAppPortal connects the error message service and the
 * portal's routing events. Routing-begin records the current command and router names,
 * abort-complete clears them, and each incoming error is stored with whichever names are current.
 * AddCommands registers a hidden settings navigation command that carries the error-log
 * subcommand. RouteCommand marks that subcommand active, GetNextCommandStep shows the log dialog,
 * and CommandStepUserResults sets the handler back to idle.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Infrastructure.UI;
using Daldaren.Security;
using Daldaren.Settings.Units;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using Daldaren.UI.Logging;
using Daldaren.UI.Views.StructureView;
using Daldaren.Controls;
using Daldaren.Utilities;
using LormeNix.Settings;
using System.Windows.Forms;

namespace Daldaren.UI.LocalCommandHandlers
{
    /// <summary>
    /// Handle the logging commands here
    /// </summary>
    public class LoggingCommandHandler : LocalCommandHandlerBase
    {
        private readonly MainFrame _mainFrame;
        private readonly ErrorLogContainer _logContainer;
        /// <summary>
        /// Display name of the command from the latest routing-begin event, written into every
        /// logged error; it is null before any routing and after an abort completes.
        /// </summary>
        private string _lastRoutedCMDName;
        /// <summary>
        /// Full name of the router from the latest routing-begin event, logged beside the command
        /// name and cleared along with it.
        /// </summary>
        private string _currentJobName;
        /// <summary>
        /// Static, so every instance of this handler shares one active-command state; NoCommand
        /// means idle for HasActiveCommand.
        /// </summary>
        private static LocalCommands _currentCommand = LocalCommands.NoCommand;


        public LoggingCommandHandler(MainFrame frame)
        {
            _mainFrame = frame;
            // One container exists per handler for its lifetime; the error handler adds to it, and
            // the dialog and Clear in GetNextCommandStep work on the same instance.
            _logContainer = new ErrorLogContainer(10000);
        }

        internal void SubscribeToAppPortal(Interfaces.IAppPortal appPortal)
        {
            // Both conditions must hold, otherwise nothing is subscribed, no errors are collected,
            // and the context names stay null.
            if (appPortal != null && SecurityChecker.IsSystemTrace)
            {
                AppMessageService.Subscribe_ErrorMessages(Instance_ErrorMessaged);
                appPortal.CommandRoutingBegin += AppPortal_CommandRoutingBegin;
                appPortal.CommandAbortComplete += AppPortal_CommandAbortComplete;
            }
        }

        private Command loggingMenuNavigationCommand;
        /// <summary>
        /// Built lazily on first read and then reused, so AddCommands always adds the subcommand
        /// to, and registers, this same object; it takes the SettingsMenu ID and is flagged not to
        /// be displayed itself.
        /// </summary>
        private Command LoggingNavigationCommand
        {
            get
            {
                if (loggingMenuNavigationCommand == null)
                {
                    CommandDefinition cmdDef = new CommandDefinition((int)LocalCommands.SettingsMenu, LocalCommands.SettingsMenu.ToString(), new Guid("{A7CECB40-04CE-4C88-B2BD-A7368C261453}"), Strings.ID.Toolbar_SettingsBtn_Tooltip);
                    loggingMenuNavigationCommand = new Command(cmdDef,
                                                ViewType.AllViews,
                                                MenuCategories.Settings,
                                                BarCategories.None);

                    loggingMenuNavigationCommand.AllowCommandToBeDisplayed = false;
                }
                return loggingMenuNavigationCommand;
            }
        }

        /// <summary>
        /// Add the command to the menu structure
        /// </summary>
        public override void AddCommands()
        {
            // The error-log subcommand is attached only under system trace, but the navigation
            // command is still added to AllValidCommands below in every case.
            if (SecurityChecker.IsSystemTrace)
            {
                Command commandRule;

                CommandDefinition cmdDef = new CommandDefinition((int)LocalCommands.DisplayErrorLog,
                                                                 LocalCommands.DisplayErrorLog.ToString(),
                                                                 new Guid("{A1CACB38-C776-4773-BCE5-7985E2992C18}"),
                                                                 Strings.ID.LogComponentTitle,
                                                                 "library.report.ico")
                {
                    DisplayName = "Error Log"
                };

                commandRule = new Command(cmdDef,
                                          ViewType.AllViews,
                                          MenuCategories.Settings,
                                          BarCategories.None,
                                          0, 5
                                          );



                LoggingNavigationCommand.SubCommands.Add(commandRule);
            }

            AllValidCommands.Add(LoggingNavigationCommand);
        }


        /// <summary>
        /// Determines if this is my command
        /// </summary>
        /// <param name="commandID"><see cref="MenuInfo"/></param>
        /// <returns></returns>
        public override bool IsMyCommand(int commandID)
        {
            if (commandID == (int)LocalCommands.DisplayErrorLog)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handle Route the command
        /// </summary>
        /// <param name="command">The command to route</param>
        /// <param name="viewType">currently unused</param>
        /// <returns></returns>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            bool result = false;

            // Any routed ID is cast and stored, even one that is not DisplayErrorLog, so
            // HasActiveCommand turns true for it too; only DisplayErrorLog makes this return true.
            _currentCommand = (LocalCommands)command.CommandID;

            if (_currentCommand == LocalCommands.DisplayErrorLog)
            {
                result = true;
            }
            return result;
        }




        /// <summary>
        /// Handle the active command
        /// </summary>
        /// <returns></returns>
        public override bool HasActiveCommand()
        {
            return _currentCommand != LocalCommands.NoCommand;
        }

        /// <summary>
        /// Get the next command to pass to the view
        /// </summary>
        /// <returns></returns>
        public override CommandStep GetNextCommandStep()
        {
            // An empty step is returned in every case; the dialog is modal, so this call blocks
            // until the user closes it.
            CommandStep cmdStep = new CommandStep();

            if (_currentCommand == LocalCommands.DisplayErrorLog)
            {
                var props = new DisplayErrorLogDialogProperties(_logContainer);
                var dialog = new Controls.Error_Logging.ErrorLogDialog(props);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The log is cleared only when the dialog ends with OK and the dialog has set
                    // ClearLog on the shared properties object; any other result leaves the
                    // entries in place.
                    if (props.ClearLog)
                        _logContainer.Clear();
                }
            }
            return cmdStep;
        }

        /// <inheritdoc/>
        public override bool CommandStepUserResults(CommandStep step)
        {
            bool abort = false;

            // Setting the command back to NoCommand ends the active state after one pass of the
            // dialog; abort stays false, so this never asks for an abort.
            if (_currentCommand == LocalCommands.DisplayErrorLog)
            {
                _currentCommand = LocalCommands.NoCommand;
            }

            return abort;
        }

        /// <summary>
        /// Receive information about the state of the commmand 
        /// </summary>
        /// <param name="cmd">The command to use</param>
        /// <param name="args">Classification of the message that possibly should be shown</param>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if (cmd != null)
            {
                if (cmd.CommandID == (int)LocalCommands.DisplayErrorLog)
                {
                    // Visibility and enablement both follow the trace flag, so without tracing the
                    // entry is hidden as well as disabled.
                    cmd.Visible = cmd.Enabled = SecurityChecker.IsSystemTrace;
                }
            }
        }
        public override InputMode SupportedInputModes => InputMode.AllInputModesSupported;
        /// <summary>
        /// Abort the command in progress
        /// </summary>
        /// <returns>If True remove from view and add to walk away list, if false leave where it is at</returns>
        public override bool AbortCommand()
        {
            // Always reports true after resetting to idle.
            _currentCommand = LocalCommands.NoCommand;
            return true;
        }

        public override string GetFriendlyName()
        {
            return "Command Logging";
        }

        private void Instance_ErrorMessaged(IErrorMessage message, string callingAppID)
        {
            // Each error is stored with whatever context is current; errors arriving outside any
            // routed command get null command and job names.
            _logContainer.Add(message.Severity,
                              _lastRoutedCMDName,
                              _currentJobName,
                              message.Message,
                              message.Description);
        }

        private void AppPortal_CommandAbortComplete(IViewRouter sender)
        {
            _lastRoutedCMDName = null;
            _currentJobName = null;
        }

        private void AppPortal_CommandRoutingBegin(Command cmd, IViewRouter viewRouter, IUserInput handler)
        {
            // The null-conditional operators give a null name when cmd or viewRouter is null; for
            // a non-null cmd, Definition is still read directly.
            _lastRoutedCMDName = cmd?.Definition.DisplayName;
            _currentJobName = viewRouter?.FullName;
        }
    }
}
