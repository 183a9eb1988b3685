/*
 * Backs the viewer's backstage menu. It exposes read-only information about the scheme currently
 * shown by ViewerMainViewModel, and commands that open schemes, reports, output tasks or recent
 * documents and hand them to that main view model to view or submit. Each command is a nested
 * BaseCommand holding this view model, and it reads state such as IsInProcessBusy,
 * ActivePreviewMode and ViewWhatState through ViewerMainViewModel, so several commands are
 * disabled while a process runs or a preview mode other than None is active. After an item is
 * opened for viewing, AddReportingRecentDocuments records it in the recent schemes or recent
 * reports list. OpenRecentDocumentCmd later reads those entries back, looks the item up by id and
 * reopens it.
 */
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.ViewModel.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// The overrides here supply the item-specific info texts and help topic on top of the shared
    /// behaviour of BaseBackstageViewModel.
    /// </summary>
    public class ViewerBackstageViewModel : BaseBackstageViewModel
    {
		#region Fields

        /// <summary>
        /// The main viewer view model this backstage reads its state from and forwards every open,
        /// view, submit and close request to; it is set once in the constructor.
        /// </summary>
        ViewerMainViewModel _viewerMainViewModel;
        /// <summary>
        /// Each command field below stays null until its property is first read, and from then on
        /// it holds the single instance that every later read returns.
        /// </summary>
        private ICommand _performTaskCommand;
        private ICommand _openReportItemCommand;
        private ICommand _closeDocumentCommand;
        private ICommand _reportViewerOptionsCommand;
        private ICommand _openRecentDocumentCommand;

		#endregion  // Fields


        /// <summary>
        /// The argument is dereferenced inside the base call to supply the main ribbon and the
        /// in-process flag, so it must not be null; the remaining strings go to the base as they
        /// stand.
        /// </summary>
        public ViewerBackstageViewModel(ViewerMainViewModel viewerMainViewModel) : base(viewerMainViewModel.MainRibbon, viewerMainViewModel.RunningInProcess, "ViewerMainWindow", "OptionsWindow_AboutPageHeading", "pack://application:,,,/LormeNix.Reporting.View;component/Images/logo_AboutReportsViewer_545x87.png")
        {
            _viewerMainViewModel = viewerMainViewModel;
        }

        #region Public Properties

        public ViewerMainViewModel ViewerMainViewModel
        {
            get
            {
                return _viewerMainViewModel;
            }
        }

        /// <summary>
        /// True while the main view model holds a valid scheme selection index; CloseDocumentCmd
        /// uses the same test to decide whether there is anything to close.
        /// </summary>
        public bool IsDocumentOpen
        {
            get
            {
                return this.ViewerMainViewModel.HasValidSchemeSelectionIndex;
            }
        }

        /// <summary>
        /// Scheme views are the ScanForIssues and ViewPreview states, while Report is covered by
        /// ViewingReport. Any other state, such as Submit, makes both false, which is why the info
        /// strings below fall back to empty.
        /// </summary>
        public bool ViewingScheme
        {
            get 
            {
                return this.ViewerMainViewModel.ViewWhatState == ViewWhat.ScanForIssues || 
                    this.ViewerMainViewModel.ViewWhatState == ViewWhat.ViewPreview;
            }
        }

        public bool ViewingReport
        {
            get
            {
                return this.ViewerMainViewModel.ViewWhatState == ViewWhat.Report;
            }
        }

        /// <summary>
        /// Inserts the current scheme's UiName into the localized format resource using the current
        /// UI culture; with no scheme only the name part is empty, and the rest of the format text
        /// still appears.
        /// </summary>
        public override string InfoDocumentTitle
        {
            get
            {
                string itemName = this.ViewerMainViewModel.CurrentPreviewScheme != null ? this.ViewerMainViewModel.CurrentPreviewScheme.UiName : string.Empty;
                return string.Format(System.Globalization.CultureInfo.CurrentUICulture, ReportingResourceHelper.GetResourceString("BackstageInfoTabTitleFormat"), itemName);
            }
        }

        public override string InfoDocumentDescription
        {
            get
            {
                return this.ViewerMainViewModel.CurrentPreviewScheme != null ? this.ViewerMainViewModel.CurrentPreviewScheme.Description : string.Empty;
            }
        }

        /// <summary>
        /// ViewingScheme is tested first; the two can never both be true because they compare
        /// against different ViewWhat values.
        /// </summary>
        public override string InfoItemType
        {
            get
            {
                if (ViewingScheme)
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Scheme");
                }
                if (ViewingReport)
                {
                    return ReportingResourceHelper.GetResourceString("RecentDocumentMenuControl_Report");
                }
                return string.Empty;
            }
        }

        public string InfoSubmitButtonName
        {
            get
            {
                if (ViewingScheme)
                {
                    return ReportingResourceHelper.GetResourceString("ViewerInfoPane_SubmitButtonName_Scheme");
                }
                if (ViewingReport)
                {
                    return ReportingResourceHelper.GetResourceString("ViewerInfoPane_SubmitButtonName_Report");
                }
                return string.Empty;
            }
        }

        public string InfoSubmitButtonDescription
        {
            get
            {
                if (ViewingScheme)
                {
                    return ReportingResourceHelper.GetResourceString("ViewerInfoPane_SubmitButtonDesc_Scheme");
                }
                if (ViewingReport)
                {
                    return ReportingResourceHelper.GetResourceString("ViewerInfoPane_SubmitButtonDesc_Report");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Yes or No text taken from the current scheme's delivery definition; when no scheme is
        /// shown the answer is No.
        /// </summary>
        public string InfoUsesUnits
        {
            get
            {
                bool needsUnits = this.ViewerMainViewModel.CurrentPreviewScheme != null && this.ViewerMainViewModel.CurrentPreviewScheme.DeliveryDefinition.NeedsUnits;
                if (needsUnits)
                {
                    return ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_Yes");
                }
                return ReportingResourceHelper.GetResourceString("Backstage_UnitsAware_No");
            }
        }

        public string InfoUsesLanguage
        {
            get
            {
                bool needsLocalisations = this.ViewerMainViewModel.CurrentPreviewScheme != null && this.ViewerMainViewModel.CurrentPreviewScheme.DeliveryDefinition.NeedsLocalization;
                if (needsLocalisations)
                {
                    return ReportingResourceHelper.GetResourceString("Backstage_LanguageAware_Yes");
                }
                return ReportingResourceHelper.GetResourceString("Backstage_LanguageAware_No");
            }
        }

        #endregion  // Public Properties

        #region Backstage Commands

        /// <summary>
        /// Created lazily on first access and then cached, so every binding to this property shares
        /// one command instance.
        /// </summary>
        public ICommand PerformTaskCommand
        {
            get
            {
                if (_performTaskCommand == null)
                {
                    _performTaskCommand = new PerformTaskCmd(this);
                }
                return _performTaskCommand;
            }
        }

        public ICommand OpenReportItemCommand
        {
            get
            {
                if (_openReportItemCommand == null)
                {
                    _openReportItemCommand = new OpenReportItemCmd(this);
                }
                return _openReportItemCommand;
            }
        }

        /// <summary>
        /// Not owned here: each read returns the main view model's submit command, so its
        /// enablement follows that model.
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return this.ViewerMainViewModel.SubmitCommand;
            }
        }

        public ICommand CloseDocumentCommand
        {
            get
            {
                if (this._closeDocumentCommand == null)
                {
                    _closeDocumentCommand = new CloseDocumentCmd(this);
                }
                return _closeDocumentCommand;
            }
        }

        public ICommand ReportViewerOptionsCommand
        {
            get
            {
                if (_reportViewerOptionsCommand == null)
                {
                    _reportViewerOptionsCommand = new ReportViewerOptionsCmd(this);
                }
                return _reportViewerOptionsCommand;
            }
        }

        /// <summary>
        /// Also forwarded from the main view model rather than created and cached here.
        /// </summary>
        public ICommand ExitApplicationCommand
        {
            get
            {
                return this.ViewerMainViewModel.ExitApplicationOrCloseViewerCommand;
            }
        }

        public ICommand OpenRecentDocumentCommand
        {
            get
            {
                if (_openRecentDocumentCommand == null)
                {
                    _openRecentDocumentCommand = new OpenRecentDocumentCmd(this);
                }
                return _openRecentDocumentCommand;
            }
        }
		#endregion  // Backstage Commands

        #region Public Methods

        /// <summary>
        /// Raises PropertyChanged for the given name so bindings re-read it; the info properties
        /// above are computed on each read and raise no notification of their own, so callers use
        /// this after state changes.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Records each scheme in list order through the single-scheme overload; an empty list
        /// records nothing.
        /// </summary>
        public static void AddReportingRecentDocuments(List<OutputScheme> selectedSchemesToProcess, ViewWhat viewWhat, ViewerBackstageViewModel viewModel)
        {
            foreach (OutputScheme scheme in selectedSchemesToProcess)
            {
                AddReportingRecentDocuments(scheme, viewWhat, viewModel);
            }
        }

        /// <summary>
        /// Schemes with no output reports are skipped. Report-wrapper schemes go to the recent
        /// reports list, and all other schemes go to the recent schemes list, so the two managers
        /// never receive the same entry.
        /// </summary>
        public static void AddReportingRecentDocuments(OutputScheme scheme, ViewWhat viewWhat, ViewerBackstageViewModel viewModel)
        {
            // No report outputs no recent scheme added.
            if (scheme.OutputReports.Count == 0)
            {
                return;
            }

            ReportingRecentDocument rrd = new ReportingRecentDocument();
            // For a wrapper the entry takes the id and name of the first output report's
            // definition; the count check above guarantees that index 0 exists.
            if (OutputSchemeBC.IsReportWrapper(scheme))
            {
                rrd.OpenedItemId = scheme.OutputReports[0].ReportDefinition.Id;
                rrd.OpenedItemName = scheme.OutputReports[0].ReportDefinition.Name;
                rrd.IsPreview = true;
                rrd.ItemType = typeof(ReportDefinition);
                ReportingRecentDocumentManager.ViewerReportsInstance.AddDocument(rrd);
            }
            else
            {
                rrd.OpenedItemId = scheme.Id;
                rrd.OpenedItemName = scheme.Name;
                // Only ScanForIssues stores IsPreview as true. For example, a scheme opened with
                // ViewPreview is stored with IsPreview false, and OpenRecentDocumentCmd maps false
                // back to ViewPreview.
                rrd.IsPreview = viewWhat == ViewWhat.ScanForIssues;
                rrd.ItemType = typeof(OutputScheme);
                ReportingRecentDocumentManager.ViewerSchemesInstance.AddDocument(rrd);
            }
        }

        protected override void OnHelpGettingStarted(object parameter)
        {
            HelpProvider.ShowTopic(ReportingResourceHelper.ViewerGettingStartedHelpTopic);
        }

        #endregion // Public Methods

        #region PerformTaskCmd

        /// <summary>
        /// Shows the item-picker dialog and, depending on what was chosen, submits or views one or
        /// more schemes or a single report.
        /// </summary>
        internal class OpenReportItemCmd : BaseCommand<ViewerBackstageViewModel>
        {
            public OpenReportItemCmd(ViewerBackstageViewModel viewModel)
                : base(viewModel) { }

            /// <summary>
            /// Disabled while a process is busy, while any active preview mode other than None is
            /// set, or when the command line asked to exit after submitting.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.ViewerMainViewModel.IsInProcessBusy)
                {
                    return false;
                }
                return this.ViewModel.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None
                       && !CommandLineManager.Instance.ExitAfterSubmit;
            }

            public override void Execute(object parameter)
            {
                ViewerOpenWindow openWindow = new ViewerOpenWindow();
                ViewerOpenWindowViewModel openViewModel = new ViewerOpenWindowViewModel(ReportViewerSettings.Instance.AllowMultipleSchemeSelection, null);
                openWindow.DataContext = openViewModel;
                // ShowDialog blocks until the window closes; GetValueOrDefault treats both false
                // and null as a cancel, so nothing happens unless the dialog returned true.
                bool? result = openWindow.ShowDialog();

                if (result.GetValueOrDefault())
                {
                    try
                    {
                        if (openViewModel.IsSchemeSelection)
                        {
                            List<OutputScheme> selectedSchemesToProcess = openViewModel.SelectedSchemesList();
                            // Submitted schemes are not added to the recent documents; only the
                            // viewing path below records them.
                            if (openViewModel.ViewWhat == ViewWhat.Submit)
                            {
                                this.ViewModel.ViewerMainViewModel.SubmitSchemes(selectedSchemesToProcess);
                            }
                            else
                            {
                                this.ViewModel.ViewerMainViewModel.ViewSchemes(selectedSchemesToProcess, openViewModel.ViewWhat);
                                AddReportingRecentDocuments(selectedSchemesToProcess, openViewModel.ViewWhat, this.ViewModel);
                            }
                        }
                        else
                        {
                            ReportDefinition selectedReport = openViewModel.SelectedReportingItem.Report;
                            // A report is never viewed directly. It is wrapped in a scheme built
                            // from its delivery definition, and when no delivery definition is
                            // found the selection is dropped without any message.
                            DeliveryDefinition deliveryDefinition = ViewerMainViewModel.GetReportDeliveryDefinition(selectedReport);
                            if (deliveryDefinition != null)
                            {
                                OutputScheme scheme = ViewerMainViewModel.CreateReportWrapperScheme(selectedReport, deliveryDefinition);
                                if (openViewModel.ViewWhat == ViewWhat.Submit)
                                {
                                    this.ViewModel.ViewerMainViewModel.SubmitScheme(scheme);
                                }
                                else
                                {
                                    this.ViewModel.ViewerMainViewModel.ViewScheme(scheme, openViewModel.ViewWhat);
                                    AddReportingRecentDocuments(scheme, openViewModel.ViewWhat, this.ViewModel);
                                }
                            }
                        }
                    }
                    catch (DatabaseRecordNotExistException recordEx)
                    {
                        // Only a missing database record is caught and shown to the user; any
                        // other exception propagates out of Execute.
                        this.ViewModel.ShowExceptionMessage(recordEx);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick a stored output task, unwraps it into a scheme plus the ViewWhat it
        /// should run with, and then submits or views that scheme.
        /// </summary>
        internal class PerformTaskCmd : BaseCommand<ViewerBackstageViewModel>
        {
            public PerformTaskCmd(ViewerBackstageViewModel viewModel)
                : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.ViewerMainViewModel.IsInProcessBusy)
                {
                    return false;
                }
                // Unlike OpenReportItemCmd, this command does not check ExitAfterSubmit.
                return this.ViewModel.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None;
            }

            public override void Execute(object parameter)
            {
                SelectOutputTaskWindow selWindow = new SelectOutputTaskWindow();
                SelectOutputTaskViewModel selViewModel = new SelectOutputTaskViewModel(false);

                // Setting the owner keeps the modal dialog in front of the application's main
                // window.
                selWindow.Owner = Application.Current.MainWindow;
                selWindow.DataContext = selViewModel;
                bool? result = selWindow.ShowDialog();

                ViewWhat wahtToView;
                OutputScheme scheme;
                // The conditions short-circuit, so UnwrapOutputTask runs only after a confirmed
                // dialog with a selected task, and its out values are used only when it returns
                // true.
                if (result.GetValueOrDefault() &&
                    selViewModel.SelectedOutputTaskDependencyObject != null &&
                    CommandLineManager.UnwrapOutputTask(selViewModel.SelectedOutputTaskDependencyObject.OutputTask, out scheme, out wahtToView))
                {
                    if (wahtToView == ViewWhat.Submit)
                    {
                        this.ViewModel.ViewerMainViewModel.SubmitScheme(scheme);
                    }
                    else
                    {
                        this.ViewModel.ViewerMainViewModel.ViewScheme(scheme, wahtToView);
                        AddReportingRecentDocuments(scheme, wahtToView, this.ViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Needs a valid scheme selection and no active preview mode; unlike the open commands it
        /// does not check IsInProcessBusy.
        /// </summary>
        internal class CloseDocumentCmd : BaseCommand<ViewerBackstageViewModel>
        {
            public CloseDocumentCmd(ViewerBackstageViewModel viewModel)
                : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None &&
                this.ViewModel.ViewerMainViewModel.HasValidSchemeSelectionIndex &&
                !CommandLineManager.Instance.ExitAfterSubmit;
            }

            public override void Execute(object parameter)
            {
                ViewModel.ViewerMainViewModel.CloseDocument();
            }

        }
        /// <summary>
        /// Opens the options dialog at a chosen page; it overrides no CanExecute of its own.
        /// </summary>
        internal class ReportViewerOptionsCmd : BaseCommand<ViewerBackstageViewModel>
        {
            public ReportViewerOptionsCmd(ViewerBackstageViewModel viewModel)
                : base(viewModel) { }

            public override void Execute(object parameter)
            {
                OptionsWindow optionsWindow = new OptionsWindow();
                OptionsWindowViewModel optionsViewModel;
                OptionsWindowViewModel.InitialPage initialpage;
                // A ribbon CheckableCommandParameter or a null parameter opens the first page. Any
                // other parameter must be a boxed OptionsWindowViewModel.InitialPage value,
                // otherwise the unboxing cast throws.
                if (parameter is ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter ||
                    parameter == null)
                {
                    initialpage = OptionsWindowViewModel.InitialPage.First;
                }
                else
                {
                    initialpage = (OptionsWindowViewModel.InitialPage)parameter;
                }

                optionsViewModel = new OptionsWindowViewModel(this.ViewModel.ViewerMainViewModel, initialpage);
                optionsWindow.Owner = Application.Current.MainWindow;
                optionsWindow.DataContext = optionsViewModel;
                optionsWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Reopens an entry picked from a recent-document list. The entry arrives as a
        /// DocumentReference whose Tag holds the ReportingRecentDocument written by
        /// AddReportingRecentDocuments.
        /// </summary>
        internal class OpenRecentDocumentCmd : BaseCommand<ViewerBackstageViewModel>
        {
            public OpenRecentDocumentCmd(ViewerBackstageViewModel viewModel)
                : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.ViewerMainViewModel.IsInProcessBusy)
                {
                    return false;
                }
                return this.ViewModel.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None;
            }

            public override void Execute(object parameter)
            {
                ActiproSoftware.Windows.DocumentManagement.DocumentReference dr = parameter as ActiproSoftware.Windows.DocumentManagement.DocumentReference;
                if (dr != null)
                {
                    ReportingRecentDocument rrd;
                    rrd = dr.Tag as ReportingRecentDocument;
                    if (rrd != null)
                    {
                        // Item types are matched by their simple Name rather than by Type
                        // equality.
                        if (rrd.ItemType.Name == typeof(OutputScheme).Name)
                        {
                            // The inverse of the mapping in AddReportingRecentDocuments: IsPreview
                            // true reopens the scheme as ScanForIssues, and false reopens it as
                            // ViewPreview.
                            ViewWhat viewWhat = rrd.IsPreview ? ViewWhat.ScanForIssues : ViewWhat.ViewPreview;
                            // The item is fetched again by id from the entity cache, so its access
                            // flag and data come from the cache rather than from the stored entry.
                            OutputScheme scheme = EntityCacheFactory.Instance.GetCache<OutputScheme>().GetValue(rrd.OpenedItemId);
                            if (scheme != null)
                            {
                                // An item the user may not access shows a runtime access message
                                // and is not opened, but its entry stays in the list.
                                if (!scheme.IsAllowed)
                                {
                                    ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToScheme");
                                    return;
                                }
                                else
                                {
                                    // Reopening from the recent list does not call
                                    // AddReportingRecentDocuments again.
                                    this.ViewModel.ViewerMainViewModel.ViewScheme(scheme, viewWhat);
                                }

                            }
                            else
                            {
                                // A scheme the cache cannot find is not opened; its entry is
                                // removed from the recent schemes list instead.
                                ReportingRecentDocumentManager.ViewerSchemesInstance.RemoveDocument(rrd);
                            }
                        }
                        else if (rrd.ItemType.Name == typeof(ReportDefinition).Name)
                        {
                            // Report entries always reopen in Report mode, whatever IsPreview
                            // value was stored for them.
                            ViewWhat viewWhat = ViewWhat.Report;
                            ReportDefinition report = EntityCacheFactory.Instance.GetCache<ReportDefinition>().GetValue(rrd.OpenedItemId);
                            if (report != null)
                            {
                                if (!report.IsAllowed)
                                {
                                    ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
                                    return;
                                }
                                else
                                {
                                    // Templates are realised on the report before its delivery
                                    // definition is looked up and the report is wrapped as a
                                    // scheme; if no delivery definition is found, nothing is
                                    // viewed.
                                    ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, report, false);

                                    DeliveryDefinition deliveryDefinition = ViewerMainViewModel.GetReportDeliveryDefinition(report);
                                    if (deliveryDefinition != null)
                                    {
                                        OutputScheme scheme = ViewerMainViewModel.CreateReportWrapperScheme(report, deliveryDefinition);
                                        this.ViewModel.ViewerMainViewModel.ViewScheme(scheme, viewWhat);
                                    }
                                }
                               
                            }
                            else
                            {
                                // A report the cache cannot find has its entry removed from the
                                // recent reports list.
                                ReportingRecentDocumentManager.ViewerReportsInstance.RemoveDocument(rrd);
                            }
                        }
                    }
                    else
                    {
                        //Try to removing document if exists from scheme list
                        ReportingRecentDocumentManager.ViewerSchemesInstance.RemoveDocument(rrd);
                        //Try to removing document if exists from report list
                        ReportingRecentDocumentManager.ViewerReportsInstance.RemoveDocument(rrd);
                    }
                }
            }
        }

		#endregion  // Commands
    }
}
