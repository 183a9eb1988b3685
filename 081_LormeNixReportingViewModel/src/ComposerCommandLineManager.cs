/*
 * Turns the composer's command-line switches into one pending command, then carries out that
 * command before the main window opens. A caller runs ParseCommandLineArguments first; it records
 * the command, the category text, the context string and the user flag.
 * PreprocessCommandLineOption then acts on the recorded command: it opens a report picker, loads a
 * named report, creates a blank report with categories, or shows help. Both methods return
 * CanContinue, which InvalidCommandLine and the validation steps set to false after showing an
 * error. Results stay on the lazily created singleton and are read back through ReportToProcess,
 * InitialReportCategories and the context properties.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Composer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.ViewModel.Composer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.ViewModel
{
    public class ComposerCommandLineManager
    {
        /// <summary>
        /// At most one value other than None is recorded per command line; SetCommandOption turns a
        /// second command switch into an error.
        /// </summary>
        private enum CommandOption
        {
            None,
            OpenReport,
            ViewReport,
            Help,
            NewReport
        }

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static ComposerCommandLineManager _instance;

        private bool _canContinue;
        private bool _isLormeNixUser;
        private CommandOption _commandOption;
        /// <summary>
        /// Raw text following -CT, kept unsplit until NewReport divides it at commas.
        /// </summary>
        private string _categories;
        private ReportDefinition _reportToProcess;
        private IList<ReportDefinitionCategory> _initialReportCategories;

        /// <summary>
        /// These three fields are set by the -CO switch; _hasContext is reset on every parse.
        /// </summary>
        private bool _hasContext;
        private DataContextPart _primaryContextPart;
        private List<DataContextPart> _secondaryContextParts;

        public static ComposerCommandLineManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ComposerCommandLineManager();
                }

                return _instance;
            }
        }

        public bool CanContinue
        {
            get { return _canContinue; }
        }

        public bool IsLormeNixUser
        {
            get { return _isLormeNixUser; }
        }

        public ReportDefinition ReportToProcess
        {
            get { return _reportToProcess; }
        }

        public IList<ReportDefinitionCategory> InitialReportCategories
        {
            get { return _initialReportCategories; }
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

        /// <summary>
        /// Report name taken from the token after -VR, and looked up later in
        /// PrepareCommandLineReport.
        /// </summary>
        private string _selectionName = String.Empty;

        private ComposerCommandLineManager()
        {
            _canContinue = true;
            _commandOption = CommandOption.None;
        }

        public bool ParseCommandLineArguments(string[] arguments)
        {
            _hasContext = false;

            // A null or empty argument array means no command: the composer simply continues.
            if (arguments != null && arguments.Length > 0)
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
            // The ownership mode is set before any command runs, so report lookups and dialogs
            // already see it.
            if (IsLormeNixUser)
            {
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
                // Reached only for a value outside the declared options, which stops start-up.
                default:
                    _canContinue = false;
                    break;
            }

            return _canContinue;
        }

        private void ProcessArguments(string[] tokens)
        {
            // State is reset first so each parse starts from defaults, then tokens are read left
            // to right.
            _canContinue = true;
            _isLormeNixUser = false;
            _commandOption = CommandOption.None;
            _categories = string.Empty;
            _initialReportCategories = null;

            for (int index = 0; index < tokens.Length; index++)
            {
                if (tokens[index] != null)
                {
                    // Switches are matched after invariant upper-casing and trimming, so " -vr "
                    // is treated as "-VR".
                    string token = tokens[index].ToUpperInvariant().Trim();

                    switch (token)
                    {
                        case "-OR":
                            SetCommandOption(CommandOption.OpenReport, tokens[index]);
                            break;

                        case "-VR":
                            if (SetCommandOption(CommandOption.ViewReport, tokens[index]))
                            {
                                // Returns the index of the consumed name, and the loop's increment
                                // steps past it: for ["-vr", "Sales"] it returns 1 and the next
                                // token read is at index 2.
                                index = SetCommandParameter(tokens, index, "AppArgument_ReportNameMustBeSpecified");
                            }
                            break;
                        case "-NR":
                            SetCommandOption(CommandOption.NewReport, tokens[index]);
                            break;
                        case "-CT":
                            // The next token is taken only if CommandLineHelper counts it as a
                            // parameter; otherwise the switch is an error.
                            if (CommandLineHelper.IsParameterToken(tokens, index + 1))
                            {
                                // Stored with its original casing, because category names are
                                // resolved later by translated name.
                                _categories = tokens[index + 1];
                                index++;
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_CategoryMustBeSpecified", null);
                            }
                            break;
                        case "-CO":
                            if (CommandLineHelper.IsParameterToken(tokens, index + 1))
                            {
                                string errorMessage;

                                // Because they are out arguments, both context fields are
                                // overwritten whether or not parsing succeeds; on failure the
                                // parser's message fills the error text.
                                if (DataContextHelper.TryParseContextString(tokens[index + 1], out _primaryContextPart,
                                    out _secondaryContextParts, out errorMessage))
                                {
                                    index++;
                                    _hasContext = true;
                                }
                                else
                                {
                                    InvalidCommandLine("AppArgument_InvalidContextString", errorMessage);
                                }
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_ContextStringMustBeSpecified", null);
                            }
                            break;
                        case "-?":
                            SetCommandOption(CommandOption.Help, tokens[index]);
                            break;

                        case "-MU":
                            _isLormeNixUser = true;
                            break;
                        case "-NOSPLASH":
                            //nothing to do here as the splash is shown at the start of the composer apps anyway
                            break;
                        default:
                            // Switches shared with other applications are accepted here, and their
                            // following token is skipped when present.
                            if (CommandLineHelper.IsCommonCommand(token))
                            {
                                if (CommandLineHelper.IsParameterTokenOrEmpty(tokens, index + 1))
                                {
                                    index++;
                                }
                            }
                            else
                            {
                                InvalidCommandLine("AppArgument_NotAValidSwitch", tokens[index]);
                            }
                            break;
                    }

                    // Parsing stops at the first error, so only one message is shown.
                    if (!CanContinue)
                    {
                        return;
                    }
                }
            }
        }

        private bool SetCommandOption(CommandOption option, string token)
        {
            // The first command wins: for "-OR -NR", -NR triggers the multiple-commands error.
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
            if (CommandLineHelper.IsParameterToken(tokens, tokenIndex + 1))
            {
                _selectionName = tokens[tokenIndex + 1];
                return tokenIndex + 1;
            }
            else
            {
                // A null key makes the parameter optional: a missing value is then accepted
                // silently and the index is left unchanged.
                if (requiredParameterMessageKey != null)
                {
                    InvalidCommandLine(requiredParameterMessageKey, null);
                }

                return tokenIndex; // No parameter
            }
        }

        private bool SelectReport()
        {            
            //limit the selection to composer reports
            var openWindowSettings = new OpenWindowSettings(ReportingItemType.Report, null);
            // Modal picker limited to composer reports. Cancelling returns false, and the splash
            // screen is restored only after a report that passes validation.
            var window = new OpenDesignReportingItemWindow(PersistFor.Composer);
            var openReportViewModel = new OpenDesignReportingItemViewModel(false, PersistFor.Composer, openWindowSettings);
            window.DataContext = openReportViewModel;
            FusionIntegrationHelper.SuppressSplashScreenOnIdle(window);        
            bool? result = window.ShowDialog();

            if (result == true)
            {
                _reportToProcess = openReportViewModel.SelectedReportingItem.Report;

                if (ReportToProcessValidation())
                {
                    FusionIntegrationHelper.RestoreSplashScreen();
                    return true;
                }
            }

            return false;
        }

        private bool NewReport()
        {
            // Only administrators may create a report from the command line; others get an error
            // and start-up stops.
            if (ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.Administrator))
            {
                _reportToProcess = new ReportDefinition();
                _reportToProcess.ComposerModel = "<ComposedReport/>";
                // RemoveEmptyEntries drops gaps such as ",,", but whitespace-only pieces remain,
                // which is why each piece is checked with IsNullOrWhiteSpace.
                string[] categories = _categories.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Dictionary<Guid, ReportDefinitionCategory> newReportCategories =
                    new Dictionary<Guid, ReportDefinitionCategory>();
                ReportDefinitionCategoryManagerBC reportCategoryManager =
                    ManagerBCMapper.Instance.GetManagerBC<
                        ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();


                foreach (string category in categories)
                {
                    if (!string.IsNullOrWhiteSpace(category))
                    {
                        Guid categoryId;
                        ReportDefinitionCategory reportCategory = null;
                      
                        // A piece that parses as a Guid is looked up by id; any other text is
                        // looked up by its translated name.
                        if (Guid.TryParse(category, out categoryId))
                        {
                            reportCategory = reportCategoryManager.Get(categoryId);
                        }
                        else
                        {
                            reportCategory = reportCategoryManager.GetByTranslatedName(category);
                        }

                        if (reportCategory == null)
                        {
                            //fail the process all together to ensure that any categories that are expected 
                            // - that fail - have a chance to be known. 
                            InvalidCommandLine("AppArgument_CategoryDoesNotExistFormat", category);
                            return false;
                        }


                        // Keying by Id removes duplicates, so naming the same category by name and
                        // by Guid yields one entry.
                        newReportCategories[reportCategory.Id] = reportCategory;
                    }
                }


                // Copied to an array so the exposed list is separate from the dictionary.
                _initialReportCategories = newReportCategories.Values.ToArray();
          
                return true;
            }

            FusionIntegrationHelper.HideSplashScreen();
            string message = ReportingResourceHelper.GetResourceString("Security_CannotEditReports");
            CommandLineHelper.DisplayError(message);

            return false;
        }

        private bool PrepareCommandLineReport()
        {
            // The name comes from the token after -VR and is looked up by its translated name.
            _reportToProcess = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetByTranslatedName(_selectionName);

            if (_reportToProcess != null)
            {
                // A report the user may not access produces an access message and is cleared, so
                // no report is carried forward.
                if (!_reportToProcess.IsAllowed)
                {
                    ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
                    _reportToProcess = null;
                    return false;
                }

                if (ReportToProcessValidation())
                {
                    // Realise templates so the report template can be detected as active or not active.
                    ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, _reportToProcess);

                    return true;
                }
            }
            else
            {
                InvalidCommandLine("AppArgument_ReportNotExist", _selectionName);
            }

            return false;
        }

        private bool ShowCommandLineHelpWindow()
        {
          
            // Help is shown as a modal dialog; only a true dialog result lets the composer
            // continue.
            ComposerCommandLineHelpWindow window = new ComposerCommandLineHelpWindow(true);
            CommandLineHelpViewModel commandLineHelpViewModel = new CommandLineHelpViewModel();
            window.DataContext = commandLineHelpViewModel;
            // Cleared so nothing is opened after the help window closes.
            _reportToProcess = null;

            FusionIntegrationHelper.HideSplashScreenOnIdle(window);
            bool? result = window.ShowDialog();

            if (result == true)
            {
                return true;
            }

            return false;
        }

        private void InvalidCommandLine(string formatKey, string token)
        {
            string format = ReportingResourceHelper.GetResourceString(formatKey);
            // The offending token fills the {0} slot of the localized format, formatted with the
            // invariant culture.
            string message = string.Format(CultureInfo.InvariantCulture, format, token);
            // Both splash screens are hidden so they do not cover the error message.
            SplashScreenHelper.HideFastSplashScreen();
            FusionIntegrationHelper.HideSplashScreen();
            CommandLineHelper.DisplayError(message);
            // Setting this to false makes ProcessArguments stop at its next check and makes both
            // public entry points return false.
            _canContinue = false;
        }

        private bool ReportToProcessValidation()
        {
            //check that we can actually support this report
            if (!ReportDefinitionManagerBC.IsComposedReportDefinition(_reportToProcess))
            {
                string message = string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_OpenError"), _reportToProcess.Name);
                FusionIntegrationHelper.HideSplashScreen();
                CommandLineHelper.DisplayError(message);
                _reportToProcess = null;
                return false;
            }
            return true;
        }


    }
}
