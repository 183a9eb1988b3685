using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using System.Collections.Specialized;
using LormeNix.Reporting.Controls;
using System.Data.SqlTypes;
using LormeNix.Foundation.Validation;
using Action = System.Action;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// Manages the live preview of the report being designed.
	/// </summary>
    public class LivePreviewManager : BaseObservable
	{
		#region TypeData
		private enum SelectionResult
		{
			NoData,
			GotData,
			UserCanceled,
			Error
		}
		#endregion

		#region Private Data
		#region Live Preview
		private DesignReport _currentDesignReport;

		// The following group of fields are all that are required to perform any kind of live preview
		private OutputScheme _currentScheme;
		private OutputSchemeRuntimeRequirements _currentRuntimeRequirements;
		private ContextDataDescriptor _contextSelection;
		private Action _notifyContextChangedAction;
		private string _currentSeatId;
		private string _currentDataProviderKey;
		private IContextManager _currentContextManager;

		// Hold these fields to use during in-design refresh.
		private object _runtimeDataCache;
		private Dictionary<string, object> _reportValues;

		// The text and control arrays to display on the screen.
		private Pages _pages;

		// Settings to attatch to the report.
        /// <summary>Gets the CurrentScheme.</summary>
        public OutputScheme CurrentScheme { get { return _currentScheme; } }

		private bool _usesUnits;
		private bool _usesLocalization;
		private bool _usesSettings;
		private ReportingUnitSet _currentUnitsSet;
		private ReportingUnitSet _defaultUnitsSet;
		private UnitsSet _contextSpecificUnitsSet;
		private ReportingLanguage _currentLanguage;
		private ReportingLanguage _defaultLanguage;
		#endregion

		#region Quick properties to safely get information about the context
        /// <summary>Gets the CurrentRuntimeRequirements.</summary>
        public OutputSchemeRuntimeRequirements CurrentRuntimeRequirements { get { return _currentRuntimeRequirements; } }

        /// <summary>Gets the CurrentContextManager.</summary>
        public IContextManager CurrentContextManager { get { return _currentContextManager; } }

        /// <summary>Gets the PrimaryDataContext.</summary>
        public DataContextPart PrimaryDataContext { get { return _contextSelection?.PrimaryContext; } }

        /// <summary>Gets the SecondaryDataContext.</summary>
        public ReadOnlyCollection<DataContextPart> SecondaryDataContext { get { return _contextSelection?.SecondaryContext; } }

        /// <summary>Gets the ParameterOutputContext.</summary>
        public Context ParameterOutputContext
		{
			get
			{
				if (HasContext)
				{
					return _contextSelection.ParameterOutputContext;
				}
				else
				{
					return ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, LormeNix.Reporting.BusinessEntities.OutputContext.Context>().MainContext;
				}
			}
		}

        /// <summary>Gets the OriginalUserDataContext.</summary>
        public ReadOnlyCollection<DataContextPart> OriginalUserDataContext { get { return _contextSelection?.OriginalUserContext; } }

        /// <summary>Gets a value indicating whether HasContext.</summary>
        public bool HasContext { get { return _contextSelection != null; } }

        /// <summary>Gets the StatusBarContextLabel.</summary>
        public string StatusBarContextLabel
		{
			get
			{
				if (_contextSelection != null)
				{
					_contextSelection.BuildContextDisplayData(_currentContextManager);
					return _contextSelection.ContextLabel;
				}
				else
				{
					return String.Empty;
				}
			}
		}

        /// <summary>Gets the StatusBarContextDescription.</summary>
        public string StatusBarContextDescription
		{
			get
			{
				if (PrimaryDataContext != null)
				{
					_contextSelection.BuildContextDisplayData(_currentContextManager);
					return _contextSelection.ContextDescription;
				}
				else
				{
					return String.Empty;
				}
			}
		}

        /// <summary>Gets the CurrentSeatId.</summary>
        public string CurrentSeatId { get { return _currentSeatId; } }

        /// <summary>Gets the context type of the current primary context, or the default type when there is none.</summary>
        private DataContextType SafeCurrentPrimaryContextType
		{
			get { return PrimaryDataContext?.ContextType ?? default(DataContextType); }
		}

        /// <summary>Gets the context type of the first current secondary context, or the default type when there is none.</summary>
        private DataContextType SafeCurrentSecondaryContextType
		{
			get { return SecondaryDataContext?.FirstOrDefault()?.ContextType ?? default(DataContextType); }
		}
		#endregion Quick properties to safely get information about the context

		#region Evaluated text properties
        /// <summary>Gets or sets the Pages.</summary>
        public Pages Pages
		{
            get { return _pages; }
			private set { _pages = value; }
		}

        /// <summary>Gets or sets the UsesUnits.</summary>
        public bool UsesUnits
		{
			get { return _usesUnits; }
			set { UpdateProperty("UsesUnits", ref _usesUnits, value); }
		}

		// *Can* be null
        /// <summary>Gets or sets the CurrentUnitsSet.</summary>
        public ReportingUnitSet CurrentUnitsSet
		{
			get { return _currentUnitsSet; }
			set { UpdateProperty("CurrentUnitsSet", ref _currentUnitsSet, value); }
		}

        /// <summary>Gets or sets the UsesLocalization.</summary>
        public bool UsesLocalization
		{
			get { return _usesLocalization; }
			set { UpdateProperty("UsesLocalization", ref _usesLocalization, value); }
		}

		// *Can* be null
        /// <summary>Gets or sets the CurrentLanguage.</summary>
        public ReportingLanguage CurrentLanguage
		{
			get { return _currentLanguage; }
			set { UpdateProperty("CurrentLanguage", ref _currentLanguage, value); }
		}

        /// <summary>Gets or sets the UsesSettings.</summary>
        public bool UsesSettings
		{
			get { return _usesSettings; }
			set { UpdateProperty("UsesSettings", ref _usesSettings, value); }
		}
		#endregion Evaluated text properties
		#endregion Private Data

        /// <summary>Initializes a new instance of the <see cref="LivePreviewManager"/> class.</summary>
		internal LivePreviewManager(ContextDataDescriptor contextDataDescriptor, Action notifyContextChangedAction)
		{
			_contextSelection = contextDataDescriptor;
			_notifyContextChangedAction = notifyContextChangedAction;
		}

        /// <summary>Attempts A Boolean Result Indicating Success Or Failure and returning detailed error information via out parameter.</summary>
        /// <param name="designReport">The DesignReport.</param>
        /// <param name="errorMessage">The ErrorMessage.</param>
        /// <returns>The True If Report Set Successfully, False Otherwise.</returns>
        internal bool TrySetReport(DesignReport designReport, out string errorMessage)
		{
			// Setting the report first matters: CreateReportWrapperScheme reads
			// _currentDesignReport, so the wrapper scheme and its runtime requirements always
			// describe the report passed in here.
			if (designReport == null) throw new ArgumentNullException("designReport", "The DesignReport cannot be null when processing live preview.");
			_currentDesignReport = designReport;

			// Create a wrapper OutputScheme from just the design surface.
			OutputScheme wrapperScheme = CreateReportWrapperScheme();

			OutputSchemeRuntimeRequirements wrapperSchemeRuntimeRequirements = new OutputSchemeRuntimeRequirements(wrapperScheme);

			SelectionResult selectionResult = SelectionResult.NoData;

			#region Input contexts
			// These variables hold the user's context selections.
			DataContextPart newPrimaryContext = null;
			ReadOnlyCollection<DataContextPart> newSecondaryContext = null;
			
            // Check if we have report requirements and if we need to update something.
			if (wrapperSchemeRuntimeRequirements.InferredPrimaryContextType != DataContextType.NoData)
			{
				// The primary context dialog is shown only when the required context type differs
				// from the current one. When the types already match, the stored primary context
				// is reused, so switching between reports that need the same context type does not
				// ask the user again.
				if (SafeCurrentPrimaryContextType != wrapperSchemeRuntimeRequirements.InferredPrimaryContextType)
				{
					selectionResult = ShowSelectPrimaryContext(wrapperSchemeRuntimeRequirements, _contextSelection?.PrimaryContext, out newPrimaryContext);
				}
				else
				{
					// The design requirements were met by the current primary context.
					// Save the primary context so we don't have to ask again.
					newPrimaryContext = _contextSelection.PrimaryContext;
					selectionResult = SelectionResult.GotData;
				}

				if (selectionResult == SelectionResult.GotData && wrapperSchemeRuntimeRequirements.NeedsSecondaryContextInput)
				{
					// The secondary context is asked for only after a primary context was
					// obtained. A secondary dialog needs the primary part, and a failed primary
					// step must not open a second dialog.
					if (SafeCurrentSecondaryContextType != wrapperSchemeRuntimeRequirements.InferredSecondaryContextType)
					{
						selectionResult = ShowSelectSecondaryContext(wrapperSchemeRuntimeRequirements, newPrimaryContext, null, out newSecondaryContext);
					}
					else
					{
						if (SecondaryDataContext != null)
						{
							// The current secondary parts are copied into a new list. Later calls
							// that replace the secondary context on the descriptor therefore
							// cannot change the collection held here.
							newSecondaryContext = new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>(SecondaryDataContext));
						}
						selectionResult = SelectionResult.GotData;
					}
				}

				// Cancel and Error both end with an empty message and false. The caller can tell a
				// user cancel apart from a failure by the empty text, and no state on this
				// instance has been changed yet.
				if (selectionResult != SelectionResult.GotData)
				{
					// The user decided not to select a context so cancel it all.
					errorMessage = String.Empty;
					return false;
				}
			}

			Context newParameterContext;

			// Parameters are always processed, even when the report needs no data context. In that
			// case newPrimaryContext is null and the main context is used as the source for the
			// parameters.
			SelectionResult cr = ProcessNewInputParameters(
				wrapperSchemeRuntimeRequirements, newPrimaryContext, newSecondaryContext, out newParameterContext);

			if (cr == SelectionResult.UserCanceled || cr == SelectionResult.Error)
			{
				errorMessage = String.Empty;
				return false;
			}
			else if (cr == SelectionResult.GotData)
			{
				// Save context changes, the user got to this point.
				SaveParameterContext(newParameterContext);
			}

			// selectionResult is GotData only when a context was required and obtained. It stays
			// NoData when the report requires no context, so that path only replaces the parameter
			// context.
			if (selectionResult == SelectionResult.GotData)
			{
				// Set the primary context for UI, datasources, and context preparation.
				CompletePrimarySelection(newPrimaryContext, wrapperSchemeRuntimeRequirements);

				// Set the secondary context for UI, datasources, and context preparation.
				ReplaceCurrentSecondaryContext(newSecondaryContext);

				// Mark that we have a context that is NOT new (dirty) so we know it has been saved.
				MarkCurrentParameterContextResolved();

				// Applying primary requirements also affects the output contexts, so we need to re
				// prepare the current parameter context.
				ReplaceContextManagerOriginalUserContext(wrapperSchemeRuntimeRequirements.PrimaryContextManager, OriginalUserDataContext);
			}
			else if (selectionResult == SelectionResult.NoData)
			{
				// User has not made primary or secondary selections, but they may have edited the parameters
				CompleteParameterOnlySelection(newParameterContext);
			}
			else if (wrapperSchemeRuntimeRequirements.InferredPrimaryContextType == DataContextType.NoData)
			{
				ResetToEmpty();
			}
			// Regardless of cancellation, update what has changed.
			CompleteReportSelection(wrapperSchemeRuntimeRequirements);
			#endregion

			// The default language and units are reset from the new wrapper scheme. Any language
			// or unit the user picked for the previous report is replaced.
			UpdateDefaultLanguage(wrapperScheme.DeliveryDefinition.Language);

			UpdateDefaultUnitsSet(wrapperScheme.DeliveryDefinition.Unit);

			_currentSeatId = LoggedInUserHelper.SeatId;

			return Rebuild(out errorMessage);
		}

		// ****************************** Properties and Functions for Preview Data *******************************

        /// <summary>Determines whether the context requirements of the design report differ from the current ones.</summary>
        /// <returns>True if the primary or secondary context type changed; otherwise false.</returns>
        internal bool ContextChanged()
		{
			OutputSchemeRuntimeRequirements wrapperSchemeRuntimeRequirements = new OutputSchemeRuntimeRequirements(CreateReportWrapperScheme());

			// Only the inferred context types are compared. A change in the parameters alone does
			// not count as a context change. This requires TrySetReport to have run first, or
			// _currentRuntimeRequirements is null.
			return
				wrapperSchemeRuntimeRequirements.InferredPrimaryContextType != _currentRuntimeRequirements.InferredPrimaryContextType
				||
				wrapperSchemeRuntimeRequirements.InferredSecondaryContextType != _currentRuntimeRequirements.InferredSecondaryContextType;
		}

		/// <summary>
		/// Checks to see if the Live Preview Delivery Target (LPDT) data in the database has changed from the current settings.
		/// If so, we need to rebuild our preview.
		/// </summary>
		/// <returns>True if the rebuild is required, false if a rebuild is not required.</returns>
		internal bool DoesLivePreviewDeliveryTargetRequireRebuild()
		{
			DeliveryDefinition latestLivePreviewDeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerLivePreviewDeliveryDefinition(LoggedInUserHelper.UserId);
			// A rebuild is reported only when the stored unit set has changed and the new one is
			// the context-specific set. That set is known only after a full data run, which
			// Rebuild does and Refresh does not.
			if (latestLivePreviewDeliveryDefinition.Unit != _defaultUnitsSet && latestLivePreviewDeliveryDefinition.Unit.Id == ReportingUnitSetBC.ContextSpecificId)
			{
				return true;
			}
			return false;
		}

        /// <summary>Attempts Boolean Result Indicating Success Or Failure Executing Preview And Returning Errors Via Out Parameter.</summary>
        /// <param name="errorMessage">The ErrorMessage.</param>
        /// <returns>The True If Preview Completed; False On Failure.</returns>
        internal bool Rebuild(out string errorMessage)
		{
			// The prerequisite command runs before any data is requested, because the data
			// providers may depend on what it produces. If it fails or aborts, the preview is left
			// untouched.
			if (!TryProcessPrerequisiteCommand(CurrentScheme, out errorMessage))
			{
				// Already set the error message
				return false;
			}

			using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("DesignerMainViewModel_RebuildingLivePreviewData")))
			{
				// The template is parsed fresh from the current design surface, so the preview
				// always reflects unsaved edits.
				Report runtimeReport = new RDLParser(_currentDesignReport.BuildTemplate(), _currentDesignReport.ReportEntity.Id).Parse();
				_currentDesignReport.UpdateDesignReportErrors(runtimeReport);

				// Get parameter values for runtime
				ListDictionary parameterValues;
				ActivePreviewDataStore textDataStore;

				GetParameterValues(out parameterValues, out textDataStore);

				// Set necessary resources and prepare for getdata
				PrepareRuntimeReport(runtimeReport, CurrentScheme.DeliveryDefinition, false);

				// Get the data from the data providers
				runtimeReport.RunGetData(parameterValues, Guid.Empty, textDataStore);

				// The context-specific unit set is known only after RunGetData. It is kept here so
				// that a later Refresh, which skips data retrieval, can still use the same units.
				if (CurrentUnitsSet.Id == ReportingUnitSetBC.ContextSpecificId)
				{
					_contextSpecificUnitsSet = runtimeReport.OutputUnitsSet;
				}

				runtimeReport.LayoutFinalPass();

				// Save the data cache for refreshing during design
				_runtimeDataCache = RdlPropertyHelper.CopyRuntimeDataCache(runtimeReport);

				// Save the report data for refreshing during design
				_reportValues = RdlPropertyHelper.GetReportValues(runtimeReport);

				try
				{
					// BuildPages can throw when page limits are reached. Errors are collected from
					// the report on both the success and the failure path, so the designer shows
					// them either way.
					Pages = runtimeReport.BuildPages();
					_currentDesignReport.IsLivePreviewFresh = true;
					_currentDesignReport.UpdateDesignReportErrors(runtimeReport);
				}
				catch (Exception ex)
				{
					// might have hit some limits.
					errorMessage = ex.Message;
					_currentDesignReport.UpdateDesignReportErrors(runtimeReport);
					return false;
				}
			}

			errorMessage = String.Empty;
			return true;
		}

        /// <summary>Refreshes the live preview using the cached runtime data.</summary>
        /// <param name="errorMessage">The ErrorMessage.</param>
        internal void Refresh(out string errorMessage)
		{
			// Refresh reuses the data cached by the last Rebuild. It must not be called before a
			// successful Rebuild, because _runtimeDataCache and _reportValues would be null.
			using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("DesignerMainViewModel_RefreshingLivePreviewData")))
			{
				// Runtime objects
				errorMessage = String.Empty;
				Report runtimeReport = new RDLParser(_currentDesignReport.BuildTemplate(), _currentDesignReport.ReportEntity.Id).Parse();
				_currentDesignReport.UpdateDesignReportErrors(runtimeReport);

				// Passing true makes PrepareRuntimeReport use the cached context-specific units
				// instead of the delivery definition's unit.
				PrepareRuntimeReport(runtimeReport, CurrentScheme.DeliveryDefinition, true);

				RdlPropertyHelper.MergeRuntimeDataCache(runtimeReport, _runtimeDataCache);
				RdlPropertyHelper.SetReportValues(runtimeReport, _reportValues);

				// The parameter values are re-read from the current parameter context. Parameter
				// edits that do not affect queries can then appear without a rebuild.
				runtimeReport.ReplaceParameterValues(GetParameterValueMap());

				runtimeReport.LayoutFinalPass();

				try
				{
					Pages = runtimeReport.BuildPages();
					_currentDesignReport.IsLivePreviewFresh = true;
				}
				catch (Exception ex)
				{
					// might have hit some limits.
					errorMessage = ex.Message;
				}

				_currentDesignReport.UpdateDesignReportErrors(runtimeReport);

				// Reaching the page limit is not an exception, so it is reported as an error
				// message after a successful build.
				if (_currentDesignReport.IncludesMaxPagesMessage)
				{
					// Hit the print page limit, need to let them know.
					errorMessage = ReportingResourceHelper.GetResourceString("LivePreview_MaxPagesReached");
				}
			}
		}

		#region Shared functions between PageProcessing and LivePreview
        /// <summary>Gets Relevant Values From The Scheme That Are Needed To Generate The Parameter Map.</summary>
        /// <param name="parameterValueMap">The ParameterValueMap.</param>
        /// <param name="textDataStore">The TextDataStore.</param>
        private void GetParameterValues(out ListDictionary parameterValueMap, out ActivePreviewDataStore textDataStore)
        {
            // Only the first output report is used. The wrapper scheme built by
            // CreateReportWrapperScheme always holds exactly one.
            ContextHelper.ExtractParameterData(_contextSelection.ParameterOutputContext, CurrentScheme.OutputReports[0], out parameterValueMap, out textDataStore);
        }

        /// <summary>Is called when the parameter value map is built.</summary>
        /// <returns>The ListDictionary.</returns>
        private ListDictionary GetParameterValueMap()
		{
			ListDictionary returnValue;
			ActivePreviewDataStore dataStore;
			GetParameterValues(out returnValue, out dataStore);
			return returnValue;
        }

        /// <summary>Attempts Boolean Success Value If Prerequisite Command Executes Without An Abort Or Error.</summary>
        /// <param name="wrapperScheme">The WrapperScheme.</param>
        /// <param name="errorMessage">The ErrorMessage.</param>
        /// <returns>The True If Execution Succeeds, False On Abort Or Failure.</returns>
        private bool TryProcessPrerequisiteCommand(OutputScheme wrapperScheme, out string errorMessage)
		{
			errorMessage = string.Empty;

			// The command is considered only when the root has more than one child. The first
			// child is taken to be the prerequisite command node when one is present.
			if (wrapperScheme.CollationFlow.Root.ChildCount > 1)
			{
				try
				{
					ProcessingCommandNode processingCommandNode = wrapperScheme.CollationFlow.Root.Children[0] as ProcessingCommandNode;

					if (processingCommandNode != null)
					{
						ProcessingCommand command = _currentRuntimeRequirements.PrimaryContextManager.GetProcessingCommand(processingCommandNode.CommandId);

						// This is a design-time only effort... it doesn't actually register itself as part of the report.
						// However it might still need the ReportDefinitionId in specific instances, such as via CRI commands with an XAML dialog.
						Guid useReportDefinitionId = OutputSchemeBC.IsReportWrapper(wrapperScheme) ? processingCommandNode.CommandId : processingCommandNode.Id;

						CriSettings prerequisiteCriSettings = GetPrerequisiteCommandSettings();

						ReportDefinitionSettingsHelper.ApplyProcessingCommandSettings(useReportDefinitionId, command, prerequisiteCriSettings);

						// In the framework all commands are not necessarily interactive, so we expect that to happen sometimes and aren't going to call it an error.
						string result = null;
						var reportDefinitionContext = _contextSelection.FullContext;

						// We need to process the command before we request data, and we do NOT want our UI requests to appear.
						// Indicate that we are executing the processing command as part of the pre-data phase.
						CollationFlowHelper.SetProcessingCommandExecutionMode(command, true);
						try
						{
							if (command is IInteractiveCommand iInteractiveCommand)
							{
								using (new DispatcherExceptionFilter())
								{
									// result starts as null and is passed back in as the previous
									// value. A non-interactive command therefore executes with a null
									// input.
									result = iInteractiveCommand.SelectInputValue(processingCommandNode.ConfiguredValue, result, reportDefinitionContext);
								}
							}

							if (!command.Execute(processingCommandNode.ConfiguredValue, result, reportDefinitionContext))
							{
								errorMessage = string.Format(ReportingResourceHelper.GetResourceString("LivePreview_PrerequisiteAbortProcessing")); // Message is not included.
								return false;
							}
						}
						finally
						{
							CollationFlowHelper.ClearProcessingCommandExecutionMode(command);
						}
					}
				}
				catch (ProcessingAbortException ex)
				{
					// An abort with no message falls back to the generic abort text instead of a
					// formatted message with empty content.
					if (String.IsNullOrEmpty(ex.Message))
					{
						errorMessage = string.Format(ReportingResourceHelper.GetResourceString("LivePreview_PrerequisiteAbortProcessing"));
					}
					else
					{
						errorMessage = string.Format(ReportingResourceHelper.GetResourceString("LivePreview_PrerequisiteAbortFormat"), ex.Message);
					}

					return false;
				}
				catch (Exception ex)
				{
					errorMessage = string.Format(ReportingResourceHelper.GetResourceString("LivePreview_PrerequisiteErrorFormat"), ex.Message);
					return false;
				}
			}

			return true;
		}
		#endregion Shared functions betweeen PageProcessing and LivePreview

		// ******************************************* Context Selection Functions *******************************************

        /// <summary>Display The Primary Context Selection Dialog To Allow The User To Change The Primary Context.</summary>
        /// <returns>True if the user made any changes; otherwise false.</returns>
        internal bool EditPrimaryContextSelection()
		{
			// First we get the primary context for the current scheme.
			DataContextPart currentPrimaryContext;
			// The returned value is true only if every step succeeded. On cancel or error at any
			// point, the stored primary and secondary contexts are left unchanged.
			SelectionResult result = ShowSelectPrimaryContext(_currentRuntimeRequirements, _contextSelection.PrimaryContext, out currentPrimaryContext);
			ReadOnlyCollection<DataContextPart> newSecondaryContext = null;
			if (result == SelectionResult.GotData)
			{
				// If the report requires a secondary context, then we also need to ask for it now.
				if (_currentRuntimeRequirements.NeedsSecondaryContextInput)
				{
					// If the user presses cancel on the new secondary context, we need to get back the primary context
					if (ShowSelectSecondaryContext(_currentRuntimeRequirements, currentPrimaryContext, null, out newSecondaryContext) != SelectionResult.GotData)
					{
						return false;
					}
				}

				Context newParameterContext;
				SelectionResult cr = ProcessNewInputParameters(_currentRuntimeRequirements, currentPrimaryContext, newSecondaryContext, out newParameterContext);

				if (cr == SelectionResult.UserCanceled || cr == SelectionResult.Error)
				{
					// Either they cancelled input parameters, or there was an error processing them.
					return false;
				}
				else if (cr == SelectionResult.GotData && !SaveParameterContext(newParameterContext))
				{
					// There were broken rules saving to the database, but we were on a DesignSurface, so we don't
					// change what we have.
					return false;
				}
				else
				{
					// Now set the new context flags
					CompletePrimarySelection(currentPrimaryContext, _currentRuntimeRequirements);

					// Now set the new context flags
					ReplaceCurrentSecondaryContext(newSecondaryContext);

					// Applying primary requirements also affects the output contexts, so we need to re
					// prepare the current parameter context.
					ReplaceContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, OriginalUserDataContext);

					NotifyContextChanged();
				}
				// Done processing primary context change
				return true;
			}
			return false;
		}

        /// <summary>Display The Secondary Context Selection Dialog To Allow The User To Change The Secondary Context.</summary>
        /// <returns>True if the user made any changes; otherwise false.</returns>
        internal bool EditSecondaryContextSelection()
		{
			ReadOnlyCollection<DataContextPart> newSecondaryContext;
			// The current secondary context is passed as the initial selection, so the dialog
			// opens with the existing choice.
			if (ShowSelectSecondaryContext(_currentRuntimeRequirements, _contextSelection.PrimaryContext, _contextSelection.SecondaryContext, out newSecondaryContext) == SelectionResult.GotData)
			{
				_contextSelection.ReplaceSecondaryContext(newSecondaryContext);
				NotifyContextChanged();
				return true;
			}
			return false;
		}

		// ***************************** Context Parameters *******************************

        /// <summary>Edit The Context Parameters.</summary>
        /// <returns>The True If The Parameter Have Been Edited, False Otherwise.</returns>
        internal bool EditParameterContext()
		{
			Context parameterOutputContextClone;
			List<InputParameterGroup> inputParameterGroups;
			bool showInput;
			// true means the dialog is shown whenever parameter groups exist, even if no input is
			// missing, and email delivery data is copied into the editable clone.
			PrepareCurrentParameterContext(true, out parameterOutputContextClone, out inputParameterGroups, out showInput);

			if (showInput)
			{
				string primaryContextLabel;
				string contextDescription;
				PrepareDataContextData(CurrentContextManager, _contextSelection, out primaryContextLabel, out contextDescription);

				bool parametersUsedInQueriesChanged;
				if (ShowInputParameter(parameterOutputContextClone, inputParameterGroups, primaryContextLabel, contextDescription, out parametersUsedInQueriesChanged) == SelectionResult.GotData)
				{
					if (parametersUsedInQueriesChanged)
					{
						// Only parameters used in queries make the cached data stale. Other edits
						// can be shown with Refresh.
						_currentDesignReport.LivePreviewRebuildNeeded = true;
					}

					if (SaveParameterContext(parameterOutputContextClone))
					{
						// Save the changes
						RefreshParameterOutputContext();
						return true;
					}
				}
			}

			// Either they did not answer the dialog, or they did and edited 
			return false;
		}

		// *********************************** Save and Restore base context conditions ***********************************

        /// <summary>Removes The Context.</summary>
        internal void ResetToEmpty()
		{
			// No Context Information to Input parameters for
			_currentContextManager = null;
			_currentDataProviderKey = null;
			_contextSelection = null;

			NotifyContextChanged();
		}

        /// <summary>Resets the [ParameterOutputContext].</summary>
        internal void RefreshParameterOutputContext()
		{
			if (HasContext && ParameterOutputContext != null)
			{
                Context c = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, LormeNix.Reporting.BusinessEntities.OutputContext.Context>().Get(ParameterOutputContext.Id);
				if (c != null)
				{
					_contextSelection.ReplaceParameterOutputContext(c);
				}
			}
		}

        /// <summary>Attempts Boolean Operation Result Processing Live Preview Input Parameters.</summary>
        /// <returns>The Operation Succeeded.</returns>
        internal bool ProcessPreviewInputParameter()
		{
			Context parameterOutputContextClone;
			List<InputParameterGroup> inputParameterGroups;
			bool showInput;
			// false means the dialog appears only when some required input is missing. When no
			// input is needed, the method returns true without saving.
			PrepareCurrentParameterContext(false, out parameterOutputContextClone, out inputParameterGroups, out showInput);

			if (showInput)
			{
				string primaryContextLabel;
				string contextDescription;
				PrepareDataContextData(CurrentContextManager, _contextSelection, out primaryContextLabel, out contextDescription);

				bool parametersUsedInQueriesChanged;
				if (ShowInputParameter(parameterOutputContextClone, inputParameterGroups, primaryContextLabel, contextDescription, out parametersUsedInQueriesChanged) == SelectionResult.GotData)
				{
					if (parametersUsedInQueriesChanged)
					{
						_currentDesignReport.LivePreviewRebuildNeeded = true;
					}

					if (SaveParameterContext(parameterOutputContextClone))
					{
						// Save the changes
						RefreshParameterOutputContext();
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>Gets the paper size documented in the paperSize parameter.</summary>
        /// <param name="wpfWidth">The WpfWidth.</param>
        /// <param name="wpfHeight">The WpfHeight.</param>
        /// <returns>The System.Printing.PageImageableArea.</returns>
        internal PageImageableArea GetPaperSize(double wpfWidth, double wpfHeight)
        {
            PrintQueue printQueue;

            // A null result here means no print queue was found for the configured printer name,
            // and the method then returns null.
            if ((printQueue = PageRendering.GetPrintQueue(CurrentScheme.DeliveryDefinition.PrinterName)) != null)
            using (printQueue)
            {
                PageMediaSize size = PrinterHelper.GetDefaultPageMediaSize(printQueue);

                // if defined in the print settings, use that first to set everything up
                PrintTicket printTicket;
                // The saved print ticket takes priority. After that comes a size matched to the
                // page dimensions, and last the printer's default size.
                if (PrinterHelper.TryLoadPrintTicket(CurrentScheme.DeliveryDefinition.PrinterSettings, out printTicket))
                {
                    size = printTicket.PageMediaSize;
                }
                // if the defined values exist
                else if (PageRendering.TryGetPrintCapabilities(printQueue, out PrintCapabilities capabilities))
                {
                    // guess at what the page size should be
                    if (!PageRendering.TryGetPaperSize(printQueue, wpfWidth, wpfHeight, out size))
                    {
                        // sheet is not defined so use the printer runtime data
                        size = PrinterHelper.GetDefaultPageMediaSize(printQueue);
                    }
                }
                else
                {
                    size = PrinterHelper.GetDefaultPageMediaSize(printQueue);
                }

                // Landscape is inferred when the page is wider than it is tall. A square page is
                // treated as portrait.
                return GetPageImageableArea(printQueue, size, wpfWidth > wpfHeight);
            }
            return null;
        }

        /// <summary>Create a representation of a Wrapper OutputScheme using the live preview data of the Design Report.</summary>
        /// <returns>The representation of a Wrapper OutputScheme using the live preview data of the Design Report.</returns>
        private OutputScheme CreateReportWrapperScheme()
		{
			// This line of code cloned the entity.  The problem with cloning this entity is that ContextManagerTypeName was blank,
			// which caused a failure in the code when we were processing a calculated query.
			// So what this does is that it first gets a fresh copy from the database, which has the correct information
			// (if the report has been installed in the correct way, etc.
			// We need to not combine this with the next line because this object is not to be stored in the object manager.
			DeliveryDefinition livePreviewDeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerLivePreviewDeliveryDefinition(LoggedInUserHelper.UserId);
			// This definition is a fresh copy from the database and is not cached. Changing its
			// display text therefore affects only this wrapper.
			livePreviewDeliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(livePreviewDeliveryDefinition);

			ReportDefinition reportDefinition = _currentDesignReport.ReportEntity;

			// Create the OutputReport
			OutputReport outputReport = new OutputReport(Guid.NewGuid(), Guid.Empty, Guid.Empty, 0, null, (byte[])null, null, null);
			{
                // The stored template is parsed here, not the design surface, so the prerequisite
                // command comes from the saved definition.
                Report runtimeReport = new RDLParser(reportDefinition.Template, reportDefinition.Id).Parse();
                if (runtimeReport != null && runtimeReport.ReportDefinition.ExSections != null)
                {
                    Guid prerequisiteCommandId = runtimeReport.ReportDefinition.ExSections.PrerequisiteCommandId;
                    // An empty id means there is no prerequisite command, and the configuration is
                    // left unset as well.
                    if (prerequisiteCommandId != Guid.Empty)
                    {
                        outputReport.PrerequisiteCommandId = runtimeReport.ReportDefinition.ExSections.PrerequisiteCommandId;
                        outputReport.PrerequisiteCommandConfiguration = runtimeReport.ReportDefinition.ExSections.PrerequisiteCommandConfiguration;
                    }
                }
			}

			outputReport.DeliveryDefinition = livePreviewDeliveryDefinition;
			outputReport.ReportDefinition = reportDefinition;

			// Create the OutputScheme
			OutputScheme wrapperScheme = new OutputScheme()
			{
				Name = reportDefinition.Name,
				Description = reportDefinition.Description,
				SharedImage = reportDefinition.SharedImage,
				DeliveryDefinition = livePreviewDeliveryDefinition,
			};

			// Add the OutputReport to the OutputScheme
			wrapperScheme.GetEditableOutputReports().Add(outputReport);

			// Add the collation flow
			OutputSchemeManagerBC.PopulateDefaultCollationFlow(wrapperScheme, true);

			return wrapperScheme;
		}

		// ****************************************** Prepare Runtime Report and Settings ****************************************

        /// <summary>Reconstitutes the runtime information in the report needed to process it.</summary>
        /// <param name="runtimeReport">The runtime report.</param>
        /// <param name="deliveryDefinition">The delivery definition that will be used to when processing the report.</param>
        /// <param name="forRefresh">Indicates if the runtime settings is being prepared for refresh or not.</param>
        private void PrepareRuntimeReport(Report runtimeReport, DeliveryDefinition deliveryDefinition, bool forRefresh)
		{
			#region Get Updated Language and Default DD for LP
			// The delivery definition is re-read on every build or refresh, so printer, language
			// and unit changes made elsewhere take effect without resetting the report.
			DeliveryDefinition latestLivePreviewDeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerLivePreviewDeliveryDefinition(LoggedInUserHelper.UserId);

			// Defaults are reset only when the stored value changed. This keeps a language or unit
			// the user picked in the designer until the stored default itself changes.
			if (latestLivePreviewDeliveryDefinition.Unit != _defaultUnitsSet)
			{
				UpdateDefaultUnitsSet(latestLivePreviewDeliveryDefinition.Unit);
			}

			if (latestLivePreviewDeliveryDefinition.Language != _defaultLanguage)
			{
				UpdateDefaultLanguage(latestLivePreviewDeliveryDefinition.Language);
			}
			#endregion

			// primary DeliveryDefinition connection attributes
			deliveryDefinition.PrinterName = latestLivePreviewDeliveryDefinition.PrinterName;
			deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(latestLivePreviewDeliveryDefinition);
			deliveryDefinition.PrinterSettings = latestLivePreviewDeliveryDefinition.PrinterSettings;

			#region Report Requirements
			bool needsUnits;
			bool needsLocalization;
			bool needsScaleRuleSource;
			bool needsUserAttributes;
			bool needsReportProperties;
			ReportEngineHelper.LoadReportDefinitionNeeds(runtimeReport.ReportDefinition, out needsUnits, out needsLocalization, out needsScaleRuleSource, out needsUserAttributes, out needsReportProperties);

			// Remember the needs for when we refresh
			UsesUnits = needsUnits;
			UsesLocalization = needsLocalization;
			// Settings are needed when any of the scale-rule, user-attribute or report-property
			// sources is used.
			UsesSettings = needsScaleRuleSource || needsUserAttributes || needsReportProperties;

			deliveryDefinition.NeedsParameters = (runtimeReport.ReportDefinition.RequiredParameters?.Count ?? 0) > 0;
			deliveryDefinition.ApplyReportRequirements(needsUnits, needsLocalization, needsScaleRuleSource, (needsUserAttributes || needsReportProperties));
			#endregion

			runtimeReport.ReportDefinition.ReportDefinitionId = _currentDesignReport.ReportEntity.Id;

			// A null PrintPageTo is stored as 0.
			runtimeReport.MaximumPages = latestLivePreviewDeliveryDefinition.PrintPageTo ?? 0;

			// If it is for the refresh of live preview (rather than the rebuild) 
			// and the unit chosen is 'use context/trans value unit' then use contextSpecificUnitsSet
			if (forRefresh && CurrentUnitsSet.Id == ReportingUnitSetBC.ContextSpecificId)
			{
				if (_contextSpecificUnitsSet != null)
				{
					runtimeReport.OutputUnitsSet = _contextSpecificUnitsSet;
				}
				else
				{
					// If the cached context-specific set is null (no rebuild has stored one yet),
					// the default unit set is used instead.
					runtimeReport.OutputUnitsSet = UnitsManager.LoadUnitsSet(ReportingUnitSetBC.DefaultId);
				}
			}
			else
			{
				runtimeReport.OutputUnitsSet = UnitsManager.LoadUnitsSet(CurrentUnitsSet.Id);
			}

			runtimeReport.DeliverySubType = latestLivePreviewDeliveryDefinition.PrinterName;

			deliveryDefinition.Unit = CurrentUnitsSet;
			deliveryDefinition.Language = CurrentLanguage;

			// Both properties receive the same full context, so the runtime sees the user's
			// selection as the original context.
			runtimeReport.DataContexts = _contextSelection.FullContext;
			runtimeReport.OriginalUserDataContext = _contextSelection.FullContext;

			runtimeReport.Name = _currentDesignReport.Name;
			runtimeReport.Comment = string.Empty;
			runtimeReport.SubmittedByUserId = LoggedInUserHelper.UserId;
			runtimeReport.SubmittedBySeatId = CurrentSeatId;
			runtimeReport.UserLanguage = CultureInfo.CurrentCulture.Name;
			runtimeReport.SetRuntimeIdentity(_contextSelection.ParameterOutputContext?.Id, CurrentScheme.OutputReports[0].Id);

			// Load the default translations

			PrepareRuntimeTranslations(runtimeReport);

			PrepareRuntimeSettings(runtimeReport);
		}

        /// <summary>Prepare the translations for the document to get the output.</summary>
        /// <param name="runtimeReport">The runtime report.</param>
        private void PrepareRuntimeTranslations(Report runtimeReport)
		{
			// Fix for wrong labels on Designer when changing languages for LP.
			TranslationDictionary translationDictionary = null;

			// Non-translatable languages get a null dictionary. A translatable language with no
			// matching locale also gets null.
			if (Language.IsTranslatableLanguage(CurrentLanguage.Id))
			{
				ReportTranslation foundReportTranslation = null;
				foreach (var reportTranslation in _currentDesignReport.Translations)
				{
					if (reportTranslation.Locale == CurrentLanguage.Locale)
					{
						foundReportTranslation = reportTranslation;
						// Only the first translation with a matching locale is used.
						break;
					}
				}

				if (foundReportTranslation != null)
				{
					translationDictionary = foundReportTranslation.Translations;
				}
			}

			runtimeReport.SetOutputLanguage(CurrentLanguage.Id, translationDictionary);
		}

        /// <summary>Prepare the settings to be used when processing the report.</summary>
        /// <param name="runtimeReport">The runtime report.</param>
        private void PrepareRuntimeSettings(Report runtimeReport)
		{
			// Pending settings edits on the design surface are committed before resolving, so the
			// preview uses unsaved settings.
			_currentDesignReport.ProcessAnySettingsChanges();

            ReportSettings reportSettings = null;
			CriSettings criSettings = null;
			CriSettings prerequisiteCommandSettings = null;

			ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().ResolveSettingValues(BuildSettingsByOwner(), ref reportSettings, ref criSettings, ref prerequisiteCommandSettings);

			runtimeReport.SetupCriSettings(RuntimeDataHelper.CreateRuntimeCriSettings(criSettings));
			runtimeReport.SetupReportSettings(RuntimeDataHelper.CreateRuntimeReportSettings(reportSettings));
		}

        /// <summary>Gets the settingsByOwners.</summary>
        /// <returns>The System.Collections.Generic.Dictionary.</returns>
        private Dictionary<ReportingSettingsOwnerType, ReportingSettings> BuildSettingsByOwner()
		{
			Dictionary<ReportingSettingsOwnerType, ReportingSettings> settingsByOwner = new Dictionary<ReportingSettingsOwnerType, ReportingSettings>();

			//Add settings per owner separately
			foreach (ReportingSettingsOwnerType ownerType in _currentDesignReport.Settings.Keys)
			{
				ReportingSettings newSettings = new ReportingSettings();
				// An owner is added only when Save returns true. Owners whose settings were not
				// saved are left out of the resolution.
				if (_currentDesignReport.Settings[ownerType].Save(newSettings))
				{
					settingsByOwner.Add(ownerType, newSettings);
				}
			}

			return settingsByOwner;
        }

        /// <summary>Gets the prerequisiteCommandSettings.</summary>
        /// <returns>The LormeNix.Reporting.BusinessEntities.Settings.CriSettings.</returns>
        private CriSettings GetPrerequisiteCommandSettings()
		{
			// update current settings to include changes
			_currentDesignReport.ProcessAnySettingsChanges();

			ReportSettings reportSettings = null;
			CriSettings summitSettings = null;
			CriSettings prerequisiteCommandSettings = null;

			// determine the settings to be used
			var managerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
			managerBC.ResolveSettingValues(BuildSettingsByOwner(), ref reportSettings, ref summitSettings, ref prerequisiteCommandSettings);

			return prerequisiteCommandSettings;
		}

		// ******* Initial Context/parameter logic *********
		// Convert an contextless report to a context report
		// These members are here because they are only used during this function.

        /// <summary>Gets the context type of the given context part.</summary>
        /// <param name="_contextPart">The ContextPart.</param>
        /// <returns>The context type of the part, or NoData when there is no part.</returns>
        private DataContextType GetSafeContextType(DataContextPart _contextPart)
		{
			if (_contextPart != null)
			{
				return _contextPart.ContextType;
			}
			else
			{
				return DataContextType.NoData;
			}
		}

		/// <summary>
		/// Parameter context has been resolved if the report already had contexts and manually saving the parameter context
		/// marked them all as original.
		/// </summary>
		private void InitializeConvertedContextParameterResolvedFlags()
		{
			_contextSelection.InitializeParameterContext();
			_contextSelection.AreParametersResolved = true;
		}

		// ******* Input Context Processing One ************
		// Handles the input parameter part of showing new designer context

        /// <summary>Checks for parameters.</summary>
        /// <param name="schemeRuntimeRequirements">The SchemeRuntimeRequirements.</param>
        /// <param name="newPrimaryContext">The NewPrimaryContext.</param>
        /// <param name="newSecondaryContext">The NewSecondaryContext.</param>
        /// <param name="newParameterContext">The NewParameterContext.</param>
        /// <returns>The LormeNix.Reporting.ViewModel.Designer.LivePreviewManager.SelectionResult.</returns>
        private static SelectionResult ProcessNewInputParameters(
			OutputSchemeRuntimeRequirements schemeRuntimeRequirements, DataContextPart newPrimaryContext, ReadOnlyCollection<DataContextPart> newSecondaryContext,
			out Context newParameterContext)
		{
			// Use a clone of the data context to evaluate the parameter usage
			Context outputContextClone;

			ReadOnlyCollection<DataContextPart> saveOriginalUserContext = null;
			DataContextPart primaryPart;
			ContextDataDescriptor contextDataDescriptor;

			if (newPrimaryContext != null)
			{
				// A temporary descriptor is used so that the stored selection is not touched until
				// the user confirms.
				contextDataDescriptor = ContextDataDescriptor.CreateTemporary(newPrimaryContext, newSecondaryContext);

				// Set the parameter clones original user context to our new context so the proper contexts can make their way to the contexts page.
				saveOriginalUserContext = ReplaceContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, contextDataDescriptor.OriginalUserContext);

				primaryPart = contextDataDescriptor.PrimaryContext;
				outputContextClone = contextDataDescriptor.ParameterOutputContext;
			}
			else
			{
				contextDataDescriptor = null;
				primaryPart = null;
				// With no primary context, parameters are taken from the shared main context.
				// PrepareParameterContext clones it, so the shared object is not edited.
				outputContextClone = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, LormeNix.Reporting.BusinessEntities.OutputContext.Context>().MainContext;
			}

			List<InputParameterGroup> inputParameterGroups;
			bool showInput;
			PrepareParameterContext(
				false, outputContextClone, schemeRuntimeRequirements.Scheme, primaryPart,
				out newParameterContext, out inputParameterGroups, out showInput);

			SelectionResult returnValue;

			if (showInput)
			{
				string primaryContextLabel = String.Empty;
				string contextDescription = String.Empty;
				PrepareDataContextData(schemeRuntimeRequirements.PrimaryContextManager, contextDataDescriptor, out primaryContextLabel, out contextDescription);

				// The result is discarded in first time setup.
				bool parametersUsedInQueriesChanged;
				returnValue = ShowInputParameter(
					newParameterContext, inputParameterGroups, primaryContextLabel, contextDescription, out parametersUsedInQueriesChanged);

				if (returnValue != SelectionResult.GotData)
				{
					RestoreContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, saveOriginalUserContext);
					return returnValue;
				}
			}
			else
			{
				returnValue = SelectionResult.NoData;
			}

			RestoreContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, saveOriginalUserContext);

			return returnValue;
		}

		/// <summary>
		/// Replaces the context manager's OriginalUserContext with newOriginalUserContext, and returns the previous value.
		/// </summary>
		/// <returns>The value that was in the context manager's OriginalUserContext before replacing it.</returns>
		private static ReadOnlyCollection<DataContextPart> ReplaceContextManagerOriginalUserContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> newOriginalUserContext)
		{
			ReadOnlyCollection<DataContextPart> returnValue = null;

			// Only managers that implement this interface keep an original user context. For any
			// other manager the return value is null and nothing is changed.
			IUsesOriginalUserDataContext doesntrestore = contextManager as IUsesOriginalUserDataContext;
			if (doesntrestore != null)
			{
				returnValue = doesntrestore.GetOriginalUserContext();
				doesntrestore.SetOriginalUserContext(newOriginalUserContext);
			}
			return returnValue;
		}

		/// <summary>
		/// Replaces the context manager's OriginalUserContext with savedOriginalUserContext.
		/// </summary>
		/// <param name="savedOriginalUserContext">Value to restore.</param>
		private static void RestoreContextManagerOriginalUserContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> savedOriginalUserContext)
		{
			IUsesOriginalUserDataContext doesntrestore = contextManager as IUsesOriginalUserDataContext;
			if (doesntrestore != null)
			{
				doesntrestore.SetOriginalUserContext(savedOriginalUserContext);
			}
		}

		/// <summary>
		/// This is the function that properly stores appropriate state variables to indicate
		/// that we have a new context and all other variables associated with it.  This does
		/// not evaluate the context since we could get just a primary context or just a secondary.
		/// </summary>
		private void CompletePrimarySelection(DataContextPart primaryContext, OutputSchemeRuntimeRequirements schemeRuntimeRequirements)
		{
			_contextSelection.ReplacePrimaryContext(primaryContext);

			// The secondary context is cleared when it is not needed, so one left from an earlier
			// report cannot reach the data providers.
			if (!schemeRuntimeRequirements.NeedsSecondaryContextInput)
			{
				// Remove the secondary context
				_contextSelection.ReplaceSecondaryContext(null);
			}
		}

		/// <summary>
		/// This is the function that properly stores appropriate state variables to indicate
		/// that we have changed parameters but are not changing the contexts.  This does
		/// not evaluate the parameter context since we could get a change primary or secondary
		/// context selection from the user.
		/// </summary>
		private void CompleteParameterOnlySelection(
			Context newParameterContext)
		{
			var descriptor = new ContextDataDescriptor(null);
			_contextSelection.ReplacePrimaryContext(null);
			_contextSelection.ReplaceSecondaryContext(null);
			_contextSelection.ReplaceParameterOutputContext(newParameterContext);
		}

		/// <summary>
		/// This is the function that takes the results of the contexts selections and the parameter
		/// inputing and stores the scheme, runtime requirements and context manager.
		/// </summary>
		private void CompleteReportSelection(
			OutputSchemeRuntimeRequirements runtimeRequirements)
		{
			_currentScheme = runtimeRequirements.Scheme;
			_currentRuntimeRequirements = runtimeRequirements;
			_currentContextManager = runtimeRequirements.PrimaryContextManager;
			_currentDataProviderKey = runtimeRequirements.PrimaryDataProviderKey;
			// The assignments run in this order: scheme, requirements, manager, provider key.
			_currentRuntimeRequirements = runtimeRequirements;
		}

		/// <summary>
		/// Copy emailsubject/parameters to output/delivery data, pretty sure we intentionally don't touch To/CC/BCC.
		/// </summary>
		private void ApplyContextDataToDelivery(ContextDataDescriptor contextDataDescriptor)
		{
			OutputContextHelper.CopyEmailParametersToDeliveryData(_currentScheme, contextDataDescriptor.ParameterOutputContext);
		}

		/// <summary>
		/// Replace's the current secondary context.
		/// </summary>
		/// <param name="newSecondaryContext"></param>
		private void ReplaceCurrentSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
		{
			_contextSelection.ReplaceSecondaryContext(newSecondaryContext);
		}

		/// <summary>
		/// Marks the current parameter context as resolved/not new/otherwise loaded in the state variables
		/// associated with that.
		/// </summary>
		private void MarkCurrentParameterContextResolved()
		{
			if (HasContext)
			{
				_contextSelection.AreParametersResolved = true;
			}
		}

		// ******* Context Selection Processing One ********

        /// <summary>Checks for primary context.</summary>
        /// <param name="schemeRuntimeRequirements">The SchemeRuntimeRequirements.</param>
        /// <param name="initialPrimaryContext">The InitialPrimaryContext.</param>
        /// <param name="newPrimaryContext">The NewPrimaryContext.</param>
        /// <returns>The LormeNix.Reporting.ViewModel.Designer.LivePreviewManager.SelectionResult.</returns>
        private static SelectionResult ShowSelectPrimaryContext(
					OutputSchemeRuntimeRequirements schemeRuntimeRequirements,
					DataContextPart initialPrimaryContext,
					out DataContextPart newPrimaryContext)
		{
			try
			{
				IContextManager contextManager = schemeRuntimeRequirements.PrimaryContextManager;

				newPrimaryContext = null;

				using (new DispatcherExceptionFilter())
				{
					using (new TopicOverride("Shared\\ExternalWindows\\SelectPrimaryContextWindow.htm"))
					{
						using (MonitorContextSelection(schemeRuntimeRequirements.PrimaryDataProvider))
						{
							SetPreferredAdaptor(contextManager);
							FusionIntegrationHelper.SuppressSplashScreenOnIdle();

							DataContextPart selectedPrimaryContext;

							// check if ContextManager is IContextManagerAdvanced before using it
							if (contextManager is IContextManagerAdvanced contextManagerAdvanced)
							{
								selectedPrimaryContext = contextManagerAdvanced.SelectPrimaryContext(
										WindowHelper.GetActiveWindow(),
										initialPrimaryContext,
										schemeRuntimeRequirements.InferredPrimaryContextType,
										schemeRuntimeRequirements.AllowedContextTypes);
							}
							else
							{
								selectedPrimaryContext = contextManager.SelectPrimaryContext(
										 WindowHelper.GetActiveWindow(),
										 initialPrimaryContext,
										 schemeRuntimeRequirements.InferredPrimaryContextType);
							}

							// A null selection means the user cancelled. The splash screen is not
							// restored on this path.
							if (selectedPrimaryContext == null)
							{
								//User clicked cancel
								return SelectionResult.UserCanceled;
							}

							FusionIntegrationHelper.RestoreSplashScreen();
							newPrimaryContext = selectedPrimaryContext;
							// The type name is filled in only when it is missing, so parts that
							// already carry a manager type keep it.
							EnsureContextManagerTypeSet(newPrimaryContext, contextManager);
							return SelectionResult.GotData;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);

				ReportingMessageBox.Show(
					string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_PrimaryContextSelection"), ex.Message),
					ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			newPrimaryContext = null;
			return SelectionResult.Error;
		}

        /// <summary>Checks for secondary context.</summary>
        /// <param name="schemeRuntimeRequirements">The SchemeRuntimeRequirements.</param>
        /// <param name="primaryContext">The PrimaryContext.</param>
        /// <param name="initialSecondaryContext">The InitialSecondaryContext.</param>
        /// <param name="newSecondaryContext">The NewSecondaryContext.</param>
        /// <returns>The LormeNix.Reporting.ViewModel.Designer.LivePreviewManager.SelectionResult.</returns>
        private static SelectionResult ShowSelectSecondaryContext(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, DataContextPart primaryContext, ReadOnlyCollection<DataContextPart> initialSecondaryContext, out ReadOnlyCollection<DataContextPart> newSecondaryContext)
		{
			try
			{
				IContextManager contextManager = schemeRuntimeRequirements.PrimaryContextManager;

				// With no context manager, the method falls through to return Error without
				// showing any message.
				if (contextManager != null)
				{
					using (new DispatcherExceptionFilter())
					{
						using (new TopicOverride("Shared\\ExternalWindows\\SelectSecondaryContextWindow.htm"))
						{
							using (MonitorContextSelection(schemeRuntimeRequirements.PrimaryDataProvider))
							{
								FusionIntegrationHelper.SuppressSplashScreenOnIdle();

								SetPreferredAdaptor(contextManager);

								newSecondaryContext = contextManager.SelectSecondaryContext(
									WindowHelper.GetActiveWindow(), primaryContext,
									initialSecondaryContext, primaryContext.ContextType, schemeRuntimeRequirements.InferredSecondaryContextType);
							}
						}
					}

					// The secondary dialog signals cancel by returning null. An empty collection
					// still counts as a selection.
					if (newSecondaryContext != null)
					{
						FusionIntegrationHelper.RestoreSplashScreen();
						EnsureContextManagerTypeSet(newSecondaryContext, contextManager);
						return SelectionResult.GotData;
					}
					else
					{
						return SelectionResult.UserCanceled;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);

				ReportingMessageBox.Show(
					string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_SecondaryContextSelection"), ex.Message),
					ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			newSecondaryContext = null;
			return SelectionResult.Error;
		}

        /// <summary>Executes the preferred adaptor operation.</summary>
        /// <param name="contextManager">The ContextManager.</param>
        private static void SetPreferredAdaptor(IContextManager contextManager)
		{
			var customAdapterProvider = contextManager as IUsesPreferredAdaptor;
			if (customAdapterProvider != null)
			{
				// This causes the data connector to load database connection parameters from Xml config files.
				customAdapterProvider.AcquirePreferredAdaptor(string.Empty); // null for con string causes GUI connection selector to appear; empty string results in preferred connection, whether new Xml config method or legacy.
			}
		}

		/// <summary>
		/// Ensures the context manager type set.
		/// </summary>
		/// <param name="newContextParts">The new context.</param>
		/// <param name="contextManager"><see cref="IContextManager" /> for the primary and any sets.</param>
		private static void EnsureContextManagerTypeSet(ReadOnlyCollection<DataContextPart> newContextParts, IContextManager contextManager)
		{
			if (contextManager != null)
			{
				string contextManagerTypeName = GetContextManagerTypeName(contextManager);
				foreach (DataContextPart newContextPart in newContextParts)
				{
					EnsureContextManagerTypeSet(newContextPart, contextManagerTypeName);
				}
			}
		}

		/// <summary>
		/// Ensures the context manager type set.
		/// </summary>
		/// <param name="newContextPart">The new context part.</param>
		/// <param name="contextManager">The context manager.</param>
		private static void EnsureContextManagerTypeSet(DataContextPart newContextPart, IContextManager contextManager)
		{
			if (contextManager != null)
			{
				string contextManagerTypeName = GetContextManagerTypeName(contextManager);
				EnsureContextManagerTypeSet(newContextPart, contextManagerTypeName);
			}
		}

		private static void EnsureContextManagerTypeSet(DataContextPart newContextPart, string contextManagerTypeName)
		{
			// Only a null name is replaced. An empty string is kept, unlike
			// ReplaceContextManagerTypeName, which treats whitespace as missing.
			if (newContextPart.ContextManagerTypeName == null)
			{
				newContextPart.ContextManagerTypeName = contextManagerTypeName;
			}
		}

		private static IProgressMonitor MonitorContextSelection(IOutputDataProvider dataProvider)
		{
			return ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("ViewerMainViewModel_RequestingContextProgressFormat"), DataProviderHelper.GetDataProviderDisplayName(dataProvider));
		}

		// ******* Parameter Context Processing One ********

        /// <summary>Enables To Check If We Actually Require Input (We May Just Be Showing The Dialog Because The User Requested).</summary>
        /// <param name="userRequestedEdit">The UserRequestedEdit.</param>
        /// <param name="contextToEdit">The ContextToEdit.</param>
        /// <param name="inputParameterGroups">The InputParameterGroups.</param>
        /// <param name="showInput">The ShowInput.</param>
        private void PrepareCurrentParameterContext(bool userRequestedEdit, out Context contextToEdit, out List<InputParameterGroup> inputParameterGroups, out bool showInput)
		{
			PrepareParameterContext(
				userRequestedEdit, ParameterOutputContext, CurrentScheme, PrimaryDataContext, out contextToEdit, out inputParameterGroups, out showInput);
		}

        /// <summary>Prepares the Output Context, InputParameterGroups and whether input is needed to determine whether or not to show input, e.g.</summary>
        /// <param name="userRequestedEdit">The user requested edit.</param>
        /// <param name="inputContext">The input context.</param>
        /// <param name="scheme">The scheme.</param>
        /// <param name="primaryContextPart">The primary context part.</param>
        /// <param name="contextToEdit">The context to edit.</param>
        /// <param name="inputParameterGroups">The input parameter groups.</param>
        /// <param name="showInput">if set to <c>true</c> shows the input.</param>
        private static void PrepareParameterContext(
			bool userRequestedEdit, Context inputContext, OutputScheme scheme, DataContextPart primaryContextPart, out Context contextToEdit, out List<InputParameterGroup> inputParameterGroups,
			out bool showInput)
		{
			// The dialog edits a clone, so a cancelled dialog leaves the stored parameter context
			// unchanged.
			contextToEdit = inputContext.Clone() as Context;

			if (userRequestedEdit)
			{
				OutputContextHelper.CopyEmailDeliveryDataToParameters(scheme, contextToEdit);
			}

			// Create local variable to hold temporary values of the current input ids
			inputParameterGroups = OutputContextHelper.BuildInputParameterGroups(contextToEdit, scheme, null, primaryContextPart);

			if (inputParameterGroups != null && (inputParameterGroups.Count > 0))
			{
				// For a user-requested edit the dialog is always shown when groups exist.
				// Otherwise it is shown only if some input is still needed. Null or empty groups
				// never show it.
				showInput = userRequestedEdit;
				if (!userRequestedEdit)
				{
					showInput = showInput || OutputContextHelper.IsInputNeeded(inputParameterGroups);
					return;
				}
			}
			else
			{
				showInput = false;
				return;
			}
		}

		/// <summary>
		/// Saves the default context.
		/// </summary>
		private bool SaveParameterContext(Context contextToSave)
		{
			ContextManagerBC contextManagerBC = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, LormeNix.Reporting.BusinessEntities.OutputContext.Context>();
			List<BrokenRule> brokenRules;

			// A context not yet stored is inserted, and an existing one is updated. The id decides
			// which.
			if (contextManagerBC.Get(contextToSave.Id) == null)
			{
				brokenRules = contextManagerBC.Insert(contextToSave);
			}
			else
			{
                // Seems to be the spot where we save the latest context to the database upon successful changes
				brokenRules = contextManagerBC.Update(contextToSave);
			}

            // Any broken rule is shown to the user and the save is reported as failed.
            if (brokenRules != null && brokenRules.Count > 0)
			{
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "ContextParameters_SaveErrorsHeading");

				return false;
			}

			return true;
		}

		// ******* Parameter Context Processing Two ********

		/// <summary>
		/// Brings up the InputParameter dialog to show those fields.
		/// </summary>
		private static SelectionResult ShowInputParameter(Context contextClone, List<InputParameterGroup> inputParameterGroups, string primaryContextLabel, string contextDescription, out bool parametersUsedInQueriesChanged)
		{
			parametersUsedInQueriesChanged = false;

			try
			{
				using (new DispatcherExceptionFilter())
				{
					InputParameterViewModel inputParameterViewModel = new InputParameterViewModel(contextClone, inputParameterGroups, primaryContextLabel, contextDescription);
					InputParameterWindow inputParameterForm = new InputParameterWindow();

					// Prepare input parameters for viewing.
					inputParameterForm.DataContext = inputParameterViewModel;

					FusionIntegrationHelper.SuppressSplashScreenOnIdle(inputParameterForm);

					// ShowDialog returns a nullable bool. Both false and null count as cancel.
					if (inputParameterForm.ShowDialog() == true)
					{
						FusionIntegrationHelper.RestoreSplashScreen();

						// This means we have done some work - the context was changed :)
						parametersUsedInQueriesChanged = inputParameterViewModel.ParametersUsedInQueryChanged;

						return SelectionResult.GotData;
					}
					return SelectionResult.UserCanceled;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);

				ReportingMessageBox.Show(
					string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_ParameterInput"), ex.Message),
					ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			return SelectionResult.Error;
		}

		private void NotifyContextChanged()
		{
			if (_notifyContextChangedAction != null)
			{
				_notifyContextChangedAction();
			}
		}

        /// <summary>Sets the context manager type name on the current primary and secondary contexts where it is missing.</summary>
        /// <param name="newContextManagerTypeName">The NewContextManagerTypeName.</param>
        private void UpdateContextManagerTypeName(string newContextManagerTypeName)
        {
            ContextDataDescriptor descriptor = _contextSelection;
            ReplaceContextManagerTypeName(descriptor.PrimaryContext, newContextManagerTypeName);
            if (descriptor.SecondaryContext != null)
            {
                foreach (DataContextPart secondaryContextPart in descriptor.SecondaryContext)
                {
                    ReplaceContextManagerTypeName(secondaryContextPart, newContextManagerTypeName);
                }
            }
        }

        /// <summary>Sets the context manager type name on the context part when it is missing.</summary>
        /// <param name="contextPart">The ContextPart.</param>
        /// <param name="newContextManagerTypeName">The NewContextManagerTypeName.</param>
        private void ReplaceContextManagerTypeName(DataContextPart contextPart, string newContextManagerTypeName)
		{
			if (contextPart != null && String.IsNullOrWhiteSpace(contextPart.ContextManagerTypeName))
			{
				contextPart.ContextManagerTypeName = newContextManagerTypeName;
            }
        }

        /// <summary>Builds the label and description of the data context.</summary>
        /// <param name="contextManager">The providers.</param>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="primaryContextLabel">The primaryContextLabel.</param>
        /// <param name="contextDescription">The contextDescription.</param>
        private static void PrepareDataContextData(IContextManager contextManager, ContextDataDescriptor descriptor, out string primaryContextLabel, out string contextDescription)
		{
			if (descriptor != null)
			{
				descriptor.BuildContextDisplayData(contextManager);
				primaryContextLabel = descriptor.ContextLabel;
				contextDescription = descriptor.ContextDescription;
			}
			else
			{
				primaryContextLabel = string.Empty;
				contextDescription = string.Empty;
			}
		}

        /// <summary>Gets the ContextManagerTypeName.</summary>
        /// <param name="contextManager">The ContextManager.</param>
        /// <returns>The full type name of the context manager, or null when there is none.</returns>
        private static string GetContextManagerTypeName(IContextManager contextManager)
		{
			if (contextManager != null)
			{
				return contextManager.GetType().FullName;
			}
			return null;
		}

        /// <summary>Gets the page imageable area.</summary>
        /// <param name="printQueue">The print queue.</param>
        /// <param name="paperSize">Size of the paper.</param>
        /// <param name="landscape">if set to <c>true</c> [landscape].</param>
        /// <returns>The page imageable area.</returns>
        private PageImageableArea GetPageImageableArea(PrintQueue printQueue, PageMediaSize paperSize, bool landscape)
        {
            // Setting the size on the queue's user ticket changes the queue's ticket before the
            // capabilities are queried for this orientation.
            printQueue.UserPrintTicket.PageMediaSize = paperSize;
            PrintTicket printTicket = printQueue.UserPrintTicket;

            if (landscape)
            {
                printTicket.PageOrientation = PageOrientation.Landscape;

                if (PageRendering.TryGetPrintCapabilities(printQueue, printTicket, out PrintCapabilities printCaps))
                {
                    return printCaps.PageImageableArea;
                }
            }
            else
            {
                printTicket.PageOrientation = PageOrientation.Portrait;

                if (PageRendering.TryGetPrintCapabilities(printQueue, printTicket, out PrintCapabilities printCaps))
                {
                    return printCaps.PageImageableArea;
                }
            }

            // No match found so return null
            return null;
        }

        /// <summary>Sets the default units set.</summary>
        /// <param name="newDefaultUnitsSet">The NewDefaultUnitsSet.</param>
        private void UpdateDefaultUnitsSet(ReportingUnitSet newDefaultUnitsSet)
		{
			_defaultUnitsSet = newDefaultUnitsSet;

			//update the CurrentUnitsSet used on the top button group
			CurrentUnitsSet = newDefaultUnitsSet;
		}

        /// <summary>Sets the default language.</summary>
        /// <param name="newDefaultLanguage">The NewDefaultLanguage.</param>
        private void UpdateDefaultLanguage(ReportingLanguage newDefaultLanguage)
		{
			//Update the Default (Memory setting value)
			_defaultLanguage = newDefaultLanguage;

			//Update the editable Language that the combo is bound to.
			CurrentLanguage = newDefaultLanguage;
		}

	}
}
