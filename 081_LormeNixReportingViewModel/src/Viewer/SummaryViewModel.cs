/*
 * Presents the summary editor for one OutputScheme in the viewer and keeps four child view models
 * (overridden reports, dynamic collation flow, dynamic printers and dynamic streams) in step with
 * each other. The constructor reads the current collation flow and printer overrides from the
 * parent's ContextSelectionManager, builds the children, subscribes to their change notifications
 * and builds a DeliveryDetails cache keyed by report Id, plus one entry under the scheme's own Id.
 * When a report's delivery definition, the flow's inclusion or repeat count, or the printer
 * settings change, the handlers use that cache to decide whether the printers and streams children
 * must be refreshed. CopyChangedDeliveryData writes the edits back to the selection manager and
 * scheme and records what it replaced, which ResetDeliveryData restores; Cleanup detaches the
 * handlers.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;

using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    using DeliveryDefinition = LormeNix.Reporting.BusinessEntities.Output.DeliveryDefinition;
    using OutputReport = LormeNix.Reporting.BusinessEntities.Output.OutputReport;

    /// <summary>
    /// Summary information for output schemes.
    /// </summary>
    public class SummaryViewModel : BaseViewModel<OutputScheme>
    {
        #region Properties and Data

        private OverriddenReportsListViewModel _overriddenReportsListViewModel;
        private ConfigureDynamicCollationFlowUCViewModel _dynamicCollationFlowUCViewModel;
        private DynamicPrintersUCViewModel _dynamicPrintersUCViewModel;
        private DynamicStreamsUCViewModel _dynamicStreamsUCViewModel;

        private string _title;
        private bool _hasValidData;
        /// <summary>
        /// Collation flow that was current before the last CopyChangedDeliveryData replaced it;
        /// null when that call left the flow unchanged, so ResetDeliveryData only restores it when
        /// there is something to undo.
        /// </summary>
        private LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlow _savedResetCollationFlow;
        /// <summary>
        /// Scheme delivery definitions captured by CopyChangedDeliveryData before it replaces any,
        /// in the order of OverriddenReportsListViewModel.Reports: index 0 holds the scheme's own
        /// definition, index i that of scheme.OutputReports[i - 1]. Null until that method has
        /// passed its checks once.
        /// </summary>
        private List<DeliveryDefinition> _savedResetDeliveryDefinitions;
        /// <summary>
        /// Source of the ContextSelectionManager and the preview view model; it must be set before
        /// SelectionManager is read.
        /// </summary>
        private ViewerMainViewModel _parentViewModel;

        /// <summary>
        /// Per-report usage and delivery snapshot, keyed by OutputReport Id plus one entry under
        /// the scheme's Id; created in the constructor and dropped by Cleanup.
        /// </summary>
        private Dictionary<System.Guid, ViewModel.Viewer.SummaryViewModel.DeliveryDetails> _deliveryDetailsCache;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the overridden reports view model.
        /// </summary>
        /// <value>
        /// The overridden reports list view model.
        /// </value>
        public OverriddenReportsListViewModel OverriddenReportsListViewModel
        {
            get
            {
                return _overriddenReportsListViewModel;
            }
            set
            {
                if (!object.ReferenceEquals(_overriddenReportsListViewModel, value))
                {
                    _overriddenReportsListViewModel = value;
                    OnPropertyChanged("OverriddenReportsListViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the overridden collation flow view model.
        /// </summary>
        /// <value>
        /// The dynamic collation flow UC view model.
        /// </value>
        public ConfigureDynamicCollationFlowUCViewModel DynamicCollationFlowUCViewModel
        {
            get
            {
                return _dynamicCollationFlowUCViewModel;
            }
        }

        /// <summary>
        /// Gets the dynamic printers view model.
        /// </summary>
        /// <value>
        /// The dynamic printers UC view model.
        /// </value>
        public DynamicPrintersUCViewModel DynamicPrintersUCViewModel
        {
            get
            {
                return _dynamicPrintersUCViewModel;
            }
        }

        /// <summary>
        /// Gets the dynamic streams view model.
        /// </summary>
        public DynamicStreamsUCViewModel DynamicStreamsUCViewModel
        {
            get
            {
                return _dynamicStreamsUCViewModel;
            }
        }

        /// <summary>
        /// Gets or sets whether the ViewModel holds valid data.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has valid data]; otherwise, <c>false</c>.
        /// </value>
        public bool HasValidData
        {
            get { return _hasValidData; }
            set
            {
                if (_hasValidData != value)
                {
                    _hasValidData = value;
                    OnPropertyChanged("HasValidData");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ViewModel.Viewer.ContextSelectionManager"/>.
        /// </summary>
        internal ViewModel.Viewer.ContextSelectionManager SelectionManager
        {
            get
            {
                // Reads through the parent on each access, so callers get the parent's current
                // collation flow and printer overrides rather than a copy taken at construction.
                return _parentViewModel.ContextSelectionManager;
            }
        }

        /// <summary>
        /// Gets or sets whether the ViewModel has been changed
        /// </summary>
        public override bool HasChanges
        {
            // Edits in the overridden reports list count as changes of this view model even when
            // its own flag is false; the setter only touches the base flag.
            get { return base.HasChanges || OverriddenReportsListViewModel.HasChanges; }
            set { base.HasChanges = value; }
        }
        #endregion //Properties and Data

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryViewModel"/> class.
        /// </summary>
        /// <param name="outputScheme">The output scheme.</param>
        /// <param name="parentViewModel">The parent view model.</param>
        public SummaryViewModel(OutputScheme outputScheme, ViewerMainViewModel parentViewModel)
            : base(outputScheme, EditMode.Edit)
        {
            // Assigned first because SelectionManager, used below, reads through the parent.
            _parentViewModel = parentViewModel;

            // Without a scheme or a scheme name, no child view models and no cache are created.
            if (outputScheme != null && outputScheme.Name != null)
            {
                LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlow collationFlow = SelectionManager.CurrentCollationFlow;
                System.Collections.Generic.IReadOnlyList<OutputReport> usedOutputReports
                    = LormeNix.Reporting.Helper.DataCollation.CollationProcessor.FindUsedOutputReports(outputScheme, collationFlow);
                OverriddenReportsListViewModel = new OverriddenReportsListViewModel(outputScheme, SelectionManager.CurrentPrinterOverrides);
                OverriddenReportsListViewModel.PropertyChanged += OnOverriddenReportsListViewModelPropertyChanged;
                // The list reports per-report delivery definition edits through this handler and
                // its error state through PropertyChanged.
                OverriddenReportsListViewModel.AddDeliveryDefinitionChangedHandler(ReportDeliveryDefinitionChanged);
                _dynamicCollationFlowUCViewModel = new ConfigureDynamicCollationFlowUCViewModel(collationFlow);
                DynamicCollationFlowUCViewModel.AddCollationFlowChangedHandler(OnCollationFlowChanged);
                _dynamicPrintersUCViewModel = new DynamicPrintersUCViewModel(outputScheme, usedOutputReports, SelectionManager.CurrentPrinterOverrides);
                DynamicPrintersUCViewModel.PropertyChanged += OnDynamicPrintersUCPropertyChanged;
                // Built after the printers child because it is given that child's
                // PrintSettingsCache.
                _dynamicStreamsUCViewModel = new DynamicStreamsUCViewModel(outputScheme, collationFlow, SelectionManager, DynamicPrintersUCViewModel.PrintSettingsCache);
                // The cache is seeded from the same used-report list that the printers child
                // received.
                _deliveryDetailsCache = DeliveryDetails.CreateDetailsCache(outputScheme, usedOutputReports);

                // Reset after the children are set up so construction itself does not count as an
                // edit; validity starts from the report list's error state.
                HasChanges = false;
                HasValidData = !OverriddenReportsListViewModel.HasErrors;
            }
        }
        #endregion //Constructor

        #region Methods

        protected override void OnPropertyChanged(string propertyName)
        {
            // A new Entity gets a fresh title, which raises its own Title notification before the
            // Entity notification is passed on.
            if (propertyName.Equals("Entity"))
            {
                GenerateTitle();
            }
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Writes the edited collation flow, printer overrides and per-report delivery definitions
        /// back to the selection manager and the scheme, returning true if any of them differed.
        /// Returns false without writing anything when scheme is not the scheme held as Entity or
        /// the report list has errors.
        /// </summary>
        internal bool CopyChangedDeliveryData(OutputScheme scheme)
        {
            if (scheme.Id != Entity.Id)
            {
                return false;
            }

            if (!HasValidData)
            {
                return false;
            }

            bool hasChanges = false;

            // Commit first so CustomCollationFlow includes pending edits. The previous flow is
            // kept for ResetDeliveryData only when it is replaced, and a clone of the edited flow
            // is installed rather than the child's instance.
            _dynamicCollationFlowUCViewModel.CommitChanges();
            LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlow collationFlow = _dynamicCollationFlowUCViewModel.CustomCollationFlow;
            _savedResetCollationFlow = null;
            if (!SelectionManager.CurrentCollationFlow.Equals(collationFlow))
            {
                _savedResetCollationFlow = SelectionManager.CurrentCollationFlow;
                SelectionManager.CurrentCollationFlow = collationFlow.Clone() as LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlow;
                hasChanges = true;
            }

            Dictionary<System.Guid, PrintSettings> printSettingsCache = _dynamicPrintersUCViewModel.GetPrinterSettings();
            // Printer overrides count as changed when the counts differ, or when any key is
            // missing from the current overrides or maps to a different instance there; for
            // example, two new entries against one existing is a change without comparing
            // contents. Values are compared by reference only.
            int oldCount = SelectionManager.CurrentPrinterOverrides == null ? 0 : SelectionManager.CurrentPrinterOverrides.Count;
            if (printSettingsCache.Count != oldCount)
            {
                hasChanges = true;
            }
            else
            {
                foreach (System.Guid id in printSettingsCache.Keys)
                {
                    PrintSettings settings;
                    // This loop only runs when the counts are equal, so with a null
                    // CurrentPrinterOverrides (count 0) the new cache is empty as well and the
                    // loop body is never reached.
                    if(!SelectionManager.CurrentPrinterOverrides.TryGetValue(id, out settings) ||
                        !object.ReferenceEquals(settings, printSettingsCache[id]))
                    {
                        hasChanges = true;
                        break;
                    }
                }
            }
            // The new cache replaces the overrides even when nothing differed, and is also handed
            // to the preview's submission options when a preview with options exists.
            SelectionManager.CurrentPrinterOverrides = printSettingsCache;
            if (_parentViewModel.PreviewViewModel != null && _parentViewModel.PreviewViewModel.SubmissionOptions != null)
            {
                _parentViewModel.PreviewViewModel.SubmissionOptions.OverriddenPrinters = printSettingsCache;
            }

            IReadOnlyList<OutputReport> orderedReports = OverriddenReportsListViewModel.Reports;
            // Reports index 0 stands for the scheme itself and index i for scheme.OutputReports[i
            // - 1]; with three entries, for example, the loop visits the scheme, OutputReports[0]
            // and OutputReports[1].
            _savedResetDeliveryDefinitions = new List<DeliveryDefinition>(orderedReports.Count);

            DeliveryDefinition originalDelivery, newDelivery;
            for (int i = 0; i < orderedReports.Count; ++i)
            {
                if (i == 0)
                {
                    newDelivery = scheme.OverriddenDeliveryDefinition;
                }
                else
                {
                    newDelivery = scheme.OutputReports[i - 1].OverriddenDeliveryDefinition;
                }

                // Saves the scheme's current definition before any replacement, so
                // ResetDeliveryData can put it back at the same index.
                _savedResetDeliveryDefinitions.Add(newDelivery);
            
                // The list's edited definition is cloned before it is written into the scheme.
                originalDelivery = orderedReports[i].OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;

                // Only a mismatch in targets (checked with false as the last argument) replaces
                // the scheme's definition and counts as a change.
                if (!BusinessLogic.Output.DeliveryDefinitionBC.DoTargetsMatch(newDelivery, originalDelivery, false))
                {
                    if (i == 0)
                    {
                        scheme.ReplaceOverriddenDeliveryDefinition(originalDelivery);
                    }
                    else
                    {
                        scheme.OutputReports[i - 1].ReplaceOverriddenDeliveryDefinition(originalDelivery);
                    }

                    hasChanges = true;
                }

                // Display text is recomputed for every entry whether or not it was replaced. The
                // scheme is handled at i == 0, before any report, which matters because reports
                // whose target is Inherit copy the scheme's display text; the others get text
                // built from their own runtime printer name.
                if (i == 0)
                {
                    DeliveryDefinition newDeliveryDefinition = scheme.OverriddenDeliveryDefinition;
                    string printerName = Reporting.Helper.Output.PrinterSelectionHelper.GetRuntimePrinterName(scheme.Id, newDeliveryDefinition, printSettingsCache);
                    newDeliveryDefinition.DisplayText = BusinessLogic.Output.DeliveryDefinitionBC.GetDisplayText(newDeliveryDefinition, printerName);
                }
                else
                {
                    DeliveryDefinition newDeliveryDefinition = scheme.OutputReports[i - 1].OverriddenDeliveryDefinition;
                    if (newDeliveryDefinition.TargetType == ReportEngine.Constants.TargetType.Inherit)
                    {
                        newDeliveryDefinition.DisplayText = scheme.OverriddenDeliveryDefinition.DisplayText;
                    }
                    else
                    {
                        string printerName = Reporting.Helper.Output.PrinterSelectionHelper.GetRuntimePrinterName(scheme.OutputReports[i - 1].Id, newDeliveryDefinition, printSettingsCache); 
                        newDeliveryDefinition.DisplayText = BusinessLogic.Output.DeliveryDefinitionBC.GetDisplayText(newDeliveryDefinition, printerName);
                    }
                }
            }

            return hasChanges;
        }

        /// <summary>
        /// Reverts the delivery definitions and the collation flow that the last
        /// CopyChangedDeliveryData replaced, using the same index mapping. Does nothing for another
        /// scheme or before a copy has saved anything. Printer overrides are not reverted here.
        /// </summary>
        internal void ResetDeliveryData(OutputScheme scheme)
        {
            if (scheme.Id != Entity.Id)
            {
                return;
            }

            if (_savedResetDeliveryDefinitions == null)
            {
                return;
            }

            IReadOnlyList<OutputReport> orderedReports = OverriddenReportsListViewModel.Reports;
            for (int i = 0; i < orderedReports.Count; ++i)
            {
                if (i == 0)
                {
                    scheme.ReplaceOverriddenDeliveryDefinition(_savedResetDeliveryDefinitions[i]);
                }
                else
                {
                    scheme.OutputReports[i - 1].ReplaceOverriddenDeliveryDefinition(_savedResetDeliveryDefinitions[i]);
                }
            }

            // Restored only when the last copy actually changed the flow.
            if (_savedResetCollationFlow != null)
            {
                SelectionManager.CurrentCollationFlow = _savedResetCollationFlow;
            }
        }

        /// <summary>
        /// Drops the cache, detaches every handler the constructor attached and cleans up the
        /// printers child. The delivery-definition handler reads the cache, which is why it is
        /// detached together with it.
        /// </summary>
        internal void Cleanup()
        {
            _deliveryDetailsCache = null;
            OverriddenReportsListViewModel.PropertyChanged -= OnOverriddenReportsListViewModelPropertyChanged;
            OverriddenReportsListViewModel.RemoveDeliveryDefinitionChangedHandler(ReportDeliveryDefinitionChanged);
            DynamicCollationFlowUCViewModel.RemoveCollationFlowChangedHandler(OnCollationFlowChanged);
            DynamicPrintersUCViewModel.PropertyChanged -= OnDynamicPrintersUCPropertyChanged;
            DynamicPrintersUCViewModel.Cleanup();
         }

        /// <summary>
        /// Generates the title.
        /// </summary>
        private void GenerateTitle()
        {
            // Builds the title from a localized format string filled with the scheme's Name.
            Title = string.Format(Resources.ReportingResourceHelper.GetResourceString("OutputScheme_Details_Title"), Entity.Name);
        }

        /// <summary>
        /// Commits collation edits first so both refreshes see the current CustomCollationFlow.
        /// Printers are refreshed before streams because the streams refresh takes the printers'
        /// PrintSettingsCache. With both flags false, nothing is touched.
        /// </summary>
        private void RefreshDynamicData(bool refreshPrinters, bool refreshStreams)
        {
            if (refreshPrinters || refreshStreams)
            {
                DynamicCollationFlowUCViewModel.CommitChanges();
                if (refreshPrinters)
                {
                    DynamicPrintersUCViewModel.Refresh(Entity, _dynamicCollationFlowUCViewModel.CustomCollationFlow);
                }
                if (refreshStreams)
                {
                    DynamicStreamsUCViewModel.Refresh(_dynamicCollationFlowUCViewModel.CustomCollationFlow, _dynamicPrintersUCViewModel.PrintSettingsCache);
                }
            }
        }
        #endregion //Methods

        #region Event Handlers

        private void OnOverriddenReportsListViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the Errors notification changes validity, and HasValidData gates
            // CopyChangedDeliveryData.
            if (e != null && e.PropertyName == "Errors")
            {
                HasValidData = !OverriddenReportsListViewModel.HasErrors;
            }
        }

        /// <summary>
        /// Uses the cached snapshot of the changed report to decide whether the printers and
        /// streams children need a refresh, then brings the snapshot up to date.
        /// </summary>
        private void ReportDeliveryDefinitionChanged(OutputReport outputReport)
        {
            LormeNix.Reporting.BusinessEntities.Output.DeliveryDefinition deliveryDef
                = outputReport.OverriddenDeliveryDefinition;

            // The dummy report in the list stands for the scheme, whose cache entry is keyed by
            // the scheme Id.
            System.Guid reportId
                = outputReport.IsDummy() ?
                    Entity.Id : // schemeId
                    outputReport.Id;

            DeliveryDetails details;
            // Reports without a cache entry, such as ones that had no delivery definition when the
            // cache was built, are ignored.
            if (_deliveryDetailsCache.TryGetValue(reportId, out details))
            {
                bool affectsPrinters;
                bool affectsStreams;
                // True only when a used report switched its target to or from Inherit, which
                // changes whether the scheme's own definition is in use.
                if (details.ChangeAffectsScheme(deliveryDef, out affectsPrinters, out affectsStreams))
                {
                    // The stream result from ChangeAffectsScheme is discarded here.
                    // RefreshSchemeDetails instead compares the scheme's definition with the one
                    // the report stops or starts inheriting, stores the new definition and
                    // recomputes the scheme's used flag.
                    affectsStreams = false;
                    DeliveryDetails.RefreshSchemeDetails(Entity.Id, details, deliveryDef, _deliveryDetailsCache, ref affectsPrinters, ref affectsStreams);

                    // When printers changed but streams did not, streams still change if the
                    // report's and the scheme's print settings differ: by printer name when the
                    // scheme merges printer settings, otherwise by the XML settings. The check
                    // needs both entries in the print settings cache.
                    if (affectsPrinters && !affectsStreams)
                    {
                        PrintSettings printSettings, schemeSettings;
                        if (DynamicPrintersUCViewModel.PrintSettingsCache.TryGetValue(reportId, out printSettings) &&
                            DynamicPrintersUCViewModel.PrintSettingsCache.TryGetValue(Entity.Id, out schemeSettings))
                        {
                            if (Entity.MergePrinterSettings)
                            {
                                affectsStreams = printSettings.PrinterName != schemeSettings.PrinterName;
                            }
                            else
                            {
                                affectsStreams = printSettings.XmlPrinterSettings != schemeSettings.XmlPrinterSettings;
                            }
                        }
                    }
                }
                else
                {
                    // Without an Inherit switch, only the snapshot is updated and the flags from
                    // ChangeAffectsScheme stand; both are false when the report is unused.
                    details.ApplyChange(deliveryDef);
                }

                RefreshDynamicData(affectsPrinters, affectsStreams);
            }
        }

        /// <summary>
        /// A RepeatCount change only affects streams. An IsIncluded change recomputes every
        /// report's used flag from the committed flow; if an inheriting report was toggled, the
        /// scheme's used flag is recomputed too and may add a printer refresh. Other property names
        /// are ignored.
        /// </summary>
        private void OnCollationFlowChanged(string propertyName)
        {
            if (propertyName == "RepeatCount")
            {
                RefreshDynamicData(false, true);
            }
            else if (propertyName == "IsIncluded")
            {
                DynamicCollationFlowUCViewModel.CommitChanges();
                LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlow collationFlow = DynamicCollationFlowUCViewModel.CustomCollationFlow;
                bool affectsPrinters = false;
                bool affectsStreams = false;
                if (DeliveryDetails.CollationChangeAffectsScheme(collationFlow.Root, true, _deliveryDetailsCache, ref affectsPrinters, ref affectsStreams))
                {
                    affectsPrinters |= DeliveryDetails.RefreshSchemeDetails(Entity.Id, _deliveryDetailsCache);
                }
                RefreshDynamicData(affectsPrinters, affectsStreams);
            }
        }

        private void OnDynamicPrintersUCPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // New print settings are pushed into the reports list and the streams are rebuilt
            // against them; the printers child raised the change, so it is not refreshed.
            if (e.PropertyName == "PrintSettingsCache")
            {
                OverriddenReportsListViewModel.ApplyPrintSettingsChange(DynamicPrintersUCViewModel.PrintSettingsCache);
                RefreshDynamicData(false, true);
            }
        }
        #endregion //Event Handlers

        #region DeliveryDetails class
        /// <summary>
        /// Snapshot of one report's or the scheme's delivery state: whether it is used by the
        /// collation flow (for the scheme, whether any used report inherits from it), a clone of
        /// its delivery definition, and the comparer shared across the cache. The handlers compare
        /// incoming changes against it before applying them.
        /// </summary>
        class DeliveryDetails
        {
            #region Constructor
            internal DeliveryDetails(bool isUsed, DeliveryDefinition deliveryDefinition, LormeNix.Reporting.Services.PageProcessingService.Processing.DeliveryDefinitionComparer deliveryComparer)
            {
                _isUsed = isUsed;
                _deliveryDefinition = deliveryDefinition.Clone() as DeliveryDefinition;
                _deliveryComparer = deliveryComparer;
            }
            #endregion // Constructor

            #region Properties and Data
            bool _isUsed;
            DeliveryDefinition _deliveryDefinition;
            LormeNix.Reporting.Services.PageProcessingService.Processing.DeliveryDefinitionComparer _deliveryComparer;

            bool IsUsed
            {
                get
                {
                    return _isUsed;
                }
            }

            bool UsesSchemeDeliveryDefinition
            {
                get
                {
                    // A report inherits the scheme's definition only while it is used; an unused
                    // report with an Inherit target does not keep the scheme in use.
                    return _isUsed && OutputTargetType == ReportEngine.Constants.TargetType.Inherit;
                }
            }

            ReportEngine.Constants.TargetType OutputTargetType
            {
                get
                {
                    return _deliveryDefinition.TargetType;
                }
            }
            #endregion //Properties and Data

            // Applies a change to _isUsed and _deliveryDefinition
            internal void ApplyChange(bool isUsed)
            {
                _isUsed = isUsed;
            }

            internal void ApplyChange(DeliveryDefinition deliveryDefinition)
            {
                _deliveryDefinition = deliveryDefinition.Clone() as DeliveryDefinition;
            }

            // precondition: this represents a report that can change
            // returns true if a change of isUsed affects printers
            // sets affectsScheme to true if the change affects the scheme's delivery definition
            internal bool ChangeAffectsPrinters(bool isUsed, out bool affectsScheme)
            {
                // Does not apply the change. Example: an unused report with an Inherit target
                // becoming used yields affectsScheme true, and printers are affected only if its
                // definition prompts for a printer. An unchanged isUsed yields false for both.
                if (isUsed != _isUsed)
                {
                    affectsScheme = OutputTargetType == ReportEngine.Constants.TargetType.Inherit;
                    return BusinessLogic.Output.DeliveryDefinitionBC.PromptsForPrinter(_deliveryDefinition);
                }

                affectsScheme = false;
                return false;
            }

            // precondition: this represents a report that can change, and newDeliveryDef is different from the current value of _deliveryDefinition
            // returns true if it affects the scheme's delivery definition
            // sets affectsPrinters to true if it affects printers
            // sets affectsStreams to true if it affects streams
            internal bool ChangeAffectsScheme(DeliveryDefinition newDeliveryDef, out bool affectsPrinters, out bool affectsStreams)
            {
                // Unused reports never affect anything. For a used report, printers are affected
                // when the old and new definitions differ in prompting for a printer, streams as
                // ChangeAffectsStreams decides, and the scheme when the target moves between
                // Inherit and any other type. The stored definition is not updated here.
                if (_isUsed)
                {
                    affectsPrinters = BusinessLogic.Output.DeliveryDefinitionBC.PromptsForPrinter(newDeliveryDef) != BusinessLogic.Output.DeliveryDefinitionBC.PromptsForPrinter(this._deliveryDefinition);
                    affectsStreams = ChangeAffectsStreams(newDeliveryDef);
                    return ChangedToOrFromValue<ReportEngine.Constants.TargetType>(OutputTargetType, newDeliveryDef.TargetType, ReportEngine.Constants.TargetType.Inherit);
                }

                affectsPrinters = false;
                affectsStreams = false;
                return false;
            }

            #region Cache Processing
            // sets isUsed = true for report in usedReports, false otherwise
            // sets deliveryDefinition = report.OverriddenDeliveryDefinition for report in usedReports or for schemeId sets deliveryDefinition = scheme.OverriddenDeliveryDefinition
            // caches the result
            internal static Dictionary<System.Guid, DeliveryDetails> CreateDetailsCache(OutputScheme outputScheme, IReadOnlyList<OutputReport> usedReports)
            {
                Dictionary<System.Guid, DeliveryDetails>
                    result = new Dictionary<System.Guid, DeliveryDetails>();

                LormeNix.Reporting.Services.PageProcessingService.Processing.DeliveryDefinitionComparer
                    deliveryComparer = new LormeNix.Reporting.Services.PageProcessingService.Processing.DeliveryDefinitionComparer(true, outputScheme.MergePrinterSettings);

                // Becomes true if any used report with a delivery definition targets Inherit; it
                // sets the scheme entry's used flag.
                bool anyUsedReportUsesSchemeDeliveryDef = false;
                DeliveryDefinition reportDeliveryDef;
                foreach (OutputReport report in usedReports)
                {
                    if (BusinessLogic.Output.OutputReportBC.TryGetDeliveryDefinition(report, out reportDeliveryDef))
                    {
                        result[report.Id] = new DeliveryDetails(true, reportDeliveryDef, deliveryComparer);
                        anyUsedReportUsesSchemeDeliveryDef |= reportDeliveryDef.TargetType == ReportEngine.Constants.TargetType.Inherit;
                    }
                }

                DeliveryDefinition schemeDeliveryDef;
                // The scheme entry exists only if the scheme has a delivery definition; both
                // RefreshSchemeDetails overloads expect it to be present.
                if (BusinessLogic.Output.OutputSchemeBC.TryGetDeliveryDefinition(outputScheme, out schemeDeliveryDef))
                {
                    result[outputScheme.Id] = new DeliveryDetails(anyUsedReportUsesSchemeDeliveryDef, schemeDeliveryDef, deliveryComparer);
                }

                foreach (OutputReport report in outputScheme.OutputReports)
                {
                    // Scheme reports not reached by the flow get unused entries; the ContainsKey
                    // check keeps the used entries already added.
                    if (!result.ContainsKey(report.Id) && BusinessLogic.Output.OutputReportBC.TryGetDeliveryDefinition(report, out reportDeliveryDef))
                    {
                        result[report.Id] = new DeliveryDetails(false, reportDeliveryDef, deliveryComparer);
                    }
                }

                return result;
            }

            // precondition: the _isUsed field of all entries for reports have been updated
            // updates the _isUsed field of the entry for schemeId
            // returns true if it affects printers
            internal static bool RefreshSchemeDetails(System.Guid schemeId, Dictionary<System.Guid, DeliveryDetails> detailsCache)
            {
                // The scheme is in use exactly when at least one entry other than the scheme is
                // used and targets Inherit.
                bool anyUsedReportUsesSchemeDeliveryDef = false;

                DeliveryDetails schemeDetails = null;
                foreach(KeyValuePair<System.Guid, DeliveryDetails> kvp in detailsCache)
                {
                    if (kvp.Key != schemeId)
                    {
                        anyUsedReportUsesSchemeDeliveryDef |= kvp.Value.UsesSchemeDeliveryDefinition;
                    }
                    else
                    {
                        schemeDetails = kvp.Value;
                    }
                }

                bool affectsScheme;
                // Compares the new scheme usage with the old one before applying it, so toggling
                // the scheme's usage reports a printer change when the scheme's definition prompts
                // for a printer.
                bool affectsPrinters = schemeDetails.ChangeAffectsPrinters(anyUsedReportUsesSchemeDeliveryDef, out affectsScheme);
                schemeDetails.ApplyChange(anyUsedReportUsesSchemeDeliveryDef);

                return affectsPrinters;
            }

            // precondition: reportDetails is the entry for the report the changed its delivery definition
            //               newDeliveryDef is the new delivery definition of the report
            //               detailsCache does not yet reflect the changes to reportDetails or any dependent entries
            // Updates the _deliveryDefinition field of reportDetails and the _isUsed field of the scheme entry
            // Sets affectsPrinters = true if the report or scheme delivery definition affects the printer dialog
            // Sets affectsStreams = true if the report or scheme affects streaming resources
            internal static void RefreshSchemeDetails(System.Guid schemeId, DeliveryDetails reportDetails, DeliveryDefinition newDeliveryDef, Dictionary<System.Guid, DeliveryDetails> detailsCache, ref bool affectsPrinters, ref bool affectsStreams)
            {
                DeliveryDetails schemeDetails = detailsCache[schemeId];

                DeliveryDefinition affectedSchemeDeliveryDef;
                // If the report inherited, the scheme's definition is compared with the report's
                // new definition; otherwise the report is switching to Inherit, and the comparison
                // is with its old definition. Either way it measures how the definition delivered
                // for this report changes.
                if (reportDetails.UsesSchemeDeliveryDefinition)
                {
                    affectedSchemeDeliveryDef = newDeliveryDef;
                }
                else
                {
                    affectedSchemeDeliveryDef = reportDetails._deliveryDefinition;
                }
                affectsStreams |= schemeDetails.ChangeAffectsStreams(affectedSchemeDeliveryDef);

                // The report snapshot is updated before the scheme's used flag is recomputed,
                // because that recomputation reads UsesSchemeDeliveryDefinition from every report
                // entry.
                reportDetails.ApplyChange(newDeliveryDef);
                affectsPrinters |= RefreshSchemeDetails(schemeId, detailsCache);
            }

            // precondition node is the root of a collation flow
            //          if isParentIncluded == true then all calls of node.IsIncluded return true, otherwise false
            //          detailsCache has an entry for every report in the collation flow including if a seperate report is rendered at the end of a group
            // updates the _isUsed field for all entries that reference a report that may be changed by node
            // returns true if the change affects the scheme's delivery definition
            internal static bool CollationChangeAffectsScheme(LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlowNode node, bool isParentIncluded, Dictionary<System.Guid, DeliveryDetails> detailsCache, ref bool affectsPrinters, ref bool affectsStreams)
            {
                bool affectsScheme = false;

                // Exclusion propagates downward: once a node is excluded, every descendant is
                // treated as excluded regardless of its own modifier.
                bool isIncluded = isParentIncluded && IsCollationNodeIncluded(node);

                LormeNix.Reporting.BusinessEntities.DataCollation.RunReportNode reportNode = node as LormeNix.Reporting.BusinessEntities.DataCollation.RunReportNode;
                DeliveryDetails details;
                if (reportNode != null &&
                    detailsCache.TryGetValue(reportNode.OutputReportId, out details))
                {
                    // This node's affectsScheme comes from ChangeAffectsPrinters and is then ORed
                    // with the results of all children; streams are affected whenever the used
                    // flag flips, and the new flag is applied at once.
                    affectsPrinters |= details.ChangeAffectsPrinters(isIncluded, out affectsScheme);
                    affectsStreams |= details.IsUsed != isIncluded;
                    details.ApplyChange(isIncluded);
                }

                foreach (LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlowNode child in node.Children)
                {
                    affectsScheme |= CollationChangeAffectsScheme(child, isIncluded, detailsCache, ref affectsPrinters, ref affectsStreams);
                }

                return affectsScheme;
            }

            #endregion //Cache Processing

            bool ChangeAffectsStreams(DeliveryDefinition newDeliveryDefinition)
            {
                // Streams differ when the comparer does not report the definitions equal, the
                // FileExistsAction differs, or the attachment lists compare unequal.
                return _deliveryComparer.Compare(_deliveryDefinition, newDeliveryDefinition) != 0 ||
                    _deliveryDefinition.FileExistsAction != newDeliveryDefinition.FileExistsAction ||
                    LormeNix.Reporting.BusinessEntities.Output.DeliveryDefinition.CompareAttachmentLists(_deliveryDefinition.AdditionalAttachments, newDeliveryDefinition.AdditionalAttachments) != 0;
            }

            static bool IsCollationNodeIncluded(LormeNix.Reporting.BusinessEntities.DataCollation.CollationFlowNode node)
            {
                LormeNix.Reporting.BusinessEntities.DataCollation.DynamicModifier inclusionModifier;
                // A node counts as included unless it has a DynamicModifier with dynamic inclusion
                // turned on and IsNodeIncluded false.
                return !BusinessLogic.DataCollation.CollationFlowNodeBC.TryGetModifier<LormeNix.Reporting.BusinessEntities.DataCollation.DynamicModifier>(node, out inclusionModifier) ||
                    !inclusionModifier.HasDynamicInclusion ||
                    inclusionModifier.IsNodeIncluded;
            }

            /// <summary>
            /// Example with Inherit as valueToCheck: Inherit to another type, or another type to
            /// Inherit, gives true; Inherit to Inherit, or one other type to another, gives false.
            /// When valueToCheck is null, the nullness of the two values is compared instead.
            /// </summary>
            static bool ChangedToOrFromValue<T>(T oldValue, T newValue, T valueToCheck)
            {
                // oldValue is valueToCheck != newValue is valueToCheck
                if (valueToCheck == null)
                {
                    return !(oldValue == null == (newValue == null));
                }
                else
                {
                    return !(valueToCheck.Equals(oldValue) == valueToCheck.Equals(newValue));
                }
            }
        }
        #endregion //DeliveryDetails class
    }
}
