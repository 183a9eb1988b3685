/*
 * Reads the designer's command-line switches once at startup and then carries out the single
 * command they select. ParseCommandLineArguments must run first: it records one command option,
 * the category list, the report name, an optional data context and the user flag, stopping at the
 * first invalid token. PreprocessCommandLineOption then acts on that option, either showing the
 * open dialog, loading a named report, preparing a new report with categories, or showing the help
 * window. The caller reads the outcome through ReportToProcess, BlockToProcess,
 * InitialReportCategories and the context properties. Every failure path shows a message and
 * leaves CanContinue false, which tells the caller to terminate.
 */
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using System.Globalization;
using LormeNix.Reporting.View.Designer;
using System.Windows;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Enumerations;
using System.Linq;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Singleton class to handle command line arguments and verification.
    /// </summary>
    public class CommandLineManager
    {
        /// <summary>
        /// Created on first access by Instance and then kept for the life of the process.
        /// </summary>
        static CommandLineManager _instance;
        bool _canContinue;
        bool _isLormeNixUser;
        CommandOption _commandOption;
        /// <summary>
        /// Raw comma-separated text from -CT, parsed only when a new report is created.
        /// </summary>
        string _categories;
        /// <summary>
        /// Set only by SetCommandParameter from the token after -VR, and used as the report's
        /// translated name.
        /// </summary>
        string _selectionName = string.Empty;
        ReportDefinition _reportToProcess;
        ReportBlock _blockToProcess;
        IList<ReportDefinitionCategory> _initialReportCategories;

        /// <summary>
        /// True only when a -CO value parsed successfully in the latest ParseCommandLineArguments
        /// call.
        /// </summary>
        bool _hasContext;
        DataContextPart _primaryContextPart;
        List<DataContextPart> _secondaryContextParts;

        /// <summary>
        /// Returns an instance of the singleton class.
        /// </summary>
        public static CommandLineManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CommandLineManager();
                }
                return _instance;
            }
        }

        public bool CanContinue
        {
            get
            {
                return _canContinue;
            }
        }

        public bool IsLormeNixUser
        {
            get
            {
                return _isLormeNixUser;
            }
        }

        public ReportDefinition ReportToProcess
        {
            get
            {
                return _reportToProcess;
            }
        }

        public ReportBlock BlockToProcess
        {
            get
            {
                return _blockToProcess;
            }
        }

        public IList<ReportDefinitionCategory> InitialReportCategories
        {
            get
            {
                return _initialReportCategories;
            }
        }

        public bool HasContext
        {
            get { return _hasContext; }
        }

        public DataContextPart PrimaryContextPart
        {
            get { return _primaryContextPart; }
        }

        public List<DataContextPart> SecondaryContextParts
        {
            get { return _secondaryContextParts; }
        }

        private CommandLineManager()
        {
            // A fresh instance allows startup to continue with no command.
            _canContinue = true;
            _commandOption = CommandOption.None;
        }

        /// <param name="arguments">string[]</param>
        /// <returns>bool - Indicates if the application can continue opening Designer, else application is terminated</returns>
        public bool ParseCommandLineArguments(string[] arguments)
        {
            // Reset on every call, so a context from an earlier parse never carries over.
            _hasContext = false;

            if (arguments != null && arguments.Length != 0)
            {
                ProcessArguments(arguments);
            }
            else
            {
                _commandOption = CommandOption.None;
                _canContinue = true;
            }

            return _canContinue;
        }

        public bool PreprocessCommandLineOption()
        {
            // Initialise ownership if the user is a LormeNix User
            if (IsLormeNixUser)
            {
                // Ownership is initialised before any command runs, so the -MU switch applies to
                // every option.
                SecurityContext.InitialiseLormeNixOwnership(true);
            }

            switch (_commandOption)
            {
                case CommandOption.None:
                    _canContinue = true;
                    break;
                case CommandOption.OpenReport:
                    _canContinue = SelectReport();
                    break;
                case CommandOption.ViewReport:
                    _canContinue = PrepareCommandLineReport();
                    break;
                case CommandOption.Help:
                    _canContinue = ShowCommandLineHelpWindow();
                    break;
                case CommandOption.NewReport:
                    _canContinue = NewReport();
                    break;
                // The switch handles every enum member, so this branch is reached only by a value
                // outside them.
                default:
                    _canContinue = false;
                    break;
            }

            return _canContinue;
        }
        
        private void ProcessArguments(string[] tokens)
        {
            // Resets all parse results, so only the latest argument list counts.
            _canContinue = true;
            _isLormeNixUser = false;
            _commandOption = CommandOption.None;
            _categories = string.Empty;
            _initialReportCategories = null;

            for (int i = 0; i < tokens.Length; i++)
            {
                if (tokens[i] != null)
                {
                    // Matching is case-insensitive and ignores surrounding spaces; "-vr " is
                    // treated as "-VR".
                    string switchToken = tokens[i].ToUpperInvariant().Trim();

                    switch (switchToken)
                    {
                        case "-OR":
                            SetCommandOption(CommandOption.OpenReport, tokens[i]);
                            break;
                        case "-VR":
                            if (SetCommandOption(CommandOption.ViewReport, tokens[i]))
                            {
                                // Returns the index of the consumed report name, so the loop's own
                                // increment steps past it. For example, with ["-VR", "Sales"], i
                                // becomes 1 here and the loop then ends at 2.
                                i = SetCommandParameter(tokens, i, "AppArgument_ReportNameMustBeSpecified");
                            }
                            break;
                        case "-NR":
                            SetCommandOption(CommandOption.NewReport, tokens[i]);
                            break;
                        case "-CT":
                            // The next token is consumed as the category list; a missing value
                            // stops parsing with an error.
                            if (CommandLineHelper.IsParameterToken(tokens, i + 1))
                            {
                                _categories = tokens[i + 1];
                                i++;
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_CategoryMustBeSpecified", null);
                            }

                            break;
                        case "-CO":

                            if (CommandLineHelper.IsParameterToken(tokens, i + 1))
                            {
                                string errorToken;

                                // On failure errorToken carries the part of the context string
                                // that could not be parsed, and it is shown in the message.
                                if(DataContextHelper.TryParseContextString(tokens[i + 1], out _primaryContextPart, out _secondaryContextParts, out errorToken))
                                {
                                    i++; // if parsing was successful, advance beyond this value.
                                    _hasContext = true;
                                }
                                else
                                {
                                    InvalidCommandLine("AppArgument_InvalidContextString", errorToken);
                                }
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_ContextStringMustBeSpecified", null);
                            }

                            break;
                        case "-?":
                            SetCommandOption(CommandOption.Help, tokens[i]);
                            break;
                        case "-MU":
                            _isLormeNixUser = true;
                            break;
                        // Accepted so it does not fall through to the invalid-switch error;
                        // nothing is recorded for it.
                        case "-NOSPLASH":
                            
                            break;
                        default:
                            // Common switches may carry a value; the following token is skipped
                            // when it is a parameter or empty, and is otherwise parsed as the next
                            // switch.
                            if (CommandLineHelper.IsCommonCommand(switchToken))
                            {
                                if (CommandLineHelper.IsParameterTokenOrEmpty(tokens, i + 1))
                                {
                                    i++;
                                }
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_NotAValidSwitch", tokens[i]);
                            }
                            break;
                    }

                    // Any error above sets CanContinue to false, so the remaining tokens are not
                    // examined.
                    if (!CanContinue)
                    {
                        break;
                    }
                }
            }
        }

        private bool SetCommandOption(CommandOption option, string token)
        {
            // Only one command per command line: "-OR -NR" records OpenReport and then fails on
            // the "-NR" token, shown as typed.
            if (_commandOption == CommandOption.None)
            {
                _commandOption = option;
                return true;
            }
            else
            {
                InvalidCommandLine("AppArgument_MultipleCommands", token);
                return false;
            }
        }

        private int SetCommandParameter(string[] tokens, int tokenIndex, string requiredParameterMessageKey)
        {
            // Parameter is optional
            if (CommandLineHelper.IsParameterToken(tokens, tokenIndex + 1))
            {
                _selectionName = tokens[tokenIndex + 1];
                return tokenIndex + 1;
            }

            // If required, then fail.
            if (requiredParameterMessageKey != null)
            {
                this.InvalidCommandLine(requiredParameterMessageKey, null);
            }

            return tokenIndex;
        }

        /// <summary>
        /// Opens the Designer with the specified report or block. Actual application
        /// is initiated from the calling module after this method returns true 
        /// </summary>
        /// <returns>true if the Report loaded successfully.</returns>
        private bool SelectReport()
        {
            bool retVal = false;

            // Check if the user has permission to edit and view the requested reportingitem
            if (ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.Execute))
            {
                // Using the "Open" window
                OpenWindowSettings windowSettings = new OpenWindowSettings(ReportingItemType.Report, null);

                OpenDesignReportingItemWindow openWindow = new OpenDesignReportingItemWindow(PersistFor.Designer);
                OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(false, PersistFor.Designer, windowSettings);
                openWindow.DataContext = viewModel;

                FusionIntegrationHelper.SuppressSplashScreenOnIdle(openWindow);
                // A cancelled dialog returns false and leaves the earlier report and block values
                // in place.
                if (openWindow.ShowDialog().GetValueOrDefault())
                {
                    FusionIntegrationHelper.RestoreSplashScreen();

                    // Exactly one of report or block is set and the other cleared, so the caller
                    // can tell which one was chosen.
                    if (viewModel.IsReportSelected)
                    {
                        _reportToProcess = viewModel.SelectedReportingItem.Report;
                        _blockToProcess = null;
                    }
                    else
                    {
                        _blockToProcess = viewModel.SelectedReportingItem.Block;
                        _reportToProcess = null;
                    }
                    retVal = true;
                }
            }
            else
            {
                // The splash screen is hidden before the error is displayed.
                FusionIntegrationHelper.HideSplashScreen();
                CommandLineHelper.DisplayError(ReportingResourceHelper.GetResourceString("Security_CannotEditReports"));
            }

            return retVal;
        }

        private bool NewReport()
        {
            // Check if the user has permission to edit and view the requested reportingitem
            bool retVal = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.Execute);

            if (retVal)
            {
                // The new definition is created before the categories are checked and stays set
                // even when a category lookup fails below.
                _reportToProcess = new ReportDefinition();
                
                if (string.IsNullOrEmpty(_categories))
                {
                    _initialReportCategories = null;
                }
                else
                {
                    // Parse the category string for a list items
                    var categoryStrings = _categories.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Keyed by category Id, so naming the same category twice, or by both its Guid
                    // and its name, yields one entry.
                    var initialCategories = new Dictionary<Guid, ReportDefinitionCategory>();

                    var categoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

                    foreach (var categoryString in categoryStrings)
                    {
                        // Whitespace-only entries, such as the middle of "A, ,B", are skipped
                        // rather than reported.
                        if (!string.IsNullOrWhiteSpace(categoryString))
                        {
                            Guid id;
                            ReportDefinitionCategory category = null;
                         
                            // An entry that parses as a Guid is looked up by id; any other text is
                            // looked up by translated name.
                            if(Guid.TryParse(categoryString, out id))
                            {
                                category = categoryManager.Get(id);
                            }
                            else
                            {
                                // Otherwise use translated name first
                                category = categoryManager.GetByTranslatedName(categoryString);
                            }

                            if (category == null)
                            {
                                // The first unknown entry stops processing; any categories
                                // collected so far are discarded and InitialReportCategories keeps
                                // its earlier value.
                                InvalidCommandLine("AppArgument_CategoryDoesNotExistFormat", categoryString);
                                return false;
                            }
                            else
                            {
                                initialCategories[category.Id] = category;
                            }
                        }
                    }

                    _initialReportCategories = initialCategories.Values.ToArray();
                }

            }
            else
            {
                FusionIntegrationHelper.HideSplashScreen();
                CommandLineHelper.DisplayError(ReportingResourceHelper.GetResourceString("Security_CannotEditReports"));
            }

            return retVal;
        }

        /// <summary>
        /// Executes report from the command line.
        /// Main purpose is to handle opening a report by name and viewing it
        /// </summary>
        private bool PrepareCommandLineReport()
        {
            // Check if the user has permission to edit and view the requested reportingitem
            bool retVal = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.Execute);
            
            if (retVal)
            {
                // Query the database for the requested report
                _reportToProcess = ManagerBCMapper.Instance
                    .GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>()
                    .GetByTranslatedName(_selectionName);

                if (_reportToProcess != null)
                {
                    // A report found but not allowed for the user only shows the access message
                    // and falls through to return false.
                    if (_reportToProcess.IsAllowed)
                    {
                        // Prepare the report for execution
                        ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, _reportToProcess, false);
                        return true;
                    }
                    else
                    {
                        ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
                    }
                }
                else
                {
                    InvalidCommandLine("AppArgument_ReportNotExist", _selectionName);
                }
            }
            else
            {
                FusionIntegrationHelper.HideSplashScreen();
                CommandLineHelper.DisplayError(ReportingResourceHelper.GetResourceString("Security_CannotEditReports"));
            }

            // Reached on every failure path: no permission, unknown name or no access.
            return false;
        }

        /// <summary>
        /// Shows command line help window
        /// </summary>
        /// <returns>true for OK click and false for Cancel click</returns>
        private bool ShowCommandLineHelpWindow()
        {
            DesignerCommandLineHelpWindow helpWindow = new DesignerCommandLineHelpWindow(true);
            CommandLineHelpViewModel viewModel = new CommandLineHelpViewModel();
            helpWindow.DataContext = viewModel;

            // The help command opens no report or block, so both are cleared before the window is
            // shown.
            _reportToProcess = null;
            _blockToProcess = null;

            FusionIntegrationHelper.HideSplashScreenOnIdle(helpWindow);
            // Only a true dialog result continues startup; false or a null result from closing the
            // window ends it.
            if (helpWindow.ShowDialog().GetValueOrDefault())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows message window for command line arguments and terminates the application.
        /// </summary>
        private void InvalidCommandLine(string formatKey, string token)
        {
            // The token fills the message's {0} placeholder; a null token formats as an empty
            // string.
            string format = ReportingResourceHelper.GetResourceString(formatKey);
            // Format the message
            string message = string.Format(CultureInfo.InvariantCulture, format, token);

            SplashScreenHelper.HideFastSplashScreen();
            FusionIntegrationHelper.HideSplashScreen();
            CommandLineHelper.DisplayError(message);
            // Clearing this flag stops ProcessArguments at the current token and is the value that
            // ParseCommandLineArguments and PreprocessCommandLineOption return.
            _canContinue = false;
        }

        #region Enumerations

        private enum CommandOption
        {
            /// <summary>
            /// None is the zero value, so an option that was never set means no command was given.
            /// </summary>
            None = 0,
            OpenReport,
            ViewReport,
            Help,
            NewReport
        }

        #endregion
    }
}
