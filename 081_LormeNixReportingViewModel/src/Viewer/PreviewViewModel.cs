/*
 * Runs one preview of an output scheme. The constructor collates the scheme into output
 * instructions, works out what kind of preview they give, and hands them to a PageRendering that
 * produces pages and reports back through PageProcessingCompleted. OnPageProcessingCompleted then
 * updates the status bar, the thumbnails held by the find view model, the empty-output page type
 * and, in test mode, the test summaries. Property-change handlers on the main viewer and the find
 * view model keep PageType, FilePath and the search highlights on thumbnails current. Cleanup
 * removes those handlers and ends the instrumentation timers, and every failure path of the
 * constructor calls it.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Enumerations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.Core.Exceptions;
using BaseInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.BaseInstruction;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using ProcessingCommandInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ProcessingCommandInstruction;
using ReportInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ReportInstruction;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class PreviewViewModel : BaseViewModel
	{
		#region Private Fields

		/// <summary>
		/// The constructor sets PageProcessingInProgress on this main viewer and subscribes to its
		/// PropertyChanged, and Cleanup unsubscribes.
		/// </summary>
		private ViewerMainViewModel _viewerMainViewModel;
		private PageRendering _pageRendering;
		private SchemeSubmissionOptions _submissionOptions;
		private string _filePath;
		private PageType _pageType;
		private bool _hasAnythingToPreview;
		/// <summary>
		/// Holds the processing command names, separated by newlines, built by
		/// ProcessEmptyPagesOutput when rendering produced no pages.
		/// </summary>
		private string _processingCommandNames;
		private ViewerFindViewModel _viewerFindViewModel;
		/// <summary>
		/// DeterminePreviewType sets these three flags before rendering starts; _hasPagedOutput is
		/// only ever or-ed, so once true it stays true.
		/// </summary>
		private bool _isSingleNonPagedPreview;
		private bool _isSingleHtmlPreview;
		private bool _hasPagedOutput;
		/// <summary>
		/// Both timers stay null unless instrumentation logging was on at construction; disposing
		/// one ends its measurement, and each disposal nulls the field so no timer is disposed
		/// twice.
		/// </summary>
		private IDisposable _pageRenderingTimer;
		private IDisposable _displayingPreviewTimer;

		#endregion

		#region Public Properties

		public PageRendering PageRendering
		{
			get { return _pageRendering; }
			set
			{
				if (_pageRendering != value)
				{
					_pageRendering = value;
					OnNonEntityPropertyChanged("PageRendering");
				}
			}
		}

		/// <summary>
		/// Reads straight from the current PageRendering and raises no change notification of its
		/// own.
		/// </summary>
		public ObservableCollection<PageThumbnail> PageThumbnails
		{
			get { return PageRendering.PageThumbnails; }
		}

		public string FilePath
		{
			get { return _filePath; }
			set
			{
				if (_filePath != value)
				{
					_filePath = value;
					OnPropertyChanged("FilePath");
				}
			}
		}

		public PageType PageType
		{
			get { return _pageType; }
			set
			{
				if (_pageType != value)
				{
					_pageType = value;
					OnNonEntityPropertyChanged("PageType");
				}
			}
		}

		public string ProcessingCommandNames
		{
			get { return _processingCommandNames; }
			set
			{
				if (_processingCommandNames != value)
				{
					_processingCommandNames = value;
					OnNonEntityPropertyChanged("ProcessingCommandNames");
				}
			}
		}

		public ViewerMainViewModel ViewerMainViewModel
		{
			get { return _viewerMainViewModel; }
		}
		
		public bool HasAnythingToPreview
		{
			get { return _hasAnythingToPreview; }
		}

		public SchemeSubmissionOptions SubmissionOptions
		{
			get { return _submissionOptions; }
		}

		public ViewerFindViewModel ViewerFindViewModel
		{
			get { return _viewerFindViewModel; }
		}

		public bool IsSingleNonPagedPreview
		{
			get { return _isSingleNonPagedPreview; }
		}

		public bool IsSingleHtmlPreview
		{
			get { return _isSingleHtmlPreview; }
		}

		public bool HasPagedOutput
		{
			get { return _hasPagedOutput; }
		}

		public ICommand PreviewFinishedCommand { get; private set; }

		#endregion


		#region Constructors

	    /// <summary>
	    /// The order matters: processing is flagged as in progress, handlers and the command are
	    /// set up, the shared CollationProcessor is configured and run, and the result either ends
	    /// in one of three failure exits or in StartRendering. selectedPageThumbnailIndex is only
	    /// passed on to StartRendering.
	    /// </summary>
	    public PreviewViewModel(ViewerMainViewModel viewerMainViewModel, Dispatcher viewDispatcher, OutputScheme schemeToRender, int selectedPageThumbnailIndex)
		{
			_viewerMainViewModel = viewerMainViewModel;
			_pageRendering = new PageRendering(viewDispatcher);
			_viewerMainViewModel.PageProcessingInProgress = true;
			_viewerMainViewModel.PropertyChanged += OnViewerMainViewModelPropertyChanged;

			// The find view model gets a copy of the thumbnails as they stand now;
			// OnPageProcessingCompleted replaces it with a copy of the final set.
			_viewerFindViewModel = new ViewerFindViewModel(viewerMainViewModel, new List<PageThumbnail>(PageThumbnails));
			_viewerFindViewModel.PropertyChanged += OnViewerFindViewModelPropertyChanged;

			// The command is enabled only while the display timer is alive, as
			// CanExecutePreviewFinished shows.
			PreviewFinishedCommand = new DelegateCommand(PreviewFinished, CanExecutePreviewFinished);

			// instrumentation
			if (InstrumentationManager.Instance.IsLogging)
			{
				// In test mode with an instrumentation summary wanted, the log is cleared so the
				// summary covers this preview alone.
				if (TestManager.Instance.InTestMode && TestManager.Instance.InstrumentationSummaryWanted)
				{
					InstrumentationManager.Instance.ClearLog();
				}

				if (OutputSchemeBC.IsReportWrapper(schemeToRender))
				{
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview, "Starting preview of report " + schemeToRender.Name);
				}
				else
				{
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview, "Starting preview of scheme " + schemeToRender.Name);
				}

				if (_viewerMainViewModel.ContextSelectionManager.PreviewPrimaryDataContext != null)
				{
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview,
						"Data context:" + Environment.NewLine + 
						_viewerMainViewModel.ContextSelectionManager.StatusBarContextDescription);
				}

				// LogPageRenderingTime ends the rendering timer; PreviewFinished or Cleanup ends
				// the display timer.
				_pageRenderingTimer = InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.Preview, "Rendering pages");
				_displayingPreviewTimer = InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.Display, "Displaying preview");
			}

			// The handler is subscribed before StartRendering so that no completion can be missed,
			// and it unsubscribes itself when it runs.
			_pageRendering.PageProcessingCompleted += OnPageProcessingCompleted;
			DataContextDefinition dataContextDef = DataContextDefinition.BuildDataContext(_viewerMainViewModel.ContextSelectionManager.PreviewPrimaryDataContext,
				_viewerMainViewModel.ContextSelectionManager.PreviewSecondaryDataContext);

			// CollationProcessor is a shared singleton, so its ContextManager,
			// ProcessCommandSettings and RunTimeInputValues are overwritten for each preview and
			// must be set before DoCollationForScheme.
			var cp = CollationProcessor.Instance;
			cp.ContextManager = _viewerMainViewModel.CurrentContextManager;

		    OutputSchemeManagerBC osmbc = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();

			CriSettings processCommandSettings;
			// Settings are picked for this scheme and the logged-in user.
			osmbc.GetBestSchemeSettingValues(schemeToRender, LoggedInUserHelper.UserId, out processCommandSettings);
            cp.ProcessCommandSettings = processCommandSettings;
			cp.RunTimeInputValues = _viewerMainViewModel.ContextSelectionManager.PreviewRunTimeInputInputValues;

			System.Collections.ObjectModel.ReadOnlyCollection<BaseInstruction> outputInstructions;
            try
			{
				// Default units are refreshed only for deliveries that need units.
				if (schemeToRender.DeliveryDefinition.NeedsUnits)
				{
					FusionIntegrationHelper.EnsureDefaultUnitsAreCurrent();
				}

				// The using block disposes the override once collation and DeterminePreviewType
				// finish, and also when either one throws.
				using (new TopicOverride("Shared\\ExternalWindows\\InteractiveCommandWindow.htm"))
				{
					outputInstructions = cp.DoCollationForScheme(schemeToRender, _viewerMainViewModel.ContextSelectionManager.CurrentCollationFlow,
					dataContextDef, _viewerMainViewModel.ContextSelectionManager.InitialPageNumber,
					_viewerMainViewModel.ContextSelectionManager.PreviewOriginalUserDataContext, true, false,
					new AttachmentSelectionViewModel());
					// Classifying here, before rendering starts, ensures _isSingleNonPagedPreview
					// is set by the time OnPageProcessingCompleted reads it.
					DeterminePreviewType(schemeToRender, outputInstructions);
				}
			}

			catch (ProcessingAbortException pae)
			{
				// On an abort the status bar shows the formatted resource text with the scheme
				// name, and a non-blank abort message is appended after " - ", for example "<text>
				// - Cancelled".
				viewerMainViewModel.PageProcessingInProgress = false;
				viewerMainViewModel.StatusBarInfoText = string.Format(ReportingResourceHelper.GetResourceString("StatusBar_AbortProcessingScheme"),
					schemeToRender.Name);
				if (!string.IsNullOrWhiteSpace(pae.Message))
				{
					viewerMainViewModel.StatusBarInfoText += " - " + pae.Message;
				}

				// Cleanup runs before the document is closed; this exit returns with
				// _submissionOptions still null.
				Cleanup();
				// instrumentation
				if (InstrumentationManager.Instance.IsLogging)
				{
					string auditMessage = "Preview aborted";
					if (!string.IsNullOrWhiteSpace(pae.Message))
					{
						auditMessage += ":" + Environment.NewLine + pae.Message;
					}
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview, auditMessage);
				}
				viewerMainViewModel.CloseDocument();
				_hasAnythingToPreview = false;
				return;
			}

			catch (Exception ex)
			{
                // Any other exception goes to ExceptionHelper and into an error box, and then the
                // same close-and-return exit follows.
                Cleanup();
				viewerMainViewModel.PageProcessingInProgress = false;
				ExceptionHelper.Instance.ProcessException(ex);
				MessageBox.Show(WindowHelper.GetActiveWindow(), string.Format(CultureInfo.InvariantCulture, 
					ReportingResourceHelper.GetResourceString("MessageBox_Error_ProcessingCollationFlow"), ex.Message),
					ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
				// instrumentation
				if (InstrumentationManager.Instance.IsLogging)
				{
					string auditMessage = "Preview failed:" + Environment.NewLine + ex.Message;
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview, auditMessage);
				}
				viewerMainViewModel.CloseDocument();
				_hasAnythingToPreview = false;
				return;
			}

			// Collation succeeded but gave no instructions. A status message left by the
			// CollationProcessor counts as a failure and is shown as it is. Otherwise the message
			// is chosen in order: a dynamic flow without output nodes, then a flow with output
			// nodes and at least one data-context item, then the generic text. For example, a
			// dynamic flow with output nodes and an empty context gets the generic text.
			if (outputInstructions.Count == 0)
			{
                string statusMessage = CollationProcessor.Instance.StatusMessage;
				string logMessagePrefix;
                if (string.IsNullOrEmpty(statusMessage))
				{
					logMessagePrefix = "Nothing to preview: ";
				    bool isDynamic = CollationProcessor.IsDynamicCollationFlow(schemeToRender.CollationFlow);
				    bool outputFromFlow = CollationProcessor.CollationFlowHasOutputNodes(_viewerMainViewModel.ContextSelectionManager.CurrentCollationFlow);
				    if (isDynamic && !outputFromFlow)
					{
						statusMessage = ReportingResourceHelper.GetResourceString("CollationFlow_NoOutputFromDynamic");
					}
					else if (outputFromFlow && dataContextDef.Items.Count > 0)
					{
						statusMessage = ReportingResourceHelper.GetResourceString("CollationFlow_NoOutputContextFilter");
					}
					else
					{
						statusMessage = ReportingResourceHelper.GetResourceString("CollationFlow_NoOutput");
					}
				}
				else
				{
					logMessagePrefix = "Preview failed: ";
				}
                MessageBox.Show(statusMessage, ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);

				// instrumentation
				if (InstrumentationManager.Instance.IsLogging)
				{
					statusMessage = logMessagePrefix + Environment.NewLine + statusMessage;
					InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Preview, statusMessage);
				}

				// Rendering never starts on this path, so the rendering timer is ended here and
				// Cleanup ends the display timer.
				LogPageRenderingTime();
				_hasAnythingToPreview = false;
				viewerMainViewModel.PageProcessingInProgress = false;

				Cleanup();
				return;
			}

			// These options carry the instructions that ProcessEmptyPagesOutput later reads when
			// no pages come back.
			_submissionOptions = new SchemeSubmissionOptions(schemeToRender, _viewerMainViewModel.CurrentParameterOutputContext, _viewerMainViewModel.TextActivePreviewSessionId,
				outputInstructions, _viewerMainViewModel.ContextSelectionManager.CurrentPrinterOverrides, _viewerMainViewModel.ContextSelectionManager.CurrentSeatId);
			IDeliveryProcessor deliveryProcessor = OutputSchemeDeliveryHelper.CreatePreviewDeliveryProcessor(_submissionOptions, cp.InteractiveIncludeFileIds);
			// Rendering runs on from here; its result arrives through OnPageProcessingCompleted.
			_pageRendering.StartRendering(deliveryProcessor, _submissionOptions, selectedPageThumbnailIndex);

			if (TestManager.Instance.InTestMode &&
				TestManager.Instance.InstructionSummaryWanted)
			{
				TestHelper.PrepareInstructionSummary(TestManager.Instance, _submissionOptions);
			}

			// This is true only when rendering was actually started.
			_hasAnythingToPreview = true;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Because the timers are null-checked and nulled, calling this more than once disposes
		/// nothing twice. The PageProcessingCompleted subscription is left to
		/// OnPageProcessingCompleted.
		/// </summary>
		public void Cleanup()
		{
			_viewerMainViewModel.PropertyChanged -= OnViewerMainViewModelPropertyChanged;
			_viewerFindViewModel.PropertyChanged -= OnViewerFindViewModelPropertyChanged;

			if (_pageRenderingTimer != null)
			{
				_pageRenderingTimer.Dispose();
				_pageRenderingTimer = null;
			}

			if (_displayingPreviewTimer != null)
			{
				_displayingPreviewTimer.Dispose();
				_displayingPreviewTimer = null;
			}
		}

		/// <summary>
		/// Raises the non-entity change notification for whatever property name the caller passes.
		/// </summary>
		public void RequestInvalidateRequery(string propertyName)
		{
			OnNonEntityPropertyChanged(propertyName);
		}

		/// <summary>
		/// Does nothing when there is no PageRendering. The caller's closeDocument choice goes into
		/// _closeDocumentOnAbort only for the duration of CancelRendering, so an aborted completion
		/// raised during that call follows it. Afterwards the field goes back to true.
		/// </summary>
		public void CancelPreviewing(bool closeDocument)
		{
			if (_pageRendering != null)
			{
				_closeDocumentOnAbort = closeDocument;
				if (_pageRendering.RenderingInProgress)
				{
					// The pending text shows only while CancelRendering runs and is cleared
					// afterwards.
					_viewerMainViewModel.StatusBarInfoText = ReportingResourceHelper.GetResourceString("ViewerMainWindow_CancellationPending");
					_pageRendering.CancelRendering();
					_viewerMainViewModel.StatusBarInfoText = null;
				}
				_closeDocumentOnAbort = true;
				_viewerMainViewModel.PageProcessingInProgress = false;
				if (closeDocument)
				{
				_viewerMainViewModel.CloseDocument();
				}
				_hasAnythingToPreview = false;
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Read by OnPageProcessingCompleted to decide whether an aborted render closes the
		/// document; true except during a CancelPreviewing call.
		/// </summary>
		bool _closeDocumentOnAbort = true;

		/// <summary>
		/// Counts the report instructions and reads each report's delivery definition to set the
		/// paged, HTML and attachment flags. A report whose delivery definition is missing still
		/// counts and still adds its prompted attachments. Example: one report delivered as an Html
		/// File with no attachments makes IsSingleHtmlPreview true, and two reports make both flags
		/// false.
		/// </summary>
		private void DeterminePreviewType(OutputScheme scheme, ReadOnlyCollection<BaseInstruction> instructions)
		{
			bool hasHtmlOutput = false;
			bool hasNonPreviewableOutput = false;
			bool hasAttachments = false;
			int runReportCount = 0;
			foreach (BaseInstruction instruction in instructions)
			{
				ReportInstruction runReport = instruction as ReportInstruction;
				if (runReport != null)
				{
					runReportCount++;
					OutputReport outputReport = OutputSchemeBC.GetOutputReportById(scheme, runReport.RunReportId);
					hasAttachments |= runReport.AttachmentsFromPrompt.Count > 0;

					DeliveryDefinition outputDeliveryDef;
					// A report without a delivery definition adds no paged, HTML or
					// non-previewable flag.
					if (!OutputReportBC.TryGetDeliveryDefinition(outputReport, out outputDeliveryDef))
					{
						continue;
					}
					// A target of TargetType.None marks output that is not previewable, which
					// later brings in the scheme's own delivery definition.
					hasNonPreviewableOutput |= (outputDeliveryDef.TargetType == TargetType.None);
					_hasPagedOutput |= PageNumbering<OutputStream, OutputStreamGroup>.IsPagedOutput(outputDeliveryDef);
					hasHtmlOutput |= IsHtmlDeliveryDefinition(outputDeliveryDef);
					if (outputDeliveryDef.TargetType == TargetType.EmailAttach ||
						outputDeliveryDef.TargetType == TargetType.MediaFile)
					{
						var additionalAttachments = DeliveryDefinition.AdditionalAttachmentsFromXml(outputDeliveryDef.AdditionalAttachments);
						foreach (AdditionalAttachment additionalAttachment in additionalAttachments)
						{
							// An additional attachment counts here only when PromptForAttachments
							// is false.
							hasAttachments |= !additionalAttachment.PromptForAttachments;
						}
					}
				}
			}

			DeliveryDefinition deliveryDef;
			// The scheme-level delivery definition is consulted only when some report had no
			// target; there, any additional attachment counts.
			if (hasNonPreviewableOutput && OutputSchemeBC.TryGetDeliveryDefinition(scheme, out deliveryDef))
			{
				_hasPagedOutput |= PageNumbering<OutputStream, OutputStreamGroup>.IsPagedOutput(deliveryDef);

				hasHtmlOutput |= IsHtmlDeliveryDefinition(deliveryDef);
				if (deliveryDef.TargetType == TargetType.EmailAttach ||
					deliveryDef.TargetType == TargetType.MediaFile)
				{
					hasAttachments |= DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDef.AdditionalAttachments).Count > 0;
				}
			}

			// With no report instructions the count is 0, which passes the at-most-one test.
			_isSingleNonPagedPreview = runReportCount <= 1 && !_hasPagedOutput && !hasAttachments;
			_isSingleHtmlPreview = runReportCount <= 1 && hasHtmlOutput && !hasAttachments;
		}

		/// <summary>
		/// MediaFile counts as HTML whatever its FileType. File and EmailAttach count only when
		/// FileType is Html, and every other target gives false.
		/// </summary>
		private static bool IsHtmlDeliveryDefinition(DeliveryDefinition deliveryDef)
		{
			if (deliveryDef.TargetType == TargetType.MediaFile)
			{
				return true;
			}
			if ((deliveryDef.TargetType == TargetType.File || deliveryDef.TargetType == TargetType.EmailAttach) &&
				deliveryDef.FileType == FileType.Html)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Nulling after disposal makes a second call from the empty-output path or from completion
		/// do nothing.
		/// </summary>
		private void LogPageRenderingTime()
		{
			if (_pageRenderingTimer != null)
			{
				_pageRenderingTimer.Dispose();
				_pageRenderingTimer = null;
			}
		}

		/// <summary>
		/// Runs when rendering ends and unsubscribes itself, so it handles one completion. Aborted
		/// renders set status or show the error, then close the document unless CancelPreviewing
		/// asked not to. Completed renders settle the page type or the find thumbnails, may end the
		/// display timer, and run the test-mode steps.
		/// </summary>
		private void OnPageProcessingCompleted(bool aborted, Exception ex)
		{
            ViewerMainViewModel.PageProcessingInProgress = false;
			LogPageRenderingTime();
			PageRendering.PageProcessingCompleted -= OnPageProcessingCompleted;

			if (aborted)
			{
				if (ex is ProcessingAbortException)
				{
					// A cancellation requested through PageRendering clears the status text; any
					// other processing abort shows the abort message with the current scheme name.
					if (PageRendering.CancellationInProgress)
					{
						_viewerMainViewModel.StatusBarInfoText = null;
					}
					else
					{
						_viewerMainViewModel.StatusBarInfoText = string.Format(ReportingResourceHelper.GetResourceString("StatusBar_AbortProcessingScheme"),
							_viewerMainViewModel.CurrentPreviewScheme.Name);
					}
				}
				else
				{
					MessageBox.Show(WindowHelper.GetActiveWindow() , ex.Message,
						ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
				}

				if (_closeDocumentOnAbort)
				{
					_viewerMainViewModel.CloseDocument();
				}
			}
			
			else
			{
				// With no pages the page type comes from ProcessEmptyPagesOutput; otherwise the
				// find view model searches a copy of the final thumbnails.
				if (PageRendering.PageThumbnails.Count <= 0)
				{
					ProcessEmptyPagesOutput();
				}
				else
				{
					_viewerFindViewModel.PageThumbnails = new List<PageThumbnail>(PageThumbnails);
				}

				// The display timer is ended at once when no paged display is expected, that is
				// for a single non-paged preview or when there are no pages; otherwise
				// PreviewFinishedCommand ends it.
				if (_isSingleNonPagedPreview || PageRendering.PageThumbnails.Count <= 0)
				{
					PreviewFinished(null);
				}

				if (TestManager.Instance.InTestMode)
				{
					string outputSummary = null;
					if (TestManager.Instance.OutputSummaryWanted)
					{
						outputSummary = TestHelper.PrepareOutputSummary(TestManager.Instance, PageRendering);
					}
					if (TestManager.Instance.InstrumentationSummaryWanted)
					{
						TestHelper.PrepareInstrumentationSummary(TestManager.Instance, PageRendering);
					}

					// A test-mode submission happens only when an output summary was produced and
					// is not empty.
					if (!string.IsNullOrEmpty(outputSummary))
					{
						TestHelper.PrepareSchemeDeliveryTargetForXmlOutput(_viewerMainViewModel.CurrentPreviewScheme, outputSummary);
						_viewerMainViewModel.DoTestModeSubmit();
					}

					if (TestManager.Instance.HasCommand &&
						TestManager.Instance.ExitAfterCommand)
					{
						_viewerMainViewModel.ExitAfterTestGeneration();
					}
				}
			}
		}

		/// <summary>
		/// Builds a newline-separated list of the processing command names in the submitted
		/// instructions. One context manager, loaded from the first processing command instruction,
		/// is reused for every lookup. An unknown command falls back to its CommandId. Example: a
		/// known command "A" and an unknown id 7 give "A", a newline, then "7", and PageType
		/// becomes ProcessingCommandOnly; with no processing commands it becomes NoOutput.
		/// </summary>
		private void ProcessEmptyPagesOutput()
		{
			IContextManager processingCommandsCM = null;
			StringBuilder stringBuilder = null;
			foreach (BaseInstruction instruction in SubmissionOptions.OutputInstructions)
			{
				ProcessingCommandInstruction processingCommandInstruction = instruction as ProcessingCommandInstruction;
				if (processingCommandInstruction != null)
				{
					// The separator goes before every name except the first.
					if (stringBuilder == null)
					{
						stringBuilder = new StringBuilder();
					}
					else
					{
						stringBuilder.Append(Environment.NewLine);
					}

					if (processingCommandsCM == null)
					{
						// An empty connection string is passed on as null.
						if (string.IsNullOrEmpty(processingCommandInstruction.ContextManagerConnectionString))
						{
							processingCommandsCM = DataProviderHelper.LoadContextManager(null);
						}
						else
						{
							processingCommandsCM = DataProviderHelper.LoadContextManager(processingCommandInstruction.ContextManagerConnectionString);
						}
					}

					ProcessingCommand processingCommand = processingCommandsCM.GetProcessingCommand(processingCommandInstruction.CommandId);
					if (processingCommand != null)
					{
						stringBuilder.Append(processingCommand.Name);
					}
					else
					{
						stringBuilder.Append(processingCommandInstruction.CommandId.ToString());
					}
				}
			}
			if (stringBuilder == null)
			{
				PageType = PageType.NoOutput;
			}
			else
			{
				ProcessingCommandNames = stringBuilder.ToString();
				PageType = PageType.ProcessingCommandOnly;
			}
		}

		/// <summary>
		/// When the selected thumbnail changes, a missing thumbnail or page gives Unknown. A
		/// FakePage with sub-pages gives FakedMultiplePage, a FakePage without them gives Unknown,
		/// and any other page gives FakedSinglePage. For Unknown, FilePath is taken from the
		/// tooltip of the page's first element read as PageText.
		/// </summary>
		private void OnViewerMainViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("SelectedPageThumbnail"))
			{
				if (_viewerMainViewModel.SelectedPageThumbnail == null ||
					_viewerMainViewModel.SelectedPageThumbnail.OrgPage == null)
				{
					PageType = PageType.Unknown;
				}
				else if (_viewerMainViewModel.SelectedPageThumbnail.OrgPage is FakePage)
				{
					if ((_viewerMainViewModel.SelectedPageThumbnail.OrgPage as FakePage).SubPages != null)
					{
						PageType = PageType.FakedMultiplePage;
					}
					else
					{
						PageType = PageType.Unknown;
					}
				}
				else
				{
					PageType = PageType.FakedSinglePage;
				}

				if(_pageType == PageType.Unknown)
				{
						FilePath = (_viewerMainViewModel.SelectedPageThumbnail.OrgPage[0] as PageText).Tooltip;
				}
			}
			else if (e.PropertyName.Equals("FindModeEnabled") && _viewerFindViewModel != null)
			{
				// SaveOrRestoreSearch gets true when find mode has just been turned off and false
				// when it has been turned on.
				_viewerFindViewModel.SaveOrRestoreSearch(!_viewerMainViewModel.FindModeEnabled);               
			}
		}

		private void OnViewerFindViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "FindHighlights")
			{
				UpdateFindHighlights();
			}
		}

		/// <summary>
		/// Recomputes the highlights of every thumbnail; thumbnails with no page, or no entry in
		/// the map, are set to null so earlier highlights do not linger.
		/// </summary>
		private void UpdateFindHighlights()
		{
			ViewerFindViewModel.HighlightMap allHighlights = _viewerFindViewModel.FindHighlights;
			foreach (PageThumbnail thumbnail in PageThumbnails)
			{
				Page page = thumbnail.OrgPage;
				if (page != null && allHighlights.Contains(page))
				{
					thumbnail.FindHighlights = PageDrawing.GetFindHighlightDrawCommands(allHighlights.GetItemsForPage(page), allHighlights[page]);
				}
				else
				{
					thumbnail.FindHighlights = null;
				}
			}
		}

		/// <summary>
		/// True only while the display timer is alive, so the command is disabled when logging was
		/// off at construction or once the display has finished.
		/// </summary>
		private bool CanExecutePreviewFinished(object parameter)
		{
			return _displayingPreviewTimer != null;
		}

		/// <summary>
		/// The parameter is ignored, which is why OnPageProcessingCompleted can call this directly
		/// with null.
		/// </summary>
		private void PreviewFinished(object parameter)
		{
			if (_displayingPreviewTimer != null)
			{
				_displayingPreviewTimer.Dispose();
				_displayingPreviewTimer = null;
			}
		}

		#endregion
	}
}
