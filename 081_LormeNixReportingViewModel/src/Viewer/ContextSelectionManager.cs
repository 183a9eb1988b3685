/*
 * Holds the list of data contexts that a report scheme is previewed and submitted against, and
 * runs the chain of dialogs that fills that list. TrySetScheme is the entry point. It first tries
 * to reuse or convert the contexts already held, and otherwise prompts for primary and secondary
 * contexts. It then prompts for collation flow, input parameters, first page, printers and program
 * mapping, and writes its fields only after none of those steps was cancelled or failed. Each
 * ContextDataDescriptor in the list carries primary, secondary, original-user and parameter
 * contexts plus resolved flags, and entries after the first are completed lazily when preview
 * navigation or submission reaches them. Preview and submit keep separate indexes into the same
 * list, and selection changes are reported through the callback passed to the constructor.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessLogic.Output;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Viewer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    ///  Manages the selection of contexts to be used for previewing reports and schemes.
    /// </summary>
    internal class ContextSelectionManager
    {
        /// <summary>
        /// Marker stored in _currentDataProviderKey when the held contexts came from the command
        /// line without a usable context manager: no type name, a manager that failed to load, or
        /// no provider key for its type. IsCommandLineSelection compares against it, and
        /// ConvertCurrentContext then retypes the parts to the scheme's provider before converting
        /// them.
        /// </summary>
        public const string FromCommandLinesDataProvider = "FromCommandLine";

        /// <summary>
        /// Scheme, runtime requirements and the manager and key fields below are written together
        /// by CompleteSchemeSelection at the end of a successful TrySetScheme. Until the first
        /// success they are null, so members that read _currentRuntimeRequirements, such as the
        /// CurrentCollationFlow setter and the Edit methods, need a scheme to have been applied
        /// first.
        /// </summary>
        private OutputScheme _currentScheme;
        private OutputSchemeRuntimeRequirements _currentRuntimeRequirements;
        private CollationFlow _currentCollationFlow;
        /// <summary>
        /// Reports reachable through the current collation flow. Parameter groups and the printer
        /// and program prompts are built from this list, so it is recomputed whenever the flow
        /// changes.
        /// </summary>
        private IReadOnlyList<OutputReport> _usedOutputReports;
        /// <summary>
        /// Printer settings as returned by the printer selection prompt during TrySetScheme; they
        /// replace the previous dictionary only when the whole setup succeeds.
        /// </summary>
        private Dictionary<Guid, PrintSettings> _currentPrinterOverrides;
        private int _initialPageNumber;

        /// <summary>
        /// Both indexes use -1 for "no selection". The preview index drives the Preview* properties
        /// and is moved by SelectFirst, the Goto methods and ResetToEmpty. The submit index drives
        /// the Submit* properties and is moved only by StartSubmitSelection and
        /// GoToNextSubmitSelection.
        /// </summary>
        private int _submitSelectionIndex = -1;
        private int _previewSelectionIndex = -1;
        /// <summary>
        /// One descriptor per primary context, in selection order. TrySetScheme,
        /// ApplyCommandLineContext and EditPrimaryContextSelection replace the whole list with a
        /// new one, while ResetToEmpty clears the existing list in place.
        /// </summary>
        private List<ContextDataDescriptor> _contextSelections;

        private readonly Action _notifyContextChangedAction;

        /// <summary>
        /// Where the held contexts came from. ConvertCurrentContext compares _currentContextManager
        /// with the new scheme's manager to choose between reusing the primaries and converting
        /// them, and the key decides whether the command-line retyping step runs first.
        /// </summary>
        private string _currentDataProviderKey;
        private IContextManager _currentContextManager;
        private string _currentSeatId;
        /// <summary>
        /// Set at the end of TrySetScheme by IsStructureDataProviderUsed and exposed as
        /// MustProcessInProcess.
        /// </summary>
        private bool _usesStructureDataProvider = false;

        /// <summary>
        /// Run-time inputs used when no context is selected. Preview and submit each have their own
        /// dictionary, so preview entries reach submit only through CopyPreviewDataForSubmit. Both
        /// are cleared after each successful TrySetScheme so values do not carry over to the next
        /// scheme.
        /// </summary>
        private RunTimeInputDictionary _noContextPreviewRunTimeInputValues = new RunTimeInputDictionary();
        private RunTimeInputDictionary _noContextSubmitRunTimeInputValues = new RunTimeInputDictionary();

        /// <summary>
        /// Starts with an empty list and both indexes at -1, so every Preview* and Submit* property
        /// returns its no-context fallback until a scheme or command-line context is applied.
        /// </summary>
        internal ContextSelectionManager(Action notifyContextChangedAction)
        {
            _contextSelections = new List<ContextDataDescriptor>();
            _notifyContextChangedAction = notifyContextChangedAction;
        }

        public OutputScheme CurrentScheme => _currentScheme;
        public OutputSchemeRuntimeRequirements CurrentRuntimeRequirements => _currentRuntimeRequirements;

        /// <summary>
        /// Setting the flow also recomputes the used reports from
        /// _currentRuntimeRequirements.Scheme, so it may only be set after a scheme has been
        /// applied. TrySetScheme itself writes the backing field directly, having already computed
        /// the reports.
        /// </summary>
        public CollationFlow CurrentCollationFlow
        {
            get { return _currentCollationFlow; }
            set { _currentCollationFlow = value; _usedOutputReports = CollationProcessor.FindUsedOutputReports(_currentRuntimeRequirements.Scheme, _currentCollationFlow); }
        }

        public IReadOnlyList<OutputReport> CurrentUsedOutputReports => _usedOutputReports;
        public Dictionary<Guid, PrintSettings> CurrentPrinterOverrides { get => _currentPrinterOverrides; set => _currentPrinterOverrides = value; }
        public IContextManager CurrentContextManager => _currentContextManager;
        public int InitialPageNumber { get => _initialPageNumber; set => _initialPageNumber = value; }

        /// <summary>
        /// The preview getters read the descriptor at the preview index. Without a valid index they
        /// fall back to the shared no-context dictionary here, to null for the context parts, and
        /// to the main context for parameters.
        /// </summary>
        public RunTimeInputDictionary PreviewRunTimeInputInputValues
        {
            get
            {
                if (HasValidPreviewSelection)
                {
                    return _contextSelections[_previewSelectionIndex].RunTimeInputValues;
                }
                else
                {
                    return _noContextPreviewRunTimeInputValues;
                }
            }
        }

        public DataContextPart PreviewPrimaryDataContext
        {
            get
            {
                if (HasValidPreviewSelection)
                {
                    return _contextSelections[_previewSelectionIndex].PrimaryContext;
                }
                else
                {
                    return null;
                }
            }
        }

        public ReadOnlyCollection<DataContextPart> PreviewSecondaryDataContext
        {
            get
            {
                if (HasValidPreviewSelection)
                {
                    return _contextSelections[_previewSelectionIndex].SecondaryContext;
                }
                else
                {
                    return null;
                }
            }
        }

        public Context PreviewParameterOutputContext
        {
            get
            {
                if (HasValidPreviewSelection)
                {
                    return _contextSelections[_previewSelectionIndex].ParameterOutputContext;
                }
                else
                {
                    // The main context of the context business component is the fallback, so
                    // parameter editing still has a target when the scheme ignores primary context
                    // or nothing is selected.
                    return ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().MainContext;
                }
            }
        }

        public ReadOnlyCollection<DataContextPart> PreviewOriginalUserDataContext
        {
            get
            {
                if (HasValidPreviewSelection)
                {
                    return _contextSelections[_previewSelectionIndex].OriginalUserContext;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The submit getters fall back one step further than the preview getters. An invalid
        /// submit index, for example -1 after GoToNextSubmitSelection ran past the end, reads the
        /// first descriptor when any exist, and only an empty list yields the no-context
        /// dictionary.
        /// </summary>
        public RunTimeInputDictionary SubmitRunTimeInputValues
        {
            get
            {
                if (HasValidSubmitSelection)
                {
                    return _contextSelections[_submitSelectionIndex].RunTimeInputValues;
                }
                else if (_contextSelections.Count > 0)
                {
                    return _contextSelections[0].RunTimeInputValues;
                }
                else
                {
                    return _noContextSubmitRunTimeInputValues;
                }
            }
        }

        public DataContextPart SubmitPrimaryDataContext
        {
            get
            {
                if (HasValidSubmitSelection)
                {
                    return _contextSelections[_submitSelectionIndex].PrimaryContext;
                }
                else if (_contextSelections.Count > 0)
                {
                    return _contextSelections[0].PrimaryContext;
                }
                else
                {
                    return null;
                }
            }
        }

        public ReadOnlyCollection<DataContextPart> SubmitSecondaryDataContext
        {
            get
            {
                if (HasValidSubmitSelection)
                {
                    return _contextSelections[_submitSelectionIndex].SecondaryContext;
                }
                else if (_contextSelections.Count > 0)
                {
                    return _contextSelections[0].SecondaryContext;
                }
                else
                {
                    return null;
                }
            }
        }

        public Context SubmitParameterOutputContext
        {
            get
            {
                if (HasValidSubmitSelection)
                {
                    return _contextSelections[_submitSelectionIndex].ParameterOutputContext;
                }
                else if (_contextSelections.Count > 0)
                {
                    return _contextSelections[0].ParameterOutputContext;
                }
                else
                {
                    // The fallback order for parameters is: the submit descriptor, then the first
                    // descriptor, then the main context of the context business component.
                    return ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().MainContext;
                }
            }
        }

        public ReadOnlyCollection<DataContextPart> SubmitOriginalUserDataContext
        {
            get
            {
                if (HasValidSubmitSelection)
                {
                    return _contextSelections[_submitSelectionIndex].OriginalUserContext;
                }
                else if (_contextSelections.Count > 0)
                {
                    return _contextSelections[0].OriginalUserContext;
                }
                else
                {
                    return null;
                }
            }
        }

        public int CurrentSubmitSelectionIndex => _submitSelectionIndex;
        /// <summary>
        /// True only while the submit index is valid and not on the last entry. With 3 contexts it
        /// is true at index 0 and 1, and false at index 2 or -1.
        /// </summary>
        public bool HasMoreSubmitContexts => HasValidSubmitSelection && _submitSelectionIndex < _contextSelections.Count - 1;
        public bool HasContext => _contextSelections.Count > 0;
        public bool HasMultipleContexts => _contextSelections.Count > 1;
        /// <summary>
        /// With an empty list the preview index is -1 and Count - 1 is also -1, so
        /// IsLastPreviewSelected reports true while IsFirstPreviewSelected reports false.
        /// </summary>
        public bool IsFirstPreviewSelected => _previewSelectionIndex == 0;
        public bool IsLastPreviewSelected => _previewSelectionIndex == _contextSelections.Count - 1;

        public string StatusBarContextLabel
        {
            get
            {
                if (CurrentPreviewDescriptor != null)
                {
                    // Display data is rebuilt against the current context manager on every read,
                    // so the label follows a change of manager without any cache to clear. The
                    // result is an empty string when there is no preview selection.
                    CurrentPreviewDescriptor.BuildContextDisplayData(_currentContextManager);
                    return CurrentPreviewDescriptor.ContextLabel;
                }
                return string.Empty;
            }
        }

        public string StatusBarContextDescription
        {
            get
            {
                // The guard is on the primary part rather than on the descriptor. A selected
                // descriptor whose primary context is null also yields an empty string, and
                // whenever the guard passes CurrentPreviewDescriptor is non-null.
                if (PreviewPrimaryDataContext != null)
                {
                    CurrentPreviewDescriptor.BuildContextDisplayData(_currentContextManager);
                    return CurrentPreviewDescriptor.ContextDescription;
                }
                return string.Empty;
            }
        }

        public string SubmitContextDescription
        {
            get
            {
                // When the submit index is invalid, this getter falls back to the first selection,
                // like the other submit getters.
                var submitDescriptor = CurrentSubmitDescriptor ?? (HasContext ? _contextSelections[0] : null);
                // SubmitPrimaryDataContext follows the same fallback chain as submitDescriptor, so
                // whenever this guard passes, submitDescriptor is the descriptor that produced
                // that primary and is not null.
                if (SubmitPrimaryDataContext != null)
                {
                    submitDescriptor.BuildContextDisplayData(_currentContextManager);
                    return submitDescriptor.ContextDescription;
                }
                return string.Empty;
            }
        }

        public string CurrentSeatId => _currentSeatId;
        public bool MustProcessInProcess => _usesStructureDataProvider;

        /// <summary>
        /// Exposes the live list. Because TrySetScheme and EditPrimaryContextSelection swap in a
        /// new list, callers must read this property again after those calls rather than keep the
        /// old reference.
        /// </summary>
        internal List<ContextDataDescriptor> ContextSelections => _contextSelections;
        internal ContextDataDescriptor PreviewDataContextDescriptor => HasValidPreviewSelection ? _contextSelections[_previewSelectionIndex] : null;

        private bool HasValidPreviewSelection
        {
            // Range check shared by every indexed read in the preview getters. For example, with 2
            // contexts only index 0 and 1 pass, while -1 and 2 fall back.
            get { return (_contextSelections != null) && (_previewSelectionIndex >= 0) && (_previewSelectionIndex < _contextSelections.Count); }
        }
        
        private bool HasValidSubmitSelection
        {
            get { return (_contextSelections != null) && (_submitSelectionIndex >= 0) && (_submitSelectionIndex < _contextSelections.Count); }
        }
        
        private ContextDataDescriptor CurrentPreviewDescriptor => HasValidPreviewSelection ? _contextSelections[_previewSelectionIndex] : null;
        private ContextDataDescriptor CurrentSubmitDescriptor => HasValidSubmitSelection ? _contextSelections[_submitSelectionIndex] : null;
        /// <summary>
        /// True only while the data-provider key is the command-line marker; ConvertCurrentContext
        /// and UpdateCommandLineContextToMatchScheme use it to decide whether the held parts still
        /// need retyping.
        /// </summary>
        private bool IsCommandLineSelection => _currentDataProviderKey == FromCommandLinesDataProvider;

        /// <summary>
        /// Replaces the selection list with one descriptor per external context that has a primary
        /// part, and skips entries whose primary is null. Null or empty input leaves the current
        /// state untouched. The data-provider key and manager are derived from the first kept
        /// descriptor only. SelectFirst then marks that descriptor resolved and notifies listeners,
        /// and it throws InvalidOperationException when no entry had a primary part, because the
        /// list is then empty.
        /// </summary>
        internal void ApplyCommandLineContext(IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.ExternalDataContext> externalContexts)
        {
            if ((externalContexts != null) && externalContexts.Any())
            {
                // externalContexts is enumerated by Any, by Count and by the foreach, so it must
                // yield the same items each time.
                _contextSelections = new List<ContextDataDescriptor>(externalContexts.Count());
                foreach (LormeNix.Reporting.ReportEngine.DataContext.ExternalDataContext externalContext in externalContexts)
                {
                    DataContextPart cmdLinePrimaryContext = externalContext.PrimaryContext;
                    // ToList runs before the null check on the primary, so SecondaryContext is
                    // read for every external context, including those that are then skipped.
                    List<DataContextPart> cmdLineSecondaryContext = externalContext.SecondaryContext.ToList();

                    if (cmdLinePrimaryContext != null)
                    {
                        var datacontext = new ContextDataDescriptor(cmdLinePrimaryContext);
                        if (externalContext.HasSecondaryContext)
                        {
                            datacontext.InitializeSecondaryDataContext(cmdLineSecondaryContext);
                        }
                        // Usually, InitializeOriginalUserPrimaryDataContext is called as part of CompletePrimarySelection when
                        // processing a scheme, but we are doing that with no need to select a primary context.
                        // Furthermore, we can assume that setting the secondary context before initializing the primary context is fine,
                        // because that would fail because there is no secondary context manager for command-line context data.
                        datacontext.InitializeOriginalUserPrimaryDataContext();
                        datacontext.InitializeOriginalUserSecondaryDataContext();
                        datacontext.InitializeParameterContext();

                        _contextSelections.Add(datacontext);
                        // Only the first kept descriptor sets the provider key and context
                        // manager; later command-line contexts are assumed to come from the same
                        // source.
                        if (_contextSelections.Count == 1)
                        {
                            // For the first context, let's get an idea of what's going on.
                            InitializeCurrentDataProviderKey(datacontext);
                        }
                    }
                }
                SelectFirst();
            }
        }

        /// <summary>
        /// Runs the whole scheme setup as a sequence of prompts and writes the scheme, flow,
        /// printer overrides and selection list only after the last prompt succeeded. A cancel or
        /// error at any step returns false and leaves those in place, although context conversion
        /// may already have filled in context-manager details on the held parts. Before the context
        /// and parameter prompts, headless runs call FailSubmission. An ArgumentNullException is
        /// thrown for null requirements.
        /// </summary>
        internal bool TrySetScheme(OutputSchemeRuntimeRequirements schemeRuntimeRequirements)
        {
            if (schemeRuntimeRequirements == null)
            {
                throw new ArgumentNullException("The scheme runtime requirements cannot be null when processing a scheme.");
            }

            // Starts as UserCanceled so that, when the scheme ignores primary context and no
            // conversion runs, the commit step below takes the no-context branch instead of
            // rebuilding the list.
            SelectionResult contextSelection = SelectionResult.UserCanceled;
            List<ContextDataDescriptor> convertedContextSelections = null;

            ReadOnlyCollection<DataContextPart> newPrimaryContext = null;
            ReadOnlyCollection<DataContextPart> newSecondaryContext = null;

            // Check if the scheme needs a primary context but has no context manager to supply it
            if ((schemeRuntimeRequirements.PrimaryContextManager == null) && (schemeRuntimeRequirements.InferredPrimaryContextType != DataContextType.Ignore))
            {
                if (HeadlessProcessingHelper.IsProcessingHeadless)
                {
                    HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrimaryContextError");
                }

                string resourceKey;
                if (OutputSchemeBC.IsReportWrapper(schemeRuntimeRequirements.Scheme))
                {
                    resourceKey = "ContextSelectionManager_NoContextManagerForReport";
                }
                else
                {
                    resourceKey = "ContextSelectionManager_NoContextManagerForScheme";
                }
                string message = ReportingResourceHelper.GetResourceString(resourceKey);
                ReportingMessageBox.Show(message, ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            if (HeadlessProcessingHelper.IsProcessingHeadless && OutputContextHelper.SchemeTargetsDocumentsFolder(schemeRuntimeRequirements.Scheme)) //cannot output into documents folder in headless mode
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_FileTargetsDocumentsFolderError");
            }

            // Check if the scheme can use the context list from an existing data provider
            if (schemeRuntimeRequirements.InferredPrimaryContextType != DataContextType.Ignore)
            {
                // ConvertCurrentContext returns GotData when the held contexts fit or could be
                // converted, and NoData when there are none or a primary would not convert. It
                // returns UserCanceled or Error when a prompt was cancelled or something failed,
                // and only NoData falls through to the fresh selection dialogs.
                contextSelection = ConvertCurrentContext(schemeRuntimeRequirements, out convertedContextSelections);
                if (contextSelection == SelectionResult.GotData)
                {
                    // We converted the current context, so use that data directly
                    ExtractNewSelections(convertedContextSelections, out newPrimaryContext, out newSecondaryContext);
                }
                else if (contextSelection == SelectionResult.NoData)
                {
                    // We couldn't use the existing context, so we need to ask for new context.
                    contextSelection = ShowSelectPrimaryContext(schemeRuntimeRequirements, DefaultInitialContext(), out newPrimaryContext);
                    if (contextSelection == SelectionResult.GotData)
                    {
                        // The secondary context is chosen once, against the first selected primary
                        // only; the commit step later attaches it to the first descriptor through
                        // ReplaceCurrentSecondaryContext.
                        if (schemeRuntimeRequirements.NeedsSecondaryContextInput)
                        {
                            // See if we need secondary context data
                            contextSelection = ShowSelectSecondaryContext(schemeRuntimeRequirements, newPrimaryContext[0], null, out newSecondaryContext);
                        }
                    }
                    // This check covers both the primary and the optional secondary prompt, so a
                    // cancel or error in either one ends the setup.
                    if (contextSelection != SelectionResult.GotData)
                    {
                        // Bail out on the process.
                        return false;
                    }
                }
                else if (contextSelection != SelectionResult.GotData)
                {
                    // Bail out because the user cancelled or there was a fatal error
                    return false;
                }
            }

            CollationFlow newCollationFlow;
            // The scheme's stored flow seeds the dialog. The chosen flow stays in a local until
            // the commit step, because the fields must not change if a later prompt is cancelled.
            if (ShowConfigureCollationFlow(schemeRuntimeRequirements.Scheme.CollationFlow, out newCollationFlow) != SelectionResult.GotData)
            {
                return false;
            }
            // The used reports are computed from the newly chosen flow rather than from the field,
            // for the same reason; the printer, program and parameter steps below all use this
            // local list.
            IReadOnlyList<OutputReport> usedReports = CollationProcessor.FindUsedOutputReports(schemeRuntimeRequirements.Scheme, newCollationFlow);


            Context newParameterContext;
            // NoData is acceptable here and means no parameter input was needed; only a cancel or
            // an error stops the setup.
            SelectionResult parameterContextSelection = ProcessNewInputParameters(schemeRuntimeRequirements, newPrimaryContext, newSecondaryContext, usedReports, out newParameterContext);
            if (parameterContextSelection == SelectionResult.UserCanceled || parameterContextSelection == SelectionResult.Error)
            {
                return false;
            }

            int firstPageNumber;
            if (ShowFirstPageInput(schemeRuntimeRequirements.Scheme, out firstPageNumber) != SelectionResult.GotData)
            {
                return false;
            }

            Dictionary<Guid, PrintSettings> newPrinterOverrides;
            // The printer and program prompts both work on the reports of the new flow, so reports
            // that the flow leaves out are neither prompted for nor overridden.
            if (ShowPrinterSelection(schemeRuntimeRequirements.Scheme, usedReports, out newPrinterOverrides) != SelectionResult.GotData)
            {
                return false;
            }

            // Prompt for Program to report mapping
            if (ShowProgramSelection(schemeRuntimeRequirements.Scheme, usedReports) != SelectionResult.GotData)
            {
                return false;
            }

            // We've gathered all needed data, let's update our state
            _usedOutputReports = usedReports;
            _currentCollationFlow = newCollationFlow;
            _currentPrinterOverrides = newPrinterOverrides;

            // Parameters are saved before the selection list is rebuilt. SaveParameterContext
            // shows any broken rules in a dialog, and the setup continues either way.
            if (parameterContextSelection == SelectionResult.GotData)
            {
                SaveParameterContext(newParameterContext);
            }

            if (contextSelection == SelectionResult.GotData)
            {
                // Converted selections become the list as built: only the first keeps its
                // parameters marked resolved, and the others are prompted for when navigation
                // reaches them. Freshly selected primaries are instead wrapped into new
                // descriptors by CompletePrimarySelection.
                if (convertedContextSelections != null)
                {
                    _contextSelections = convertedContextSelections;
                    // The first descriptor's parameters were gathered above, so it is
                    // re-initialised and marked resolved, while later ones are flagged for
                    // prompting.
                    InitializeConvertedContextParameterResolvedFlags();
                    SelectFirst();

                    // After SelectFirst the preview index is 0, so the manager's original-user
                    // context becomes that of the first descriptor.
                    ReplaceContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, PreviewOriginalUserDataContext);
                }
                else
                {
                    // CompletePrimarySelection and SelectFirst must run before
                    // ReplaceCurrentSecondaryContext and MarkCurrentParameterContextResolved,
                    // because both of those act on the preview descriptor at index 0.
                    CompletePrimarySelection(newPrimaryContext, schemeRuntimeRequirements);
                    SelectFirst();

                    ReplaceCurrentSecondaryContext(newSecondaryContext);
                    MarkCurrentParameterContextResolved();
                    ReplaceContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, PreviewOriginalUserDataContext);
                }
            }
            else
            {
                // This branch is only reached when the scheme ignores primary context, since every
                // other path either produced data or already returned false. The held contexts are
                // then dropped and listeners notified.
                if (schemeRuntimeRequirements.InferredPrimaryContextType == DataContextType.Ignore)
                {
                    ResetToEmpty();
                }
            }

            // The scheme fields are written only now so that ConvertCurrentContext above could
            // still compare against the previous scheme's context manager and provider key.
            CompleteSchemeSelection(schemeRuntimeRequirements);
            // Checked after the list is final, because it inspects the committed descriptors as
            // well as the scheme's connection strings.
            _usesStructureDataProvider = IsStructureDataProviderUsed(schemeRuntimeRequirements);
            _initialPageNumber = firstPageNumber;
            // This notification comes after SelectFirst or ResetToEmpty may already have notified,
            // so listeners see the final scheme fields and page number on this last call.
            NotifyContextChanged();
            // Records the logged-in user's seat identifier at the time the scheme was applied.
            _currentSeatId = LoggedInUserHelper.SeatId;

            // Clears run-time inputs from the previous scheme so the no-context fallbacks start
            // empty for the new one.
            _noContextPreviewRunTimeInputValues.Clear();
            _noContextSubmitRunTimeInputValues.Clear();

            return true;
        }

        /// <summary>
        /// Flattens the converted descriptors into the primary list that ProcessNewInputParameters
        /// uses, with the secondary context taken from the first descriptor. Null input gives null
        /// for both outputs, which is the case when the conversion did not produce data.
        /// </summary>
        private static void ExtractNewSelections(List<ContextDataDescriptor> convertedContextSelections, out ReadOnlyCollection<DataContextPart> newPrimaryContext, out ReadOnlyCollection<DataContextPart> newSecondaryContext)
        {
            // We converted the current context, so use that data directly
            if (convertedContextSelections != null)
            {
                var primaryContext = new List<DataContextPart>(convertedContextSelections.Count);
                foreach (var descriptor in convertedContextSelections)
                {
                    primaryContext.Add(descriptor.PrimaryContext);
                }
                newPrimaryContext = primaryContext.AsReadOnly();
                // for now, we won't support multiple secondary contexts per primary
                newSecondaryContext = convertedContextSelections[0].SecondaryContext;
            }
            else
            {
                newPrimaryContext = null;
                newSecondaryContext = null;
            }
        }

        /// <summary>
        /// Tries to adapt the held contexts to the new scheme along one of two routes: reuse when
        /// the scheme's manager is the held manager and the preview primary's type is acceptable,
        /// or per-descriptor conversion otherwise. Command-line or manager-less contexts are first
        /// retyped and resolved. Secondaries are reused, converted or, for the first descriptor
        /// only, prompted for. Callers should use the out list only when GotData is returned; on
        /// every other result it is null or only partly filled.
        /// </summary>
        private SelectionResult ConvertCurrentContext(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, out List<ContextDataDescriptor> convertedContextSelections)
        {
            // Handle the case for no context at all.
            convertedContextSelections = null;
            // An empty list is NoData, which makes TrySetScheme open the primary selection dialog.
            if (!HasContext)
            {
                return SelectionResult.NoData;
            }

            // Deal with the current context.
            if (IsCommandLineSelection || (_currentContextManager == null))
            {
                // Convert the command-line context to the proper type for the scheme.
                if (schemeRuntimeRequirements.PrimaryContextManager == null)
                {
                    ReportingMessageBox.Show(ReportingResourceHelper.GetResourceString("PrimaryContextManager_NotLoaded"), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return SelectionResult.Error;
                }
                else
                {
                    // The parts receive the provider key and the scheme manager's type name only
                    // while the selection still counts as command-line, and parts that already
                    // carry a type name keep it. When no manager is held, the scheme's manager is
                    // adopted, which lets the equality check below choose the reuse route.
                    UpdateCommandLineContextToMatchScheme(schemeRuntimeRequirements.PrimaryDataProviderKey, GetContextManagerTypeName(schemeRuntimeRequirements.PrimaryContextManager));
                    if (_currentContextManager == null)
                    {
                        _currentContextManager = schemeRuntimeRequirements.PrimaryContextManager;
                    }
                }

                // Managers implementing IResolvesCommandLineContext complete each descriptor's
                // full context. The first exception stops the loop and is logged and shown, and
                // the whole conversion returns Error.
                var resolver = _currentContextManager as IResolvesCommandLineContext;
                if (resolver != null)
                {
                    try
                    {
                        foreach (ContextDataDescriptor descriptor in _contextSelections)
                        {
                            resolver.ResolveCommandLineContexts(descriptor.FullContext);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Instance.ProcessException(ex);
                        ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_CommandLineContextResolution"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return SelectionResult.Error;
                    }
                }
            }

            // Managers that track an original user context get each descriptor's original context
            // before its secondary is converted or prompted, so the work for each descriptor runs
            // against that descriptor's own origin.
            var usesOriginalContext = schemeRuntimeRequirements.PrimaryContextManager as IUsesOriginalUserDataContext;
            bool userSuppliedSecondaryContext = false;
            // Computed after the command-line branch, so for an adopted manager it names the
            // scheme's manager type. It is the source type for secondary conversion in both routes
            // below.
            string originalContextManagerTypeName = GetContextManagerTypeName(_currentContextManager);
            if (schemeRuntimeRequirements.PrimaryContextManager == _currentContextManager)
            {
                // Reuse route: only the preview primary's type is checked, and it must equal the
                // scheme's preferred type or appear in its allowed list. GetSafeContextType maps a
                // missing preview to Ignore.
                if (CanUsePrimaryContext(GetSafeContextType(PreviewPrimaryDataContext), schemeRuntimeRequirements.InferredPrimaryContextType, schemeRuntimeRequirements.AllowedContextTypes))
                {
                    // No secondary is needed when it is suppressed, ignored, or of the primary's
                    // own type. Each descriptor is then copied with only its primary through
                    // CreateFromPrimaryContext.
                    if (schemeRuntimeRequirements.Scheme.SuppressSecondaryContext || (schemeRuntimeRequirements.InferredSecondaryContextType == DataContextType.Ignore) || (schemeRuntimeRequirements.InferredSecondaryContextType == GetSafeContextType(PreviewPrimaryDataContext)))
                    {
                        convertedContextSelections = new List<ContextDataDescriptor>(_contextSelections.Count);
                        foreach (var descriptor in _contextSelections)
                        {
                            convertedContextSelections.Add(ContextDataDescriptor.CreateFromPrimaryContext(descriptor));
                        }

                        return SelectionResult.GotData;
                    }

                    // Determine whether we already have a secondary context
                    if ((_contextSelections[0].SecondaryContext != null) && (_contextSelections[0].SecondaryContext.Count > 0))
                    {
                        if (schemeRuntimeRequirements.InferredSecondaryContextType == _contextSelections[0].SecondaryContext[0].ContextType)
                        {
                            convertedContextSelections = _contextSelections;
                            return SelectionResult.GotData;
                        }
                        else
                        {
                            // When the secondary type differs, ConvertOrSelectSecondaryContext may
                            // prompt only for the first descriptor, because firstPart is true just
                            // once. Later descriptors end with a converted secondary or none.
                            bool firstPart = true;

                            convertedContextSelections = new List<ContextDataDescriptor>(_contextSelections.Count);
                            foreach (var descriptor in _contextSelections)
                            {
                                if (usesOriginalContext != null)
                                {
                                    usesOriginalContext.SetOriginalUserContext(descriptor.OriginalUserContext);
                                }

                                ReadOnlyCollection<DataContextPart> newSecondaryContext;
                                SelectionResult convertResult = ConvertOrSelectSecondaryContext(schemeRuntimeRequirements, originalContextManagerTypeName, descriptor, descriptor.PrimaryContext, firstPart, out newSecondaryContext, out userSuppliedSecondaryContext);
                                if (convertResult != SelectionResult.GotData)
                                {
                                    return convertResult;
                                }
                                convertedContextSelections.Add(ContextDataDescriptor.CreateFrom(descriptor, newSecondaryContext, userSuppliedSecondaryContext));

                                // First part creates a new secondary context, so all subsequent ones will re-use it.
                                firstPart = false;
                            }

                            return SelectionResult.GotData;
                        }
                    }
                    else
                    {
                        // When no secondary is held, the user picks one against the first primary
                        // and it is attached to the first descriptor. Later descriptors go through
                        // ConvertOrSelectSecondaryContext with firstPrimaryPart false, so they
                        // never prompt. A cancel or error in this dialog is returned as is, with a
                        // null out list.
                        SelectionResult selectSecondaryresult = ShowSelectSecondaryContext(schemeRuntimeRequirements, _contextSelections[0].PrimaryContext, null, out ReadOnlyCollection<DataContextPart> newSecondaryContext);
                        if (selectSecondaryresult == SelectionResult.GotData)
                        {
                            bool firstPart = true;
                            userSuppliedSecondaryContext = true;

                            convertedContextSelections = new List<ContextDataDescriptor>(_contextSelections.Count);
                            foreach (var descriptor in _contextSelections)
                            {
                                if (firstPart)
                                {
                                    convertedContextSelections.Add(ContextDataDescriptor.CreateFrom(descriptor, newSecondaryContext, userSuppliedSecondaryContext));
                                    firstPart = false;
                                }
                                else
                                {
                                    if (usesOriginalContext != null)
                                    {
                                        usesOriginalContext.SetOriginalUserContext(descriptor.OriginalUserContext);
                                    }

                                    ReadOnlyCollection<DataContextPart> secondCoinv;
                                    SelectionResult convertResult = ConvertOrSelectSecondaryContext(schemeRuntimeRequirements, originalContextManagerTypeName, descriptor, descriptor.PrimaryContext, false, out secondCoinv, out userSuppliedSecondaryContext);
                                    if (convertResult != SelectionResult.GotData)
                                    {
                                        return convertResult;
                                    }
                                    convertedContextSelections.Add(ContextDataDescriptor.CreateFrom(descriptor, secondCoinv, userSuppliedSecondaryContext));
                                }
                            }
                        }
                        return selectSecondaryresult;
                    }
                }

                // Reached when the held manager matches but the preview primary's type is not
                // acceptable. Each primary is converted to the scheme's type in order, and one
                // failed conversion returns NoData, which sends TrySetScheme to the primary
                // selection dialog. Conversion exceptions are logged, shown and returned as Error.
                bool firstPrimaryPart = true;
                string previewContextManagerTypeName = GetContextManagerTypeName(schemeRuntimeRequirements.PrimaryContextManager);

                var primaryCandidatePart = new List<DataContextPart>(1) { null };
                // Reusable list of size 1, so a single converted part can be passed to EnsureContextManagerTypeSet.
                foreach (var descriptor in _contextSelections)
                {
                    if (usesOriginalContext != null)
                    {
                        usesOriginalContext.SetOriginalUserContext(descriptor.OriginalUserContext);
                    }

                    DataContextPart convertedPrimaryPart;
                    try
                    {
                        if (!DataProviderHelper.TryConvertContextPart(descriptor.PrimaryContext, previewContextManagerTypeName, schemeRuntimeRequirements.InferredPrimaryContextType, schemeRuntimeRequirements.AllowedContextTypes, out convertedPrimaryPart))
                        {
                            return SelectionResult.NoData;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Instance.ProcessException(ex);
                        ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_PrimaryContextConversion"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return SelectionResult.Error;
                    }

                    ReadOnlyCollection<DataContextPart> newSecondaryContext;
                    // A secondary is kept only when it is not suppressed, not ignored, and of a
                    // different type from the converted primary; otherwise the descriptor loses
                    // its secondary context.
                    if ((!schemeRuntimeRequirements.Scheme.SuppressSecondaryContext) && (schemeRuntimeRequirements.InferredSecondaryContextType != DataContextType.Ignore) && (schemeRuntimeRequirements.InferredSecondaryContextType != convertedPrimaryPart.ContextType))
                    {
                        // Check if we have valid secondary contexts.
                        if ((descriptor.SecondaryContext == null) || (descriptor.SecondaryContext.Count <= 0))
                        {
                            // No.  The first part needs to prompt the user to create a secondary context.
                            if (firstPrimaryPart)
                            {
                                SelectionResult selectSecondaryresult = ShowSelectSecondaryContext(schemeRuntimeRequirements, convertedPrimaryPart, null, out newSecondaryContext);
                                if (selectSecondaryresult != SelectionResult.GotData)
                                {
                                    return selectSecondaryresult;
                                }

                                EnsureContextManagerTypeSet(newSecondaryContext, schemeRuntimeRequirements.PrimaryContextManager);
                            }
                            else
                            {
                                newSecondaryContext = null;
                            }
                            userSuppliedSecondaryContext = true;
                        }
                        else if (schemeRuntimeRequirements.InferredSecondaryContextType == descriptor.SecondaryContext[0].ContextType)
                        {
                            // We passed the audition.  Nothing special needs to be done because we matched on the first secondary context by type.
                            newSecondaryContext = descriptor.SecondaryContext;
                            // The reused secondary parts are re-pointed at the converted primary,
                            // and parts without a parent are left as they are.
                            RetargetSecondaryContextParent(newSecondaryContext, convertedPrimaryPart);
                        }
                        else
                        {
                            // Attempt to convert the secondary context list to a new valid secondary context list.  Inform the user if this fails.
                            SelectionResult convertResult = ConvertOrSelectSecondaryContext(schemeRuntimeRequirements, originalContextManagerTypeName, descriptor, convertedPrimaryPart, firstPrimaryPart, out newSecondaryContext, out userSuppliedSecondaryContext);
                            if (convertResult != SelectionResult.GotData)
                            {
                                return convertResult;
                            }
                        }
                    }
                    else
                    {   // Since we do not support secondary context we are removing the original and nullify the secondary context.
                        newSecondaryContext = null;
                    }

                    // The one-element list lets the single converted primary pass through
                    // EnsureContextManagerTypeSet, so it carries the scheme manager's type name
                    // when it had none.
                    primaryCandidatePart[0] = convertedPrimaryPart;
                    EnsureContextManagerTypeSet(primaryCandidatePart.AsReadOnly(), schemeRuntimeRequirements.PrimaryContextManager);

                    // The list is created on the first successful descriptor, so a return from
                    // inside the loop leaves it null or only partly filled.
                    if (convertedContextSelections == null)
                    {
                        convertedContextSelections = new List<ContextDataDescriptor>(_contextSelections.Count);
                    }
                    // This overload also replaces the primary with its converted form, unlike the
                    // three-argument CreateFrom used in the reuse route.
                    convertedContextSelections.Add(ContextDataDescriptor.CreateFrom(descriptor, convertedPrimaryPart, newSecondaryContext, userSuppliedSecondaryContext));
                    firstPrimaryPart = false;
                }
            }
            else
            {
                // Attempt to convert the primary context list to the expect type.

                bool firstPrimaryPart = true;
                var primaryCandidatePart = new List<DataContextPart>(1) { null };
                // Reusable list of size 1, so a single converted part can be passed to EnsureContextManagerTypeSet.
                string schemeContextManagerTypeName = GetContextManagerTypeName(schemeRuntimeRequirements.PrimaryContextManager);


                // Different-manager route: the same per-descriptor conversion as above. Here the
                // conversion call has no local try/catch, and every existing secondary list is
                // passed to ConvertOrSelectSecondaryContext rather than reused on a type match.
                foreach (var descriptor in _contextSelections)
                {
                    if (!DataProviderHelper.TryConvertContextPart(descriptor.PrimaryContext, schemeContextManagerTypeName, schemeRuntimeRequirements.InferredPrimaryContextType, schemeRuntimeRequirements.AllowedContextTypes, out DataContextPart convertedPrimaryPart))
                    {
                        return SelectionResult.NoData;
                    }

                    ReadOnlyCollection<DataContextPart> newSecondaryContext;

                    if ((!schemeRuntimeRequirements.Scheme.SuppressSecondaryContext) && (schemeRuntimeRequirements.InferredSecondaryContextType != DataContextType.Ignore) && (schemeRuntimeRequirements.InferredSecondaryContextType != convertedPrimaryPart.ContextType))
                    {
                        // Check if we have valid secondary contexts.
                        if ((descriptor.SecondaryContext == null) || (descriptor.SecondaryContext.Count <= 0))
                        {
                            // No.  The first part needs to prompt the user to create a secondary context.
                            if (firstPrimaryPart)
                            {
                                SelectionResult selectSecondaryresult = ShowSelectSecondaryContext(schemeRuntimeRequirements, convertedPrimaryPart, null, out newSecondaryContext);
                                if (selectSecondaryresult != SelectionResult.GotData)
                                {
                                    return selectSecondaryresult;
                                }

                                EnsureContextManagerTypeSet(newSecondaryContext, schemeRuntimeRequirements.PrimaryContextManager);
                            }
                            else
                            {
                                newSecondaryContext = null;
                            }
                            userSuppliedSecondaryContext = true;
                        }
                        else 
                        { 
                            // Attempt to convert the secondary context list to a new valid secondary context list.  Inform the user if this fails.
                            SelectionResult convertResult = ConvertOrSelectSecondaryContext(schemeRuntimeRequirements, originalContextManagerTypeName, descriptor, convertedPrimaryPart, firstPrimaryPart, out newSecondaryContext, out userSuppliedSecondaryContext);
                            if (convertResult != SelectionResult.GotData)
                            {
                                return convertResult;
                            }
                        }
                    }
                    else
                    {   // Since we do not support secondary context we are removing the original and nullify the secondary context.
                        newSecondaryContext = null;
                    }

                    primaryCandidatePart[0] = convertedPrimaryPart;
                    EnsureContextManagerTypeSet(primaryCandidatePart.AsReadOnly(), schemeRuntimeRequirements.PrimaryContextManager);

                    if(convertedContextSelections == null)
                    {
                        convertedContextSelections = new List<ContextDataDescriptor>(_contextSelections.Count);
                    }
                    convertedContextSelections.Add(ContextDataDescriptor.CreateFrom(descriptor, convertedPrimaryPart, newSecondaryContext, userSuppliedSecondaryContext));
                    firstPrimaryPart = false;
                }
            }

            // Reached only after one of the two conversion loops finished for every descriptor;
            // the reuse route returns earlier on all of its paths.
            return SelectionResult.GotData;
        }

        /// <summary>
        /// Produces the secondary context for one converted primary. An unresolved secondary on the
        /// original descriptor yields null with GotData. A resolved one is converted to the
        /// inferred secondary type. If conversion declines, the first descriptor prompts the user
        /// while later ones get null, and userSuppliedSecondaryContext is set true in both cases.
        /// Exceptions are logged, shown and returned as Error.
        /// </summary>
        private SelectionResult ConvertOrSelectSecondaryContext(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, string originalContextManagerTypeName, ContextDataDescriptor originalDescriptor, DataContextPart convertedPrimaryPart, bool firstPrimaryPart, out ReadOnlyCollection<DataContextPart> newSecondaryContext, out bool userSuppliedSecondaryContext)
        {
            userSuppliedSecondaryContext = false;
            if (originalDescriptor.IsSecondaryContextResolved)
            {
                try
                {
                    IEnumerable<DataContextPart> convertedSecondaryContext;
                    if (DataProviderHelper.TryConvertSecondaryContextParts(originalDescriptor.SecondaryContext, originalContextManagerTypeName, convertedPrimaryPart, schemeRuntimeRequirements.InferredSecondaryContextType, out convertedSecondaryContext))
                    {
                        // The converted parts are materialised into a read-only list, so the
                        // descriptor holds a fixed collection rather than a lazy enumeration.
                        newSecondaryContext = convertedSecondaryContext.ToList().AsReadOnly();
                    }
                    else
                    {
                        if (firstPrimaryPart)
                        {
                            SelectionResult selectSecondaryresult = ShowSelectSecondaryContext(schemeRuntimeRequirements, convertedPrimaryPart, null, out newSecondaryContext);
                            if (selectSecondaryresult != SelectionResult.GotData)
                            {
                                return selectSecondaryresult;
                            }
                        }
                        else
                        {
                            newSecondaryContext = null;
                        }
                        userSuppliedSecondaryContext = true;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                    ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_SecondaryContextConversion"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    newSecondaryContext = null;
                    return SelectionResult.Error;
                }
            }
            else
            {
                newSecondaryContext = null;
            }

            return SelectionResult.GotData;
        }

        /// <summary>
        /// Moves secondary parts that have a parent under the new primary; null input and
        /// parentless parts are left unchanged.
        /// </summary>
        private static void RetargetSecondaryContextParent(ReadOnlyCollection<DataContextPart> newSecondaryContext, DataContextPart convertedPrimaryPart)
        {
            if (newSecondaryContext != null)
            {
                foreach (var secondaryPart in newSecondaryContext)
                {
                    if (secondaryPart.Parent != null)
                    {
                        secondaryPart.Parent = convertedPrimaryPart;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a missing part to Ignore. ConvertCurrentContext runs only when the scheme's
        /// preferred type is not Ignore, so a missing preview primary then passes
        /// CanUsePrimaryContext only if Ignore is in the allowed list.
        /// </summary>
        private DataContextType GetSafeContextType(DataContextPart _contextPart)
        {
            if (_contextPart != null)
            {
                return _contextPart.ContextType;
            }
            else
            {
                return DataContextType.Ignore;
            }
        }

        /// <summary>
        /// For example, current A with preferred B and allowed [A, C] gives true, current A with
        /// preferred A gives true whatever the list holds, and current A with preferred B and a
        /// null or empty list gives false.
        /// </summary>
        private static bool CanUsePrimaryContext(DataContextType currentType, DataContextType preferredType, IList<DataContextType> allowedContextTypes)
        {
            if (currentType == preferredType)
            {
                return true;
            }

            if ((allowedContextTypes != null) && allowedContextTypes.Count > 0 && allowedContextTypes.Contains(currentType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first descriptor's parameters were gathered during TrySetScheme, so it is
        /// re-initialised and marked resolved. The others are marked unresolved so that
        /// CompleteNextSelection or CompletePreviousSelection prompts for them when they are
        /// reached.
        /// </summary>
        private void InitializeConvertedContextParameterResolvedFlags()
        {
            bool firstContext = true;
            foreach (var descriptor in _contextSelections)
            {
                if (firstContext)
                {
                    firstContext = false;

                    // The first context has its parameters resolved as part of the scheme selection.
                    descriptor.InitializeParameterContext();
                    descriptor.AreParametersResolved = true;
                }
                else
                {
                    descriptor.AreParametersResolved = false;
                }
            }
        }

        /// <summary>
        /// Prepares, and if needed prompts for, the parameters of contexts not yet committed. A
        /// temporary descriptor over the first new primary and the secondary supplies the parameter
        /// context to clone, and the manager's original-user context is swapped to it during the
        /// prompt and restored on every exit. Without a primary, the main context is cloned. The
        /// result is GotData when the user confirmed or command-line values were merged, NoData
        /// when no input was needed, and otherwise the dialog result.
        /// </summary>
        private static SelectionResult ProcessNewInputParameters(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, ReadOnlyCollection<DataContextPart> newPrimaryContext, ReadOnlyCollection<DataContextPart> newSecondaryContext, IReadOnlyList<OutputReport> usedOutputReports, out Context newParameterContext)
        {
            Context cloneForCompare;
            ReadOnlyCollection<DataContextPart> previousOriginalUserContext = null;

            ContextDataDescriptor newDescriptor;
            DataContextPart inputPrimaryContext;
            if ((newPrimaryContext != null) && (newPrimaryContext.Count > 0))
            {
                newDescriptor = ContextDataDescriptor.CreateTemporary(newPrimaryContext[0], newSecondaryContext); // need to be careful so we are not adding multiple secondaries
                // The previous original-user context is kept so both the cancel path and the
                // normal path below can restore it.
                previousOriginalUserContext = ReplaceContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, newDescriptor.OriginalUserContext);
                inputPrimaryContext = newDescriptor.PrimaryContext;
                cloneForCompare = newDescriptor.ParameterOutputContext;
            }
            else
            {
                newDescriptor = null;
                inputPrimaryContext = null;
                cloneForCompare = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().MainContext;
            }

            SelectionResult inputResult;
            List<InputParameterGroup> inputParameterGroups;
            bool showInput;
            bool commandLineApplied;
            // False marks this as not being a user-requested edit, so command-line parameters are
            // applied and the dialog shows only when input is needed or required, or when
            // command-line values broke rules.
            PrepareParameterContext(false, cloneForCompare, schemeRuntimeRequirements.Scheme, usedOutputReports, inputPrimaryContext, out newParameterContext, out inputParameterGroups, out showInput, out commandLineApplied);

            if (showInput)
            {
                string primaryLabel;
                string description;
                PrepareDataContextData(schemeRuntimeRequirements.PrimaryContextManager, newDescriptor, out primaryLabel, out description);

                inputResult = ShowInputParameter(newParameterContext, inputParameterGroups, primaryLabel, description);
                if (inputResult != SelectionResult.GotData)
                {
                    RestoreContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, previousOriginalUserContext);
                    return inputResult;
                }
            }
            else if (commandLineApplied)
            {
                // Command-line values were applied to the groups without a dialog, and merging
                // writes them into the cloned context so the caller can save it.
                OutputContextHelper.MergeInputParameterGroups(newParameterContext, inputParameterGroups);
                inputResult = SelectionResult.GotData;
            }
            else
            {
                inputResult = SelectionResult.NoData;
            }

            // This runs on the success and NoData paths. The cancel path restores it before
            // returning.
            RestoreContextManagerOriginalUserContext(schemeRuntimeRequirements.PrimaryContextManager, previousOriginalUserContext);

            return inputResult;
        }

        /// <summary>
        /// Returns the previous value so the caller can put it back with
        /// RestoreContextManagerOriginalUserContext. Managers without IUsesOriginalUserDataContext
        /// are left untouched and null is returned.
        /// </summary>
        private static ReadOnlyCollection<DataContextPart> ReplaceContextManagerOriginalUserContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> newOriginalUserContext)
        {
            ReadOnlyCollection<DataContextPart> previousOriginalUserContext = null;
            var usesOriginalContext = contextManager as IUsesOriginalUserDataContext;
            if (usesOriginalContext != null)
            {
                previousOriginalUserContext = usesOriginalContext.GetOriginalUserContext();
                usesOriginalContext.SetOriginalUserContext(newOriginalUserContext);
            }
            return previousOriginalUserContext;
        }

        private static void RestoreContextManagerOriginalUserContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> savedOriginalUserContext)
        {
            var usesOriginalContext = contextManager as IUsesOriginalUserDataContext;
            if (usesOriginalContext != null)
            {
                usesOriginalContext.SetOriginalUserContext(savedOriginalUserContext);
            }
        }

        /// <summary>
        /// Moves the preview to index 0 and marks that descriptor's data resolved, since it was
        /// gathered during selection. It throws on an empty list, so callers must have added at
        /// least one descriptor.
        /// </summary>
        private void SelectFirst()
        {
            if (_contextSelections.Count <= 0)
            {
                throw new InvalidOperationException("Attempt to select a non-existent context selection");
            }

            _previewSelectionIndex = 0;
            _contextSelections[0].IsDataResolved = true;
            NotifyContextChanged();
        }

        private void CompletePrimarySelection(IEnumerable<DataContextPart> primaryContexts, OutputSchemeRuntimeRequirements schemeRuntimeRequirements)
        {
            // Builds a new list rather than editing the old one; the preview index is not touched
            // here, so callers follow with SelectFirst.
            _contextSelections = new List<ContextDataDescriptor>(primaryContexts.Count());
            foreach (DataContextPart primaryPart in primaryContexts)
            {
                var checkContext = new ContextDataDescriptor(primaryPart);
                checkContext.InitializeOriginalUserPrimaryDataContext();
                checkContext.InitializeParameterContext();
                if (!schemeRuntimeRequirements.NeedsSecondaryContextInput)
                {
                    // When the scheme needs no secondary input, any secondary context that came
                    // with the primary is stripped.
                    checkContext.ReplaceSecondaryContext(null);
                }
                _contextSelections.Add(checkContext);
            }
        }

        /// <summary>
        /// Called last in TrySetScheme. ConvertCurrentContext relies on these fields still holding
        /// the previous scheme's manager and key until then.
        /// </summary>
        private void CompleteSchemeSelection(OutputSchemeRuntimeRequirements schemeRuntimeRequirements)
        {
            _currentScheme = schemeRuntimeRequirements.Scheme;
            _currentRuntimeRequirements = schemeRuntimeRequirements;
            _currentContextManager = schemeRuntimeRequirements.PrimaryContextManager;
            _currentDataProviderKey = schemeRuntimeRequirements.PrimaryDataProviderKey;
        }

        /// <summary>
        /// Returns true when the scheme's connection strings contain the fixed region marker, or
        /// when any descriptor's full or original-user context comes from or targets the structure
        /// context manager.
        /// </summary>
        private bool IsStructureDataProviderUsed(OutputSchemeRuntimeRequirements schemeRuntimeRequirements)
        {
            // look through for regions that are structure contexts.
            if (schemeRuntimeRequirements.ConnectionStrings.Contains("Region=ofs")) return true;

            foreach (ContextDataDescriptor descriptor in _contextSelections)
            {
                if (DataProviderHelper.IsContextFromOrForStructureContextManager(descriptor.FullContext) ||
                    DataProviderHelper.IsContextFromOrForStructureContextManager(descriptor.OriginalUserContext)) return true;
            }

            return false;
        }

        private void ApplyContextDataToDelivery(ContextDataDescriptor contextDataDescriptor)
        {
            // Called after each preview move so the scheme's delivery data picks up the e-mail
            // parameters of the newly previewed context.
            OutputContextHelper.CopyEmailParametersToDeliveryData(_currentScheme, contextDataDescriptor.ParameterOutputContext);
        }

        private void ReplaceCurrentSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
        {
            // Acts on the preview descriptor, so it needs a valid preview selection; its callers
            // run SelectFirst first.
            CurrentPreviewDescriptor.ReplaceSecondaryContext(newSecondaryContext);
        }

        private void MarkCurrentParameterContextResolved()
        {
            // Guarded on the list being non-empty only, so it assumes the preview index is valid
            // whenever contexts are held.
            if (HasContext)
            {
                CurrentPreviewDescriptor.AreParametersResolved = true;
            }
        }

        private void UpdateCommandLineContextToMatchScheme(string dataProviderKey, string contextManagerTypeName)
        {
            // Runs only while the key still holds the command-line marker. The key is replaced and
            // type names are filled in, but parts that already carry a type name keep it.
            if (IsCommandLineSelection)
            {
                _currentDataProviderKey = dataProviderKey;
                UpdateContextManagerTypeName(contextManagerTypeName);
            }
        }

        private ReadOnlyCollection<DataContextPart> DefaultInitialContext()
        {
            ReadOnlyCollection<DataContextPart> initialPrimaryContext;
            // Null when nothing is held, otherwise the primaries in list order, used to preselect
            // them in the primary dialog.
            if (_contextSelections == null || _contextSelections.Count <= 0)
            {
                initialPrimaryContext = null;
            }
            else
            {
                var contextParts = new List<DataContextPart>(_contextSelections.Count);
                foreach (ContextDataDescriptor descriptor in _contextSelections)
                {
                    contextParts.Add(descriptor.PrimaryContext);
                }
                initialPrimaryContext = contextParts.AsReadOnly();
            }

            return initialPrimaryContext;
        }

        /// <summary>
        /// Opens the primary context dialog with the help topic, exception filter and progress
        /// monitor scoped by using blocks. Managers with ISupportMultiPrimaryContexts get
        /// multi-selection when the scheme allows it, and others select one primary. A null dialog
        /// result is UserCanceled, and any exception is logged, shown and returned as Error.
        /// Selected parts get the manager's type name when they had none.
        /// </summary>
        private static SelectionResult ShowSelectPrimaryContext(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, ReadOnlyCollection<DataContextPart> initialPrimaryContext, out ReadOnlyCollection<DataContextPart> newPrimaryContext)
        {
            // If in headless Processing - no prompting is allow
            if (HeadlessProcessingHelper.IsProcessingHeadless)
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrimaryContextError");
            }

            try
            {
                const string selectPrimaryContextWindowHelpFile = @"Shared\ExternalWindows\SelectPrimaryContextWindow.htm";
                using (new DispatcherExceptionFilter())
                using (new TopicOverride(selectPrimaryContextWindowHelpFile))
                {
                    // Prompt the user for the primary context.
                    IContextManager contextManager = schemeRuntimeRequirements.PrimaryContextManager;

                    newPrimaryContext = null;
                    using (MonitorContextSelection(schemeRuntimeRequirements.PrimaryDataProvider))
                    {
                        // The preferred adaptor from the command line is handed to the manager
                        // before it opens its dialog.
                        SetPreferredAdaptor(contextManager);

                        var multiPrimarySelector = contextManager as ISupportMultiPrimaryContexts;
                        // Multi-selection needs both the manager capability and the scheme's
                        // permission; otherwise a single primary is chosen.
                        if ((multiPrimarySelector != null) && schemeRuntimeRequirements.AllowMultiplePrimarySelection)
                        {
                            // Get selection for multiple primary contexts from the user.
                            FusionIntegrationHelper.SuppressSplashScreenOnIdle(null);
                            newPrimaryContext = multiPrimarySelector.SelectMultiplePrimaryContexts(WindowHelper.GetActiveWindow(), schemeRuntimeRequirements.AllowedContextTypes, schemeRuntimeRequirements.InferredPrimaryContextType, initialPrimaryContext);
                            if (newPrimaryContext == null)
                            {
                                // The user cancelled.
                                return SelectionResult.UserCanceled;
                            }

                            FusionIntegrationHelper.RestoreSplashScreen();
                            EnsureContextManagerTypeSet(newPrimaryContext, contextManager);
                            return SelectionResult.GotData;
                        }
                        else
                        {
                            // Allow selection of just one primary context.
                            DataContextPart currentPrimaryContext;
                            // Only the first initial primary preselects the single-selection
                            // dialog.
                            if ((initialPrimaryContext != null) && (initialPrimaryContext.Count > 0))
                            {
                                currentPrimaryContext = initialPrimaryContext[0];
                            }
                            else
                            {
                                currentPrimaryContext = null;
                            }

                            FusionIntegrationHelper.SuppressSplashScreenOnIdle(null);
                            DataContextPart newPrimary;
                            var advancedSelect = contextManager as IContextManagerAdvanced;
                            if (advancedSelect != null)
                            {
                                // The advanced interface also receives the allowed context types,
                                // so its dialog can accept more than the inferred type; the basic
                                // call passes the inferred type only.
                                newPrimary = advancedSelect.SelectPrimaryContext(WindowHelper.GetActiveWindow(), currentPrimaryContext, schemeRuntimeRequirements.InferredPrimaryContextType, schemeRuntimeRequirements.AllowedContextTypes);
                            }
                            else
                            {
                                newPrimary = contextManager.SelectPrimaryContext(WindowHelper.GetActiveWindow(), currentPrimaryContext, schemeRuntimeRequirements.InferredPrimaryContextType);
                            }
                            if (newPrimary == null)
                            {
                                return SelectionResult.UserCanceled;
                            }

                            FusionIntegrationHelper.RestoreSplashScreen();
                            // The single result is wrapped in a one-element list so both paths
                            // return the same shape to TrySetScheme and
                            // EditPrimaryContextSelection.
                            var newPrimaryContextList = new List<DataContextPart>(1);
                            newPrimaryContextList.Add(newPrimary);
                            newPrimaryContext = newPrimaryContextList.AsReadOnly();

                            EnsureContextManagerTypeSet(newPrimaryContext, contextManager);
                            return SelectionResult.GotData;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_PrimaryContextSelection"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                newPrimaryContext = null;
                return SelectionResult.Error;
            }
        }

        /// <summary>
        /// Secondary selection always goes through the scheme's primary manager and passes the
        /// primary's own type and the inferred secondary type. A null manager or an exception gives
        /// Error with a null out value, and a null dialog result gives UserCanceled.
        /// </summary>
        private static SelectionResult ShowSelectSecondaryContext(OutputSchemeRuntimeRequirements schemeRuntimeRequirements, DataContextPart primaryContext, ReadOnlyCollection<DataContextPart> initialSecondaryContext, out ReadOnlyCollection<DataContextPart> newSecondaryContext)
        {
            // If in headless Processing - no prompting is allow
            if (HeadlessProcessingHelper.IsProcessingHeadless)
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptSecondaryContextError");
            }

            try
            {
                IContextManager contextManager = schemeRuntimeRequirements.PrimaryContextManager;
                if (contextManager != null)
                {
                    using (new DispatcherExceptionFilter())
                    using (new TopicOverride(@"Shared\ExternalWindows\SelectSecondaryContextWindow.htm"))
                    {
                        // Prompt the user for the secondary context.
                        using (MonitorContextSelection(schemeRuntimeRequirements.PrimaryDataProvider))
                        {
                            FusionIntegrationHelper.SuppressSplashScreenOnIdle(null);
                            SetPreferredAdaptor(contextManager);

                            // First, we need to get potentially multiple secondary contexts
                            newSecondaryContext = contextManager.SelectSecondaryContext(WindowHelper.GetActiveWindow(), primaryContext, initialSecondaryContext, primaryContext.ContextType, schemeRuntimeRequirements.InferredSecondaryContextType);
                        }
                    }

                    if (newSecondaryContext == null)
                    {
                        return SelectionResult.UserCanceled;
                    }
                    else
                    {
                        FusionIntegrationHelper.RestoreSplashScreen();
                        EnsureContextManagerTypeSet(newSecondaryContext, contextManager);
                        return SelectionResult.GotData;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_SecondaryContextSelection"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            newSecondaryContext = null;
            return SelectionResult.Error;
        }

        private static void SetPreferredAdaptor(IContextManager contextManager)
        {
            var acceptPreferredAdaptor = contextManager as IUsesPreferredAdaptor;
            if (acceptPreferredAdaptor != null)
            {
                acceptPreferredAdaptor.AcquirePreferredAdaptor(CommandLineManager.Instance.ContextManagerPreferredAdaptor);
            }
        }

        /// <summary>
        /// Fills only null type names with the manager's full type name. For example, parts named
        /// [null, "X"] with a manager of type N.M become ["N.M", "X"]. A null manager leaves the
        /// null names null.
        /// </summary>
        private static void EnsureContextManagerTypeSet(ReadOnlyCollection<DataContextPart> newContextParts, IContextManager contextManager)
        {
            string emptyTypeName = GetContextManagerTypeName(contextManager);
            foreach (DataContextPart part in newContextParts)
            {
                if (part.ContextManagerTypeName == null)
                {
                    part.ContextManagerTypeName = emptyTypeName;
                }
            }
        }

        private static IProgressMonitor MonitorContextSelection(IOutputDataProvider dataProvider)
        {
            // The returned monitor is disposed by the callers' using block, which ends the
            // progress display once the dialog closes.
            return ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("ViewerMainViewModel_RequestingContextProgressFormat"), DataProviderHelper.GetDataProviderDisplayName(dataProvider));
        }

        private void PrepareCurrentParameterContext(bool userRequestedEdit, out Context contextToEdit, out List<InputParameterGroup> inputParameterGroups, out bool showInput, out bool commandLineApplied)
        {
            // Works on the preview descriptor's parameter context and primary, with the current
            // scheme and used reports.
            PrepareParameterContext(userRequestedEdit, PreviewParameterOutputContext, CurrentScheme, _usedOutputReports, PreviewPrimaryDataContext, out contextToEdit, out inputParameterGroups, out showInput, out commandLineApplied);
        }

        /// <summary>
        /// Always works on a clone of the input context, so nothing is stored until the caller
        /// saves. User-requested edits copy e-mail delivery data into the clone, show input
        /// whenever groups exist, and never apply command-line values. Otherwise command-line
        /// parameters are applied, and broken rules from them are shown in a dialog and force
        /// input. With no groups, showInput and commandLineApplied are both false.
        /// </summary>
        private static void PrepareParameterContext(bool userRequestedEdit, Context inputContext, OutputScheme scheme, IReadOnlyList<OutputReport> usedOutputReports, DataContextPart primaryContextPart, out Context contextToEdit, out List<InputParameterGroup> inputParameterGroups, out bool showInput, out bool commandLineApplied)
        {
            contextToEdit = inputContext.Clone() as Context;

            if (userRequestedEdit)
            {
                // Transfer email delivery parameter data from the delivery definition to the context to be edited
                OutputContextHelper.CopyEmailDeliveryDataToParameters(scheme, contextToEdit);
            }

            inputParameterGroups = OutputContextHelper.BuildInputParameterGroups(contextToEdit, scheme, usedOutputReports, primaryContextPart);

            if ((inputParameterGroups != null) && (inputParameterGroups.Count > 0))
            {
                // Something is defined, so we may need to show some input
                showInput = userRequestedEdit;
                if (!userRequestedEdit)
                {
                    bool commandLineParametersApplied;
                    List<BrokenRule> commandLineParameterErrors = OutputContextHelper.ApplyCommandLineParameters(inputParameterGroups, CommandLineManager.Instance.ContextParameters, CommandLineManager.Instance.SuppressParameterInput, CommandLineManager.Instance.SuppressParameterAlwaysPrompt, out commandLineParametersApplied);
                    if ((commandLineParameterErrors != null) && (commandLineParameterErrors.Count > 0))
                    {
                        var brokenRuleWindow = new CommandLineParameterErrorWindow
                        {
                            DataContext = new CommandLineParameterErrorViewModel(commandLineParameterErrors)
                        };
                        // The splash screen is suppressed so the modal error window is visible,
                        // and restored once it closes.
                        FusionIntegrationHelper.SuppressSplashScreen(brokenRuleWindow);
                        brokenRuleWindow.ShowDialog();
                        FusionIntegrationHelper.RestoreSplashScreen();
                        showInput = true;
                    }

                    commandLineApplied = commandLineParametersApplied;
                    // showInput may already be true from broken rules. It also becomes true when
                    // any group needs input, or when IsInputRequired reports so under the
                    // always-prompt suppression setting.
                    showInput = showInput || OutputContextHelper.IsInputNeeded(inputParameterGroups) || OutputContextHelper.IsInputRequired(inputParameterGroups, CommandLineManager.Instance.SuppressParameterAlwaysPrompt);
                }
                else
                {
                    commandLineApplied = false;
                }
            }
            else
            {
                showInput = false;
                commandLineApplied = false;
            }
        }

        /// <summary>
        /// Inserts when the business component has no context with this Id and updates otherwise,
        /// so the first save under a new Id inserts and the next one updates. Broken rules are
        /// shown in a dialog and give false.
        /// </summary>
        private bool SaveParameterContext(Context contextToSave)
        {
            var bc = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>();
            List<BrokenRule> brokenRules;
            if (bc.Get(contextToSave.Id) == null)
            {
                brokenRules = bc.Insert(contextToSave);
            }
            else
            {
                brokenRules = bc.Update(contextToSave);
            }

            if ((brokenRules != null) && (brokenRules.Count > 0))
            {
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "ContextParameters_SaveErrorsHeading");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Headless runs fail the submission before any window is built. The dialog edits
        /// contextClone through its view model. A dialog result of true maps to GotData, false or
        /// null to UserCanceled, and exceptions to Error after logging and a message.
        /// </summary>
        private static SelectionResult ShowInputParameter(Context contextClone, List<InputParameterGroup> inputParameterGroups, string primaryContextLabel, string contextDescription)
        {
            // If in headless Processing - no prompting is allow
            if (HeadlessProcessingHelper.IsProcessingHeadless)
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptParameterInputError");
            }

            try
            {
                using (new DispatcherExceptionFilter())
                {
                    // Show input de rigueur
                    var contextViewModel = new InputParameterViewModel(contextClone, inputParameterGroups, primaryContextLabel, contextDescription);
                    var inputParameterWindow = new InputParameterWindow
                    {
                        DataContext = contextViewModel
                    };
                    FusionIntegrationHelper.SuppressSplashScreenOnIdle(inputParameterWindow);
                    if (inputParameterWindow.ShowDialog() == true)
                    {
                        FusionIntegrationHelper.RestoreSplashScreen();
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
                ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_ParameterInput"), ex.Message), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return SelectionResult.Error;
        }

        private static SelectionResult ShowFirstPageInput(OutputScheme scheme, out int firstPageNumber)
        {
            // The user is prompted only when the scheme asks for it and the run is not headless.
            // Cancelling returns UserCanceled with 1 as the out value.
            if (scheme.PromptFirstPageNumber && !HeadlessProcessingHelper.IsProcessingHeadless)
            {
                // Then prompt for first page
                var firstPageWindow = new FirstPageNumberConfigurationWindow();
                var firstPageViewModel = new FirstPageNumberConfigurationViewModel();
                firstPageWindow.DataContext = firstPageViewModel;

                FusionIntegrationHelper.SuppressSplashScreenOnIdle(firstPageWindow);
                if (firstPageWindow.ShowDialog() == true)
                {
                    FusionIntegrationHelper.RestoreSplashScreen();
                    firstPageNumber = firstPageViewModel.InitialPageNumber;
                }
                else
                {
                    firstPageNumber = 1;
                    return SelectionResult.UserCanceled;
                }
            }
            else if (OutputSchemeBC.IsReportWrapper(scheme))
            {
                // A report wrapper takes its delivery definition's page number, so null gives 1
                // and 5 gives 5; other schemes start at 1.
                firstPageNumber = scheme.DeliveryDefinition.InitialPageNumber ?? 1;
            }
            else
            {
                firstPageNumber = 1;
            }
            return SelectionResult.GotData;
        }

        private static SelectionResult ShowConfigureCollationFlow(CollationFlow initialCollationFlow, out CollationFlow newCollationFlow)
        {
            // The dialog's static prompt returns false on cancel, which is mapped to UserCanceled;
            // the chosen flow comes back through the out value.
            if (!ConfigureDynamicCollationFlowViewModel.PromptForCollationFlow(initialCollationFlow, out newCollationFlow))
            {
                return SelectionResult.UserCanceled;
            }

            return SelectionResult.GotData;
        }

        private static SelectionResult ShowPrinterSelection(OutputScheme scheme, IReadOnlyList<OutputReport> usedReports, out Dictionary<Guid, PrintSettings> overriddenPrinters)
        {
            if (!PrinterSelectionViewModel.PromptForPrinters(scheme, usedReports, out overriddenPrinters))
            {
                return SelectionResult.UserCanceled;
            }

            return SelectionResult.GotData;
        }

        private static SelectionResult ShowProgramSelection(OutputScheme scheme, IReadOnlyList<OutputReport> usedReports)
        {
            if (!ProgramSelectionViewModel.PromptForProgramMapping(scheme, usedReports))
            {
                return SelectionResult.UserCanceled;
            }

            return SelectionResult.GotData;
        }

        /// <summary>
        /// The callback is optional; a null action makes notifications no-ops.
        /// </summary>
        private void NotifyContextChanged()
        {
            _notifyContextChangedAction?.Invoke();
        }

        private void UpdateContextManagerTypeName(string newContextManagerTypeName)
        {
            // Retypes the primary and every secondary part of each descriptor; a null secondary
            // list is skipped.
            foreach (var descriptor in _contextSelections)
            {
                ReplaceContextManagerTypeName(descriptor.PrimaryContext, newContextManagerTypeName);

                if (descriptor.SecondaryContext != null)
                {
                    foreach (var secondaryPart in descriptor.SecondaryContext)
                    {
                        ReplaceContextManagerTypeName(secondaryPart, newContextManagerTypeName);
                    }
                }
            }
        }

        private void ReplaceContextManagerTypeName(DataContextPart contextPart, string newContextManagerTypeName)
        {
            // Fills names that are null, empty or whitespace, and keeps existing names.
            if ((contextPart != null) && string.IsNullOrWhiteSpace(contextPart.ContextManagerTypeName))
            {
                contextPart.ContextManagerTypeName = newContextManagerTypeName;
            }
        }

        /// <summary>
        /// NoData means nothing was needed or nothing fit, and the caller may continue or fall
        /// back. GotData means new values were produced. UserCanceled and Error stop the calling
        /// step.
        /// </summary>
        private enum SelectionResult
        {
            NoData,
            GotData,
            UserCanceled,
            Error
        }

        /// <summary>
        /// Used for moving back and for jumps. A descriptor whose data is not resolved yet is
        /// completed as if moving forward. Otherwise only its parameters may still need input. The
        /// manager's original-user context is switched to this descriptor's and stays so on
        /// success; it is restored only on cancel.
        /// </summary>
        private bool CompletePreviousSelection(int index)
        {
            var selectedDescriptor = _contextSelections[index];
            if (!selectedDescriptor.IsDataResolved)
            {
                return CompleteNextSelection(index);
            }

            // Switched before any prompt so the manager's dialogs and display data refer to this
            // descriptor's origin.
            var savedOriginalUserContext = ReplaceContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, selectedDescriptor.OriginalUserContext);

            // Maybe we have resolved the data, but need to get parameters for it.
            Context newParameterContext;
            SelectionResult parameterContextSelection;
            if (!selectedDescriptor.AreParametersResolved)
            {
                List<InputParameterGroup> inputParameterGroups;
                bool showInput;
                bool commandLineApplied;
                // The non-edit preparation means the prompt appears only when input is needed or
                // required, or when command-line values broke rules.
                PrepareParameterContext(false, selectedDescriptor.ParameterOutputContext, _currentScheme, _usedOutputReports, selectedDescriptor.PrimaryContext, out newParameterContext, out inputParameterGroups, out showInput, out commandLineApplied);

                if (showInput)
                {
                    string primaryLabel;
                    string description;
                    PrepareDataContextData(CurrentContextManager, selectedDescriptor, out primaryLabel, out description);

                    parameterContextSelection = ShowInputParameter(newParameterContext, inputParameterGroups, primaryLabel, description);
                    if (parameterContextSelection != SelectionResult.GotData)
                    {
                        RestoreContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, savedOriginalUserContext);
                        return false;
                    }
                }
                else if (commandLineApplied)
                {
                    OutputContextHelper.MergeInputParameterGroups(newParameterContext, inputParameterGroups);
                    parameterContextSelection = SelectionResult.GotData;
                }
                else
                {
                    newParameterContext = null;
                    parameterContextSelection = SelectionResult.NoData;
                }
            }
            else
            {
                newParameterContext = null;
                parameterContextSelection = SelectionResult.NoData;
            }

            if (parameterContextSelection == SelectionResult.GotData)
            {
                // Saved values replace the descriptor's parameter context. When nothing needed
                // input, the descriptor is just marked resolved so it is not asked again.
                SaveParameterContext(newParameterContext);
                selectedDescriptor.ReplaceParameterOutputContext(newParameterContext);
            }
            else if (parameterContextSelection == SelectionResult.NoData)
            {
                selectedDescriptor.AreParametersResolved = true;
            }

            return true;
        }

        /// <summary>
        /// Builds the label and description shown in the parameter dialog header; a null
        /// descriptor, which occurs when there is no context, gives empty strings.
        /// </summary>
        private static void PrepareDataContextData(IContextManager contextManager, ContextDataDescriptor descriptor, out string primaryLabel, out string description)
        {
            if (descriptor != null)
            {
                descriptor.BuildContextDisplayData(contextManager);
                primaryLabel = descriptor.ContextLabel;
                description = descriptor.ContextDescription;
            }
            else
            {
                primaryLabel = string.Empty;
                description = string.Empty;
            }
        }

        /// <summary>
        /// Completes a descriptor before it becomes the preview or submit target. It prompts for a
        /// secondary when the scheme needs one and the descriptor's is unresolved, then for
        /// parameters when they are unresolved. The new secondary is written only after the
        /// parameter step passes, so a cancel at either step leaves the descriptor unchanged and
        /// restores the manager's original-user context.
        /// </summary>
        private bool CompleteNextSelection(int index)
        {
            var selectedDescriptor = _contextSelections[index];
            var savedOriginalUserContext = ReplaceContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, selectedDescriptor.OriginalUserContext);

            SelectionResult secondaryContextSelection;
            ReadOnlyCollection<DataContextPart> newSecondaryContext;
            if (_currentRuntimeRequirements.NeedsSecondaryContextInput && !selectedDescriptor.IsSecondaryContextResolved)
            {
                secondaryContextSelection = ShowSelectSecondaryContext(_currentRuntimeRequirements, selectedDescriptor.PrimaryContext, null, out newSecondaryContext);
                if (secondaryContextSelection != SelectionResult.GotData)
                {
                    RestoreContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, savedOriginalUserContext);
                    return false;
                }
            }
            else
            {
                newSecondaryContext = null;
                secondaryContextSelection = SelectionResult.NoData;
            }

            Context newParameterContext;
            SelectionResult parameterContextSelection;
            if (!selectedDescriptor.AreParametersResolved)
            {
                // A temporary descriptor built with the newly chosen secondary provides the
                // original-user context for the parameter prompt. The returned value is discarded
                // because savedOriginalUserContext already holds what to restore on cancel.
                var newDescriptor = ContextDataDescriptor.CreateTemporary(selectedDescriptor.PrimaryContext, newSecondaryContext);
                ReplaceContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, newDescriptor.OriginalUserContext);

                List<InputParameterGroup> inputParameterGroups;
                bool showInput;
                bool commandLineApplied;
                PrepareParameterContext(false, selectedDescriptor.ParameterOutputContext, _currentScheme, _usedOutputReports, selectedDescriptor.PrimaryContext, out newParameterContext, out inputParameterGroups, out showInput, out commandLineApplied);

                if (showInput)
                {
                    string primaryLabel;
                    string description;
                    PrepareDataContextData(CurrentContextManager, selectedDescriptor, out primaryLabel, out description);

                    parameterContextSelection = ShowInputParameter(newParameterContext, inputParameterGroups, primaryLabel, description);
                    if (parameterContextSelection != SelectionResult.GotData)
                    {
                        RestoreContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, savedOriginalUserContext);
                        return false;
                    }
                }
                else if (commandLineApplied)
                {
                    OutputContextHelper.MergeInputParameterGroups(newParameterContext, inputParameterGroups);
                    parameterContextSelection = SelectionResult.GotData;
                }
                else
                {
                    newParameterContext = null;
                    parameterContextSelection = SelectionResult.NoData;
                }
            }
            else
            {
                newParameterContext = null;
                parameterContextSelection = SelectionResult.NoData;
            }

            // NoData here means no secondary was asked for, so the descriptor keeps its existing
            // secondary context.
            if (secondaryContextSelection == SelectionResult.GotData)
            {
                selectedDescriptor.ReplaceSecondaryContext(newSecondaryContext);
            }

            if (parameterContextSelection == SelectionResult.GotData)
            {
                SaveParameterContext(newParameterContext);
                selectedDescriptor.ReplaceParameterOutputContext(newParameterContext);
            }
            else if (parameterContextSelection == SelectionResult.NoData)
            {
                selectedDescriptor.AreParametersResolved = true;
            }

            // Finally, mark the data as resolved
            selectedDescriptor.IsDataResolved = true;
            return true;
        }

        private static string GetContextManagerTypeName(IContextManager contextManager)
        {
            if (contextManager != null)
            {
                // The full runtime type name, so a manager of class N.M yields "N.M"; a null
                // manager gives null.
                return contextManager.GetType().FullName;
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty list when no contexts are held. Labels are rebuilt
        /// against the current manager in list order, so positions match the indexes that
        /// GoToContext accepts.
        /// </summary>
        internal List<string> GetContextLabels()
        {
            if(!HasContext)
            {
                return null;
            }

            var contextLabels = new List<string>(_contextSelections.Count);
            foreach (ContextDataDescriptor descriptor in _contextSelections)
            {
                descriptor.BuildContextDisplayData(CurrentContextManager);
                contextLabels.Add(descriptor.ContextLabel);
            }

            return contextLabels;
        }
        /// <summary>
        /// Forces parameters to be asked again on later navigation; with ignoreCurrentSelection
        /// true, the preview descriptor keeps its flag.
        /// </summary>
        internal void ClearParameterContextResolvedFlags(bool ignoreCurrentSelection)
        {
            foreach (ContextDataDescriptor descriptor in _contextSelections)
            {
                if (!ignoreCurrentSelection || descriptor != CurrentPreviewDescriptor)
                {
                    descriptor.AreParametersResolved = false;
                }
            }
        }

        /// <summary>
        /// Re-runs the primary, secondary and parameter prompts for the current scheme, with the
        /// held primaries as defaults. Collation, printers and page number are not asked again. Any
        /// cancel or failed save returns false with the old list intact. On success the list is
        /// rebuilt, the preview moves to the first entry, and the new secondary is attached to it.
        /// </summary>
        internal bool EditPrimaryContextSelection()
        {
            var currentPrimaryContexts = new List<DataContextPart>(_contextSelections.Count);
            foreach (ContextDataDescriptor descriptor in _contextSelections)
            {
                currentPrimaryContexts.Add(descriptor.PrimaryContext);
            }

            SelectionResult primaryContextSelection = ShowSelectPrimaryContext(_currentRuntimeRequirements, currentPrimaryContexts.AsReadOnly(), out ReadOnlyCollection<DataContextPart> newPrimaryContexts);
            ReadOnlyCollection<DataContextPart> newSecondaryContext = null;
            if (primaryContextSelection == SelectionResult.GotData)
            {
                if (_currentRuntimeRequirements.NeedsSecondaryContextInput)
                {
                    // Secondary Context supported and needed.  Prompt the user for a new list.
                    var secondaryContextResult = ShowSelectSecondaryContext(_currentRuntimeRequirements, newPrimaryContexts[0], null, out newSecondaryContext);
                    if (secondaryContextResult != SelectionResult.GotData)
                    {
                        // Bail out if the user cancelled.
                        return false;
                    }
                }

                // This uses the used reports of the current flow, since the flow is not
                // re-prompted here.
                SelectionResult parameterContextSelection = ProcessNewInputParameters(_currentRuntimeRequirements, newPrimaryContexts, newSecondaryContext, _usedOutputReports, out Context newParameterContext);
                if ((parameterContextSelection == SelectionResult.UserCanceled) || (parameterContextSelection == SelectionResult.Error))
                {
                    return false;
                }

                if (parameterContextSelection == SelectionResult.GotData)
                {
                    // A save with broken rules ends the edit here, before the list is replaced.
                    if (!SaveParameterContext(newParameterContext))
                    {
                        return false;
                    }
                }

                // We got new context, so update everything
                CompletePrimarySelection(newPrimaryContexts, _currentRuntimeRequirements);
                SelectFirst();

                // Needs SelectFirst to have set the preview to index 0 so the secondary lands on
                // the first descriptor.
                ReplaceCurrentSecondaryContext(newSecondaryContext);
                ReplaceContextManagerOriginalUserContext(_currentRuntimeRequirements.PrimaryContextManager, PreviewOriginalUserDataContext);
                NotifyContextChanged();
                return true;
            }

            return false;
        }

        internal bool EditSecondaryContextSelection()
        {
            var previewDescriptor = CurrentPreviewDescriptor;
            // Needs a valid preview selection. The current secondary preselects the dialog and is
            // replaced only on GotData.
            var secondaryContextSelection = ShowSelectSecondaryContext(_currentRuntimeRequirements, previewDescriptor.PrimaryContext, previewDescriptor.SecondaryContext, out ReadOnlyCollection<DataContextPart> newSecondaryContext);
            if (secondaryContextSelection == SelectionResult.GotData)
            {
                previewDescriptor.ReplaceSecondaryContext(newSecondaryContext);
                NotifyContextChanged();
                return true;
            }
            return false;
        }

        internal bool EditParameterContext()
        {
            Context contextToEdit;
            List<InputParameterGroup> inputParameterGroups;
            bool showInput;
            bool commandLineApplied;
            // With userRequestedEdit true, showInput is true whenever any parameter group exists,
            // so the dialog opens even if nothing is required.
            PrepareCurrentParameterContext(true, out contextToEdit, out inputParameterGroups, out showInput, out commandLineApplied);

            if (showInput)
            {
                string primaryLabel;
                string description;
                PrepareDataContextData(CurrentContextManager, CurrentPreviewDescriptor, out primaryLabel, out description);

                SelectionResult inputResult = ShowInputParameter(contextToEdit, inputParameterGroups, primaryLabel, description);
                // Both must succeed. A cancelled dialog or failed save returns false and leaves
                // the descriptor's context as it was; on success the saved context is reloaded
                // into the preview descriptor.
                if (inputResult == SelectionResult.GotData && SaveParameterContext(contextToEdit))
                {
                    RefreshParameterOutputContext();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only when the delete dialog is cancelled. After deletion the current
        /// context is prepared again and shown for input. Cancelling that follow-up sets
        /// cancelPreview but still returns true.
        /// </summary>
        internal bool DeleteParameterValues(out bool cancelPreview)
        {
            cancelPreview = false;
            Context contextToEdit;
            List<InputParameterGroup> inputParameterGroups;
            bool showInput;
            bool commandLineApplied;
            PrepareCurrentParameterContext(true, out contextToEdit, out inputParameterGroups, out showInput, out commandLineApplied);

            SelectionResult inputResult;
            var deleteWindow = new DeleteParameterValuesWindow();
            var deleteViewModel = new DeleteParameterValuesViewModel(contextToEdit, inputParameterGroups);
            deleteWindow.DataContext = deleteViewModel;

            if (deleteWindow.ShowDialog() == true)
            {
                // Deleting for all contexts resets every descriptor's parameter context and flag,
                // so each one is asked again when navigation reaches it.
                if(deleteViewModel.DeleteAllContexts)
                {
                    foreach (ContextDataDescriptor descriptor in _contextSelections)
                    {
                        descriptor.InitializeParameterContext();
                        descriptor.AreParametersResolved = false;
                    }
                }

                // Prepared again from PreviewParameterOutputContext so the input dialog starts
                // from the state left after the deletion.
                PrepareCurrentParameterContext(true, out contextToEdit, out inputParameterGroups, out showInput, out commandLineApplied);

                if (showInput)
                {
                    string primaryLabel;
                    string description;
                    PrepareDataContextData(CurrentContextManager, CurrentPreviewDescriptor, out primaryLabel, out description);

                    inputResult = ShowInputParameter(contextToEdit, inputParameterGroups, primaryLabel, description);
                    if (inputResult == SelectionResult.GotData)
                    {
                        if (SaveParameterContext(contextToEdit))
                        {
                            RefreshParameterOutputContext();
                        }
                    }
                    else
                    {
                        cancelPreview = true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the held contexts and provider information in place; the scheme fields and the
        /// submit index are left as they are.
        /// </summary>
        internal void ResetToEmpty()
        {
            // There's no context. So clear everything
            _currentContextManager = null;
            _currentDataProviderKey = null;

            _contextSelections.Clear();
            _previewSelectionIndex = -1;
            NotifyContextChanged();
        }

        internal void GotoNextContext()
        {
            // Don't go past the end
            if (_previewSelectionIndex < _contextSelections.Count - 1)
            {
                // The next descriptor is completed before the index moves, so a cancel leaves the
                // preview where it was. With 3 contexts at index 1, index 2 is completed and then
                // selected; at index 2 nothing happens.
                if (CompleteNextSelection(_previewSelectionIndex + 1))
                {
                    ++_previewSelectionIndex;
                    ApplyContextDataToDelivery(_contextSelections[_previewSelectionIndex]);
                    NotifyContextChanged();
                }
            }
        }

        internal void GotoPreviousContext()
        {
            if (_previewSelectionIndex > 0)
            {
                // CompletePreviousSelection also handles a descriptor whose data was never
                // resolved, by routing to CompleteNextSelection.
                if (CompletePreviousSelection(_previewSelectionIndex - 1))
                {
                    _previewSelectionIndex--;
                    ApplyContextDataToDelivery(_contextSelections[_previewSelectionIndex]);
                    NotifyContextChanged();
                }
            }
        }

        internal void GoToContext(int newSelectionIndex)
        {
            // Out-of-range indexes are ignored. Forward and backward jumps both go through
            // CompletePreviousSelection, which completes the target descriptor as needed.
            if (newSelectionIndex >= 0 && newSelectionIndex < _contextSelections.Count)
            {
                if (CompletePreviousSelection(newSelectionIndex))
                {
                    _previewSelectionIndex = newSelectionIndex;
                    ApplyContextDataToDelivery(_contextSelections[_previewSelectionIndex]);
                    NotifyContextChanged();
                }
            }
        }

        internal void RefreshParameterOutputContext()
        {
            // Reloads the stored parameter context by Id so the preview descriptor holds the saved
            // version after a dialog edited a clone; nothing changes when the store has no such
            // context.
            if (HasContext && PreviewParameterOutputContext != null)
            {
                var contextBC = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>();
                Context bcContext = contextBC.Get(PreviewParameterOutputContext.Id);
                if (bcContext != null)
                {
                    CurrentPreviewDescriptor.ReplaceParameterOutputContext(bcContext);
                }
            }
        }

        /// <summary>
        /// Uses the non-edit preparation, so it prompts only when input is needed or required, or
        /// when command-line values broke rules; command-line values alone are merged without a
        /// dialog. It returns false on cancel or a failed save, and true without saving when there
        /// was nothing to resolve.
        /// </summary>
        internal bool ProcessPreviewInputParameter()
        {
            Context contextToEdit;
            List<InputParameterGroup> inputParameterGroups;
            bool showInput;
            bool commandLineApplied;
            PrepareCurrentParameterContext(false, out contextToEdit, out inputParameterGroups, out showInput, out commandLineApplied);

            bool resolvedParameters = false;
            if (showInput)
            {
                string primaryLabel;
                string description;
                PrepareDataContextData(CurrentContextManager, CurrentPreviewDescriptor, out primaryLabel, out description);

                SelectionResult inputResult = ShowInputParameter(contextToEdit, inputParameterGroups, primaryLabel, description);
                if (inputResult != SelectionResult.GotData)
                {
                    return false;
                }
                resolvedParameters = true;
            }
            else if (commandLineApplied)
            {
                OutputContextHelper.MergeInputParameterGroups(contextToEdit, inputParameterGroups);
                resolvedParameters = true;
            }

            if (resolvedParameters)
            {
                if (SaveParameterContext(contextToEdit))
                {
                    RefreshParameterOutputContext();
                }
                else
                {
                    // bail out
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Submission walks the contexts from the first, and the first one is completed now.
        /// Without contexts the index is -1 and the Submit* getters return their no-context values.
        /// </summary>
        internal bool StartSubmitSelection()
        {
            if (HasContext)
            {
                _submitSelectionIndex = 0;
                return CompleteNextSelection(0);
            }
            else
            {
                _submitSelectionIndex = -1;
                return true;
            }
        }

        internal bool GoToNextSubmitSelection()
        {
            if (HasContext && (_submitSelectionIndex < _contextSelections.Count - 1))
            {
                // Advances only after the next descriptor was completed. Reaching the end, or a
                // cancel, sets the index to -1 and returns false, which ends the walk; the submit
                // getters then fall back to the first descriptor.
                if (CompleteNextSelection(_submitSelectionIndex + 1))
                {
                    _submitSelectionIndex++;
                    return true;
                }
            }

            _submitSelectionIndex = -1;
            return false;
        }

        /// <summary>
        /// Resolves parameters for the first context only. The context is looked up from the store
        /// by the primary's context string rather than taken from the descriptor, or is the main
        /// context when none exist. It returns false on cancel or a failed save; with nothing to
        /// resolve, the first descriptor is only marked resolved.
        /// </summary>
        internal bool ProcessSubmitInputParameter()
        {
            DataContextPart resolvedParameterPart;
            ContextDataDescriptor descriptor;
            ContextManagerBC contextBC = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>();
            Context resolvedParameterContext;
            if (HasContext)
            {
                descriptor = _contextSelections[0];
                // should submit only occur with one context

                resolvedParameterPart = _contextSelections[0].PrimaryContext;

                resolvedParameterContext = contextBC.GetByContextString(DataContextHelper.MakePrimaryContextPart(resolvedParameterPart));
            }
            else
            {
                descriptor = null;
                resolvedParameterPart = null;
                resolvedParameterContext = contextBC.MainContext;
            }

            Context parameterToEdit;
            List<InputParameterGroup> inputParameterGroups;
            bool showInput;
            bool commandLineApplied;
            // The non-edit preparation applies command-line parameters, so a submission with
            // complete command-line values needs no dialog.
            PrepareParameterContext(false, resolvedParameterContext, CurrentScheme, _usedOutputReports, resolvedParameterPart, out parameterToEdit, out inputParameterGroups, out showInput, out commandLineApplied);

            bool resolvedParameters = false;
            if (showInput)
            {
                string primaryLabel;
                string description;
                PrepareDataContextData(CurrentContextManager, descriptor, out primaryLabel, out description);

                SelectionResult inputResult = ShowInputParameter(parameterToEdit, inputParameterGroups, primaryLabel, description);
                if (inputResult != SelectionResult.GotData)
                {
                    return false;
                }
                resolvedParameters = true;
            }
            else if (commandLineApplied)
            {
                OutputContextHelper.MergeInputParameterGroups(parameterToEdit, inputParameterGroups);
                resolvedParameters = true;
            }

            if (resolvedParameters)
            {
                if (SaveParameterContext(parameterToEdit))
                {
                    RefreshParameterOutputContext();
                }
                else
                {
                    // bail out
                    return false;
                }
            }
            else
            {
                // if no context exists, there is no need to set the row on the first context.
                if (HasContext)
                {
                    _contextSelections[0].AreParametersResolved = true;
                }
            }

            return true;
        }

        internal void CopyPreviewDataForSubmit()
        {
            // Replaces the submit no-context dictionary with one built from the preview
            // dictionary; the values held in descriptors are not affected.
            _noContextSubmitRunTimeInputValues = new RunTimeInputDictionary(_noContextPreviewRunTimeInputValues);
        }

        /// <summary>
        /// Classifies the first command-line context. No manager type name, or a manager that fails
        /// to load, sets the command-line marker and stops. Otherwise the loaded manager receives
        /// the descriptor's original-user context and becomes current. The provider key is then
        /// looked up from the type name, falling back to the marker, which makes
        /// ConvertCurrentContext later retype the parts to the scheme's provider.
        /// </summary>
        private void InitializeCurrentDataProviderKey(ContextDataDescriptor descriptor)
        {
            // First, check if the primary context is a command-line fake
            if (string.IsNullOrWhiteSpace(descriptor.PrimaryContext.ContextManagerTypeName))
            {
                _currentDataProviderKey = FromCommandLinesDataProvider;
                return; // No context manager, so nothing more to do.
            }

            IContextManager contextManager;
            try
            {
                // Load failures are logged and then treated like a missing manager.
                contextManager = DataProviderHelper.LoadContextManagerFromAdapater(descriptor.PrimaryContext);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                contextManager = null;
            }
            if (contextManager == null)
            {
                _currentDataProviderKey = FromCommandLinesDataProvider;
                return; // No context manager, so nothing more to do.
            }

            var usesOriginalContext = contextManager as IUsesOriginalUserDataContext;
            if (usesOriginalContext != null)
            {
                usesOriginalContext.SetOriginalUserContext(descriptor.OriginalUserContext);
            }

            // If no provider key matches the type name, the marker is set, but the loaded manager
            // below is still kept as current.
            if (!DataProviderHelper.TryGetDataProviderKeyFromContextManagerType(descriptor.PrimaryContext.ContextManagerTypeName, out _currentDataProviderKey))
            {
                _currentDataProviderKey = FromCommandLinesDataProvider;
            }

            _currentContextManager = contextManager;
        }
    }
}
