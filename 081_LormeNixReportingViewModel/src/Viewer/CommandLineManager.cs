using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Reporting.ViewModel.Viewer
	{
	/// <summary>
	/// The class that handles command line options.
	/// </summary>
	public class CommandLineManager
		{
		private enum CommandOption
			{
			None,
			OpenScheme,
			OpenReport,
			OpenTask,
			ViewScheme,
			ViewReport,
			SubmitScheme,
			SubmitReport,
			PerformTask,
			Help,
			ImportScheme,
			ImportReport,
			UseQueue,
			CheckLogicalPrograms,
			CheckLogicalPrinters,
			}

		private static CommandLineManager _instance;
		private bool _hasExit;
		private bool _exitAfterSubmit;
		private bool _showWindow;
		private bool _showSummaryView;
		private bool _canContinue;
		private bool _isHosted;
		private IHostWindow _hostWindow;
		private Rect? _hostRectangle;
		private bool _isLormeNixUser;
		private DeliveryDefinition _deliveryDefinition;
		private string _contextManagerPreferredAdaptor;
		private string _modelessSupressionAdaptor;
		private bool _allowModelessAdaptorSuppression;
		private Window _currentModelessViewer;
		private bool _loggingRequested;
		private string _logFilePath;
		private bool _hasFastWaitOption;
		private bool _hasHeadlessOption;
		private bool _testModeRequested;
		private string _testConfigurationFilePath;
		private TestConfigurationDescriptor _externalTestConfiguration;
		private bool _suppressParameterInput;
		private bool _suppressParameterAlwaysPrompt;
		private string _selectionName = String.Empty;
		private CommandOption _commandOption;
		private List<string> _selectionNames;
		private ImportControlOptions _controlOptions;
		private string _importOptionCategory;
		private bool _isImportOverwriteSpecified;
		private bool _hasContext;
		private List<ExternalDataContext> _externalDataContexts;
		private List<NamedSelectFromValue> _contextParameters;
		private ViewWhat _viewWhat;
		private List<OutputScheme> _schemesToProcess;

		private CommandLineManager()
			{
			_canContinue = true;
			_commandOption = CommandOption.None;
			}

		/// <summary>
		/// Gets the command line manager instance.
		/// </summary>
		/// <value>The instance.</value>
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

		/// <summary>
		/// Gets a Boolean value indicating if the application can continue operating after command line
		/// processing (For example, if parsing the command options fails, the application cannot continue.
		/// This is also true if the user specifies a help option on the command line).
		/// </summary>
		/// <value><c>true</c> if the application can continue; otherwise, <c>false</c>.</value>
		public bool CanContinue
			{
			get
				{
				return _canContinue;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if the application should show its primary window.
		/// </summary>
		/// <value><c>true</c> the main window should be shown; otherwise, <c>false</c>.</value>
		public bool ShowWindow
			{
			get
				{
				return _showWindow;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if a schedule's summary view only should be displayed.
		/// </summary>
		/// <value><c>true</c> show only the summary view of a schedule; otherwise, <c>false</c>.</value>
		public bool ShowSummaryView
			{
			get
				{
				return _showSummaryView;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if the command line has a close or exit option.
		/// </summary>
		/// <value><c>true</c> if the user specified the close option; otherwise, <c>false</c>.</value>
		public bool HasExitOption
			{
			get
				{
				return _hasExit;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if the application should exit after submitting reports to 
		/// the delivery queue is completed.
		/// </summary>
		/// <value><c>true</c> the application should exit after submit processing; otherwise, <c>false</c></value>
		public bool ExitAfterSubmit
			{
			get
				{
				return _exitAfterSubmit;
				}
			}

		/// <summary>
		/// Gets or sets the host window supplied by an external application that hosts the viewer.
		/// </summary>
		public IHostWindow HostWindow
			{
			get { return _hostWindow; }
			set { _hostWindow = value; _isHosted = true; }
			}

		/// <summary>
		/// Gets or sets the rectangle over which the components of this viewer should position themselves.
		/// </summary>
		/// <value>The host rectangle.</value>
		public Rect? HostRectangle
			{
			get { return _hostRectangle; }
			set { _hostRectangle = value; _isHosted = true; }
			}

		/// <summary>
		/// Gets or sets the current modeless viewer.
		/// </summary>
		/// <value>The current modeless viewer.</value>
		public Window CurrentModelessViewer
			{
			get { return _currentModelessViewer; }
			set { _currentModelessViewer = value;  }
			}

		/// <summary>
		/// Gets a value indicating whether the viewer is running modelessly.
		/// </summary>
		public bool IsModeless
			{
			get
				{
				return _currentModelessViewer != null;
				}
			}

		/// <summary>
		/// Define a delivery definition that over rules default selection for report viewing
		/// </summary>
		public DeliveryDefinition DeliveryDefinition
			{
			get { return _deliveryDefinition; }
			set { _deliveryDefinition = value;  }
			}

		/// <summary>
		/// Gets a Boolean value indicating if a delivery definition was set before the application started
		/// </summary>
		public bool HasPresetDeliveryDefinition
			{
			get
				{
				return _deliveryDefinition != null;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if the user is running the viewer from a host window.  For example, within
		/// an InfoCompose window outside the viewer
		/// </summary>
		public bool IsHosted
			{
			get
				{
				return _isHosted;
				}
			}

		private bool IsStandalone
			{
			get
				{
				return !IsHosted;
				}
			}

		/// <summary>
		/// Gets a Boolean value indicating if the LormeNix user switch was specified on the command line.
		/// This means that all objects created are owned by LormeNix.
		/// </summary>
		public bool IsLormeNixUser
			{
			get
				{
				return _isLormeNixUser;
				}
			}

		/// <summary>
		/// Gets context parameters as specified on the command line.
		/// </summary>
		/// <value>The context parameters.</value>
		public ReadOnlyCollection<NamedSelectFromValue> ContextParameters
			{
			get
				{
				return _contextParameters.AsReadOnly();
				}
			}

		/// <summary>
		/// The ExternalDataContexts property is set by parsing the command line argument.
		/// </summary>
		public IEnumerable<ExternalDataContext> ExternalDataContexts
			{
			get
				{
				return _externalDataContexts;
				}
			private set
				{
				if (_externalDataContexts != value) // This could be the first time (Value's reference may initially be equal to null).
					{
					if (value != null)
						{
						// We make a copy of the value - we don't simply assign it.
						_externalDataContexts = new List<ExternalDataContext>(value);
						}
					else
						{
						_externalDataContexts = new List<ExternalDataContext>();
						}
					}
				}
			}

		/// <summary>
		/// Gets or sets the name of the context manager's preferred data provider.
		/// The value may be null, or an empty string.
		/// </summary>
		public string ContextManagerPreferredAdaptor
			{
			get { return _contextManagerPreferredAdaptor; }
			set { _contextManagerPreferredAdaptor = value; }
			}

		/// <summary>
		/// Gets a value indicating whether instrumentation logging was requested.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if instrumentation logging was requested; otherwise, <c>false</c>.
		/// </value>
		public bool LoggingRequested
			{
			get { return _loggingRequested; }
			}

		/// <summary>
		/// Gets the path of the instrumentation log file.
		/// </summary>
		/// <value>The log file path.</value>
		public string LogFilePath
			{
			get { return _logFilePath; }
			}

		/// <summary>
		/// Gets a value indicating whether the command has fast wait option.
		/// </summary>
		/// <value><c>true</c> if has fast wait option; otherwise, <c>false</c>.</value>
		public bool HasFastWaitOption
			{
			get { return _hasFastWaitOption; }
			}

		/// <summary>
		/// Gets a value indicating whether the -noUI command line option was detected.
		/// </summary>
		/// <value><c>true</c> if no graphical user interface handling was requested; otherwise, <c>false</c>.</value>
		public bool HasHeadlessOption
			{
			get { return _hasHeadlessOption; }
			}

		/// <summary>
		/// Gets a value indicating whether the application is being asked to run in test mode.
		/// </summary>
		/// <value><c>true</c> if test configuration requested; otherwise, <c>false</c>.</value>
		public bool TestModeRequested
			{
			get { return _testModeRequested; }
			}

		/// <summary>
		/// Gets a value indicating whether parameter input should be suppressed.  For now, this
		/// only applies to schedule submission.
		/// </summary>
		/// <value><c>true</c> if parameter input should be suppressed; otherwise, <c>false</c>.</value>
		public bool SuppressParameterInput
			{
			get { return _suppressParameterInput; }
			}

		/// <summary>
		/// Gets a value indicating whether the parameter information window should always be presented, even if
		/// the necessary parameters have default values set in their related parameter lists.
		/// </summary>
		/// <value><c>true</c> if [suppress parameter always prompt]; otherwise, <c>false</c>.</value>
		public bool SuppressParameterAlwaysPrompt
			{
			get { return _suppressParameterAlwaysPrompt; }
			}

		/// <summary>
		/// Gets or sets an info compose provided test configuration.
		/// </summary>
		/// <value>The external test configuration.</value>
		public TestConfigurationDescriptor ExternalTestConfiguration
			{
			get { return _externalTestConfiguration; }
			set { _externalTestConfiguration = value; }
			}

		/// <summary>
		/// Parses the command line arguments.
		/// </summary>
		/// <param name="arguments">The command line arguments.</param>
		/// <returns></returns>
		public bool ParseCommandLineArguments(string[] arguments)
			{
			_hasExit = false;
			_exitAfterSubmit = false;
			_isLormeNixUser = false;
			_hasContext = IsContextSelected();
			_selectionName = null;
			_showSummaryView = false;
			_contextParameters = new List<NamedSelectFromValue>();
			_hasHeadlessOption = DoArgumentsHaveHeadlessOption(arguments);
			_suppressParameterInput = false;

			if (_hasHeadlessOption)
				{
				HeadlessProcessingHelper.EnableHeadlessProcessing();
				}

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

		/// <summary>
		/// Determines if the supplied arguments have specified '-noUI' as an argument.
		/// </summary>
		/// <param name="commandLineArguments">The command line arguments.</param>
		/// <returns><c>true</c> if option was found anywhere in the arguments, <c>false</c> otherwise</returns>
		public static bool DoArgumentsHaveHeadlessOption(string[] commandLineArguments)
			{
			// Check top level arguments first.
			if (commandLineArguments != null)
				{
				foreach (string token in commandLineArguments)
					{
					if (0 == String.Compare(token, "-noUI", true, CultureInfo.InvariantCulture))
						{
						return true;
						}
					}
				}

			// Not found anywhere in the top level arguments
			return false;
			}

		/// <summary>
		/// Preprocesses the command line options that are not tied to a specific command or initiate an action.
		/// </summary>
		/// <returns><c>true</c> if processing can continue; otherwise, <c>false</c>.</returns>
		public bool PreprocessCommandLineOption()
			{
			if (_isLormeNixUser)
				{
				SecurityContext.InitialiseLormeNixOwnership(true);
				}

			if (_loggingRequested)
				{
				if (InstrumentationManager.CheckFileName(_logFilePath))
					{
					InstrumentationManager.Instance.StartLogging();
					}
				else
					{
					InvalidCommandLine("AppArgument_BadInstrumentationLogFile", _logFilePath);
					_canContinue = false;
					return false;
					}
				}

			if (_testModeRequested)
				{
				if (_externalTestConfiguration != null)
					{
					string errors;
					if (!TestManager.Instance.TrySetExternalConfiguration(_externalTestConfiguration, out errors))
						{
						InvalidCommandLine("AppArgument_BadExternalTestConfiguration", errors);
						_canContinue = false;
						return false;
						}
					}
				else
					{
					string errors;
					if (!TestManager.Instance.TryLoadConfiguration(_testConfigurationFilePath, out errors))
						{
						InvalidCommandLine("AppArgument_BadTestConfigurationFile", errors);
						_canContinue = false;
						return false;
						}
					}

				if (TestManager.Instance.InTestMode)
					{
					// Dumping summaries and logs will be handled in-process.   In general,
					// there are no deliveries modeled when using the Viewer for either
					// headless execution or GUI based execution. If a device is specifically
					// used, it navigates to our in-process MDP output component anyway.
					if (TestManager.Instance.DataProviderSummaryWanted)
						{
						FusionIntegrationHelper.HideSplashScreen();
						using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("TestManager_WritingDataProviderSummary")))
							{
							TestHelper.PrepareDataProviderSummary(TestManager.Instance);
							}
						}

					if (TestManager.Instance.ContextManagerSummaryWanted)
						{
						FusionIntegrationHelper.HideSplashScreen();
						using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("TestManager_WritingContextManagerSummary")))
							{
							TestHelper.PrepareContextManagerSummary(TestManager.Instance);
							}
						}

					if (TestManager.Instance.InstrumentationSummaryWanted)
						{
						InstrumentationManager.Instance.StartLogging();
						InstrumentationManager.Instance.IncludeLowLevelLogging = TestManager.Instance.InstrumentationLowLevelWanted;
						}

					if (TestManager.Instance.HasCommand)
						{
						if (_commandOption != CommandOption.None)
							{
							InvalidCommandLine("AppArgument_NoCommandWithTestModeCommand", String.Empty);
							_canContinue = false;
							return false;
							}

						if (TestManager.Instance.CommandIsScheme)
							{
							_commandOption = CommandOption.ViewScheme;
							_selectionNames = new List<string>(1);
							_selectionNames.Add(TestManager.Instance.ConfiguredCommand);
							}
						else
							{
							_commandOption = CommandOption.ViewReport;
							_selectionName = TestManager.Instance.ConfiguredCommand;
							_deliveryDefinition = TestManager.Instance.GetReportDeliveryDefinition();
							}

						if (!String.IsNullOrEmpty(TestManager.Instance.ConfiguredContext))
							{
							if (_hasContext)
								{
								InvalidCommandLine("AppArgument_NoContextWithTestModeContext", String.Empty);
								_canContinue = false;
								return false;
								}

							// Reassemble an appropriate command line - we'll parse it below.
							DataContextPart primaryPart;
							List<DataContextPart> secondaryParts;
							string context;
							if (DataContextHelper.TryParseContextString(TestManager.Instance.ConfiguredContext, out primaryPart, out secondaryParts, out context))
								{
								SetDataContext(primaryPart, secondaryParts);
								_hasContext = true;
								}
							else
								{
								InvalidCommandLine("AppArgument_InvalidContextString", context);
								_canContinue = false;
								return false;
								}
							}

						if (TestManager.Instance.HasCommandParameters)
							{
							foreach (TestManager.CommandParameter commandParameter in TestManager.Instance.CommandParameters)
								{
								_contextParameters.Add(new NamedSelectFromValue(commandParameter.Name, commandParameter.Value));
								}

							_suppressParameterInput = true;
							_suppressParameterAlwaysPrompt = true;
							}
						}
					else if (_commandOption == CommandOption.None)
						{
						if (TestManager.Instance.ExitAfterCommand)
							{
							_canContinue = false;
							return false;
							}
						}
					}
				}

			switch (_commandOption)
				{
				case CommandOption.None:
					{
					_showWindow = true;
					_canContinue = true;
					break;
					}
				case CommandOption.OpenScheme:
					{
					_canContinue = SelectReportingItem(false);
					break;
					}
				case CommandOption.OpenReport:
					{
					_canContinue = SelectReportingItem(true);
					break;
					}
				case CommandOption.OpenTask:
					{
					_canContinue = SelectTask();
					break;
					}
				case CommandOption.ViewScheme:
				case CommandOption.SubmitScheme:
					{
					_canContinue = PrepareCommandLineScheme();
					break;
					}
				case CommandOption.ViewReport:
				case CommandOption.SubmitReport:
					{
					_canContinue = PrepareCommandLineReport();
					break;
					}
				case CommandOption.PerformTask:
					{
					_canContinue = PrepareCommandLineTask();
					break;
					}
				case CommandOption.Help:
					{
					_canContinue = ShowCommandLineHelpWindow();
					break;
					}
				case CommandOption.ImportReport:
					{
					_canContinue = ImportReport();
					break;
					}
				case CommandOption.ImportScheme:
					{
					_canContinue = ImportScheme();
					break;
					}
				case CommandOption.UseQueue:
					{
					_canContinue = ProcessUseQueueOption();
					break;
					}
				case CommandOption.CheckLogicalPrograms:
					{
					_canContinue = ProcessCheckProgramsOption();
					break;
					}
				case CommandOption.CheckLogicalPrinters:
					{
					_canContinue = ProcessCheckPrintersOption();
					break;
					}
				default:
					{
					_canContinue = false;
					break;
					}
				}

			return _canContinue;
			}

		/// <summary>
		/// Processes the command line option.
		/// </summary>
		/// <param name="mainViewModel">The main view model.</param>
		public void ProcessCommandLineOption(ViewerMainViewModel mainViewModel)
			{
			// The command line context may be submitted along with a report.
			if (_hasContext)
				{
				mainViewModel.ApplyCommandLineContext(_externalDataContexts);
				}

			switch (_commandOption)
				{
				case CommandOption.None:
					_showWindow = true;
					break;
				case CommandOption.OpenScheme:
				case CommandOption.OpenReport:
				case CommandOption.OpenTask:
				case CommandOption.ViewScheme:
				case CommandOption.ViewReport:
				case CommandOption.SubmitScheme:
				case CommandOption.SubmitReport:
				case CommandOption.PerformTask:
					{
					ProcessSelection(mainViewModel);
					break;
					}
				case CommandOption.Help:
					_showWindow = true;
					break;
				case CommandOption.ImportScheme:
				case CommandOption.ImportReport:
					{
					ProcessSelection(mainViewModel);
					break;
					}
				default:
					{
					_showWindow = true;
					break;
					}
				}
			}

		/// <summary>
		/// Unwraps the output task - essentially returning a scheme for report viewing.
		/// </summary>
		/// <param name="outputTask">The output task.</param>
		/// <param name="scheme">The scheme.</param>
		/// <param name="viewWhat">The view what.</param>
		/// <returns></returns>
		public static bool UnwrapOutputTask(OutputTask outputTask, out OutputScheme scheme, out ViewWhat viewWhat)
			{
			scheme = null;
			OutputTaskAction effectiveAction = ResolveAction(outputTask);
			if (effectiveAction != OutputTaskAction.Unknown)
				{
				if (outputTask.OutputScheme != null)
					{
					scheme = outputTask.OutputScheme;
					viewWhat = effectiveAction == OutputTaskAction.OpenInViewer ? ViewWhat.PreviewScheme : ViewWhat.Preview;
					ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, scheme, false);
					return true;
					}
				else if (outputTask.ReportDefinition != null)
					{
					ReportDefinition reportDefinition = outputTask.ReportDefinition;
					ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportDefinition, false);
					DeliveryDefinition reportDeliveryDefinition = ViewerMainViewModel.GetReportDeliveryDefinition(reportDefinition);
					if (reportDeliveryDefinition != null)
						{
						scheme = ViewerMainViewModel.CreateReportWrapperScheme(reportDefinition, reportDeliveryDefinition);
						viewWhat = effectiveAction == OutputTaskAction.OpenInViewer ? ViewWhat.PreviewReport : ViewWhat.Preview;
						return true;
						}
					}
				}
			scheme = null;
			viewWhat = ViewWhat.Preview;
			return false;
			}

		/// <summary>
		/// Resolves the effective action - either view or submit.  If the action is None, this method brings the
		/// user back to a dialog to select what to do.
		/// </summary>
		/// <param name="outputTask">The output task.</param>
		/// <returns></returns>
		private static OutputTaskAction ResolveAction(OutputTask outputTask)
			{
			OutputTaskAction retval = outputTask.Action;
			if (retval == OutputTaskAction.Unknown)
				{
				SelectActionWindow window = new SelectActionWindow();
				SelectActionViewModel model = new SelectActionViewModel();

				window.DataContext = model;
				window.ShowDialog();
				retval = model.SelectedAction;
				}
			return retval;
			}

		/// <summary>
		/// Initializes the context suppression.
		/// </summary>
		/// <param name="suppressContextAdaptor">The suppress context adaptor.</param>
		/// <param name="allowSuppression">if set to <c>true</c> [allow suppression].</param>
		public void InitializeContextSuppression(string suppressContextAdaptor, bool allowSuppression)
			{
			_modelessSupressionAdaptor = suppressContextAdaptor;
			_allowModelessAdaptorSuppression = allowSuppression;
			}

		/// <summary>
		/// Determines if we should suppress context selection requests for the specified method
		/// </summary>
		/// <param name="currentAdaptor">The current adaptor.</param>
		/// <returns>
		///   <c>true</c> suppress context selection requests for the specified method; otherwise, <c>false</c>.
		/// </returns>
		public bool SupressContextSelection(string currentAdaptor)
			{
			return _allowModelessAdaptorSuppression && _modelessSupressionAdaptor == currentAdaptor;
			}

		/// <summary>
		/// Sets the data contexts.
		/// </summary>
		/// <param name="dataContexts">The data contexts.</param>
		public void SetDataContexts(IEnumerable<ExternalDataContext> dataContexts)
			{
			if (dataContexts == null || dataContexts.Count() == 0)
				ExternalDataContexts = null;
			else
				ExternalDataContexts = dataContexts;
			}

		/// <summary>
		/// Clears the data context.
		/// </summary>
		public void ClearDataContext()
			{
			ExternalDataContexts = null;
			}

		/// <summary>
		/// Sets the data context.
		/// </summary>
		/// <param name="primaryContextPart">The primary context part.</param>
		/// <param name="secondaryContextParts">The secondary context parts.</param>
		public void SetDataContext(DataContextPart primaryContextPart, IEnumerable<DataContextPart> secondaryContextParts)
			{
			if (primaryContextPart != null)
				{
				List<ExternalDataContext> listExternalDataContext = new List<ExternalDataContext>(1);
				listExternalDataContext.Add(new ExternalDataContext(primaryContextPart, secondaryContextParts));
				ExternalDataContexts = listExternalDataContext;
				}
			else
				{
				ExternalDataContexts = null;
				}
			}

		/// <summary>
		/// Processes the command line arguments.
		/// </summary>
		/// <param name="tokens">The args.</param>
		private void ProcessArguments(string[] tokens)
			{
			_canContinue = true;
			_commandOption = CommandOption.None;

			int index = 0;

			while (index < tokens.Length)
				{
				if (tokens[index] != null)
					{
					string currentToken = tokens[index].ToUpperInvariant().Trim();
					switch (currentToken)
						{
						case "-OS":
							if (SetCommandOption(CommandOption.OpenScheme, tokens[index]))
								index = SetOptionalCommandParameter(tokens, index);
							break;
						case "-OR":
							if (SetCommandOption(CommandOption.OpenReport, tokens[index]))
								index = SetOptionalCommandParameter(tokens, index);
							break;
						case "-OT":
							if (SetCommandOption(CommandOption.OpenTask, tokens[index]))
								index = SetOptionalCommandParameter(tokens, index);
							break;
						case "-VS":
							if (SetCommandOption(CommandOption.ViewScheme, tokens[index]))
								index = SetCommandParameters(tokens, index, "AppArgument_SchemeNameMustBeSpecified");
							break;
						case "-VR":
							if (SetCommandOption(CommandOption.ViewReport, tokens[index]))
								index = SetCommandParameter(tokens, index, "AppArgument_ReportNameMustBeSpecified");
							break;
						case "-SS":
							if (SetCommandOption(CommandOption.SubmitScheme, tokens[index]))
								index = SetCommandParameters(tokens, index, "AppArgument_SchemeNameMustBeSpecified");
							break;
						case "-SR":
							if (SetCommandOption(CommandOption.SubmitReport, tokens[index]))
								index = SetCommandParameter(tokens, index, "AppArgument_ReportNameMustBeSpecified");
							break;
						case "-FW":
							_hasFastWaitOption = true;
							break;
						case "-PT":
							if (SetCommandOption(CommandOption.PerformTask, tokens[index]))
								index = SetCommandParameter(tokens, index, "AppArgument_TaskNameMustBeSpecified");
							break;
						case "-CO":
							if (CommandLineHelper.IsParameterToken(tokens, index + 1))
								{
								IEnumerable<ExternalDataContext> outputList;
								string errorContext;
								if (DataContextHelper.TryParseContextString(tokens[index + 1], out outputList, out errorContext))
									{
									SetDataContexts(outputList);
									index++;
									_hasContext = true;
									}
								else
									{
									InvalidCommandLine("AppArgument_InvalidContextString", errorContext);
									}
								}
							else
								{
								InvalidCommandLine("AppArgument_ContextStringMustBeSpecified", null);
								}
							break;
						case "-CP":
							if (CommandLineHelper.IsParameterToken(tokens, index + 1))
								{
								string errorDetails;
								if (TryParseContextParameters(tokens[index + 1], out errorDetails))
									{
									index++;
									}
								else
									{
									InvalidCommandLine("AppArgument_InvalidContextParameters", errorDetails);
									}
								}
							else
								{
								InvalidCommandLine("AppArgument_ContextParametersMustBeSpecified", null);
								}
							break;
						case "-NP":
							_suppressParameterInput = true;
							break;
						case "-NPA":
							_suppressParameterInput = true;
							_suppressParameterAlwaysPrompt = true;
							break;
						case "-EX":
							_hasExit = true;
							break;
						case "-EAS":
							_exitAfterSubmit = true;
							break;
						case "-SV":
							_showSummaryView = true;
							break;
						case "-?":
							SetCommandOption(CommandOption.Help, tokens[index]);
							break;
						case "-IR":
							if (SetCommandOption(CommandOption.ImportReport, tokens[index]))
								index = SetCommandParameters(tokens, index, "AppArgument_ReportPackageMustBeSpecified");
							break;
						case "-IS":
							if (SetCommandOption(CommandOption.ImportScheme, tokens[index]))
								index = SetCommandParameters(tokens, index, "AppArgument_SchemePackageMustBeSpecified");
							break;
						case "-USEQUEUE":
							if (SetCommandOption(CommandOption.UseQueue, tokens[index]))
								index = SetCommandParameter(tokens, index, "AppArgument_UseQueueStateMustBeSpecified");
							break;
						case "-CHECKPROGRAMS":
							if (SetCommandOption(CommandOption.CheckLogicalPrograms, tokens[index]))
								index = SetOptionalCommandParameter(tokens, index);
							break;
						case "-CHECKPRINTERS":
							if (SetCommandOption(CommandOption.CheckLogicalPrinters, tokens[index]))
								index = SetOptionalCommandParameter(tokens, index);
							break;
						case "-LOG":
							_loggingRequested = true;
							if (CommandLineHelper.IsParameterToken(tokens, index + 1))
								{
								_logFilePath = tokens[index + 1];
								index++;
								}
							break;
						case "-TEST":
							_testModeRequested = true;
							if (CommandLineHelper.IsParameterToken(tokens, index + 1))
								{
								_testConfigurationFilePath = tokens[index + 1];
								index++;
								}
							else if (_externalTestConfiguration == null)
								{
								InvalidCommandLine("AppArgument_TestConfigurationMustBeSpecified", null);
								}
							break;
						case "-MU":
							_isLormeNixUser = true;
							break;
						case "-IMPORTOPTIONS":
							if (CommandLineHelper.IsParameterToken(tokens, index + 1))
								{
								index++;
								SetImportOptions(tokens[index]);
								}
							else
								{
								InvalidCommandLine("AppArgument_ImportOptionsMustBeSpecified", null);
								}
							break;
						case "-NOSPLASH":
							// empty but don't remove as otherwise there
							// will be a default case
							break;
						case "-NOUI":
							// The -NOUI option was given, and we're processing arguments normally, not in
							// a pushed down type scenario..
							// Since we had to turn off user interaction so early in processing, we
							// simply dismiss the argument here.
							break;
						default:
						    if (CommandLineHelper.IsCommonCommand(currentToken))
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
					if (!CanContinue)
						{
						return;
						}
					}
				index++;
				}

			// Validate the command combinations: Show summary only works with schedule viewing (for now)
			if (_showSummaryView && _commandOption != CommandOption.ViewScheme && _commandOption != CommandOption.OpenScheme)
                {
				InvalidCommandLine("AppArgument_InvalidSummaryViewCombination", null);
                }

			// Suppressing parameter input requires context parameters
			if (_suppressParameterInput && _contextParameters.Count == 0)
				{
				InvalidCommandLine("AppArgument_InvalidSuppressParameterInputCombination", null);
				}

			// Validate the combinations for -EX (Close)
			// EX Valid in combination with -PT, -SS, -SR, -IR, -IS, -USEQUEUE, -CHECKPROGRAMS and -CHECKPRINTERS
			if (HasExitOption)
				{
				switch (_commandOption)
					{
					// valid inputs
					case CommandOption.PerformTask:
					case CommandOption.SubmitReport:
					case CommandOption.SubmitScheme:
					case CommandOption.ImportReport:
					case CommandOption.ImportScheme:
					case CommandOption.UseQueue:
					case CommandOption.CheckLogicalPrograms:
					case CommandOption.CheckLogicalPrinters:
						break;

					// invalid inputs
					default:
						{
						InvalidCommandLine("AppArgument_InvalidExitCombination", null);
						break;
						}
					}
				}

			// Validate the combinations of -EAS (Exit after submit)
			if (ExitAfterSubmit)
				{
				switch (_commandOption)
					{
					// valid inputs
					case CommandOption.ViewReport:
					case CommandOption.ViewScheme:
						break;

					// invalid inputs
					default:
						{
						InvalidCommandLine("AppArgument_InvalidExitAfterSubmitCombination", null);
						break;
						}
					}
				}

			// Validate the combinations of -FW (Fast wait before exit)
			if (HasFastWaitOption)
				{
				// Allows FW with submit of report or schedule
				if (_commandOption != CommandOption.SubmitReport && _commandOption != CommandOption.SubmitScheme)
					{
					InvalidCommandLine("AppArgument_InvalidFastWaitCombination", null);
					}
				}

			// Validate the combinations of -NoUI (No user interface)
			if (HasHeadlessOption)
				{
				// Allows headless execution with schedule submission only (for now)
				if (_commandOption != CommandOption.SubmitScheme)
					{
					InvalidCommandLine("AppArgument_InvalidHeadlessCombination", null);
					}
				}
			}

		/// <summary>
		/// Attempts to parse a context parameter argument from command line.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="errorDetails">The error details.</param>
		/// <returns></returns>
		private bool TryParseContextParameters(string token, out string errorDetails)
			{
			// PARSE THE -CP command line option - token is the -CP parameter
			errorDetails = string.Empty;

			// Control characters
			const char PARAMALUE_BEGIN = '{';
			const char PARAMALUE_END = '}';
			const char EQUAL = '=';
			const char SEPARATOR = ',';

			// state control
			bool parsingName = true;
			bool parsingValue = false;

			// results
			string name = null;
			string value = null;

			// make sure we have a ',' on the last parameter (or just a ',' for the end of no parameters)
			string tokenWithTrailer;
			if (token[token.Length-1]==SEPARATOR)
				{
				tokenWithTrailer = token;
				}
			else
				{
				tokenWithTrailer = token + SEPARATOR.ToString();
				}

			// aggregation control
			StringBuilder currentResult = new StringBuilder();

			for (int i = 0; i < tokenWithTrailer.Length; i++)
				{
				if (parsingName)
					{
					// reading through name; accumulate til =
					if (tokenWithTrailer[i] == EQUAL)
						{
						parsingName = false;
						name = currentResult.ToString().Trim();
						currentResult = new StringBuilder();
						}
					else
						{
						currentResult.Append(tokenWithTrailer[i]);
						}
					}
				else if (parsingValue)
					{
					// reading through '{val}' so we can embed any comma(s);
					// a literal { is written as {{ and a literal } is written as }}.
					if (tokenWithTrailer[i] == PARAMALUE_BEGIN)
						{
						// accumulate next
						if (tokenWithTrailer[i+1] == PARAMALUE_BEGIN)
							{
							// unbracket it
							currentResult.Append(tokenWithTrailer[i]);
							i++;
							}
						else
							{
							errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterBadBrace"), token);
							return false;
							}
						}
					else if (tokenWithTrailer[i] == PARAMALUE_END)
						{
						// a doubled brace is a literal brace; a single one ends the value
						if (tokenWithTrailer[i+1] == PARAMALUE_END)
							{
							// accumulate one; advance further
							currentResult.Append(tokenWithTrailer[i]);
							i++;
							}
						else
							{
							// stop accumulating...
							parsingValue = false;
							value = currentResult.ToString();
							currentResult = new StringBuilder();
							}
						}
					else
						{
						// accumulate a character
						currentResult.Append(tokenWithTrailer[i]);
						}
					}
				else
					{
					// we're not accumulating in either structure; finishing a parameter; ignore whitespace
					if (!Char.IsWhiteSpace(tokenWithTrailer[i]))
						{
						// what terminates or sets up accumulation? parameter end, '{', or the start of a new name
						if (tokenWithTrailer[i] == SEPARATOR)
							{
							// a separator needs both a name and a value before it
							if (string.IsNullOrEmpty(name))
								{
								errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterMissingName"), token);
								return false;
								}
							if (value == null)
								{
								errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterMissingValue"), token);
								return false;
								}

							// create a name parameter value object and store it in the context parameter list
							_contextParameters.Add(new NamedSelectFromValue(name, value));
							name = null;
							value = null;
							}
						else if (tokenWithTrailer[i] == PARAMALUE_BEGIN)
							{
							parsingValue = true;
							}
						else
							{
							// a new name may only start once the previous parameter is complete;
							// nothing else is legal.
							if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(value))
								{
								currentResult.Append(tokenWithTrailer[i]);
								parsingName = true;
								}
							else
								{
								errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterBadlyFormed1"), token);
								return false;
								}
							}
						}
					}
				}

			// incomplete assembly of context parameter catches unfinished name= or unfinished {context parameter values}, which are errors;
			// also catches empty context parameter completion
			if ((parsingName || !string.IsNullOrEmpty(name)) || parsingValue || !string.IsNullOrEmpty(value))
				{
				errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterBadlyFormed"), token);
				return false;
				}

			if (_contextParameters.Count==0)
				{
				errorDetails = string.Format(ReportingResourceHelper.GetResourceString("AppArgument_ContextParameterNoneSupplied"), token);
				return false;
				}

			return true;
			}

		/// <summary>
		/// Sets the command option.
		/// </summary>
		/// <param name="option">The option.</param>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		private bool SetCommandOption(CommandOption option, string token)
			{
			if (_commandOption == CommandOption.None)
				{
				_commandOption = option;
				return true;
				}
			InvalidCommandLine("AppArgument_MultipleCommands", token);
			return false;
			}

		/// <summary>
		/// Sets the optional command parameter.
		/// </summary>
		/// <param name="tokens">The tokens.</param>
		/// <param name="tokenIndex">Index of the token.</param>
		/// <returns></returns>
		private int SetOptionalCommandParameter(string[] tokens, int tokenIndex)
			{
			return SetCommandParameter(tokens, tokenIndex, null);
			}

		/// <summary>
		/// Sets the command parameter.
		/// </summary>
		/// <param name="tokens">The tokens.</param>
		/// <param name="tokenIndex">Index of the token.</param>
		/// <param name="requiredParameterMessageKey">if <c>null</c> not required; otherwise the specified error if missing.</param>
		/// <returns></returns>
		private int SetCommandParameter(string[] tokens, int tokenIndex, string requiredParameterMessageKey)
			{
			if (CommandLineHelper.IsParameterToken(tokens, tokenIndex + 1))
				{
				_selectionName = tokens[tokenIndex + 1];
				return tokenIndex + 1;
				}

			if (requiredParameterMessageKey != null)
				{
				InvalidCommandLine(requiredParameterMessageKey, null);
				}

			return tokenIndex;
			}

		/// <summary>
		/// Sets the command parameter.
		/// </summary>
		/// <param name="tokens">The tokens.</param>
		/// <param name="tokenIndex">Index of the token.</param>
		/// <param name="requiredParameterMessageKey">If <c>null</c> not required; otherwise the specified error if missing.</param>
		/// <returns></returns>
		private int SetCommandParameters(string[] tokens, int tokenIndex, string requiredParameterMessageKey)
			{
			_selectionNames = new List<string>();

			// The current token is the switch, not the parameter.
			while (CommandLineHelper.IsParameterToken(tokens, tokenIndex + 1))
				{
				_selectionNames.Add(tokens[tokenIndex + 1]);
				tokenIndex++;
				}

			if (_selectionNames.Count == 0 && requiredParameterMessageKey != null)
				{
				InvalidCommandLine(requiredParameterMessageKey, null);
				}

			return tokenIndex;
			}

		/// <summary>
		/// Split the options and set rule values (This option is used when importing Reports or Schemes).
		/// </summary>
		/// <param name="options">import option text</param>
		/// <returns></returns>
		private bool SetImportOptions(string options)
			{
			_isImportOverwriteSpecified = false;
			bool isRestoreCategorySpecified = false;
			bool isCategorySpecified = false;
			string[] tokens = options.Split(';');
			_controlOptions = new ImportControlOptions();
			_controlOptions.InteractiveMode = true;
			_controlOptions.AddToExistingCategory = true;
			_controlOptions.RestoreCatagory = false;
			for (int i = 0; i < tokens.Length; i++)
				{
				int index = tokens[i].IndexOf('=');
				if (index > 0)
					{
					string key = tokens[i].Substring(0, index).Trim();
					string value = tokens[i].Substring(index + 1);
					switch (key.ToUpperInvariant())
						{
						case "CATEGORY":
							{
							isCategorySpecified = true;
							_importOptionCategory = value;
							break;
							}
						case "RESTORECATEGORY":
							{
							isRestoreCategorySpecified = true;
							bool isRestore;
							if (Boolean.TryParse(value, out isRestore))
								{
								_controlOptions.RestoreCatagory = isRestore;
								}
							else
								{
								InvalidCommandLine("AppArgument_ImportOptionValueRequired", key);
								return false;
								}
							break;
							}
						case "OVERWRITE":
							{
							_isImportOverwriteSpecified = true;
							bool isOverwrite;
							if (Boolean.TryParse(value, out isOverwrite))
								{
								// Import will be non interactive if passed overwrite value
								_controlOptions.OverwriteExistingData = isOverwrite;
								}
							else
								{
								InvalidCommandLine("AppArgument_ImportOptionValueRequired", key);
								return false;
								}
							break;
							}
						default:
							{
							InvalidCommandLine("AppArgument_ImportOptionUnknwon", key);
							return false;
							}
						}
					}
				else
					{
					InvalidCommandLine("AppArgument_ImportOptionValueRequired", tokens[i].Trim());
					return false;
					}
				}

			if (isRestoreCategorySpecified && isCategorySpecified)
				{
				if (!string.IsNullOrEmpty(_importOptionCategory) && _controlOptions.RestoreCatagory == true)
					{
					InvalidCommandLine("AppArgument_ImportOptionsCategoryInconsistent", null);
					return false;
					}
				}

			if (_isImportOverwriteSpecified | isRestoreCategorySpecified | isCategorySpecified)
				{
				// Only select for category and overwrite masks
				_controlOptions.InteractiveMode = false;
				}

			return true;
			}

		/// <summary>
		/// Selects the report category or scheme category from the option list and displays it.
		/// </summary>
		/// <param name="isReportSelection"><c>true</c> if dealing with a report selection; otherwise <c>false</c></param>
		/// <returns></returns>
		private bool SelectReportingItem(bool isReportSelection)
			{
			Guid selectedCategoryId = Guid.Empty;

			if (!String.IsNullOrEmpty(_selectionName))
				{
				BaseLormeNixOwnedEntity category = null;

				if (isReportSelection)
					{
					category = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetByTranslatedName(_selectionName);
					}
				else
					{
					category = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetByTranslatedName(_selectionName);
					}

				// If the category is null, or its been deactivated (which the above does not check for), then
				// flag the error condition.
				if (category == null || !category.IsActive)
					{
					InvalidCommandLine("AppArgument_CategoryNotExist", _selectionName);
					_showWindow = false;
					return false;
					}
				selectedCategoryId = category.Id;
				}
			return OpenReportingItem(isReportSelection, selectedCategoryId);
			}

		/// <summary>
		/// Selects a task to be performed.
		/// </summary>
		/// <returns></returns>
		private bool SelectTask()
			{
			// Configure the model for use in the dialog
			SelectOutputTaskWindow window = new SelectOutputTaskWindow(IsStandalone, _selectionName);
			SelectOutputTaskViewModel model = new SelectOutputTaskViewModel(false);
			window.DataContext = model;

			FusionIntegrationHelper.SuppressSplashScreenOnIdle(window);

			if (window.ShowDialog() == true)
				{
				OutputTaskDependencyObject selectedTask = model.SelectedOutputTaskDependencyObject;
				if (selectedTask != null && selectedTask.OutputTask != null)
					{
					if (PrepareOutputTask(selectedTask.OutputTask))
						{
						FusionIntegrationHelper.RestoreSplashScreen();
						return true;
						}
					}
				}
			_showWindow = false;
			return false;
			}

		/// <summary>
		/// Prepares the scheme specified on the command line for opening.
		/// </summary>
		/// <returns></returns>
		private bool PrepareCommandLineScheme()
			{
			_schemesToProcess = new List<OutputScheme>();
			OutputSchemeManagerBC schemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();

			foreach (string nextSchemeName in _selectionNames)
				{
				OutputScheme schemeToProcess = schemeManager.GetByTranslatedName(nextSchemeName);

				if (schemeToProcess != null)
					{
					// Cannot view or print a scheme if user doen's have access
					if (!schemeToProcess.IsAllowed)
						{
						ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToScheme");

						_showWindow = false;
						return false;
						}

					// create tilde templates that have not been realized
					ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, schemeToProcess, false);

					if (_commandOption == CommandOption.ViewScheme)
						{
						// initiate a view of the schedule only
						_showWindow = true;
						if (_showSummaryView)
							{
							_viewWhat = ViewWhat.PreviewSummary;
							}
						else
							{
							_viewWhat = ViewWhat.PreviewScheme;
							}
						}
					else
						{
						// operating on a submit, so view will not be visible again
						_showWindow = false;
						_viewWhat = ViewWhat.Preview;
						}
					_schemesToProcess.Add(schemeToProcess);
					}
				else
					{
					InvalidCommandLine("AppArgument_SchemeNotExist", nextSchemeName);

					_showWindow = false;
					return false;
					}
				}

			// check to see if specified target value is true.  The default value of the property is true,
			// but is user specified to be false, don't allow multi-schedule input
			if (!ReportViewerSettings.Instance.AllowMultipleSchemeSelection && _selectionNames.Count >= 2)
				{
				// invalid command line selection
				InvalidCommandLine("AppArgument_NotAllowMultipleSchemeSelection", _selectionName);
				// don't show main window; we don't have to do anything
				_showWindow = false;
				return false;
				}

			return true;
			}

		/// <summary>
		/// Prepares the report specified on the command line for opening.
		/// </summary>
		/// <returns></returns>
		private bool PrepareCommandLineReport()
			{
			ReportDefinition reportToProcess;

			reportToProcess = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetByTranslatedName(_selectionName);

			if (reportToProcess != null)
				{
				// Cannot view or print a report if user doen's have access
				if (!reportToProcess.IsAllowed)
					{
					ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");

					_showWindow = false;
					return false;
					}

				// create tilde templates that have not been realized
				ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportToProcess, false);

				DeliveryDefinition reportDeliveryDefinition;
				if (HasPresetDeliveryDefinition)
					{
					reportDeliveryDefinition = _deliveryDefinition.Clone() as DeliveryDefinition; // throw away the original - the clone will be affected by special input screen
					}
				else
					{
					// Get a delivery definition for the report
					reportDeliveryDefinition = ViewerMainViewModel.GetReportDeliveryDefinition(reportToProcess);
					}

				if (reportDeliveryDefinition != null)
					{
					// Wrap the report definition in a pseudo scheme so we can process as normal
					OutputScheme scheme = ViewerMainViewModel.CreateReportWrapperScheme(reportToProcess, reportDeliveryDefinition);
					if (scheme != null)
						{
						if (_commandOption == CommandOption.ViewReport)
							{
							// Report view mode:  note that if processing a special context screen, this view is always shown.
							_showWindow = true;
							_viewWhat = ViewWhat.PreviewReport;
							}
						else
							{
							// Report submit mode: no view will be requested
							_showWindow = false;
							_viewWhat = ViewWhat.Preview;
							}

						// Update the central list of schedules to be processed and then get out of dodge
						_schemesToProcess = new List<OutputScheme>(1);
						_schemesToProcess.Add(scheme);
						return true;
						}
					}
				}
			else
				{
				InvalidCommandLine("AppArgument_ReportNotExist", _selectionName);
				}

			// In all other cases, show nothing and return false
			_showWindow = false;
			return false;
			}

		/// <summary>
		/// Prepares to process a task object  from the command line.
		/// </summary>
		/// <returns></returns>
		private bool PrepareCommandLineTask()
			{
			bool retval = false;

			string[] components = _selectionName.Split('\\');
			if (components.Length == 3)
				{
				string publicOrPrivate = components[0].ToUpperInvariant();
				ReportingOutputTaskGalleryManagerBC galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

				bool canContinue = true;
				Guid? ownerId = null;
				if (publicOrPrivate == "PRIVATE")
					{
					ownerId = LoggedInUserHelper.UserId;
					}
				else if (publicOrPrivate != "PUBLIC")
					{
					canContinue = false;
					InvalidCommandLine("AppArgument_BadTaskFormat", _selectionName);
					}

				if (canContinue)
					{
					ReportingOutputTaskGallery gallery;
					OutputTask task = galleryManager.GetTaskByName(ownerId, components[1], components[2], out gallery);
					if (task != null)
						{
						retval = PrepareOutputTask(task);
						}
					else
						{
						InvalidCommandLine("AppArgument_TaskNotExist", _selectionName);
						}
					}
				}
			else
				{
				InvalidCommandLine("AppArgument_BadTaskFormat", _selectionName);
				}

			if (!retval)
				{
				_showWindow = false;
				}
			return retval;
			}

		/// <summary>
		/// Prepares an output task for submission.
		/// </summary>
		/// <param name="outputTask">The output task.</param>
		/// <returns></returns>
		private bool PrepareOutputTask(OutputTask outputTask)
			{
			if (!outputTask.IsAllowed)
				{
				if (outputTask.OutputScheme != null)
					{
					ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToScheme");
					}
				else
					{
					ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
					}
				_showWindow = false;
				return false;
				}

			// Unwrap the task: if we have a report selected the unwrapping will return a scheme version of it
			OutputScheme unwrappedScheme;
			if (UnwrapOutputTask(outputTask, out unwrappedScheme, out _viewWhat))
				{
				_schemesToProcess = new List<OutputScheme>(1);
				_schemesToProcess.Add(unwrappedScheme);
				_showWindow = _viewWhat != ViewWhat.Preview;
				return true;
				}
			_viewWhat = ViewWhat.Preview;
			_showWindow = false;
			return false;
			}

		/// <summary>
		/// Shows the command line help window.
		/// </summary>
		/// <returns></returns>
		private bool ShowCommandLineHelpWindow()
			{
			CommandLineHelpWindow window = new CommandLineHelpWindow(true); // if true, a dialog is used
			CommandLineHelpViewModel viewModel = new CommandLineHelpViewModel();
			window.DataContext = viewModel;

			// Do not show the figurative splash if there is a modal dialog prior to our main window opening.
			_viewWhat = ViewWhat.Preview;
			_showWindow = false;
			_schemesToProcess = null;

			FusionIntegrationHelper.HideSplashScreenOnIdle(window);

			if (window.ShowDialog().GetValueOrDefault(false))
				{
				return true;
				}

			return false;
			}
		/// <summary>
		/// Imports the report.
		/// </summary>
		/// <returns></returns>
		private bool ImportReport()
			{
			if (_selectionNames.Count > 2)
				{
				InvalidCommandLine("AppArgument_ImportTooManyArguments", _selectionNames[2]);
				return false;
				}

			ArchiveContext contextHeader;
			string packagePath = _selectionNames[0];
			if (File.Exists(packagePath))
				{
				contextHeader = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().ImportFromPackage(packagePath);
				if (contextHeader.ReportDefinitions.Count <= 0)
					{
					InvalidCommandLine("AppArgument_ImportNoReportsInPackage", packagePath);
					return false;
					}
				if (contextHeader.Schemes.Count > 0)
					{
					InvalidCommandLine("AppArgument_ImportSchemeWithIs", packagePath);
					return false;
					}
				}
			else
				{
				InvalidCommandLine("AppArgument_ImportMissingFile", packagePath);
				return false;
				}

			if (_controlOptions == null)
				{
				_controlOptions = new ImportControlOptions();
				_controlOptions.InteractiveMode = true;
				_controlOptions.AddToExistingCategory = true;
				_controlOptions.RestoreCatagory = contextHeader.HasCategory;
				}

			List<ReportDefinitionCategory> existingCategories = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetAllItems() as List<ReportDefinitionCategory>;
			if (_selectionNames.Count > 1)
				{
				if (_controlOptions.RestoreCatagory)
					{
					InvalidCommandLine("AppArgument_ImportOptionsCategoryInconsistent", null);
					return false;
					}
				if (string.IsNullOrEmpty(_importOptionCategory))
					{
					_importOptionCategory = _selectionNames[1];
					_controlOptions.RestoreCatagory = false;
					// Only select for category and overwrite masks
					if (_isImportOverwriteSpecified)
						_controlOptions.InteractiveMode = false;
					}
				else if (_selectionNames[1] != _importOptionCategory)
					{
					InvalidCommandLine("AppArgument_ImportOptionsCategoryInconsistent", null);
					return false;
					}
				}

			bool hasDefaultCategory = true;
			if (!_controlOptions.RestoreCatagory)
				{
				if (!string.IsNullOrEmpty(_importOptionCategory))
					{
					hasDefaultCategory = false;
					_controlOptions.ReportDefinitionCategory = existingCategories.FirstOrDefault(c => c.Name == _importOptionCategory);
					if (_controlOptions.ReportDefinitionCategory == null)
						{
						InvalidCommandLine("AppArgument_CategoryNotExist", _importOptionCategory);
						return false;
						}
					}
				}
			else
				{
				_controlOptions.RestoreCatagory = contextHeader.HasCategory;
				}

			if (hasDefaultCategory)
				{
				_controlOptions.ReportDefinitionCategory = existingCategories.OrderBy(c => c.Sequence).FirstOrDefault();
				if (_controlOptions.ReportDefinitionCategory == null)
					{
					InvalidCommandLine("AppArgument_DefaultCategoryNotExist", null);
					return false;
					}
				}

			ICollection<BrokenRule> brokenRules = ImportHelper.ImportReportPackage(contextHeader, _controlOptions);
			if (brokenRules == null)
				{
				return false;
				}
			if (brokenRules.Count > 0)
				{
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "PackageImport_BrokenRuleHeading");
				return false;
				}
			if (!HasExitOption)
				{
				Guid selectedCategoryId = Guid.Empty;
				if (_controlOptions.ReportDefinitionCategory != null)
					{
					selectedCategoryId = _controlOptions.ReportDefinitionCategory.Id;
					}
				
				return OpenReportingItem(true, selectedCategoryId);
				}

			return false;
			}

		/// <summary>
		/// Imports the scheme.
		/// </summary>
		/// <returns></returns>
		private bool ImportScheme()
			{
			if (_selectionNames.Count > 2)
				{
				InvalidCommandLine("AppArgument_ImportTooManyArguments", _selectionNames[2]);
				return false;
				}

			ArchiveContext contextHeader;
			string packagePath = _selectionNames[0];
			if (File.Exists(packagePath))
				{
				contextHeader = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().ImportFromPackage(packagePath);
				if (contextHeader.Schemes.Count <= 0)
					{
					InvalidCommandLine("AppArgument_ImportNoSchemesInPackage", packagePath);
					return false;
					}
				}
			else
				{
				InvalidCommandLine("AppArgument_ImportMissingFile", packagePath);
				return false;
				}

			if (_controlOptions == null)
				{
				_controlOptions = new ImportControlOptions();
				_controlOptions.InteractiveMode = true;
				_controlOptions.AddToExistingCategory = true;
				_controlOptions.RestoreCatagory = contextHeader.HasCategory;
				}

			List<SchemeCategory> existingCategories = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetAllItems() as List<SchemeCategory>;
			if (_selectionNames.Count > 1)
				{
				if (_controlOptions.RestoreCatagory)
					{
					InvalidCommandLine("AppArgument_ImportOptionsCategoryInconsistent", null);
					return false;
					}
				if (string.IsNullOrEmpty(_importOptionCategory))
					{
					_importOptionCategory = _selectionNames[1];
					_controlOptions.RestoreCatagory = false;
					// Only select for category and overwrite masks
					if (_isImportOverwriteSpecified)
						_controlOptions.InteractiveMode = false;
					}
				else if (_selectionNames[1] != _importOptionCategory)
					{
					InvalidCommandLine("AppArgument_ImportOptionsCategoryInconsistent", null);
					return false;
					}
				}

			bool hasDefaultCategory = true;
			if (!_controlOptions.RestoreCatagory)
				{
				if (!string.IsNullOrEmpty(_importOptionCategory))
					{
					hasDefaultCategory = false;
					_controlOptions.OutputSchemeCatagory = existingCategories.FirstOrDefault(c => c.Name == _importOptionCategory);
					if (_controlOptions.OutputSchemeCatagory == null)
						{
						InvalidCommandLine("AppArgument_CategoryNotExist", _importOptionCategory);
						return false;
						}
					}
				}
			else
				{
				_controlOptions.RestoreCatagory = contextHeader.HasCategory;
				}

			if (hasDefaultCategory)
				{
				_controlOptions.OutputSchemeCatagory = existingCategories.OrderBy(c => c.Sequence).FirstOrDefault();
				if (_controlOptions.OutputSchemeCatagory == null)
					{
					InvalidCommandLine("AppArgument_DefaultCategoryNotExist", null);
					return false;
					}
				}

			ICollection<BrokenRule> brokenRules = ImportHelper.ImportSchemePackage(contextHeader, _controlOptions);
			if (brokenRules == null)
				{
				return false;
				}
			if (brokenRules.Count > 0)
				{
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "PackageImport_BrokenRuleHeading");
				return false;
				}
			if (!HasExitOption)
				{
				Guid selectedCategoryId = Guid.Empty;
				if (_controlOptions.OutputSchemeCatagory != null)
					{
					selectedCategoryId = _controlOptions.OutputSchemeCatagory.Id;
					}
				return OpenReportingItem(false, selectedCategoryId);
				}
			return false;
			}

		/// <summary>
		/// Processes the -usequeue option
		/// </summary>
		/// <returns></returns>
		private bool ProcessUseQueueOption()
			{
			bool tokenValue;
			if (Boolean.TryParse(_selectionName, out tokenValue))
				{
				// list is true = do not deliver in process
				ReportViewerSettings.Instance.CanDeliverInProcess = !tokenValue;
				ReportViewerSettings.Instance.Save();
				_showWindow = true;
				}
			else
				{
				InvalidCommandLine("AppArgument_UseQueueNotTrueOrFalse", _selectionName);
				return false;
				}

			return !HasExitOption;
			}

		/// <summary>
		/// Processes the -CHECKPROGRAMS option
		/// </summary>
		/// <returns></returns>
		private bool ProcessCheckProgramsOption()
			{
			ListCollectionView programsList = new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetAllItems());
			programsList.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

			List<OutputLogicalProgram> programsToCheck = null;
			if (!string.IsNullOrEmpty(_selectionName) && _selectionName != "*")
				{
				bool isActiveProgram = false;
				foreach (OutputLogicalProgram checkProgram in programsList)
					{
					if (checkProgram != null && checkProgram.Name == _selectionName)
						{
						isActiveProgram = true;

						programsToCheck = new List<OutputLogicalProgram>();
						programsToCheck.Add(checkProgram);
						break;
						}
					}
				if (!isActiveProgram)
					{
					InvalidCommandLine("AppArgument_LogicalProgramNotExist", _selectionName);
					return false;
					}
				}
			else
				{
				programsToCheck = new List<OutputLogicalProgram>((IEnumerable<OutputLogicalProgram>)programsList.SourceCollection);
				}

			if (programsToCheck != null)
				{
				CheckLogicalPrograms(programsToCheck);
				}
			return true;
			}

		/// <summary>
		/// Check the logical programs.
		/// </summary>
		/// <param name="programs">List of logical programs to check.</param>
		private void CheckLogicalPrograms(List<OutputLogicalProgram> programs)
			{
			if (programs != null && programs.Count > 0)
				{
				bool verifyPhysical = true;	// verify physical programs when checking all programs
				if (!string.IsNullOrEmpty(_selectionName) && _selectionName != "*")
					{
					verifyPhysical = false;	// do not verify physical program on specific program selection
					}
				bool hasInvalidMappings = !_hasExit;

				OutputProgramMappingManagerBC mappingManager = ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>();
				OutputLogicalProgram lastProgram = null;
				Guid facilityId = LoggedInUserHelper.FacilityIdFromUserId(LoggedInUserHelper.UserId);
				Dictionary<Guid, OutputProgramMapping> mappings = new Dictionary<Guid, OutputProgramMapping>();
				foreach (OutputProgramMapping m in mappingManager.GetMappingsByOwner(null, facilityId))
					{
					mappings[m.OutputLogicalProgramId] = m;
					}
				foreach (OutputLogicalProgram p in programs)
					{
					bool pathIsValid = true;
					OutputProgramMapping mapping;
					if (mappings.TryGetValue(p.Id, out mapping))
						{
						List<BrokenRule> brokenRules = OutputProgramMappingBC.ValidateProgramMapping(mapping, verifyPhysical);
						if (brokenRules != null && brokenRules.Count > 0)
							{
							pathIsValid = false;
							}
						}
					else
						{
						if (!verifyPhysical)
							{
							pathIsValid = false;
							}
						}

					if (!pathIsValid)
						{
						hasInvalidMappings = true;

						// Find the program whose name sorts first
						if (lastProgram == null || string.Compare(lastProgram.Name, p.Name) > 0)
							{
							lastProgram = p;
							}

						// Complete mapping path for selected program
						if (_selectionName == p.Name)
							{
							bool adding = false;
							OutputProgramMapping newMapping = null;
							if (mapping == null)
								{
								adding = true;
								newMapping = new OutputProgramMapping(Guid.NewGuid(), facilityId, p.Id, string.Empty, (byte[])null, null);
								newMapping.OutputLogicalProgram = p;
								}
							else
								{
								newMapping = mapping.Clone() as OutputProgramMapping;
								}

							if (ProgramMappingViewModel.DefineProgramMappingPath(newMapping))
								{
								if (adding)
									{
									mappingManager.Insert(newMapping);
									}
								else
									{
									mappingManager.Update(newMapping);
									}
								}
							else
								{
								return;
								}
							}
						}
					}

				// Show invalid logical programs
				if (hasInvalidMappings)
					{
					ProgramMappingViewModel viewModel = new ProgramMappingViewModel(true);
					if (lastProgram != null)
						{
						viewModel.CurrentLogicalProgram = lastProgram;
						}
					ProgramMappingWindow window = new ProgramMappingWindow(IsStandalone)
					    {
					        DataContext = viewModel
					    };

					FusionIntegrationHelper.HideSplashScreenOnIdle(window);
					window.ShowDialog();
					}
				}
			}

		/// <summary>
		/// Processes the -CHECKPRINTERS option
		/// </summary>
		/// <returns></returns>
		private bool ProcessCheckPrintersOption()
			{
			ListCollectionView printersList = new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().GetAllItems());
			printersList.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

			List<OutputLogicalPrinter> printersToCheck = null;
			if (!string.IsNullOrEmpty(_selectionName) && _selectionName != "*")
				{
				bool isActivePrinter = false;
				foreach (OutputLogicalPrinter checkPrinter in printersList)
					{
					if (checkPrinter != null && checkPrinter.Name == _selectionName)
						{
						isActivePrinter = true;

						printersToCheck = new List<OutputLogicalPrinter>();
						printersToCheck.Add(checkPrinter);
						break;
						}
					}
				if (!isActivePrinter)
					{
					InvalidCommandLine("AppArgument_LogicalPrinterNotExist", _selectionName);
					return false;
					}
				}
			else
				{
				printersToCheck = new List<OutputLogicalPrinter>((IEnumerable<OutputLogicalPrinter>)printersList.SourceCollection);
				}

			if (printersToCheck != null)
				{
				CheckLogicalPrinters(printersToCheck);
				}
			return true;
			}

		/// <summary>
		/// Check the logical printers.
		/// </summary>
		/// <param name="printersToCheck">List of logical printers to check.</param>
		private void CheckLogicalPrinters(List<OutputLogicalPrinter> printersToCheck)
			{
			if (printersToCheck != null && printersToCheck.Count > 0)
				{
				bool verifyPhysicalPrinter = true;  // verify physical printers when checking all printers
				if (!string.IsNullOrEmpty(_selectionName))
					{
					verifyPhysicalPrinter = false;  // do not verify physical printer on specific printer selection
					}

				bool hasInvalidMappings = !_hasExit;
				OutputLogicalPrinter lastPrinter = null;
				OutputPrinterMappingManagerBC mappingManager = ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>();
				Guid facilityId = LoggedInUserHelper.FacilityIdFromUserId(LoggedInUserHelper.UserId);
				Dictionary<Guid, OutputPrinterMapping> mappings = new Dictionary<Guid, OutputPrinterMapping>();
				foreach (OutputPrinterMapping m in mappingManager.GetMappingsByOwner(null, facilityId))
					{
					mappings[m.OutputLogicalPrinterId] = m;
					}
				foreach (OutputLogicalPrinter p in printersToCheck)
					{
					bool pathIsValid = true;
					OutputPrinterMapping mapping;
					if (mappings.TryGetValue(p.Id, out mapping))
						{
						List<BrokenRule> brokenRules = OutputPrinterMappingBC.ValidatePrinterMapping(mapping, verifyPhysicalPrinter);
						if (brokenRules != null && brokenRules.Count > 0)
							{
							pathIsValid = false;
							}
						}
					else
						{
						if (!verifyPhysicalPrinter)
							{
							pathIsValid = false;
							}
						}

					if (!pathIsValid)
						{
						hasInvalidMappings = true;

						// Find the printer whose name sorts first
						if (lastPrinter == null || string.Compare(lastPrinter.Name, p.Name) > 0)
							{
							lastPrinter = p;
							}
						}
					}

				// Show invalid logical printers
				if (hasInvalidMappings)
					{
					PrinterMappingViewModel viewModel = new PrinterMappingViewModel(true);
					if (lastPrinter != null)
						{
						viewModel.CurrentLogicalPrinter = lastPrinter;
						}
					PrinterMappingWindow window = new PrinterMappingWindow(IsStandalone)
					    {
					        DataContext = viewModel
					    };

					FusionIntegrationHelper.HideSplashScreenOnIdle(window);
					window.ShowDialog();
					}
				}
			}

		/// <summary>
		/// Processes the selection.
		/// </summary>
		/// <param name="mainViewModel">The main view model.</param>
		private void ProcessSelection(ViewerMainViewModel mainViewModel)
			{
			WindowHelper.ProcessingCommandLine = true;

			if (_viewWhat == ViewWhat.Preview)
				{
				// submit all schedules to the preview process
				mainViewModel.SubmitSchemes(_schemesToProcess);
				}
			else
				{
				// view a schedule
				mainViewModel.ViewSchemes(_schemesToProcess, _viewWhat);
				if (mainViewModel.CurrentSchemes.Count > 0 && mainViewModel.CurrentView != null)
					{
					ViewerBackstageViewModel.AddReportingRecentDocuments(_schemesToProcess, _viewWhat, mainViewModel.ViewerBackstageViewModel);
					}
				else
					{
					_canContinue = false;
					}
				}

			WindowHelper.ProcessingCommandLine = false;
			}

		/// <summary>
		/// Determines whether the context has been selected.
		/// </summary>
		/// <returns></returns>
		private bool IsContextSelected()
			{
			return _externalDataContexts != null
					&& _externalDataContexts.Count > 0
					&& _externalDataContexts[0].PrimaryContext != null
					//we need to solve heavy data context problems before to use this option in the command line
					&& _externalDataContexts[0].PrimaryContext.ContextType != DataContextType.Queryable
					&& _externalDataContexts[0].PrimaryContext.ContextType != DataContextType.Projection;
			}

		// Issues an invalid command line error.
		private void InvalidCommandLine(string formatKey, string token)
			{
			string formatString = ReportingResourceHelper.GetResourceString(formatKey);
			string display = string.Format(CultureInfo.InvariantCulture, formatString, token);

			// Do not show the main window - indicate that there is no processing remaining after this exception
			SplashScreenHelper.HideFastSplashScreen();
			FusionIntegrationHelper.HideSplashScreen();

			if (!HasHeadlessOption)
			    {
			    CommandLineHelper.DisplayError(display);
			    }

			_canContinue = false;
			}

		/// <summary>
		/// Opens the reporting item.
		/// </summary>
		/// <param name="isReportSelection">if set to <c>true</c> [is report selection].</param>
		/// <param name="categoryId">The category id.</param>
		/// <returns></returns>
		private bool OpenReportingItem(bool isReportSelection, Guid categoryId)
			{
			// Configure the schedule selection dialog (singleton view mode)
			ViewerOpenWindow window = new ViewerOpenWindow(IsStandalone);      // modal window mode

			IList<Guid> selectedCategoryIds = null;
			if (categoryId != Guid.Empty)
				{
				selectedCategoryIds = new List<Guid>(1);
				selectedCategoryIds.Add(categoryId);
				}
			ReportingItemType reportingType;
			if (isReportSelection)
			    {
			    reportingType = ReportingItemType.Report;
			    }
			else
			    {
			    reportingType = ReportingItemType.Scheme;
			    }
			OpenWindowSettings winSettings = new OpenWindowSettings(reportingType, selectedCategoryIds);
			ViewerOpenWindowViewModel viewModel = new ViewerOpenWindowViewModel(ReportViewerSettings.Instance.AllowMultipleSchemeSelection, winSettings);
			window.DataContext = viewModel;

			FusionIntegrationHelper.SuppressSplashScreenOnIdle(window);

			if (window.ShowDialog().GetValueOrDefault(false))
				{
				// Retrieve the selected schedule(s)
				bool isValidSelection = true;
				if (viewModel.IsSchemeSelection)
					{
					_schemesToProcess = viewModel.SelectedSchemesList();
					}
				else
					{
					// Report Selection
					ReportDefinition report = viewModel.SelectedReportingItem.Report;
					DeliveryDefinition reportDeliveryDefinition = ViewerMainViewModel.GetReportDeliveryDefinition(report);

					if (reportDeliveryDefinition != null)
						{
						_schemesToProcess = new List<OutputScheme>(1);
						_schemesToProcess.Add(ViewerMainViewModel.CreateReportWrapperScheme(report, reportDeliveryDefinition));
						}
					else
						{
						isValidSelection = false;
						}
					}

				if (isValidSelection)
					{
					// Set the instruction for the post display processing of the viewer.
					_viewWhat = viewModel.ViewWhat;
					_showWindow = viewModel.ViewWhat != ViewWhat.Preview;

					FusionIntegrationHelper.RestoreSplashScreen();
					return true;
					}
				}

			// User cancelled the schedule selection dialog
			_viewWhat = ViewWhat.Preview;
			_showWindow = false;
			_schemesToProcess = null;

			return false;
			}
		}
	}
