/*
 * Backs a window where the user picks a report or an output scheme from categorised lists and then
 * previews, processes, prints, emails, writes to file, designs, edits, deletes, imports or exports
 * it. All selection state lives in a ReportingItemSelectionUCViewModel built in the constructor
 * from two category lists sorted by sequence, and its PropertyChanged events drive when command
 * availability is re-evaluated. Launch commands pass command-line style switches to the parent
 * IReportingRoot, or to a secondary viewer when a ReportingTabViewModel parent asks for one, and
 * may close this window first through CloseOnChildLaunch. After reports, schemes or categories
 * change, the matching category list is rebuilt and handed back to the selection view model with a
 * category and an item to reselect. Modeless scheme editor windows are tracked by scheme id so the
 * lists refresh when they close, and Close unsubscribes from the static window manager event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Reporting.ViewModel;
using Microsoft.Win32;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Organisers;
using LormeNix.Reporting.ViewModel.OrganiserManagers;
using System.Windows;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using System.IO;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using System.Windows.Input;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.UI.OutputTasks;
using LormeNix.Reporting.UI.Ribbons;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.UI.ProcessOutput
{
    /// <summary>
    /// Relies on the base class for OnPropertyChanged, used by every notifying property here, and
    /// for OnRequestClose, which Close calls once cleanup and unsubscription are done.
    /// </summary>
    public class ProcessOutputViewModel : EmptyViewModel
    {
        /// <summary>
        /// Host that starts the viewer, designer and composer and updates task galleries; the
        /// preview, summary, process, print, email and file commands do nothing while it is null.
        /// </summary>
        private IReportingRoot _parentViewModel;
        /// <summary>
        /// Starts as true in the constructor; while true, every launch path calls
        /// CloseOnChildLaunch and so closes this window before or as the child starts.
        /// </summary>
        private bool _closeOnReportingLaunch;

        /// <summary>
        /// Read once from ReportingSecurityManager in the constructor, so a permission change while
        /// the window is open is not picked up; gates CanConfigureSchemeCategory.
        /// </summary>
        private bool _canManageSchemes;
        /// <summary>
        /// Read once in the constructor like _canManageSchemes; gates CanConfigureReportCategory.
        /// </summary>
        private bool _canManageReports;

        /// <summary>
        /// Replaced wholesale by UpdateSchemeCategories, so after each rebuild the new list has to
        /// be passed to the selection view model or it keeps showing the old one.
        /// </summary>
        private List<ReportingItemCategoryDescriptor> _schemeCategories;
        /// <summary>
        /// Replaced wholesale by UpdateReportCategories; ExecuteImportReport also scans it for the
        /// first descriptor whose IsSelected is set.
        /// </summary>
        private List<ReportingItemCategoryDescriptor> _reportCategories;
        /// <summary>
        /// Cache of report id to whether that report defines settings, filled lazily by
        /// CurrentItemHasSettings and overwritten by OnDesign, so the settings lookup, which shows
        /// a wait cursor, is not repeated on every can-execute check.
        /// </summary>
        private Dictionary<Guid, bool> _hasSettings;
        /// <summary>
        /// Created once in the constructor and never replaced; Close calls its Cleanup, after which
        /// it should not be used.
        /// </summary>
        private ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel;

        /// <summary>
        /// These three fields are written only through their properties, and only
        /// ProcessingFeedbackHandler sets those properties in this class.
        /// </summary>
        private bool _showFeedback;
        private bool _processingCompleted;
        private string _feedbackMessage;

        // key is OutputScheme Id while value is mode, this is only used for modeless schemes
        private Dictionary<Guid, EditMode> _openModelessSchemeWindows;

        #region Property Accessors

        /// <summary>
        /// Read-only so the view can bind to the lists and selection while this class keeps the
        /// single instance it subscribed to.
        /// </summary>
        public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel
        {
            get { return _reportingItemsSelectionViewModel; }
        }

        /// <summary>
        /// Raises ParentViewModel only when the reference actually changes, so assigning the same
        /// host twice is silent.
        /// </summary>
        public IReportingRoot ParentViewModel
        {
            get { return _parentViewModel; }
            set 
            {  
                if (_parentViewModel != value)
                {
                    _parentViewModel = value;
                    OnPropertyChanged("ParentViewModel");
                }
            }
        }

        /// <summary>
        /// Has no setter, so the Refresh...Commands methods raise IsSchemeSelected by hand whenever
        /// the selection changes.
        /// </summary>
        public bool IsSchemeSelected
        {
            get { return SelectedScheme != null; }
        }

        /// <summary>
        /// Yields null both when nothing is selected and when the selected descriptor holds a
        /// scheme rather than a report.
        /// </summary>
        internal ReportDefinition SelectedReport
        {
            get
            {
                ReportingItemDescriptor selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
                if (selectedItem != null)
                {
                    return selectedItem.Report;
                }
                return null;
            }
        }

        /// <summary>
        /// Yields null both when nothing is selected and when the selected descriptor holds a
        /// report rather than a scheme.
        /// </summary>
        internal OutputScheme SelectedScheme
        {
            get
            {
                ReportingItemDescriptor selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
                if (selectedItem != null)
                {
                    return selectedItem.Scheme;
                }
                return null;
            }
        }

        /// <summary>
        /// Resolves settings for the selected report through the _hasSettings cache: a
        /// changed-settings flag from the selection view model forces a fresh lookup that
        /// overwrites the entry, otherwise a cached value is reused, and a missing entry is looked
        /// up and added. Example: selecting report A the first time adds A=true after one lookup;
        /// selecting it again reads the cache; once HasReportSettingsChanged(A) is true the lookup
        /// runs again. Schemes and an empty selection give false.
        /// </summary>
        public bool CurrentItemHasSettings
        {
            get
            {
                ReportingItemDescriptor selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
                if (selectedItem != null)
                {
                    ReportDefinition selectedReport = selectedItem.Report;
                    if (selectedReport != null)
                    {
                        bool hasSettings;
                        Guid id = selectedReport.Id;
                        // The changed-settings check runs before the cache read so a stale cached
                        // value is never returned for a report whose settings were edited
                        // elsewhere.
                        if (_reportingItemsSelectionViewModel.HasReportSettingsChanged(id))
                        {
                            hasSettings = HasReportSettings(selectedReport);
                            // The indexer is used here because an entry for this id may already be
                            // cached, where Add would throw.
                            _hasSettings[id] = hasSettings;
                        }
                        else if (_hasSettings.TryGetValue(id, out hasSettings) == false)
                        {
                            hasSettings = HasReportSettings(selectedReport);
                            // Add is safe in this branch because TryGetValue has just shown the id
                            // is absent.
                            _hasSettings.Add(id, hasSettings);
                        }
                        return hasSettings;
                    }
                }
                return false;
            }
        }

        public bool CanManageReports
        {
            get { return _canManageReports; }
        }

        public bool CanManageSchemes
        {
            get { return _canManageSchemes; }
        }

        /// <summary>
        /// The setter also raises CloseButtonText, since that text is computed from this flag and
        /// has no notification of its own.
        /// </summary>
        public bool CloseOnReportingLaunch
        {
            get { return _closeOnReportingLaunch; }
            set 
            {  
                if (_closeOnReportingLaunch != value)
                {
                    _closeOnReportingLaunch = value;
                    OnPropertyChanged("CloseOnReportingLaunch");
                    OnPropertyChanged("CloseButtonText");
                }
            }
        }

        /// <summary>
        /// Shows the Cancel text while the window closes on launch and the Close text otherwise;
        /// recomputed from resources on each read.
        /// </summary>
        public string CloseButtonText
        {
            get
            { 
                return _closeOnReportingLaunch ? ReportingResourceHelper.GetResourceString("ButtonText_Cancel") : ReportingResourceHelper.GetResourceString("ButtonText_Close");
            }
        }

        /// <summary>
        /// Keeps its last value when feedback is hidden, because ProcessingFeedbackHandler only
        /// writes it for a non-blank message.
        /// </summary>
        public string FeedbackMessage
        {
            get { return _feedbackMessage; }
            set 
            {
                if (_feedbackMessage != value)
                {
                    _feedbackMessage = value;
                    OnPropertyChanged("FeedbackMessage");
                }
            }
        }

        public bool ShowFeedback
        {
            get { return _showFeedback; }
            set
            {
                if (_showFeedback != value)
                {
                    _showFeedback = value;
                    OnPropertyChanged("ShowFeedback");
                }
            }
        }

        /// <summary>
        /// Set on every feedback call, independent of whether a message is shown.
        /// </summary>
        public bool ProcessingCompleted
        {
            get { return _processingCompleted; }
            set
            {
                if (_processingCompleted != value)
                {
                    _processingCompleted = value;
                    OnPropertyChanged("ProcessingCompleted");
                }
            }
        }

        /// <summary>
        /// Exposes the same method that the launch commands pass to StartViewerWithFeedback, as a
        /// delegate for other callers that want their feedback routed to this window.
        /// </summary>
        internal Action<string, bool> ProcessingFeedbackAction
        {
            get { return ProcessingFeedbackHandler; }
        }

        // selection commands
        public Prism.Commands.DelegateCommand<object> PreviewCommand { get; private set; }
        /// <summary>
        /// Commands created without a can-execute predicate, such as Preview, ProcessScheme and
        /// Print, report themselves enabled under Prism, so their handlers check the selection and
        /// parent themselves.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> SummaryViewCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ProcessSchemeCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> PrintCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> EmailCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> OutputFileCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> DesignCommand { get; private set; }

        // management commands 
        public Prism.Commands.DelegateCommand<object> NewCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> NewReportCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> NewComposedReportCommand { get; private set; }

        public Prism.Commands.DelegateCommand<object> EditSchemeCommand { get; private set; }

        public Prism.Commands.DelegateCommand<object> DeleteSchemeCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> DeleteReportCommand { get; private set; }

        // organise commands
        public Prism.Commands.DelegateCommand<object> EditReportSettingsCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> CreateReportWrapperSchemeCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> CreateReportTaskCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> CreateSchemeTaskCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ImportSchemeCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ExportSchemeCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ImportReportCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ExportReportCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ConfigureSchemeCategoriesCommand { get; private set; }
        public Prism.Commands.DelegateCommand<object> ConfigureReportCategoriesCommand { get; private set; }

        /// <summary>
        /// Closes with a false result, unlike the launch paths, which close with true.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> CloseCommand { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: the permission flags and commands are set up first, the two category
        /// lists must exist before the selection view model is built from them, and the selection
        /// subscription comes last so no event reaches a half-built instance.
        /// </summary>
        public ProcessOutputViewModel()
        {
            _canManageReports = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageReports);
            _canManageSchemes = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageSchemes);
            // Defaults to closing this window when a child viewer, designer or composer is
            // launched.
            _closeOnReportingLaunch = true;
            _hasSettings = new Dictionary<Guid, bool>();

            // selection commands
            PreviewCommand = new Prism.Commands.DelegateCommand<object>(OnPreview);
            // Summary view is tied to the scheme predicate because OnSummaryView only acts on a
            // selected scheme.
            SummaryViewCommand = new Prism.Commands.DelegateCommand<object>(OnSummaryView, CanExecuteSchemeCommand);
            ProcessSchemeCommand = new Prism.Commands.DelegateCommand<object>(OnProcessScheme);
            PrintCommand = new Prism.Commands.DelegateCommand<object>(OnPrint);
            // Email and file output are disabled while a secondary viewer is in use; their
            // predicates ignore the selection, so the Refresh...Commands methods do not re-raise
            // them.
            EmailCommand = new Prism.Commands.DelegateCommand<object>(OnEmail, CanEmail);
            OutputFileCommand = new Prism.Commands.DelegateCommand<object>(OnOutputFile, CanOutputFile);
            DesignCommand = new Prism.Commands.DelegateCommand<object>(OnDesign, CanExecuteReportCommand);

            EditSchemeCommand = new Prism.Commands.DelegateCommand<object>(OnEditScheme, CanExecuteSchemeCommand);
            NewCommand = new Prism.Commands.DelegateCommand<object>(OnNew);
            NewReportCommand = new Prism.Commands.DelegateCommand<object>(OnNewReport);
            NewComposedReportCommand = new Prism.Commands.DelegateCommand<object>(OnNewComposedReport);

            // Both delete commands are enabled only for user-defined items, checked through
            // IsUserDefined on the selected scheme or report.
            DeleteSchemeCommand = new Prism.Commands.DelegateCommand<object>(DeleteScheme, CanExecuteDeleteSchemeCommand);
            DeleteReportCommand = new Prism.Commands.DelegateCommand<object>(DeleteReport, CanExecuteDeleteReportCommand);

            // Enabled by CurrentItemHasSettings, so each can-execute query may trigger the cached
            // settings lookup.
            EditReportSettingsCommand = new Prism.Commands.DelegateCommand<object>(ExecuteEditReportSettings, CanExecuteEditReportSettings);
            CreateReportWrapperSchemeCommand = new Prism.Commands.DelegateCommand<object>(CreateReportWrapperScheme, CanExecuteReportCommand);
            CreateReportTaskCommand = new Prism.Commands.DelegateCommand<object>(ExecuteCreateReportTask, CanExecuteReportCommand);
            CreateSchemeTaskCommand = new Prism.Commands.DelegateCommand<object>(ExecuteCreateSchemeTask, CanExecuteSchemeCommand);
            ImportSchemeCommand = new Prism.Commands.DelegateCommand<object>(ExecuteImportScheme);
            ExportSchemeCommand = new Prism.Commands.DelegateCommand<object>(ExecuteExportScheme, CanExecuteSchemeCommand);
            ImportReportCommand = new Prism.Commands.DelegateCommand<object>(ExecuteImportReport);
            ExportReportCommand = new Prism.Commands.DelegateCommand<object>(ExecuteExportReport, CanExecuteReportCommand);
            ConfigureSchemeCategoriesCommand = new Prism.Commands.DelegateCommand<object>(ExecuteConfigureSchemeCategory, CanConfigureSchemeCategory);
            ConfigureReportCategoriesCommand = new Prism.Commands.DelegateCommand<object>(ExecuteConfigureReportCategory, CanConfigureReportCategory);

            // main ribbon commands
            CloseCommand = new Prism.Commands.DelegateCommand<object>(DoClose);

            // Must run before the selection view model is created, since the constructor call
            // below reads both lists.
            UpdateSchemeCategories();
            UpdateReportCategories();

            // Reports are passed as the first type and schemes as the second, so
            // IsDisplayingFirstType true means the report list is showing.
            _reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, ReportingItemType.Scheme, _reportCategories, _schemeCategories);
            // Taken once from the viewer settings at construction; a later change to that setting
            // does not reach this window.
            _reportingItemsSelectionViewModel.ShowCategoryImage = ReportViewerSettings.Instance.ShowCategoryImageInSelections;
            _reportingItemsSelectionViewModel.FusionInjectionIdentity = "NewUIProcessOutput";
            // This subscription is what keeps command enablement in step with the selection; see
            // OnSelectionChanged.
            _reportingItemsSelectionViewModel.PropertyChanged += OnSelectionChanged;

            // Subscribes to a static event, which keeps this instance reachable until Close
            // removes the handler.
            LormeNix.Reporting.ViewModel.Designer.WindowManager.ModelessSchemeWindowClosed += OnModelessSchemeWindowClosed;
            _openModelessSchemeWindows = new Dictionary<Guid, EditMode>();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Maps selection view model property names to refreshes: item changes refresh the report
        /// or scheme command set for the list on show, a settings change re-queries
        /// EditReportSettings, and a category change re-queries the category configuration command
        /// for the shown type. Other property names are ignored.
        /// </summary>
        private void OnSelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedReportingItem":
                case "SelectedReportingItems":
                    // Only the command set for the list currently displayed is refreshed; the
                    // other set is re-queried when its list is shown and selected.
                    if (_reportingItemsSelectionViewModel.IsDisplayingFirstType)
                    {
                        RefreshStatusReportCommands();
                    }
                    else
                    {
                        RefreshStatusSchemeCommands();
                    }
                    break;
                case "SelectedReportingItemSettings":
                    // Re-raising lets CanExecuteEditReportSettings read CurrentItemHasSettings,
                    // which notices the changed flag and refreshes the cache.
                    EditReportSettingsCommand.RaiseCanExecuteChanged();
                    break;
                case "SelectedCategoryDescriptors":
                    if (_reportingItemsSelectionViewModel.IsDisplayingFirstType)
                    {
                        ConfigureReportCategoriesCommand.RaiseCanExecuteChanged();
                    }
                    else
                    {
                        ConfigureSchemeCategoriesCommand.RaiseCanExecuteChanged();
                    }
                    break;
            }

        }

        /// <summary>
        /// Re-raises every command whose availability depends on the selected report, then notifies
        /// IsSchemeSelected, which has no setter of its own.
        /// </summary>
        private void RefreshStatusReportCommands()
        {
            DeleteReportCommand.RaiseCanExecuteChanged();

            DesignCommand.RaiseCanExecuteChanged();
            EditReportSettingsCommand.RaiseCanExecuteChanged();

            ImportReportCommand.RaiseCanExecuteChanged();
            ExportReportCommand.RaiseCanExecuteChanged();

            CreateReportWrapperSchemeCommand.RaiseCanExecuteChanged();
            CreateReportTaskCommand.RaiseCanExecuteChanged();

            PrintCommand.RaiseCanExecuteChanged();
            PreviewCommand.RaiseCanExecuteChanged();
            SummaryViewCommand.RaiseCanExecuteChanged();

            OnPropertyChanged("IsSchemeSelected");
        }

        /// <summary>
        /// Re-raises every command whose availability depends on the selected scheme, then notifies
        /// IsSchemeSelected.
        /// </summary>
        private void RefreshStatusSchemeCommands()
        {
            DeleteSchemeCommand.RaiseCanExecuteChanged();

            NewCommand.RaiseCanExecuteChanged();
            EditSchemeCommand.RaiseCanExecuteChanged();

            ImportSchemeCommand.RaiseCanExecuteChanged();
            ExportSchemeCommand.RaiseCanExecuteChanged();

            CreateSchemeTaskCommand.RaiseCanExecuteChanged();

            PreviewCommand.RaiseCanExecuteChanged();
            SummaryViewCommand.RaiseCanExecuteChanged();

            OnPropertyChanged("IsSchemeSelected");
        }

        /// <summary>
        /// Builds a new report category list and sorts it in place; callers must then pass
        /// _reportCategories to the selection view model for the change to show.
        /// </summary>
        private void UpdateReportCategories()
        {
            _reportCategories = ReportingItemCategoryDescriptor.BuildReportCategoryList();
            _reportCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
        }

        /// <summary>
        /// Builds a new scheme category list and sorts it in place; callers must then pass
        /// _schemeCategories to the selection view model.
        /// </summary>
        private void UpdateSchemeCategories()
        {
            _schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
            _schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
        }

        /// <summary>
        /// True only when a descriptor is selected and it carries a scheme; shared by every
        /// scheme-only command.
        /// </summary>
        private bool CanExecuteSchemeCommand(object parameter)
        {
            ReportingItemDescriptor selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
            return selectedItem != null && selectedItem.Scheme != null;
        }

        /// <summary>
        /// True only when a descriptor is selected and it carries a report; shared by every
        /// report-only command.
        /// </summary>
        private bool CanExecuteReportCommand(object parameter)
        {
            ReportingItemDescriptor selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
            return selectedItem != null && selectedItem.Report != null;
        }

        #endregion Event Handlers

        #region Organise Category Management

        /// <summary>
        /// Requires the manage-reports permission and a non-empty category selection whose first
        /// entry is a report category; entries after the first are not examined.
        /// </summary>
        private bool CanConfigureReportCategory(object parameter)
        {
            if (CanManageReports)
            {
                IList<ReportingItemCategoryDescriptor> selectedCategoryDescriptors = this._reportingItemsSelectionViewModel.SelectedCategoryDescriptors;
                if (selectedCategoryDescriptors != null && selectedCategoryDescriptors.Count > 0)
                {
                    return selectedCategoryDescriptors[0].ReportCategory != null;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the report category dialog modally, then rebuilds the report categories whatever
        /// the dialog result and reselects the category the dialog left selected, if any.
        /// </summary>
        private void ExecuteConfigureReportCategory(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                ReportDefinitionCategoriesConfigurationWindow window = new ReportDefinitionCategoriesConfigurationWindow();
                ReportDefinitionCategoriesConfigurationViewModel viewModel = new ReportDefinitionCategoriesConfigurationViewModel(typeof(ReportDefinitionCategory));
                window.DataContext = viewModel;
                window.ShowDialog();
                // Rebuilt regardless of the dialog result, because categories may have been
                // changed inside the dialog even if it was cancelled.
                UpdateReportCategories();
                // Stays null when the dialog has no selected category, which is passed on as no
                // category to select.
                List<Guid> selectedCategoryId = null;
                if (viewModel.SelectedCategory != null)
                {
                    selectedCategoryId = new List<Guid>(1);
                    selectedCategoryId.Add(viewModel.SelectedCategory.Id);
                }
                // Guid.Empty as the item id means no particular item is reselected.
                this._reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_reportCategories, selectedCategoryId, Guid.Empty);
            }
        }

        /// <summary>
        /// Same rule as CanConfigureReportCategory but for schemes: manage-schemes permission and a
        /// first selected descriptor that is a scheme category.
        /// </summary>
        private bool CanConfigureSchemeCategory(object parameter)
        {
            if (CanManageSchemes)
            {
                IList<ReportingItemCategoryDescriptor> selectedCategoryDescriptors = this._reportingItemsSelectionViewModel.SelectedCategoryDescriptors;
                if (selectedCategoryDescriptors != null && selectedCategoryDescriptors.Count > 0)
                {
                    return selectedCategoryDescriptors[0].SchemeCategory != null;
                }
            }

            return false;
        }

        /// <summary>
        /// Scheme counterpart of ExecuteConfigureReportCategory: modal dialog, unconditional
        /// rebuild, then reselect the dialog's category if it has one.
        /// </summary>
        private void ExecuteConfigureSchemeCategory(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                SchemeCategoriesConfigurationWindow window = new SchemeCategoriesConfigurationWindow();
                // The dialog is given a new SchemeCategory with EditMode.None rather than any
                // currently selected category.
                SchemeCategoriesConfigurationViewModel viewModel = new SchemeCategoriesConfigurationViewModel(new SchemeCategory(), EditMode.None);
                window.DataContext = viewModel;
                window.ShowDialog();
                UpdateSchemeCategories();
                List<Guid> selectedCategoryId = null;
                SchemeCategory category = viewModel.SelectedCategory;
                if (category != null)
                {
                    selectedCategoryId = new List<Guid>(1);
                    selectedCategoryId.Add(category.Id);
                }
                this._reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_schemeCategories, selectedCategoryId, Guid.Empty);
            }
        }

        #endregion // Organise Category Management

        #region Command Implementation

        /// <summary>
        /// True only when the parent is a ReportingTabViewModel that asks for the secondary viewer;
        /// the out value is null when the parent is some other IReportingRoot.
        /// </summary>
        private bool UseSecondaryViewerApplication(out ReportingTabViewModel reportingTabViewModel)
        {
            reportingTabViewModel = _parentViewModel as ReportingTabViewModel;
            return (reportingTabViewModel != null) && reportingTabViewModel.UseSecondaryViewerApplication();
        }

        /// <summary>
        /// A selected report takes priority over a scheme; the same switch array goes to the
        /// secondary viewer or the parent viewer, and feedback from the parent viewer is routed to
        /// ProcessingFeedbackHandler.
        /// </summary>
        private void OnPreview(object parameter)
        {
            if (_parentViewModel != null)
            {
                ReportingTabViewModel reportingTabViewModel;
                bool useSecondaryViewerApplication = UseSecondaryViewerApplication(out reportingTabViewModel);

                ReportDefinition report = SelectedReport;
                if (report != null)
                {
                    // Runs before the launch, so with _closeOnReportingLaunch set the window is
                    // already closing when the viewer starts.
                    CloseOnChildLaunch(true);
                    if (useSecondaryViewerApplication)
                    {
                        reportingTabViewModel.StartSecondaryViewer(report, new string[] { "-VR", report.Name });
                    }
                    else
                    {
                        _parentViewModel.StartViewerWithFeedback(ProcessingFeedbackHandler, null, new string[] { "-VR", report.Name });
                    }

                    // Returning here prevents the scheme branch from also launching when the
                    // descriptor somehow carries both.
                    return;
                }

                OutputScheme scheme = SelectedScheme;
                if (scheme != null)
                {
                    CloseOnChildLaunch(true);
                    if (useSecondaryViewerApplication)
                    {
                        reportingTabViewModel.StartSecondaryViewer(scheme, new string[] { "-VS", scheme.Name });
                    }
                    else
                    {
                        _parentViewModel.StartViewerWithFeedback(ProcessingFeedbackHandler, null, new string[] { "-VS", scheme.Name });
                    }
                }
            }
        }

        /// <summary>
        /// Same as a scheme preview with the extra "-SV" switch appended; a selected report is
        /// ignored.
        /// </summary>
        private void OnSummaryView(object parameter)
        {
            if (_parentViewModel != null)
            {
                OutputScheme scheme = SelectedScheme;
                if (scheme != null)
                {
                    CloseOnChildLaunch(true);
                    ReportingTabViewModel reportingTabViewModel;
                    if (UseSecondaryViewerApplication(out reportingTabViewModel))
                    {
                        reportingTabViewModel.StartSecondaryViewer(scheme, new string[] { "-VS", scheme.Name, "-SV" });
                    }
                    else
                    {
                        _parentViewModel.StartViewerWithFeedback(ProcessingFeedbackHandler, null, new string[] { "-VS", scheme.Name, "-SV" });
                    }
                }
            }
        }

        /// <summary>
        /// Launches the selected scheme with "-SS" and its name; nothing happens for a selected
        /// report or a missing parent.
        /// </summary>
        private void OnProcessScheme(object parameter)
        {
            OutputScheme scheme = SelectedScheme;
            if (scheme != null && _parentViewModel != null)
            {
                CloseOnChildLaunch(true);
                ReportingTabViewModel reportingTabViewModel;
                if (UseSecondaryViewerApplication(out reportingTabViewModel))
                {
                    reportingTabViewModel.StartSecondaryViewer(scheme, new string[] { "-SS", scheme.Name });
                }
                else
                {
                    _parentViewModel.StartViewerWithFeedback(ProcessingFeedbackHandler, null, new string[] { "-SS", scheme.Name });
                }
            }
        }

        /// <summary>
        /// With a secondary viewer the report is launched straight away; otherwise a default
        /// delivery definition aimed at the Windows default printer is offered in the printer
        /// dialog and the report launches only if the dialog returns true.
        /// </summary>
        private void OnPrint(object parameter)
        {
            ReportDefinition report = SelectedReport;
            if (report != null && _parentViewModel != null)
            {
                ReportingTabViewModel reportingTabViewModel;
                if (UseSecondaryViewerApplication(out reportingTabViewModel))
                {
                    CloseOnChildLaunch(true);
                    reportingTabViewModel.StartSecondaryViewer(report, new string[] { "-SR", report.Name });
                }
                else
                {
                    // The true flag and report name go to the delivery manager, and the printer
                    // target and printer choice are then overwritten on the result.
                    DeliveryDefinition deliveryDefinition = LormeNix.Reporting.BusinessManagers.Output.DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, report.Name);
                    deliveryDefinition.TargetType = TargetType.Printer;
                    deliveryDefinition.PrinterSelectionType = PrinterSelectionType.UseTheWindowsDefaultPrinter;

                    ReportDefinition reportDefinition = report;
                    PrinterTargetConfigurationViewModel printerTargetConfigurationViewModel = new PrinterTargetConfigurationViewModel(deliveryDefinition);
                    PrinterTargetConfigurationWindow printerTargetConfigurationWindow = new PrinterTargetConfigurationWindow() { DataContext = printerTargetConfigurationViewModel };
                    // GetValueOrDefault turns a null dialog result into false, so a dialog closed
                    // without a result does not print.
                    bool? result = (printerTargetConfigurationWindow as BaseWindow).ShowDialog();
                    if (result.GetValueOrDefault())
                    {
                        // In this branch the window closes only after the user confirms, so
                        // cancelling the dialog leaves it open.
                        CloseOnChildLaunch(true);
                        _parentViewModel.StartViewerWithFeedback(ProcessingFeedbackHandler, deliveryDefinition, new string[] { "-SR", reportDefinition.Name });
                    }
                }
            }
        }

        /// <summary>
        /// Email has no secondary-viewer path, so it is disabled whenever the secondary viewer
        /// would be used.
        /// </summary>
        private bool CanEmail(object parameter)
        {
            ReportingTabViewModel reportingTabViewModel;
            return !UseSecondaryViewerApplication(out reportingTabViewModel);
        }

        /// <summary>
        /// Builds an email-attachment delivery definition for the selected report, lets the user
        /// edit it with the report's context symbols available, and launches the viewer with it on
        /// OK; RealiseReportTemplates runs before the selection is read.
        /// </summary>
        private void OnEmail(object parameter)
        {
            _reportingItemsSelectionViewModel.RealiseReportTemplates();
            ReportDefinition report = SelectedReport;
            if (report != null && _parentViewModel != null)
            {
                // The symbols read from the report are passed to the email dialog together with
                // the delivery definition.
                ICollection<DataContextSymbol> dataContextSymbols = EntityContextSymbolsHelper.RetrieveSymbolsFromReport(report);

                DeliveryDefinition deliveryDefinition = LormeNix.Reporting.BusinessManagers.Output.DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, report.Name);
                deliveryDefinition.TargetType = TargetType.EmailAttach;
                deliveryDefinition.EmailAllowBodyEdit = true; // defaulted true
                deliveryDefinition.EmailAllowSubjectEdit = true; // defaulted true

                ReportDefinition reportDefinition = report;
                EmailTargetConfigurationViewModel emailTargetConfigurationViewModel = new EmailTargetConfigurationViewModel(deliveryDefinition, dataContextSymbols);
                EmailTargetConfigurationWindow emailTargetConfigurationWindow = new EmailTargetConfigurationWindow() { DataContext = emailTargetConfigurationViewModel };
                bool? result = (emailTargetConfigurationWindow as BaseWindow).ShowDialog();
                if (result.GetValueOrDefault())
                {
                    CloseOnChildLaunch(true);
                    _parentViewModel.StartViewerWithFeedback(this.ProcessingFeedbackHandler, deliveryDefinition, new string[] { "-SR", reportDefinition.Name });
                }
            }
        }

        /// <summary>
        /// File output has no secondary-viewer path, so it is disabled whenever the secondary
        /// viewer would be used.
        /// </summary>
        private bool CanOutputFile(object parameter)
        {
            ReportingTabViewModel reportingTabViewModel;
            return !UseSecondaryViewerApplication(out reportingTabViewModel);
        }

        /// <summary>
        /// Builds a file delivery definition defaulting to XML, named after the report, used as
        /// entered and failing if the file exists, then launches the viewer with it only if the
        /// file dialog returns true.
        /// </summary>
        private void OnOutputFile(object parameter)
        {
            _reportingItemsSelectionViewModel.RealiseReportTemplates();
            ReportDefinition report = SelectedReport;
            if (report != null && _parentViewModel != null)
            {
                // The default extension comes from the report itself and is given to the file
                // dialog alongside the delivery definition.
                string defaultExtension = ReportEngineHelper.GetDefaultXmlFileExtension(report);
                DeliveryDefinition deliveryDefinition = DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, report.Name);
                deliveryDefinition.TargetType = TargetType.File;
                deliveryDefinition.FileType = FileType.Xml;
                deliveryDefinition.FileName = report.Name;
                deliveryDefinition.FileNameType = FileNameType.UseFileNameAsEntered;
                deliveryDefinition.FileExistsAction = FileExistsAction.FailTheProcessingOfTheReport;

                ICollection<DataContextSymbol> dataContextSymbols = EntityContextSymbolsHelper.RetrieveSymbolsFromReport(report);
                FileTargetConfigurationViewModel fileTargetConfigurationViewModel = new FileTargetConfigurationViewModel(deliveryDefinition, dataContextSymbols, defaultExtension);
                FileTargetConfigurationWindow fileTargetConfigurationWindow = new FileTargetConfigurationWindow() { DataContext = fileTargetConfigurationViewModel };
                bool? result = (fileTargetConfigurationWindow as BaseWindow).ShowDialog();
                if (result.GetValueOrDefault())
                {
                    this.CloseOnChildLaunch(true);
                    _parentViewModel.StartViewerWithFeedback(this.ProcessingFeedbackHandler, deliveryDefinition, new string[] { "-SR", report.Name });
                }
            }
        }

        /// <summary>
        /// Opens the composer for composed reports and the designer otherwise, both with the same
        /// switches; when the start call returns it rebuilds the report lists, reselects the report
        /// within its category and refreshes the cached settings flag.
        /// </summary>
        private void OnDesign(object parameter)
        {
            ReportDefinition report = SelectedReport;
            if (report != null)
            {
                string[] switches = new string[] { "-VR", report.Name };
                using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
                {
                    if (ReportDefinitionManagerBC.IsComposedReportDefinition(report))
                    {
                        _parentViewModel.StartComposer(switches);
                    }
                    else
                    {
                        _parentViewModel.StartDesigner(switches);
                    }

                    // Stays Guid.Empty when the category manager finds no category for the report.
                    Guid selectedCategoryId = Guid.Empty;
                    ReportDefinitionCategory category = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.ReportDefinitions.ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetCategoryByReportDefinition(report);
                    if (category != null)
                    {
                        selectedCategoryId = category.Id;
                    }
                    UpdateReportCategories();
                    _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(this._reportCategories, selectedCategoryId, report.Id);

                    // Overwrites the cache with a fresh lookup because the report may have gained
                    // or lost settings while being designed.
                    _hasSettings[report.Id] = HasReportSettings(report);
                    EditReportSettingsCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged("CurrentItemHasSettings");
                }
            }
        }

        /// <summary>
        /// Opens the scheme editor on a new, empty scheme in AddNew mode.
        /// </summary>
        private void OnNew(object parameter)
        {
            OutputScheme NewScheme = new OutputScheme();
            ConfigureScheme(NewScheme, EditMode.AddNew);
        }

        /// <summary>
        /// Acts only when the parent allows editing reports; when a category filter is active its
        /// ids follow "-CT" so the new report can start in those categories.
        /// </summary>
        private void OnNewReport(object parameter)
        {
            if (this._parentViewModel.CanEditReports)
            {
                string selectedCategoryIds;
                if (TryGetSelectedCategoryIds(out selectedCategoryIds))
                {
                    _parentViewModel.StartDesigner(new string[] { "-NR", "-CT", selectedCategoryIds });
                }
                else
                {
                    _parentViewModel.StartDesigner(new string[] { "-NR" });
                }
            }
        }

        /// <summary>
        /// Composer counterpart of OnNewReport, with the same category handling.
        /// </summary>
        private void OnNewComposedReport(object parameter)
        {
            if (this._parentViewModel.CanEditReports)
            {
                string selectedCategoryIds;
                if (TryGetSelectedCategoryIds(out selectedCategoryIds))
                {
                    _parentViewModel.StartComposer(new string[] { "-NR", "-CT", selectedCategoryIds });
                }
                else
                {
                    _parentViewModel.StartComposer(new string[] { "-NR" });
                }
            }
        }

        /// <summary>
        /// Joins the ids of the selected categories with commas. Example: two selected categories
        /// with ids A and B give "A,B" and true; ShowAll, a null selection or an empty selection
        /// give an empty string and false.
        /// </summary>
        private bool TryGetSelectedCategoryIds(out string categoryIds)
        {
            // when showing all, this method returns false; otherwise SelectedCategoryDescriptors should not be null
            if (this._reportingItemsSelectionViewModel.ShowAll || this._reportingItemsSelectionViewModel.SelectedCategoryDescriptors == null)
            {
                categoryIds = string.Empty;
                return false;
            }

            StringBuilder stringBuilder = new StringBuilder();
            foreach (ReportingItemCategoryDescriptor descriptor in this._reportingItemsSelectionViewModel.SelectedCategoryDescriptors)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(',');
                }
                // Appending the Guid writes its ToString text, so each id appears in the standard
                // hyphenated form.
                stringBuilder.Append(descriptor.Category.Id);
            }

            if (stringBuilder.Length > 0)
            {
                categoryIds = stringBuilder.ToString();
                return true;
            }

            categoryIds = string.Empty;
            return false;
        }

        #endregion  // Command Implementation

        #region Scheme Editing

        /// <summary>
        /// Opens the scheme editor in Edit mode on the object returned by SelectedScheme.Clone()
        /// rather than on the listed scheme.
        /// </summary>
        private void OnEditScheme(object parameter)
        {
            _reportingItemsSelectionViewModel.RealiseReportTemplates();
            OutputScheme selectedItem = this._reportingItemsSelectionViewModel.SelectedReportingItem.Scheme;
            if (selectedItem != null)
            {
                OutputScheme clonedEntity = SelectedScheme.Clone() as OutputScheme;
                ConfigureScheme(clonedEntity, EditMode.Edit);
            }
        }

        /// <summary>
        /// True only for a selected scheme marked user-defined.
        /// </summary>
        private bool CanExecuteDeleteSchemeCommand(object parameter)
        {
            ReportingItemDescriptor selectedItem = this._reportingItemsSelectionViewModel.SelectedReportingItem;
            return (selectedItem != null && selectedItem.Scheme != null && selectedItem.Scheme.IsUserDefined);
        }

        /// <summary>
        /// Asks for confirmation, deletes the scheme through its manager, and either shows the
        /// returned broken rules or rebuilds the scheme lists and announces the deletion and every
        /// category the scheme was in.
        /// </summary>
        private void DeleteScheme(object parameter)
        {
            OutputScheme selectedScheme = this.SelectedScheme;
            if (selectedScheme != null)
            {
                using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
                {
                    // Captured before the confirmation and the delete so the category it was
                    // listed under can still be found afterwards.
                    ReportingItemDescriptor selectedItem = this._reportingItemsSelectionViewModel.SelectedReportingItem;

                    if (MessageBox.Show(ReportingResourceHelper.GetResourceString("OutputScheme_Delete_Confirm"), 
                        ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), 
                        MessageBoxButton.YesNo, 
                        MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // Read before Delete so that each category the scheme belonged to can be
                        // announced as updated once it is gone.
                        List<SchemeCategory> oldCategories = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.Output.SchemeCategoryManagerBC, SchemeCategory>().GetCategoriesByScheme(selectedScheme);
                        List<BrokenRule> brokenRules = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.Output.OutputSchemeManagerBC, OutputScheme>().Delete(selectedScheme);
                        // A non-empty broken-rule list means the delete was refused; the lists are
                        // then left untouched.
                        if (brokenRules != null && brokenRules.Count > 0)
                        {
                            LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, brokenRules);
                        }
                        else
                        {
                            ReportingItemCategoryDescriptor childItem = this._reportingItemsSelectionViewModel.FindFirstSelectedCategory(selectedItem);
                            UpdateSchemeCategories();
                            _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(this._schemeCategories, childItem.Category.Id, Guid.Empty);
                            // The deletion is announced by type and id, then each former category
                            // is announced as updated, so other listeners can refresh.
                            LormeNix.Reporting.BusinessManagers.ReportingUpdateManager.OnReportingEntityDeleted(this, typeof(OutputScheme), selectedScheme.Id);
                            foreach (SchemeCategory category in oldCategories)
                            {
                                LormeNix.Reporting.BusinessManagers.ReportingUpdateManager.OnReportingEntityUpdated(this, category);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a selected report marked user-defined.
        /// </summary>
        private bool CanExecuteDeleteReportCommand(object parameter)
        {
            ReportingItemDescriptor selectedItem = this._reportingItemsSelectionViewModel.SelectedReportingItem;
            return (selectedItem != null && selectedItem.Report != null && selectedItem.Report.IsUserDefined);
        }

        /// <summary>
        /// Delegates the delete to DeleteHelper, then refreshes the report lists on success, the
        /// scheme lists when the helper says scheme categories changed, and task galleries when
        /// either refresh happened.
        /// </summary>
        private void DeleteReport(object parameter)
        {
            ReportDefinition selectedReport = this.SelectedReport;
            if (selectedReport != null)
            {
                using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
                {
                    bool updateSchemeCategories;
                    bool updateSelections = false;

                    // The out flag is read below even when this returns false.
                    if (DeleteHelper.TryDeleteReport(selectedReport, out updateSchemeCategories))
                    {
                        ReportingItemDescriptor selectedItem = this._reportingItemsSelectionViewModel.SelectedReportingItem;
                        ReportingItemCategoryDescriptor childItem = this._reportingItemsSelectionViewModel.FindFirstSelectedCategory(selectedItem);
                        UpdateReportCategories();
                        _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(this._reportCategories, childItem.Category.Id, Guid.Empty);
                        updateSelections = true;
                    }

                    // Scheme categories are swapped through ReplaceSecondTypeSourceCategories
                    // because the report list is the one currently displayed.
                    if (updateSchemeCategories)
                    {
                        UpdateSchemeCategories();
                        this._reportingItemsSelectionViewModel.ReplaceSecondTypeSourceCategories(this._schemeCategories);
                        updateSelections = true;
                    }

                    if (updateSelections)
                    {
                        this.ParentViewModel.UpdateTaskGalleries();
                    }
                }
            }
        }

        #endregion // Scheme Editing

        #region Organise Tasks

        /// <summary>
        /// Only the per-user owner type is preselected; the dialog works on settings loaded for the
        /// current user across the owner types returned for that user.
        /// </summary>
        private void ExecuteEditReportSettings(object parameter)
        {
            _reportingItemsSelectionViewModel.RealiseReportTemplates();
            ReportDefinition report = _reportingItemsSelectionViewModel.SelectedReportingItem.Report;
            // The settings dialog opens only when the report defines settings. It starts on the
            // per-user owner type, and the range of owner types depends on whether the user is a
            // LormeNix user.
            if (report != null && CurrentItemHasSettings)
            {
                Guid currentUserId = LoggedInUserHelper.UserId;
                bool isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;
                // The loaded engine definition feeds both the settings lookup and the settings
                // view model.
                ReportDefn reportRoot = ReportEngineHelper.LoadReportDefinition(report);
                ReportingSettingsOwnerType[] ownerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.User, true, isLormeNixUser);
                ReportDefinitionSettingsViewModel settingsViewModel = new ReportDefinitionSettingsViewModel(ReportDefinitionSettingsHelper.GetSettings(currentUserId, report, reportRoot, ownerTypes), reportRoot, false);
                settingsViewModel.SelectedOwnerType = ReportingSettingsOwnerType.User;

                ReportDefinitionSettingsWindow settingsWindow = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.ViewerOpen) { DataContext = settingsViewModel };
                if (settingsWindow.ShowDialog().GetValueOrDefault())
                {
                    // Saved only when the dialog returns true, against the report id and current
                    // user, with SettingsTargetType.ReportDefinition.
                    List<BrokenRule> brokenRules = ReportDefinitionSettingsHelper.SaveChanges(report.Id, currentUserId, SettingsTargetType.ReportDefinition, settingsViewModel.SettingsByOwner);
                    if (brokenRules != null && brokenRules.Count > 0)
                    {
                        var header = ReportingResourceHelper.GetResourceString("ReportingSettings_ErrorsUpdatingTitle");
                        BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, header);
                    }
                }
            }
        }

        private bool CanExecuteEditReportSettings(object parameter)
        {
            return CurrentItemHasSettings;
        }

        /// <summary>
        /// Builds a new scheme holding just the selected report, copies its name, description and
        /// shared image, makes the name unique, and opens it in the scheme editor in AddNew mode.
        /// </summary>
        private void CreateReportWrapperScheme(object parameter)
        {
            _reportingItemsSelectionViewModel.RealiseReportTemplates();
            ReportDefinition report = _reportingItemsSelectionViewModel.SelectedReportingItem.Report;
            OutputScheme scheme = new OutputScheme();
            scheme.Name = report.Name;
            scheme.Description = report.Description;
            scheme.SharedImage = report.SharedImage;
            int default_extension = 1;
            // Appends an increasing number to the report name until the manager accepts it.
            // Example: with "Sales" and "Sales1" taken, "Sales" fails, "Sales1" fails, "Sales2"
            // passes and is kept.
            while (OutputSchemeManagerBC.IsSchemeNameUnique(scheme) == false)
            {
                scheme.Name = report.Name + default_extension++;
            }
            // The new output report is created against the scheme and report and added to the
            // scheme's editable list before the editor opens.
            OutputReport outputReport = OutputReportManagerBC.CreateNewReportForScheme(scheme, 0, report);
            scheme.GetEditableOutputReports().Add(outputReport);
            ConfigureScheme(scheme, EditMode.AddNew);
        }

        /// <summary>
        /// Starts a new output task preset with the selected report and refreshes the task
        /// galleries only when the task dialog returns true.
        /// </summary>
        private void ExecuteCreateReportTask(object parameter)
        {
            OutputTask task = new OutputTask();
            task.ReportDefinition = this._reportingItemsSelectionViewModel.SelectedReportingItem.Report;
            EditOutputTaskWindow window = new EditOutputTaskWindow();
            EditOutputTaskViewModel viewModel = new EditOutputTaskViewModel(window, null, task, true);
            if (window.ShowDialog().GetValueOrDefault(false))
            {
                this.ParentViewModel.UpdateTaskGalleries();
            }
        }

        /// <summary>
        /// Scheme counterpart of ExecuteCreateReportTask: the new task is preset with the selected
        /// scheme.
        /// </summary>
        private void ExecuteCreateSchemeTask(object parameter)
        {
            OutputTask task = new OutputTask();
            task.OutputScheme = this._reportingItemsSelectionViewModel.SelectedReportingItem.Scheme;
            EditOutputTaskWindow window = new EditOutputTaskWindow();
            EditOutputTaskViewModel viewModel = new EditOutputTaskViewModel(window, null, task, true);
            if (window.ShowDialog().GetValueOrDefault(false))
            {
                this.ParentViewModel.UpdateTaskGalleries();
            }
        }

        /// <summary>
        /// Passes the first selected report category, or null, to the interactive import; on
        /// success it rebuilds the report lists and selects the first imported report.
        /// </summary>
        private void ExecuteImportReport(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                ReportingItemCategoryDescriptor selectedReportCategory = null;
                foreach (var categoryDescriptor in _reportCategories)
                {
                    if (categoryDescriptor.IsSelected)
                    {
                        selectedReportCategory = categoryDescriptor;
                        break;
                    }
                }

                ReportDefinitionCategory reportCategory;
                if (selectedReportCategory != null)
                {
                    reportCategory = selectedReportCategory.ReportCategory;
                }
                else
                {
                    reportCategory = null;
                }

                // at this point reportCategory may be null but if it is populated it identifies the currently selected category

                ReportDefinitionCategory defaultOrFirstCategory;
                IList<Guid> importedIdentifiers;
                if (ImportHelper.InteractiveReportDefinitionImport(reportCategory, out defaultOrFirstCategory, out importedIdentifiers))
                {
                    // Preference order for the category to show: the category reported by the
                    // import, then the category selected before the import, then Guid.Empty.
                    Guid selectedCategoryId;
                    if (defaultOrFirstCategory != null)
                    {
                        selectedCategoryId = defaultOrFirstCategory.Id;
                    }
                    else if (selectedReportCategory != null)
                    {
                        selectedCategoryId = selectedReportCategory.Category.Id;
                    }
                    else
                    {
                        selectedCategoryId = Guid.Empty;
                    }

                    UpdateReportCategories();
                    // The first imported identifier decides which item becomes selected.
                    _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_reportCategories, selectedCategoryId, importedIdentifiers[0]);
                }
            }
        }

        /// <summary>
        /// Scheme counterpart of ExecuteImportReport, which also rebuilds the report categories
        /// afterwards and hands them over through ReplaceFirstTypeSourceCategories.
        /// </summary>
        private void ExecuteImportScheme(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                ReportingItemCategoryDescriptor selectedSchemeCategory = null;
                foreach (var categoryDescriptor in _schemeCategories)
                {
                    if (categoryDescriptor.IsSelected)
                    {
                        selectedSchemeCategory = categoryDescriptor;
                        break;
                    }
                }

                SchemeCategory outputCategory;
                if (selectedSchemeCategory != null)
                {
                    outputCategory = selectedSchemeCategory.SchemeCategory;
                }
                else
                {
                    outputCategory = null;
                }

                // at this point outputCategory may be null but if it is populated it identifies the currently selected category

                SchemeCategory defaultOrFirstCategory;
                IList<Guid> importedIdentifiers;
                if (ImportHelper.InteractiveSchemeImport(outputCategory, out defaultOrFirstCategory, out importedIdentifiers))
                {
                    // Same preference order as the report import: import category, then prior
                    // selection, then Guid.Empty.
                    Guid selectedCategoryId;
                    if (defaultOrFirstCategory != null)
                    {
                        selectedCategoryId = defaultOrFirstCategory.Id;
                    }
                    else if (selectedSchemeCategory != null)
                    {
                        selectedCategoryId = selectedSchemeCategory.Category.Id;
                    }
                    else
                    {
                        selectedCategoryId = Guid.Empty;
                    }

                    UpdateSchemeCategories();
                    _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(_schemeCategories, selectedCategoryId, importedIdentifiers[0]);

                    // The scheme list stays the current type, so the rebuilt report categories go
                    // in through the first-type replacement call.
                    UpdateReportCategories();
                    _reportingItemsSelectionViewModel.ReplaceFirstTypeSourceCategories(_reportCategories);
                }
            }
        }

        /// <summary>
        /// Asks for a target file, stores its folder as the next export start, builds an archive
        /// context for the selected scheme and its categories, asks for export options, and
        /// serialises; a null options result ends the export silently.
        /// </summary>
        private void ExecuteExportScheme(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                _reportingItemsSelectionViewModel.RealiseReportTemplates();
                OutputScheme scheme = this._reportingItemsSelectionViewModel.SelectedReportingItem.Scheme;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Filter = ReportingResourceHelper.GetResourceString("LormeNix_SchemePackageFile_Filter");
                saveFileDialog.FileName = scheme.Name;
                // Starts in the previously used export folder, with the Documents folder as the
                // fallback passed to CheckInitialDirectory.
                saveFileDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath, PathHelper.DocumentsFolder);

                if (saveFileDialog.ShowDialog(WindowHelper.GetActiveWindow()).GetValueOrDefault())
                {
                    string filePath = saveFileDialog.FileName;
                    // Stored as soon as a file is chosen, so the folder is remembered even if the
                    // options step is then cancelled.
                    ReportDesignerSettings.Instance.PreviousExportPath = System.IO.Path.GetDirectoryName(filePath);
                    List<OutputScheme> schemes = new List<OutputScheme>(1);
                    schemes.Add(scheme);
                    LormeNix.Reporting.BusinessManagers.Output.OutputSchemeManagerBC schemeManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.Output.OutputSchemeManagerBC, OutputScheme>();
                    ArchiveContext context = schemeManagerBC.CreateExportContext(schemes);
                    context.AddCategories();

                    ExportControlOptions exportOptions = ExportHelper.GetExportOptions(context);
                    if (exportOptions != null)
                    {
                        // The completion message appears only when Serialize returns true.
                        if (ArchiveSerializer.Serialize(filePath, context, exportOptions))
                        {
                            ExportHelper.ShowExportCompleteMessage(ConfirmationUsage.ConfirmDesignerExportComplete);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Report counterpart of ExecuteExportScheme, using the report package filter and the
        /// report manager's export context.
        /// </summary>
        private void ExecuteExportReport(object parameter)
        {
            using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
            {
                _reportingItemsSelectionViewModel.RealiseReportTemplates();
                ReportDefinition report = this._reportingItemsSelectionViewModel.SelectedReportingItem.Report;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Filter = ReportingResourceHelper.GetResourceString("LormeNix_ReportPackageFile_Filter");
                saveFileDialog.FileName = report.Name;
                saveFileDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath, PathHelper.DocumentsFolder);

                if (saveFileDialog.ShowDialog(WindowHelper.GetActiveWindow()).GetValueOrDefault())
                {
                    string filePath = saveFileDialog.FileName;
                    ReportDesignerSettings.Instance.PreviousExportPath = System.IO.Path.GetDirectoryName(filePath);
                    // A one-item list because CreateExportContext takes a collection of reports.
                    List<ReportDefinition> reports = new List<ReportDefinition>(1) { report };
                    ReportDefinitionManagerBC reportManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                    ArchiveContext context = reportManagerBC.CreateExportContext(reports);
                    context.AddCategories();

                    ExportControlOptions exportOptions = ExportHelper.GetExportOptions(context);
                    if (exportOptions != null)
                    {
                        if (ArchiveSerializer.Serialize(filePath, context, exportOptions))
                        {
                            ExportHelper.ShowExportCompleteMessage(ConfirmationUsage.ConfirmDesignerExportComplete);
                        }
                    }
                }
            }
        }

        #endregion

        #region Feedback Helper

        /// <summary>
        /// The previous override cursor is restored instead of being cleared, so an outer wait
        /// cursor remains. The restore also runs when the lookup throws.
        /// </summary>
        private bool HasReportSettings(ReportDefinition selectedReport)
        {
            Cursor prevOverride = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // The only place this class performs the settings lookup; CurrentItemHasSettings
                // and OnDesign cache its result in _hasSettings.
                return ReportEngineHelper.HasReportSettings(selectedReport);
            }
            finally
            {
                Mouse.OverrideCursor = prevOverride;
            }
        }

        #endregion

        #region Window Close

        /// <summary>
        /// Closes with the given result only while _closeOnReportingLaunch is set; otherwise the
        /// window stays open after a launch.
        /// </summary>
        private void CloseOnChildLaunch(bool isOK)
        {
            if (_closeOnReportingLaunch)
            {
                Close(isOK);
            }
        }

        /// <summary>
        /// Cleans up the selection view model and removes the static event handler before asking
        /// the base class to close, so later modeless window closures no longer reach this
        /// instance.
        /// </summary>
        private void Close(bool isOk)
        {
            _reportingItemsSelectionViewModel.Cleanup();
            LormeNix.Reporting.ViewModel.Designer.WindowManager.ModelessSchemeWindowClosed -= OnModelessSchemeWindowClosed;

            base.OnRequestClose(isOk);
        }

        /// <summary>
        /// Bound to CloseCommand; closes with false whatever _closeOnReportingLaunch holds.
        /// </summary>
        private void DoClose(object parameter)
        {
            Close(false);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the ID of the passed ReportingItemDescriptor or entity
        /// </summary>
        /// <param name="possibleEntity"></param>
        /// <returns></returns>
        private static Guid GetId(object possibleEntity)
        {
            ReportingItemDescriptor reportingItemDescriptor = possibleEntity as ReportingItemDescriptor;
            if (reportingItemDescriptor != null)
            {
                return reportingItemDescriptor.Id;
            }

            BaseEntity baseEntity = possibleEntity as BaseEntity;
            if (baseEntity != null)
            {
                return baseEntity.Id;
            }

            // Also the result for null, since both as casts then yield null.
            return Guid.Empty;
        }

        /// <summary>
        /// Refreshes the scheme first and aborts with an error message if that throws; then opens
        /// the editor either modelessly through the window manager, tracking the scheme id, or as a
        /// modal dialog that, on OK, switches to the scheme list and reselects the scheme in its
        /// category.
        /// </summary>
        private void ConfigureScheme(OutputScheme scheme, EditMode mode)
        {
            if (scheme != null)
            {
                using (new WaitOverrideCursorHelper(WindowHelper.GetActiveWindow()))
                {
                    try
                    {
                        LormeNix.Reporting.Helper.Output.SyncHelper.RefreshScheme(scheme);
                    }
                    catch (Exception exception)
                    {
                        // The exception is handed to the shared exception helper and its message
                        // shown, then the method returns without opening any editor.
                        LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                        MessageBox.Show(WindowHelper.GetActiveWindow(), exception.Message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    List<SchemeCategory> initialSelectedItems = new List<SchemeCategory>();
                    // Preselected categories are gathered only for new schemes while a category
                    // filter is active; descriptors without a SchemeCategory are skipped.
                    if ((mode == EditMode.AddNew) && (!_reportingItemsSelectionViewModel.ShowAll) && (_reportingItemsSelectionViewModel.SelectedCategoryDescriptors != null))
                    {
                        foreach (ReportingItemCategoryDescriptor categoryDescriptor in _reportingItemsSelectionViewModel.SelectedCategoryDescriptors)
                        {
                            SchemeCategory schemeCategory = categoryDescriptor.SchemeCategory;
                            if (schemeCategory != null)
                            {
                                initialSelectedItems.Add(schemeCategory);
                            }
                        }
                    }

                    if (ReportDesignerSettings.Instance.UseModelessSchemeEditMode)
                    {
                        // The window manager is created on first use in PWS mode, so only the
                        // first modeless edit pays that cost.
                        if (LormeNix.Reporting.ViewModel.Designer.WindowManager.IsManagerCreated == false)
                        {
                            LormeNix.Reporting.ViewModel.Designer.WindowManager.Create(LormeNix.Reporting.ViewModel.Designer.WindowManager.ManagerMode.PWS, true);
                        }

                        LormeNix.Reporting.ViewModel.Designer.WindowManager.Instance.CreateSchemeWindow(scheme, mode, _parentViewModel as LormeNix.Reporting.ViewModel.IReportingRootBase, initialSelectedItems);
                        // The indexer is used because the same scheme id may already be tracked, for
                        // example when the same scheme is opened again in modeless mode before its
                        // first window closes.
                        _openModelessSchemeWindows[scheme.Id] = mode;
                    }
                    else
                    {
                        // In modal mode the preselected categories are added to the view model
                        // directly before the window is shown.
                        ViewModel.Viewer.OutputSchemeConfigurationViewModel outputSchemeConfigurationViewModel = new ViewModel.Viewer.OutputSchemeConfigurationViewModel(scheme, mode, _parentViewModel as LormeNix.Reporting.ViewModel.IReportingRootBase);
                        if (initialSelectedItems.Count > 0)
                        {
                            foreach (SchemeCategory category in initialSelectedItems)
                            {
                                outputSchemeConfigurationViewModel.AddToCategory(category);
                            }
                        }

                        OutputSchemeConfigurationWindow window = new OutputSchemeConfigurationWindow();
                        window.DataContext = outputSchemeConfigurationViewModel;
                        if (window.ShowDialog().GetValueOrDefault(false))
                        {
                            // Switches to the second-type list so the scheme list is the one
                            // displayed when it is refreshed.
                            if (this._reportingItemsSelectionViewModel.IsDisplayingFirstType)
                            {
                                this._reportingItemsSelectionViewModel.IsDisplayingFirstType = false;
                            }
                            Guid selectedCategoryId = Guid.Empty;
                            // Stays Guid.Empty when the saved scheme has no category.
                            SchemeCategory childCat = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.Output.SchemeCategoryManagerBC, SchemeCategory>().GetCategoryByScheme(scheme);
                            if (childCat != null)
                            {
                                selectedCategoryId = childCat.Id;

                            }
                            UpdateSchemeCategories();
                            _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(this._schemeCategories, selectedCategoryId, scheme.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commands that are directly sent to processing are handled here
        /// </summary>
        /// <param name="message">feedback message to display</param>
        /// <param name="isComplete">true to indicate operation complete</param>
        private void ProcessingFeedbackHandler(string message, bool isComplete)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                this.ShowFeedback = false;
            }
            else
            {
                this.FeedbackMessage = message;
                this.ShowFeedback = true;
            }

            this.ProcessingCompleted = isComplete;
        }
        #endregion

        #region Modeless scheme Windows
        
        /// <summary>
        /// Ignores closures for scheme ids this instance is not tracking; a null close result
        /// counts as success through GetValueOrDefault(true).
        /// </summary>
        private void OnModelessSchemeWindowClosed(Guid schemeId, bool? closeResult)
        {
            EditMode mode;
            // The entry is removed before the count check below, so the count reflects only
            // windows still open.
            if (_openModelessSchemeWindows.TryGetValue(schemeId, out mode))
            {
                // remove stale entry
                _openModelessSchemeWindows.Remove(schemeId);
                if (closeResult.GetValueOrDefault(true))
                {
                    // for multiple editing of the same scheme, delay update until last instance has closed
                    if ((mode == EditMode.AddNew) || ((mode == EditMode.Edit) && (_openModelessSchemeWindows.Count == 0)))
                    {
                        if (this._reportingItemsSelectionViewModel.IsDisplayingFirstType)
                        {
                            this._reportingItemsSelectionViewModel.IsDisplayingFirstType = false;
                        }

                        SchemeCategory primaryCategory = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.Output.SchemeCategoryManagerBC, SchemeCategory>().GetCategoryBySchemeId(schemeId);
                        UpdateSchemeCategories();
                        // A scheme with no primary category falls back to Guid.Empty, and the
                        // closed scheme's id is reselected.
                        _reportingItemsSelectionViewModel.UpdateSourceCategoriesCurrentType(this._schemeCategories, primaryCategory?.Id ?? Guid.Empty, schemeId);

                    }
                }
            }
        }

        #endregion
    }
}
