/*
 * Drives a WPF report viewer window. It holds the output schemes chosen for viewing, the index of
 * the scheme on screen, the selected page thumbnail, zoom and page mode, and the ribbon commands.
 * Viewing runs ViewSchemes, then StartNewScheme, then ContextSelectionManager.TrySetScheme, then
 * SetCurrentView, which builds a PreviewView or SummaryView once ReleaseCurrentView has torn down
 * the previous one. Submitting runs Submit and ApplySummaryViewChanges, then either delivers
 * cached preview artefacts or goes through DoSubmitSchemeSelections and DoProcessScheme, which
 * collate and hand the result to a background delivery service or the in-process one. Delivery
 * status events may arrive on another thread and are marshalled through the view dispatcher before
 * bound properties change.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessExceptions.DataCollation;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.FusionIntegration;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Visibility = System.Windows.Visibility;
using Page = System.Windows.Controls.Page;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;
using Action = System.Action;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Each child view model (home tab, active preview tab, backstage, delivery panel, active
    /// preview) is handed this instance and reads its state back. So many setters here do no work
    /// of their own: they raise change notifications and call RequestInvalidateRequery on the
    /// children whose commands depend on the changed value.
    /// </summary>
    public class ViewerMainViewModel : BaseMainViewModel
    {
        #region Constants

        /// <summary>
        /// Threshold on PageRendering.ErrorMaximumSeverity that splits HasCriticalError from
        /// HasNonCriticalError. A maximum severity of 8 or more counts as critical; 7 or less
        /// counts as non-critical.
        /// </summary>
        private const int CriticalErrorSeverity = 8;
        #endregion

        #region Fields

        /// <summary>
        /// Static, so it is shared by every instance in the process.
        /// EventManager.RegisterClassHandler attaches to the ViewerMainWindow type itself, and
        /// registering again for a second viewer would make OnCloneCreated run twice per event.
        /// </summary>
        private static bool _qatHandlerAdded;
        /// <summary>
        /// Set once from the constructor's inProcess argument. When false,
        /// ExitApplicationOrCloseViewer may shut the whole application down; when true,
        /// WindowClosing releases the current view before cleanup.
        /// </summary>
        private bool _runningInProcess;
        /// <summary>
        /// Dispatcher of the thread that owns the views. Delivery callbacks, busy-state changes and
        /// the busy polling in WaitForInProcessBackgroundThreadsToFinish all go through it.
        /// </summary>
        private Dispatcher _viewDispatcher;
        /// <summary>
        /// Re-entrancy guard for ReleaseCurrentView. While it is set, a nested call does nothing
        /// and IsCancelPreviewAvailable reports false.
        /// </summary>
        private bool _processingReleaseCurrentView;
        private bool _previewingDesignerReport;
        private ViewerBackstageViewModel _viewerBackstageViewModel;
        private ViewerHomeTabViewModel _viewerHomeTabViewModel;
        private ViewerActivePreviewTabViewModel _viewerActivePreviewTabViewModel;
        private DeliveryTargetUserControlViewModel _deliveryTargetUserControlViewModel;
        private ActivePreviewViewModel _activePreviewViewModel;
        private PreviewViewModel _previewViewModel;
        private Page _currentView;
        private PageThumbnail _selectedPageThumbnail;
        private bool _shrinkToFitIsEnabled;
        private bool _shrinkToFitIsChecked;
        private bool _generalEnabled;
        private int _currentPageThumbnailIndex;
        private ViewWhat _viewWhatState;
        private bool _previewViewChecked;
        /// <summary>
        /// Parallel to _currentSchemesRuntimeRequirements: both lists are indexed by
        /// _currentPreviewSchemeIndex, so entry i of one describes entry i of the other.
        /// </summary>
        private List<OutputScheme> _currentSchemes;
        /// <summary>
        /// Rebuilt in ViewSchemes only when at least one scheme was selected. With an empty
        /// selection it keeps the old list, but HasValidSchemeSelectionIndex is then false, so the
        /// list is not read.
        /// </summary>
        private List<Helper.Output.OutputSchemeRuntimeRequirements> _currentSchemesRuntimeRequirements;
        /// <summary>
        /// Starts true from the constructor by writing the field directly, so no change
        /// notifications fire before the view model is fully built.
        /// </summary>
        private bool _pageProcessingInProgress;
        private bool _showDeliveryPanel;
        private string _statusBarInfoText;
        /// <summary>
        /// Created lazily the first time StatusBarInfoText receives non-empty text while the
        /// timeout is non-zero. Its Tick clears the text.
        /// </summary>
        private DispatcherTimer _statusBarTimer;
        /// <summary>
        /// -1 means no scheme is selected. HasValidSchemeSelectionIndex rejects it, so
        /// CurrentPreviewScheme and CurrentPreviewSchemeRuntimeRequirements return null.
        /// </summary>
        private int _currentPreviewSchemeIndex = -1;
        /// <summary>
        /// Seconds a status message stays before the timer clears it. A value of 0 stops
        /// StatusBarInfoText from arming the timer. WaitForInProcessBackgroundThreadsToFinish
        /// zeroes it for the length of a wait, and WindowClosing zeroes it for good.
        /// </summary>
        private int _statusBarTimerTimeout = 10;
        /// <summary>
        /// Passed to SchemeSubmissionOptions and ActivePreviewViewModel.Initialise.
        /// ChangeTextActivePreviewSession replaces it whenever the schemes, contexts or document
        /// change, so work tagged with the old id belongs to the previous selection.
        /// </summary>
        private Guid _textActivePreviewSessionId;
        private bool _findModeEnabled;
        private PageMode _pageMode;
        /// <summary>
        /// Page mode remembered across CloseDocument, which resets PageMode to Zoom. ViewSchemes
        /// restores it unless ResetPageModeForEachSelection asks for the initial mode instead.
        /// </summary>
        private PageMode _lastPageMode;
        /// <summary>
        /// Kept within 0.1 to 4.0 by the ZoomRate setter, ChangeZoom and CalculateZoomRate. Some
        /// paths write the field directly, which skips the view's scroll adjustment.
        /// </summary>
        private float _zoomRate = 1.0f;
        private bool _deliveryTargetApplyPending;
        private Visibility _schemeNavigationVisibility;
        private Visibility _closeViewerCommandVisibility = Visibility.Collapsed;
        private Visibility _refreshCommandVisibility = Visibility.Collapsed;
        private bool _isInProcessBusy;
        /// <summary>
        /// True only while CancelPreviewRendering releases the view. AllowSubmit refuses an
        /// in-process submit during that time.
        /// </summary>
        private bool _isCancelInProgress;
        /// <summary>
        /// These four images come from the ribbon's resources in the constructor. Any of them is
        /// null when the resource is missing or is not a BitmapImage.
        /// </summary>
        private BitmapImage _deliveryTargetEmailAttachmentImage;
        private BitmapImage _deliveryTargetEmailBodyImage;
        private BitmapImage _deliveryTargetFileImage;
        private BitmapImage _deliveryTargetPrinterImage;
        /// <summary>
        /// Created last in the constructor with NotifyContextChanged as its callback. Properties
        /// that read ContextSelectionManager must not be used before then.
        /// </summary>
        private ContextSelectionManager _contextSelectionManager;
        /// <summary>
        /// Found by InitializeActiveViewerWindow by walking up from the ribbon. It stays null when
        /// no ancestor is a ViewerMainWindow, and members that use it check for null.
        /// </summary>
        private ViewerMainWindow _viewerMainWindow;
        /// <summary>
        /// Signature used with Dispatcher.Invoke so that CheckIfBusy reads IsInProcessBusy on the
        /// view thread.
        /// </summary>
        private delegate bool CheckIfBusyDelegate(ViewerMainViewModel viewModel);
        private bool _inManagementIntegrationMode;
        /// <summary>
        /// Supplied by the host. RefreshContext calls it to fetch fresh external contexts, and a
        /// null function or a null result means the existing contexts are kept.
        /// </summary>
        private Func<IEnumerable<ExternalDataContext>> _refreshDataContextFunc;
        private bool _closePreviewAfterSubmit;
        /// <summary>
        /// Signature for BeginInvoke in UpdateJobStatusDispatcher, which posts UpdateJobStatus onto
        /// the view thread.
        /// </summary>
        private delegate void UpdateJobStatusDispatcherDelegate(DeliveryJob job, DeliveryStatus status);
        /// <summary>
        /// Set by Submit just before it waits for background work and closes the window. The setter
        /// raises no notification.
        /// </summary>
        private bool _closePending;
        #endregion

        #region Properties

        /// <summary>
        /// whether the preview/submit is running in the same process
        /// </summary>
        public bool RunningInProcess
        {
            get
            {
                return _runningInProcess;
            }
        }

        /// <summary>
        /// Access resources created on the UI thread
        /// </summary>
        public Dispatcher ViewDispatcher
        {
            get
            {
                return _viewDispatcher;
            }
        }

        public ViewerBackstageViewModel ViewerBackstageViewModel
        {
            get
            {
                return _viewerBackstageViewModel;
            }
        }

        /// <summary>
        /// Gets the ViewerHomeTabViewModel
        /// </summary>
        public ViewerHomeTabViewModel ViewerHomeTabViewModel
        {
            get
            {
                // Built on first read rather than in the constructor. It therefore exists by the
                // time any constructor setter asks it to requery. The active preview tab and
                // delivery panel view models below use the same lazy pattern.
                if (_viewerHomeTabViewModel == null)
                {
                    _viewerHomeTabViewModel = new ViewerHomeTabViewModel(this);
                }
                return _viewerHomeTabViewModel;
            }
        }

        /// <summary>
        /// Gets the ViewerActivePreviewTabViewModel
        /// </summary>
        public ViewerActivePreviewTabViewModel ViewerActivePreviewTabViewModel
        {
            get
            {
                if (_viewerActivePreviewTabViewModel == null)
                {
                    _viewerActivePreviewTabViewModel = new ViewerActivePreviewTabViewModel(this);
                }
                return _viewerActivePreviewTabViewModel;
            }
        }

        /// <summary>
        /// Gets the DeliveryTargetUserControlViewModel for delivery target panel
        /// </summary>
        public DeliveryTargetUserControlViewModel DeliveryTargetUserControlViewModel
        {
            get
            {
                if (_deliveryTargetUserControlViewModel == null)
                {
                    // CleanupOnClose nulls this field after calling its cleanup, so a read after
                    // that creates a fresh instance.
                    _deliveryTargetUserControlViewModel = new DeliveryTargetUserControlViewModel(this);
                }
                return _deliveryTargetUserControlViewModel;
            }
        }

        /// <summary>
        /// Gets the ActivePreviewViewModel
        /// </summary>
        public ActivePreviewViewModel ActivePreviewViewModel
        {
            get
            {
                return _activePreviewViewModel;
            }
        }

        /// <summary>
        /// Gets or Sets the current View for contents of designer page
        /// </summary>
        public Page CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                if (_currentView != value)
                {                    
                    // The active preview state belongs to the outgoing view, so it is reset before
                    // the new page is published. The constructor creates _activePreviewViewModel
                    // before any view can be set, which this line needs.
                    _activePreviewViewModel.Reset();
                    _currentView = value;
                    OnNonEntityPropertyChanged("CurrentView");

                    if (_currentView is PreviewView)
                    {
                        // A new PreviewView starts at 100% zoom. The field is written directly, so
                        // SetZoomScrollAdjust is not called for a view that has not been shown
                        // yet.
                        _zoomRate = 1.0f;
                        OnNonEntityPropertyChanged("ZoomRate");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the SelectedPageThumbnail
        /// </summary>
        public PageThumbnail SelectedPageThumbnail
        {
            get
            {
                return _selectedPageThumbnail;
            }
            set
            {
                if (_selectedPageThumbnail != value)
                {
                    // The old thumbnail's handler is removed before it is replaced. Otherwise
                    // ThumbnailImage updates from a page no longer shown would keep refreshing
                    // DrawingImage and shrink-to-fit.
                    if(_selectedPageThumbnail != null)
                        _selectedPageThumbnail.PropertyChanged -= SelectedPageThumbnail_PropertyChanged;
                    _selectedPageThumbnail = value;
                    OnNonEntityPropertyChanged("DrawingImage");

                    if (_selectedPageThumbnail != null)
                    {
                        _selectedPageThumbnail.PropertyChanged += SelectedPageThumbnail_PropertyChanged;
                        // ProcessShrinkToFitOption reads _selectedPageThumbnail without a null
                        // check, so it is only called inside this non-null branch.
                        ProcessShrinkToFitOption();
                    }

                    this.DeliveryTargetUserControlViewModel.ChangeActiveReport();
                    this.DeliveryTargetUserControlViewModel.SetShowDisplayTextOrEmailDetails();

                    // The delivery summary follows the shown page. With no report for the page it
                    // is cleared. A report whose overridden target is None falls back to the
                    // scheme's overridden definition, which is non-null because a report implies a
                    // valid scheme index. Otherwise the report's own overridden definition is
                    // used.
                    if (CurrentOutputReport == null)
                    {
                        this.ViewerHomeTabViewModel.SetDeliveryDetails(null);
                    }
                    else if (CurrentOutputReport.OverriddenDeliveryDefinition.TargetType == ReportEngine.Constants.TargetType.None)
                    {
                        //no report target, use the scheme's delivery details
                        this.ViewerHomeTabViewModel.SetDeliveryDetails(this.CurrentPreviewScheme.OverriddenDeliveryDefinition);
                    }
                    else
                    {
                        this.ViewerHomeTabViewModel.SetDeliveryDetails(this.CurrentOutputReport.OverriddenDeliveryDefinition);
                    }

                    // update the active preview model
                    if (_selectedPageThumbnail != null)
                        this.ActivePreviewViewModel.PageChanged(_selectedPageThumbnail);

                    OnNonEntityPropertyChanged("SelectedPageThumbnail");
                    OnNonEntityPropertyChanged("ShowDeliveryPanel");
                    OnNonEntityPropertyChanged("DynamicDocumentName");

                    // Requery requests go out after the notifications, so command states are
                    // re-evaluated against the new thumbnail and report.
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("CurrentOutputReport");
                    this.ViewerBackstageViewModel.RequestInvalidateRequery("CloseDocumentCommand");
                    this.DeliveryTargetUserControlViewModel.RequestInvalidateRequery("CurrentPreviewScheme");
                    this.ViewerActivePreviewTabViewModel.RequestInvalidateRequery("CurrentPage");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the active preview mode
        /// </summary>
        public ActivePreviewType ActivePreviewMode
        {
            get
            {
                return _activePreviewViewModel.Mode;
            }
            set
            {
                // Only the value is written here. ActivePreviewViewModel raises "Mode", and
                // OnActivePreviewViewModelPropertyChanged passes that on to
                // OnActivePreviewModeChange, which sends this class's notifications.
                if (_activePreviewViewModel.Mode != value)
                {
                    _activePreviewViewModel.Mode = value;
                }
            }
        }

        /// <summary>
        /// Gets if the active preview mode is on
        /// </summary>
        public bool IsActivePreviewMode
        {
            get
            {
                return _activePreviewViewModel.Mode != ActivePreviewType.None;
            }
        }

        /// <summary>
        /// Gets if the Mru items are still accessible
        /// * shouldn't be available when we're in active mode, in the middle of a processing operation, or when exiting after submit.
        /// </summary>
        public bool AllowMruAccess
        {
            get
            {
                // Every condition raises AllowMruAccess when it changes: OnActivePreviewModeChange
                // covers the mode and OnIsInProcessBusyChanged covers the busy flag.
                return _activePreviewViewModel.Mode == ActivePreviewType.None
                    && !_isInProcessBusy
                    && !CommandLineManager.Instance.ExitAfterSubmit;
            }
        }

        /// <summary>
        /// Gets or Sets the current initial page
        /// </summary>
        /// <remarks>defaults to page 1</remarks>
        public int InitialPageNumber
        {
            get 
            { 
                return ContextSelectionManager.InitialPageNumber; 
            }
            set
            {
                // The value lives in ContextSelectionManager, so the active preview tab is told
                // the value actually stored there rather than the incoming one.
                if (ContextSelectionManager.InitialPageNumber != value)
                {
                    ContextSelectionManager.InitialPageNumber = value;
                    ViewerActivePreviewTabViewModel.SetInitialPageNumber(ContextSelectionManager.InitialPageNumber);
                    OnNonEntityPropertyChanged("InitialPageNumber");
                }
            }
        }

        /// <summary>
        /// Gets the OutputReport for the current selected page thumbnail
        /// </summary>
        public OutputReport CurrentOutputReport
        {
            get
            {
                // Returns null unless a scheme index is valid, the view is a PreviewView and its
                // DataContext is a PreviewViewModel. ShowDeliveryPanel and the delivery detail
                // choice depend on this null.
                if (this.HasValidSchemeSelectionIndex && this.CurrentView is PreviewView)
                {
                    PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                    if (previewViewModel != null)
                    {
                        return previewViewModel.PageRendering.GetOutputReportByPageThumbnail(this.SelectedPageThumbnail);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or Sets the ShrinkToFitIsEnabled setting
        /// </summary>
        public bool ShrinkToFitIsEnabled
        {
            get
            {
                return _shrinkToFitIsEnabled;
            }
            set
            {
                if (_shrinkToFitIsEnabled != value)
                {
                    _shrinkToFitIsEnabled = value;
                    // Turning the option off also unchecks it, so a disabled shrink-to-fit never
                    // stays checked.
                    if (!_shrinkToFitIsEnabled)
                    {
                        ShrinkToFitIsChecked = false;
                    }
                    OnNonEntityPropertyChanged("ShrinkToFitIsEnabled");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("ShrinkToFitIsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the ShrinkToFitIsChecked setting
        /// </summary>
        public bool ShrinkToFitIsChecked
        {
            get
            {
                return _shrinkToFitIsChecked;
            }
            set
            {
                if (_shrinkToFitIsChecked != value)
                {
                    _shrinkToFitIsChecked = value;
                    OnNonEntityPropertyChanged("ShrinkToFitIsChecked");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("ShrinkToFitIsChecked");
                }
            }
        }

        /// <summary>
        /// Gets the represented image
        /// </summary>
        public DrawingImage DrawingImage
        {
            get
            {
                if (_selectedPageThumbnail != null)
                {
                    return _selectedPageThumbnail.DrawingImage;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or Sets the GeneralEnabled 
        /// </summary>
        public bool GeneralEnabled
        {
            get
            {
                return _generalEnabled;
            }
            set
            {
                if (_generalEnabled != value)
                {
                    _generalEnabled = value;
                    OnNonEntityPropertyChanged("GeneralEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the index of the currently selected scheme to preview
        /// </summary>
        public int CurrentPreviewSchemeIndex
        {
            get
            {
                return _currentPreviewSchemeIndex;
            }
            set
            {
                // The value is stored as given, with no range check. ShowGoToScheme clamps its
                // input, and the previous and next commands are only enabled inside the range. The
                // notifications list the properties computed from this index.
                if (_currentPreviewSchemeIndex != value)
                {
                    _currentPreviewSchemeIndex = value;
                    OnNonEntityPropertyChanged("CurrentPreviewSchemeIndex");
                    OnNonEntityPropertyChanged("StatusBarSchemeXofM");
                    OnNonEntityPropertyChanged("StatusBarPageYofN");
                    OnNonEntityPropertyChanged("CurrentPageThumbnailIndex");
                    OnNonEntityPropertyChanged("CurrentPreviewScheme");
                    this.DeliveryTargetUserControlViewModel.ChangeActiveScheme();
                }
            }
        }

        /// <summary>
        /// Gets the currently selected scheme to preview
        /// </summary>
        public OutputScheme CurrentPreviewScheme
        {
            get
            {
                // Returns null for -1 or any index at or past the list end. Callers such as
                // HasParameterInput test HasValidSchemeSelectionIndex first for this reason.
                if (this.HasValidSchemeSelectionIndex)
                {
                    return _currentSchemes[_currentPreviewSchemeIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the preview requirements of the currently selected scheme to preview
        /// </summary>
        public Helper.Output.OutputSchemeRuntimeRequirements CurrentPreviewSchemeRuntimeRequirements
        {
            get
            {
                if (this.HasValidSchemeSelectionIndex)
                {
                    // Same index as CurrentPreviewScheme, so the requirements always describe the
                    // scheme that CurrentPreviewScheme returns.
                    return _currentSchemesRuntimeRequirements[_currentPreviewSchemeIndex];
                }
                return null;
            }
        }
        
        /// <summary>
        /// Gets or Sets the CurrentImageIndex
        /// </summary>
        public int CurrentPageThumbnailIndex
        {
            get
            {
                return _currentPageThumbnailIndex;
            }
            set
            {
                // The thumbnail index is stored as given. The page commands and ShowGoToPage keep
                // it between 0 and TotalNumberOfPages - 1. Raising SelectedPageThumbnail lets
                // listeners for that name refresh as well.
                if (_currentPageThumbnailIndex != value)
                {
                    _currentPageThumbnailIndex = value;
                    OnNonEntityPropertyChanged("CurrentPageThumbnailIndex");
                    OnNonEntityPropertyChanged("StatusBarPageYofN");
                    OnNonEntityPropertyChanged("SelectedPageThumbnail");
                    this.DeliveryTargetUserControlViewModel.RequestInvalidateRequery("CurrentPreviewScheme");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("CurrentPageThumbnailIndex");
                }
            }
        }

        /// <summary>
        /// Gets the total number of available pages
        /// </summary>
        public int TotalNumberOfPages
        {
            get
            {
                // Counts the PreviewViewModel's thumbnails. It is 0 for a summary view, for no
                // view, or while no preview model is attached.
                int totalPages = 0;
                if (this.CurrentView is PreviewView)
                {
                    PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                    if (previewViewModel != null)
                    {
                        totalPages = previewViewModel.PageThumbnails.Count;
                    }
                }
                return totalPages;
            }
        }

        /// <summary>
        /// Gets or Sets the current ViewWhat state  |  Should only update via SetCurrentView
        /// </summary>
        public ViewWhat ViewWhatState
        {
            get
            {
                return _viewWhatState;
            }
            set
            {
                if (_viewWhatState != value)
                {
                    _viewWhatState = value;
                    // The thumbnail view counts as checked for both preview states, so a report
                    // preview enables the same page and zoom commands as a scheme preview.
                    this.PreviewViewChecked = 
                        (_viewWhatState == ViewWhat.Preview) || (_viewWhatState == ViewWhat.PreviewReport);
                    OnNonEntityPropertyChanged("ViewWhatState");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("ViewWhatState");
                    this.ViewerActivePreviewTabViewModel.RequestInvalidateRequery("ViewWhatState");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the page thumbnail view is visible
        /// </summary>
        public bool PreviewViewChecked
        {
            get
            {
                return _previewViewChecked;
            }
            set
            {
                if (_previewViewChecked != value)
                {
                    _previewViewChecked = value;
                    this.ViewerActivePreviewTabViewModel.RequestInvalidateRequery("PreviewViewChecked");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("PreviewViewChecked");
                    OnNonEntityPropertyChanged("PreviewViewChecked");
                    OnNonEntityPropertyChanged("EnableZoomControls");
                }
            }
        }

        /// <summary>
        /// Gets whether the zoom controls are enabled (false for non-paged data)
        /// </summary>
        public bool EnableZoomControls
        {
            get
            {
                // Zoom is offered only for a checked preview view with a model that is not a
                // single HTML preview.
                return this.PreviewViewChecked && this.PreviewViewModel != null && !this.PreviewViewModel.IsSingleHtmlPreview;
            }
        }

        /// <summary>
        /// Gets the CurrentSchemes 
        /// </summary>
        public List<OutputScheme> CurrentSchemes
        {
            get
            {
                return _currentSchemes;
            }
        }

        /// <summary>
        /// Gets or sets if the page processing is in progress
        /// </summary>
        public bool PageProcessingInProgress
        {
            get
            {
                return _pageProcessingInProgress;
            }
            set
            {
                if (_pageProcessingInProgress != value)
                {
                    // OnViewerMainViewModelPropertyChanged watches this property's name: when
                    // processing ends, it initialises the active preview. The other notifications
                    // refresh every status and error property derived from the rendering state.
                    _pageProcessingInProgress = value;

                    OnNonEntityPropertyChanged("PageProcessingInProgress");
                    OnNonEntityPropertyChanged("StatusBarSchemeXofM");
                    OnNonEntityPropertyChanged("TotalNumberOfPages");
                    OnNonEntityPropertyChanged("StatusBarPageYofN");
                    OnNonEntityPropertyChanged("DynamicDocumentName");
                    OnNonEntityPropertyChanged("HasError");
                    OnNonEntityPropertyChanged("HasCriticalError");
                    OnNonEntityPropertyChanged("HasNonCriticalError");
                    OnNonEntityPropertyChanged("HasParameterInput");
                    OnPropertyChanged("IsCancelPreviewAvailable");

                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("CurrentPageThumbnailIndex");
                    this.ViewerBackstageViewModel.RequestInvalidateRequery("CloseDocumentCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the delivery panel should be shown
        /// </summary>
        /// <remarks>Note, just because this is true doesn't mean a delivery panel will be shown, OutputReport must be valid also</remarks>
        public bool ShowDeliveryPanel
        {
            get
            {
                // The stored flag is combined with CurrentOutputReport, so the panel hides on
                // pages without a report even while the flag stays true.
                return _showDeliveryPanel && (this.CurrentOutputReport != null);
            }
            set
            {
                if (_showDeliveryPanel != value)
                {
                    _showDeliveryPanel = value;
                    OnNonEntityPropertyChanged("ShowDeliveryPanel");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("ShowDeliveryPanel");
                }
            }
        }

        /// <summary>
        /// Gets if there an error message available
        /// </summary>
        public bool HasError
        {
            get
            {
                bool hasError = false;

                if (this.CurrentView is PreviewView)
                {
                    PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                    if (previewViewModel != null)
                    {
                        // Unlike the critical and non-critical checks, this also requires a
                        // document to be shown (ViewWhatState not Nothing).
                        hasError = (this.ViewWhatState != ViewWhat.Nothing && previewViewModel.PageRendering.HasError);
                    }
                }

                return hasError;
            }
        }

        /// <summary>
        /// Gets if there's critical error available
        /// </summary>
        public bool HasCriticalError
        {
            get
            {
                bool hasCriticalError = false;

                if (this.CurrentView is PreviewView)
                {
                    PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                    if (previewViewModel != null)
                    {
                        // Example: ErrorMaximumSeverity 9 makes this true and HasNonCriticalError
                        // false; severity 3 gives the reverse. Both are false when
                        // PageRendering.HasError is false.
                        hasCriticalError = previewViewModel.PageRendering.HasError && previewViewModel.PageRendering.ErrorMaximumSeverity >= CriticalErrorSeverity;
                    }
                }

                return hasCriticalError;
            }
        }

        /// <summary>
        /// Gets if there's non-critical error available
        /// </summary>
        public bool HasNonCriticalError
        {
            get
            {
                bool hasNonCriticalError = false;

                if (this.CurrentView is PreviewView)
                {
                    PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                    if (previewViewModel != null)
                    {
                        hasNonCriticalError = previewViewModel.PageRendering.HasError && previewViewModel.PageRendering.ErrorMaximumSeverity < CriticalErrorSeverity;
                    }
                }

                return hasNonCriticalError;
            }
        }

        /// <summary>
        /// Gets if any schemes require parameters
        /// </summary>
        public bool HasParameterInput
        {
            get
            {
                // The valid-index check runs first, so CurrentPreviewScheme is non-null before its
                // DeliveryDefinition is read.
                return this.HasValidSchemeSelectionIndex && this.CurrentPreviewScheme.DeliveryDefinition.NeedsParameters;
            }
        }

        /// <summary>
        /// Gets or sets the page mode
        /// </summary>
        public PageMode PageMode
        {
            get
            {
                return _pageMode;
            }
            set
            {
                if(_pageMode != value)
                {
                    _pageMode = value; 
                    // Fit-width on a single non-paged preview resets zoom to 1 through the
                    // ZoomRate setter. A missing PreviewViewModel counts as paged and leaves the
                    // zoom unchanged.
                    if (_pageMode == PageMode.FitWidth)
                    {
                        if(this.PreviewViewModel?.IsSingleNonPagedPreview ?? false)
                            this.ZoomRate = 1f;
                    }
                    OnNonEntityPropertyChanged("PageMode");
                    this.ViewerHomeTabViewModel.RequestInvalidateRequery("PageMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the zoom rate
        /// </summary>
        public float ZoomRate
        {
            get
            {
                return _zoomRate;
            }
            set
            {
                // The value is clamped before the change test. Example: 5 becomes 4 and 0.05
                // becomes 0.1, and when the rate is already 4, setting 5 raises nothing.
                if (value < 0.1f)
                {
                    value = 0.1f;
                }
                else if (value > 4f)
                {
                    value = 4f;
                }

                if (_zoomRate != value)
                {
                    // The view receives the old and the new rate, so this call must come before
                    // the field is overwritten.
                    if (this.CurrentView is PreviewView)
                    {
                        (this.CurrentView as PreviewView).SetZoomScrollAdjust(_zoomRate, value);
                    }

                    _zoomRate = value;
                    OnNonEntityPropertyChanged("ZoomRate");
                }
            }
        }

        internal ContextSelectionManager ContextSelectionManager
        {
            get { return _contextSelectionManager; }
        }

        public bool ShowStatusBarContext
        {
            // True once a primary data context is selected. CanShowContextDetails reuses it.
            get { return this.ContextSelectionManager.PreviewPrimaryDataContext != null; }
        }

        public string StatusBarContextLabel
        {
            get { return this.ContextSelectionManager.StatusBarContextLabel; }
        }

        public string StatusBarContextDescription
        {
            get { return this.ContextSelectionManager.StatusBarContextDescription; }
        }

        /// <summary>
        /// Gets the current ParameterOutputContext selected by the user
        /// </summary>
        public Context CurrentParameterOutputContext
        {
            get
            {
                return this.ContextSelectionManager.PreviewParameterOutputContext;
            }
        }

        /// <summary>
        /// Gets the current context manager
        /// </summary>
        public IContextManager CurrentContextManager
        {
            get
            {
                return _contextSelectionManager.CurrentContextManager;
            }
        }

        /// <summary>
        /// Gets or Sets the SchemeNavigationVisibility
        /// </summary>
        public Visibility SchemeNavigationVisibility
        {
            get
            {
                return _schemeNavigationVisibility;
            }
            set
            {
                if (_schemeNavigationVisibility != value)
                {
                    _schemeNavigationVisibility = value;
                    OnNonEntityPropertyChanged("SchemeNavigationVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the IsInProcessBusy boolean
        /// </summary>
        public bool IsInProcessBusy
        {
            get
            {
                return _isInProcessBusy;
            }
            set
            {
                if (_isInProcessBusy != value)
                {
                    _isInProcessBusy = value;
                    OnIsInProcessBusyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or Sets the IsCancelInProgress boolean
        /// </summary>
        public bool IsCancelInProgress
        {
            get
            {
                return _isCancelInProgress;
            }
            set
            {
                if (_isCancelInProgress != value)
                {
                    _isCancelInProgress = value;
                    OnNonEntityPropertyChanged("IsCancelInProgress");
                }
            }
        }

        /// <summary>
        /// Indicates whether the changes to the Delivery Target combination have been applied (by the Apply button)
        /// </summary>
        public bool DeliveryTargetApplyPending
        {
            get
            {
                return _deliveryTargetApplyPending;
            }
            set
            {
                if (_deliveryTargetApplyPending != value)
                {
                    _deliveryTargetApplyPending = value;

                    OnPropertyChanged("DeliveryTargetApplyPending");
                    OnPropertyChanged("HideHtmlPreviewPages");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the StatusBarInfoText
        /// </summary>
        public string StatusBarInfoText
        {
            get
            {
                return _statusBarInfoText;
            }
            set
            {
                if (_statusBarInfoText != value)
                {
                    _statusBarInfoText = value;
                    OnPropertyChanged("StatusBarInfoText");
                    OnPropertyChanged("IsCancelPreviewAvailable");

                    // The timer is armed only for non-empty text and a non-zero timeout. Empty
                    // text, including the timer's own clear, leaves it stopped. With the default
                    // timeout of 10, a message set now is cleared about 10 seconds later by
                    // StatusBarTimer_Tick.
                    if (!string.IsNullOrEmpty(value) && _statusBarTimerTimeout != 0)
                    {
                        if (_statusBarTimer == null)
                        {
                            _statusBarTimer = new DispatcherTimer();
                            _statusBarTimer.Tick += new EventHandler(StatusBarTimer_Tick);
                            _statusBarTimer.Interval = new TimeSpan(0, 0, _statusBarTimerTimeout);
                            _statusBarTimer.IsEnabled = true;
                        }
                        else
                        {
                            _statusBarTimer.Interval = new TimeSpan(0, 0, _statusBarTimerTimeout);
                            _statusBarTimer.IsEnabled = true;
                        }
                    }
                }
            }
        }

        public bool HasValidSchemeSelectionIndex
        {
            get
            {
                // Example: with 3 schemes, indexes 0 to 2 are valid, while -1 (no selection) and 3
                // are not. CurrentSchemes is created in the constructor, so Count is safe to read.
                return this.CurrentPreviewSchemeIndex >= 0 && this.CurrentPreviewSchemeIndex < this.CurrentSchemes.Count;
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the CloseViewerCommand commands
        /// </summary>
        public Visibility CloseViewerCommandVisibility
        {
            get
            {
                return _closeViewerCommandVisibility;
            }
            set
            {
                if(_closeViewerCommandVisibility != value)
                {
                    _closeViewerCommandVisibility = value;
                    OnNonEntityPropertyChanged("CloseViewerCommandVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the RefreshContext commands
        /// </summary>
        public Visibility RefreshCommandVisibility
        {
            get
            {
                return _refreshCommandVisibility;
            }
            set
            {
                if(_refreshCommandVisibility != value)
                {
                    _refreshCommandVisibility = value;
                    OnNonEntityPropertyChanged("RefreshCommandVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the PreviewViewModel
        /// </summary>
        public PreviewViewModel PreviewViewModel
        {
            get
            {
                return _previewViewModel;
            }
            set
            {
                if (_previewViewModel != value)
                {
                    _previewViewModel = value;
                    OnPropertyChanged("IsCancelPreviewAvailable");
                    OnPropertyChanged("PreviewViewModel");
                    OnNonEntityPropertyChanged("EnableZoomControls");
                }
            }
        }

        /// <summary>
        /// Get if the user has the ability to cancel preview rendering
        /// </summary>
        public bool IsCancelPreviewAvailable
        {
            get 
            {
                // Cancelling needs a preview model and rendering in progress. It is refused while
                // ReleaseCurrentView is already tearing the view down.
                if (_previewViewModel != null && this.PageProcessingInProgress && !_processingReleaseCurrentView)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ProcessSubmitInProcess
        {
            get
            {
                // When true, submits run in-process and AllowSubmit requires the viewer to be
                // idle. Otherwise DoProcessScheme first tries the background delivery service.
                return SystemSettings.Instance.UseBackgroundInProcess;
            }
        }

        public Services.DeliveryServiceCallback.DeliveryServiceStatus CurrentDeliveryServiceStatus
        {
            get
            {
                return OutputSchemeDeliveryHelper.DeliveryServiceDisplayStatus;
            }
        }

        /// <summary>
        /// Gets the text active preview session id
        /// </summary>
        public Guid TextActivePreviewSessionId
        {
            get { return _textActivePreviewSessionId; }
        }

        /// <summary>
        /// Gets whether the context deselect but should not be available
        /// </summary>
        internal bool IsModelessContextInputSuppressed
        {
            get
            {
                // Context editing is suppressed only in modeless mode with a primary context
                // selected, and only when the command line suppresses selection for that context's
                // preferred adaptor.
                if (CommandLineManager.Instance.IsModeless && this.ContextSelectionManager.PreviewPrimaryDataContext != null)
                {
                    string preferredAdaptor = this.ContextSelectionManager.PreviewPrimaryDataContext.PreferredAdaptor;
                    if (CommandLineManager.Instance.SupressContextSelection(preferredAdaptor))
                        return true;
                }
                return false;
            }
        }

        public bool InstrumentationEnabled
        {
            get
            {
                return InstrumentationManager.Instance.IsLogging;
            }
        }

        /// <summary>
        /// Gets or sets the FindModeEnabled setting
        /// </summary>
        public bool FindModeEnabled
        {
            get
            {
                return _findModeEnabled;
            }
            set
            {
                if (_findModeEnabled != value)
                {
                    _findModeEnabled = value;
                    OnPropertyChanged("FindModeEnabled");
                }
            }
        }

        public bool PreviewingDesignerReport
        {
            get
            {
                return _previewingDesignerReport;
            }
            set
            {
                if (_previewingDesignerReport != value)
                {
                    _previewingDesignerReport = value;
                    OnPropertyChanged("PreviewingDesignerReport");
                }
            }
        }

        /// <summary>
        /// Indicates whether the preview pages should be hidden
        /// </summary>
        public bool HideHtmlPreviewPages
        {
            get
            {
                // Three sources feed this property, and each raises HideHtmlPreviewPages:
                // OnActivePreviewModeChange, OnApplicationMenuOpenChanged and the
                // DeliveryTargetApplyPending setter.
                return (this.ActivePreviewMode != ActivePreviewType.None || MainRibbon.IsApplicationMenuOpen || this.DeliveryTargetApplyPending);
            }
        }

        public bool InManagementIntegrationMode
        {
            get
            {
                return _inManagementIntegrationMode;
            }
            set
            {
                _inManagementIntegrationMode = value;
            }
        }

        public Func<IEnumerable<ExternalDataContext>> RefreshDataContextFunc
        {
            get
            {
                return _refreshDataContextFunc;
            }
            set
            {
                _refreshDataContextFunc = value;
            }
        }

        /// <summary>
        /// Whether the preview should be closed after submit.
        /// False by default, but SubmitCommand can be used to alter this setting.
        /// ClosePending will be non-false when SubmitCommand is executed and the value of ClosePreviewAfterSubmit is true.
        /// </summary>
        public bool ClosePreviewAfterSubmit
        {
            get
            {
                return _closePreviewAfterSubmit;
            }
            set
            {
                // ApplySettings sets this from EnableSubmitAndClose. Submit reads it after
                // submitting to decide whether to close.
                UpdateProperty<bool>("ClosePreviewAfterSubmit", ref this._closePreviewAfterSubmit, value);
            }
        }

        public bool ClosePending
        {
            get
            {
                return _closePending;
            }
            set
            {
                // Plain auto-style property with no notification. Submit sets it to true before
                // closing.
                _closePending = value;
            }
        }

        /// <summary>
        /// Finds the containing viewer window.
        /// </summary>
        public ViewerMainWindow ActiveViewerWindow
        {
            get
            {
                // Found once during construction by walking the ribbon's parent chain. It can be
                // null.
                return _viewerMainWindow;
            }
        }

        public string WindowTitle
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("ViewerMainWindow_WindowTitle");
            }
        }

        #endregion

        #region Dynamic Text Properties

        /// <summary>
        /// Gets the current selected report/scheme name
        /// </summary>
        public string DynamicDocumentName
        {
            get
            {
                string completeSchemeName = string.Empty;
                string completeReportName = string.Empty;
                // Scheme preview and summary format both the scheme name and the report name. With
                // an invalid index both names stay empty, but the format string is still applied.
                // A report preview shows only the report name; any other state shows nothing.
                switch (this.ViewWhatState)
                {
                    case ViewWhat.Preview:
                    case ViewWhat.SchemeSummary:
                        if (this.HasValidSchemeSelectionIndex)
                        {
                            completeSchemeName = this.CurrentPreviewScheme.UiName;
                            completeReportName = GetSelectedReportName();
                        }
                        return string.Format(ReportingResourceHelper.GetResourceString("ViewerMainWindow_Scheme_DocumentName"), completeSchemeName, completeReportName);
                    case ViewWhat.PreviewReport:
                        completeReportName = GetSelectedReportName();
                        return string.Format(ReportingResourceHelper.GetResourceString("ViewerMainWindow_Report_DocumentName"), completeReportName);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets statusbar scheme #/#
        /// </summary>
        public string StatusBarSchemeXofM
        {
            get
            {
                // Example: index 1 of 3 schemes shows 2 and 3. With no selection (-1) it shows 0
                // and the count.
                return string.Format(ReportingResourceHelper.GetResourceString("StatusBar_SchemeXofM"), this.CurrentPreviewSchemeIndex + 1, this.CurrentSchemes.Count);
            }
        }

        /// <summary>
        /// Gets statusbar page #/#
        /// </summary>
        public string StatusBarPageYofN
        {
            get
            {
                // While pages are still rendering, the total is not final, so only the current
                // page number is shown. Once rendering ends and pages exist, both numbers are
                // shown.
                if (this.PageProcessingInProgress)
                {
                    return string.Format(ReportingResourceHelper.GetResourceString("StatusBar_PageYofBlank"), this.CurrentPageThumbnailIndex + 1);
                }
                else if (this.TotalNumberOfPages > 0)
                {
                    return string.Format(ReportingResourceHelper.GetResourceString("StatusBar_PageYofN"), this.CurrentPageThumbnailIndex + 1, this.TotalNumberOfPages);
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString("StatusBar_NoPages");
                }
            }
        }
        #endregion
        #region Commands

        public ICommand SubmitCommand { get; private set; }

        public ICommand PreviewViewCommand { get; private set; }

        public ICommand SummaryViewCommand { get; private set; }

        public ICommand PrimarySelectionCommand { get; private set; }

        public ICommand SecondarySelectionCommand { get; private set; }

        public ICommand RefreshContextCommand { get; private set; }

        public ICommand ParameterInputCommand { get; private set; }

        public ICommand ParameterDeleteCommand { get; private set; }

        public ICommand GotoSchemeDialogCommand { get; private set; }

        public ICommand GotoPageDialogCommand { get; private set; }

        public ICommand ContextSelectionDetailsCommand { get; private set; }

        public ICommand ShowRenderingErrorsCommand { get; private set; }

        public ICommand ShowInstrumentationLogCommand { get; private set; }

        public ICommand HelpCommand { get; private set; }

        public ICommand SetZoomCommand { get; private set; }

        public ICommand PreviewSizeChangedCommand { get; private set; }

        public ICommand PreviousContextCommand { get; private set; }

        public ICommand NextContextCommand { get; private set; }

        public ICommand PreviousSchemeCommand { get; private set; }

        public ICommand NextSchemeCommand { get; private set; }

        public ICommand PreviousPageCommand { get; private set; }

        public ICommand NextPageCommand { get; private set; }

        public ICommand FirstPageCommand { get; private set; }

        public ICommand LastPageCommand { get; private set; }

        public ICommand ChangeZoomCommand { get; private set; }

        public ICommand ExitApplicationOrCloseViewerCommand { get; private set; }

        public ICommand CancelPreviewRenderingCommand { get; private set; }

        public ICommand LaunchQueueManagementTrayCommand { get; private set; }

        public ICommand WindowClosingCommand { get; private set; }

        #endregion
        ///<summary>
        /// Constructor
        /// </summary>
        public ViewerMainViewModel(Dispatcher viewDispatcher, Ribbon mainRibbon, bool inProcess)
            : base(mainRibbon)
        {
            // The ribbon's parent window is located first; the base constructor receives
            // mainRibbon before this body runs. Each command below pairs an execute method with an
            // optional CanExecute method, which the command system re-queries after the
            // RequestInvalidateRequery calls and after OnInvalidateRequerySuggested.
            InitializeActiveViewerWindow();

            _viewDispatcher = viewDispatcher;
            _runningInProcess = inProcess;

            //Commands
            this.SubmitCommand = new DelegateCommand(Submit, CanExecuteSubmit);
            this.PreviewViewCommand = new DelegateCommand(ViewPreview, CanExecuteViewPreview);
            this.SummaryViewCommand = new DelegateCommand(ViewSummary, CanExecuteViewSummary);

            this.PrimarySelectionCommand = new DelegateCommand(SelectPrimaryContext, CanExecuteSelectPrimaryContext);
            this.SecondarySelectionCommand = new DelegateCommand(SelectSecondaryContext, CanExecuteSelectSecondaryContext);
            this.RefreshContextCommand = new DelegateCommand(RefreshContext, CanExecuteRefreshContext);

            this.ParameterInputCommand = new DelegateCommand(ShowParameterInput, CanExecuteParameterInput);
            this.ParameterDeleteCommand = new DelegateCommand(ShowParameterDelete, CanExecuteParameterDelete);

            this.GotoSchemeDialogCommand = new DelegateCommand(ShowGoToScheme, CanExecuteGoToScheme);
            this.GotoPageDialogCommand = new DelegateCommand(ShowGoToPage, CanExecuteGoToPage);
            this.ContextSelectionDetailsCommand = new DelegateCommand(ShowContextDetails, CanShowContextDetails);
            this.ShowRenderingErrorsCommand = new DelegateCommand(ShowRenderingErrors);
            this.ShowInstrumentationLogCommand = new DelegateCommand(ShowInstrumentationLog, CanExecuteShowInstrumentationLog);
            this.HelpCommand = new DelegateCommand(ShowHelp);

            this.SetZoomCommand = new DelegateCommand(ShowSetZoom, CanExecuteSetZoom);
            this.PreviewSizeChangedCommand = new DelegateCommand(ProcessPreviewViewSizeChange);

            this.PreviousContextCommand = new DelegateCommand(PreviousContext, CanExecutePreviousContext);
            this.NextContextCommand = new DelegateCommand(NextContext, CanExecuteNextContext);

            this.PreviousSchemeCommand = new DelegateCommand(PreviousScheme, CanExecutePreviousScheme);
            this.NextSchemeCommand = new DelegateCommand(NextScheme, CanExecuteNextScheme);

            this.PreviousPageCommand = new DelegateCommand(PreviousPage, CanExecutePreviousPage);
            this.NextPageCommand = new DelegateCommand(NextPage, CanExecuteNextPage);

            this.FirstPageCommand = new DelegateCommand(FirstPage, CanExecuteFirstPage);
            this.LastPageCommand = new DelegateCommand(LastPage, CanExecuteLastPage);

            this.ChangeZoomCommand = new DelegateCommand(ChangeZoom, CanExecuteChangeZoom);

            this.ExitApplicationOrCloseViewerCommand = new DelegateCommand(ExitApplicationOrCloseViewer);

            this.CancelPreviewRenderingCommand = new DelegateCommand(CancelPreviewRendering, CanExecuteCancelPreviewRendering);

            this.LaunchQueueManagementTrayCommand = new DelegateCommand(LaunchQueueManagementTray);
            this.WindowClosingCommand = new DelegateCommand(WindowClosing);

            // A session id exists from the start, so submits and active previews always carry one.
            _textActivePreviewSessionId = Guid.NewGuid();

            // RenderOptions.ProcessRenderMode applies to the whole process, so turning
            // acceleration off here also affects every other WPF window in it.
            if (SystemSettings.Instance.TurnOffHardwareGraphicsAcceleration || (ReportViewerSettings.Instance.TurnOffHardwareGraphicsAcceleration))
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                SuiteLogger.Instance.WriteInfo("Reports Viewer - WPF hardware graphics acceleration disabled.", null);
            }

            // The close command is shown only when the viewer is hosted, and the refresh command
            // only in modeless mode.
            if (CommandLineManager.Instance.IsHosted)
            {
                this.CloseViewerCommandVisibility = Visibility.Visible;
            }
            else
            {
                this.CloseViewerCommandVisibility = Visibility.Collapsed;
            }

            if (CommandLineManager.Instance.IsModeless)
            {
                this.RefreshCommandVisibility = Visibility.Visible;
            }
            else
            {
                this.RefreshCommandVisibility = Visibility.Collapsed;
            }

            // set theme
            if (CommandLineManager.Instance.HostWindow == null)
            {
                // The theme is set only when no host window is supplied, which leaves a host's
                // theme untouched.
                ThemeManager.CurrentTheme = ThemeName.Office2016BlueWhite.ToString();
            }

            // GetDeliveryTargetImage returns these images per target type. A missing resource
            // simply gives no image.
            _deliveryTargetEmailAttachmentImage = mainRibbon.TryFindResource(ResourceKeys.TargetTypeEmailAttachmentImage16Key) as BitmapImage;
            _deliveryTargetEmailBodyImage = mainRibbon.TryFindResource(ResourceKeys.TargetTypeEmailBodyImage16Key) as BitmapImage;
            _deliveryTargetFileImage = mainRibbon.TryFindResource(ResourceKeys.TargetTypeFileImage16Key) as BitmapImage;
            _deliveryTargetPrinterImage = mainRibbon.TryFindResource(ResourceKeys.TargetTypePrinterImage16Key) as BitmapImage;

            // Setup the scheme collection
            _currentSchemes = new List<OutputScheme>();
            // The list must exist before anything reads CurrentSchemes, because
            // HasValidSchemeSelectionIndex dereferences it.
            _pageProcessingInProgress = true;

            // The configured initial mode is kept for the first ViewSchemes, while no document is
            // open the viewer sits in Zoom mode.
            _lastPageMode = ReportViewerSettings.Instance.InitialPageMode;
            this.PageMode = PageMode.Zoom;

            // Both subscriptions are removed again in DisconnectHandlers.
            OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged += OnInProcessDeliveryServiceStatusChanged;
            OutputSchemeDeliveryHelper.DeliveryServiceStatusChanged += OnDeliveryServiceStatusChanged;

            // Guarded by the static flag so that the class handler is registered only once per
            // process, whatever the number of viewers.
            if (_qatHandlerAdded == false)
            {
                EventManager.RegisterClassHandler(typeof(ViewerMainWindow), ActiproSoftware.Windows.Controls.Ribbon.UI.CloneService.CloneCreatedEvent, new EventHandler<ActiproSoftware.Windows.DependencyObjectItemRoutedEventArgs>(Designer.WindowManager.OnCloneCreated));
                _qatHandlerAdded = true;
            }

            // View models

            _viewerBackstageViewModel = new ViewerBackstageViewModel(this);
            // Created before anything can set CurrentView or read ActivePreviewMode, since both
            // dereference it.
            _activePreviewViewModel = new ActivePreviewViewModel(mainRibbon, this);

            // Listening to its own PropertyChanged lets a "PageProcessingInProgress" change start
            // the active preview once rendering finishes.
            _activePreviewViewModel.PropertyChanged += OnActivePreviewViewModelPropertyChanged;
            this.PropertyChanged += OnViewerMainViewModelPropertyChanged;
            mainRibbon.IsApplicationMenuOpenChanged += OnApplicationMenuOpenChanged;

            // The same settings are applied at start-up and when changed at runtime.
            ApplySettings();

            if (CommandLineManager.Instance.ShowWindow)
                ReportingTaskMonitorUI.Initialise();

            // Created last: NotifyContextChanged reads ViewerActivePreviewTabViewModel and
            // ContextSelectionManager, which are only safe to use from this point.
            _contextSelectionManager = new ContextSelectionManager(NotifyContextChanged);
        }

        /// <summary>
        /// Routes the ribbon's customize-QAT command to the options window on its QAT page through
        /// customizeQuickAccessToolBarCommand_Execute.
        /// </summary>
        public void AttachRoutedCommandHandlers(Window window)
        {
            // QuickAccessToolBar
            window.CommandBindings.Add(new CommandBinding(ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommands.CustomizeQuickAccessToolBar,
                customizeQuickAccessToolBarCommand_Execute));
        }

        /// <summary>
        /// Applies any command line context to the context selection manager
        /// </summary>
        /// <param name="externalContexts"></param>
        public void ApplyCommandLineContext(IEnumerable<ExternalDataContext> externalContexts)
        {
            this.ContextSelectionManager.ApplyCommandLineContext(externalContexts);
        }

        /// <summary>
        /// Handles ViewerMainWindow's Loaded event
        /// </summary>
        public void ViewerMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so command-line processing runs only on the first
            // Loaded of the window.
            Window window = sender as Window;
            window.Loaded -= new RoutedEventHandler(ViewerMainWindowLoaded);
            // The command line may open schemes through this instance, which is why ViewWhatState
            // is checked only after this call.
            CommandLineManager.Instance.ProcessCommandLineOption(this);

            // When the command line says processing cannot continue, the window closes before
            // anything is shown.
            if (!CommandLineManager.Instance.CanContinue)
            {
                window.Close();
                return;
            }

            // When the command line opened nothing, the application menu opens so the user can
            // pick a scheme.
            if (this.ViewWhatState == ViewWhat.Nothing)
                MainRibbon.IsApplicationMenuOpen = true;
        }

        /// <summary>
        /// Command method for viewing a single scheme
        /// </summary>
        public void ViewScheme(OutputScheme selectedScheme, ViewWhat viewWhat)
        {
            // A single scheme goes through the multi-scheme path as a list of one.
            List<OutputScheme> listOfOneScheme = new List<OutputScheme>();
            listOfOneScheme.Add(selectedScheme);
            ViewSchemes(listOfOneScheme, viewWhat);
        }

        /// <summary>
        /// Command method for viewing a multiple schemes
        /// </summary>
        public void ViewSchemes(List<OutputScheme> selectedSchemes, ViewWhat viewWhat)
        {
            // A new session id is generated first, so nothing left from a previous selection is
            // matched to these schemes.
            ChangeTextActivePreviewSession();

            foreach (OutputScheme scheme in selectedSchemes)
            {
                // All schemes are refreshed before templates are realised for the whole batch.
                // Each is then pre-processed and prepared, in that order.
                Helper.Output.SyncHelper.RefreshScheme(scheme, false);                
            }

            ReportDefinitionManagerBC.RealiseTemplatesForEntities<OutputScheme>(null, selectedSchemes, false);

            foreach (OutputScheme scheme in selectedSchemes)
            {
                // Report needs must be applied before PrepareForProcessing so the scheme's
                // delivery definition already reflects them.
                PreProcessReportDefinitions(scheme);
                OutputSchemeManagerBC.PrepareForProcessing(scheme);                
            }

            // The page mode is chosen before the view is built so the new preview opens in the
            // right mode.
            if (ReportViewerSettings.Instance.ResetPageModeForEachSelection)
            {
                this.PageMode = ReportViewerSettings.Instance.InitialPageMode;
            }
            else
            {
                this.PageMode = _lastPageMode;
            }

            this.ViewWhatState = viewWhat;
            // A single report preview disables the general commands: CanExecuteViewPreview and
            // CanExecuteViewSummary both require GeneralEnabled.
            this.GeneralEnabled = !(viewWhat == ViewWhat.PreviewReport);
            
            // CurrentSchemes is cleared and refilled rather than replaced, so the list instance
            // stays the same. Each scheme then gets a runtime requirements entry at the same
            // index.
            CurrentSchemes.Clear();
            CurrentSchemes.AddRange(selectedSchemes);
            if (CurrentSchemes.Count > 0)
            {
                this._currentSchemesRuntimeRequirements = new List<Helper.Output.OutputSchemeRuntimeRequirements>(CurrentSchemes.Count);
                foreach (OutputScheme scheme in CurrentSchemes)
                {
                    this._currentSchemesRuntimeRequirements.Add(new Helper.Output.OutputSchemeRuntimeRequirements(scheme));
                }                
            }
            // Selects scheme 0 and fires the index notifications even when the index was already
            // 0.
            StartNewScheme();

            // When the context manager cannot take the first scheme's requirements, the document
            // closes instead of showing an empty view.
            if (ContextSelectionManager.TrySetScheme(this.CurrentPreviewSchemeRuntimeRequirements))
            {
                SetCurrentView(0);
            }
            else
            {
                CloseDocument();
            }
        }

        /// <summary>
        /// Command method for submitting a scheme
        /// </summary>
        public void SubmitScheme(OutputScheme schemeToProcess)
        {
            // In headless mode a command-line request is generated for the scheme before it is
            // processed.
            if (HeadlessProcessingHelper.IsProcessingHeadless
                && schemeToProcess != null)
            {
                HeadlessProcessingHelper.GenerateCommandLineRequest(schemeToProcess);
            }

            Helper.Output.SyncHelper.RefreshScheme(schemeToProcess);
            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = new Helper.Output.OutputSchemeRuntimeRequirements(schemeToProcess);
            // A separate manager, with no change callback, is filled from the command-line
            // contexts only. The preview's own ContextSelectionManager and its selections are left
            // untouched.
            ContextSelectionManager cmdLionContextSelectionManager = new ContextSelectionManager(null);

            cmdLionContextSelectionManager.ApplyCommandLineContext(CommandLineManager.Instance.ExternalDataContexts);


            try
            {
                // When TrySetScheme fails, nothing is submitted and no error is raised here.
                if (cmdLionContextSelectionManager.TrySetScheme(schemeRequirements))
                {
                    OutputContextHelper.CopyEmailParametersToDeliveryData(schemeRequirements.Scheme,

                    cmdLionContextSelectionManager.PreviewParameterOutputContext);

                    // Email parameters from the parameter context are copied into the delivery
                    // data before submitting, so the delivery uses them.
                    DoSubmitSchemeSelections(cmdLionContextSelectionManager);

                    if (HeadlessProcessingHelper.IsProcessingHeadless)
                    {
                        HeadlessProcessingHelper.SetSubmitCompleted();
                    }
                }
            }
            catch (HeadlessProcessingException ex)
            {
                // Only HeadlessProcessingException is handled here; it goes to the shared
                // exception helper. Any other exception reaches the caller.
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
            }
        }

        /// <summary>
        /// Command method for submitting multiple schemes
        /// </summary>
        public void SubmitSchemes(List<OutputScheme> schemesToSubmit)
        {
            // Schemes are submitted one after another, each with its own command-line context
            // manager.
            foreach (OutputScheme scheme in schemesToSubmit)
            {
                SubmitScheme(scheme);
            }
        }

        /// <summary>
        /// Gets the DeliveryDefinition that should be used for a report wrapper scheme
        /// </summary>
        /// <remarks>Will prompt user if necessary</remarks>
        public static DeliveryDefinition GetReportDeliveryDefinition(ReportDefinition reportDefinition)
        {
            // The default definition allows editing the email body and subject. The report's needs
            // are then applied, and the user may adjust the result in the configuration dialog.
            DeliveryDefinition overriddenDeliveryDefinition = DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, reportDefinition.Name);
            overriddenDeliveryDefinition.EmailAllowBodyEdit = true;
            overriddenDeliveryDefinition.EmailAllowSubjectEdit = true;

            bool usesUnits, usesLocalization, hasCriSettings, hasSettings;
            // When any of the four cached needs is unknown, all four are reloaded together.
            // Otherwise the cached values are used as they are.
            if (!reportDefinition.UsesUnits.HasValue
                || !reportDefinition.UsesLocalization.HasValue
                || !reportDefinition.HasSettings.HasValue
                || !reportDefinition.HasCriSettings.HasValue)
            {
                ReportEngineHelper.LoadReportDefinitionNeeds(reportDefinition, out usesUnits, out usesLocalization, out hasCriSettings, out hasSettings);
            }
            else
            {
                usesUnits = reportDefinition.UsesUnits.Value;
                usesLocalization = reportDefinition.UsesLocalization.Value;
                hasCriSettings = reportDefinition.HasCriSettings.Value;
                hasSettings = reportDefinition.HasSettings.Value;
            }

            overriddenDeliveryDefinition.ApplyReportRequirements(usesUnits, usesLocalization, hasCriSettings, hasSettings);


            var reportDefinitions = new ReportDefinition[] { reportDefinition };
            // A dialog that does not complete with success gives null. Callers treat null as the
            // user cancelling.
            bool completedOk = ConfigureDeliveryHelper.ConfigureDeliveryDefinition(overriddenDeliveryDefinition, ConfigureDeliveryDefinitionViewModel.ConfigurationType.ReportDeliveryDefinition, reportDefinition, reportDefinitions, false, false);

            return completedOk ? overriddenDeliveryDefinition : null;
        }


        /// <summary>
        /// Creates a scheme to wrap a report
        /// </summary>
        /// <param name="reportDefinition">a report to be wrapped</param>
        /// <returns>a scheme wrapping 'reportDefinition'</returns>
        public static OutputScheme CreateReportWrapperScheme(ReportDefinition reportDefinition, DeliveryDefinition deliveryDefinition)
        {
            // The wrapper report gets a fresh id, empty Guids and an empty SqlBinary. Its
            // definition and delivery come only from the arguments.
            OutputReport outReport = new OutputReport(Guid.NewGuid(), Guid.Empty, Guid.Empty, 0, null, new SqlBinary(), null, null);
            outReport.DeliveryDefinition = deliveryDefinition;
            outReport.ReportDefinition = reportDefinition;
            // The template is parsed only to copy a prerequisite command. A null parse result or
            // an empty command id leaves the report without one.
            Report rep = new RDLParser(reportDefinition.Template, reportDefinition.Id).Parse();
            if (rep?.ReportDefinition.ExSections != null
                && rep.ReportDefinition.ExSections.PrerequisiteCommandId != Guid.Empty)
            {
                outReport.PrerequisiteCommandId = rep.ReportDefinition.ExSections.PrerequisiteCommandId;
                outReport.PrerequisiteCommandConfiguration = rep.ReportDefinition.ExSections.PrerequisiteCommandConfiguration;
            }

            // The scheme takes the report's name, description and image, and uses the same
            // delivery definition object as the report.
            OutputScheme outScheme = new OutputScheme()
            {
                Name = reportDefinition.Name,
                Description = reportDefinition.Description,
                SharedImage = reportDefinition.SharedImage,
                DeliveryDefinition = deliveryDefinition
            };
            outScheme.GetEditableOutputReports().Add(outReport);

            // The wrapper gets a default collation flow so it can be collated like any other
            // scheme.
            OutputSchemeManagerBC.PopulateDefaultCollationFlow(outScheme, true);

            return outScheme;
        }

        /// <summary>The page asked for when the preview of the form shown is built again: its first.</summary>
        public const int PreviewCurrentForm = 0;

        /// <summary>
        /// Sets the current view
        /// </summary>
        public void SetCurrentView(int selectedPageThumbnailIndex)
        {
            // Rebuilds the view for the current ViewWhatState, for example after the scheme index
            // or the parameters change.
            SetCurrentView(this.ViewWhatState, selectedPageThumbnailIndex);
        }

        /// <summary>
        /// Sets the current view
        /// </summary>
        public void SetCurrentView(ViewWhat desiredState, int selectedPageThumbnailIndex)
        {
            switch (desiredState)
            {
                // Both preview states rebuild through RefreshPreviewView, which cancels rendering
                // of the view being replaced.
                case ViewWhat.Preview:
                case ViewWhat.PreviewReport:
                    {
                        // NOTE: Page processing stops when SetCurrentView is called, so...
                        this.RefreshPreviewView(selectedPageThumbnailIndex);
                        break;
                    }
                case ViewWhat.SchemeSummary:
                    {
                        // The summary edits a clone of the scheme, so the scheme stays unchanged
                        // until ApplySummaryViewChanges copies the edits back. With an invalid
                        // index the current view is kept.
                        if (this.HasValidSchemeSelectionIndex)
                        {
                            this.ReleaseCurrentView(false);
                            this.CurrentView = this.CreateSummaryView(new SummaryViewModel(this.CurrentPreviewScheme.Clone() as OutputScheme, this));
                        }
                        break;
                    }
                case ViewWhat.Nothing:
                default:
                    {
                        break;
                    }
            }

            // The state follows whether a view exists afterwards. If RefreshPreviewView closed the
            // document, CurrentView is null and the state becomes Nothing instead of the requested
            // one.
            if (this.CurrentView != null)
            {
                this.ViewWhatState = desiredState;
            }
            else
            {
                this.ViewWhatState = ViewWhat.Nothing;
            }
        }

        public void RefreshPreviewView(int selectedPageThumbnailIndex)
        {
            bool wasError = false;
            // Without a valid scheme nothing is built and the document closes.
            if (this.HasValidSchemeSelectionIndex)
            {
                // When email parameters changed the scheme's delivery data, the delivery panel
                // receives a fresh clone of the overridden definition, so panel edits do not touch
                // the scheme directly.
                if (OutputContextHelper.CopyEmailParametersToDeliveryData(this.CurrentPreviewScheme, this.CurrentParameterOutputContext))
                {
                    this.DeliveryTargetUserControlViewModel.SchemeDeliveryDefinition = this.CurrentPreviewScheme.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
                }

                // The old view is released without closing the document, which stops its rendering
                // before a new PreviewViewModel starts on the same scheme.
                ReleaseCurrentView(false);
                this.PreviewViewChecked = _viewWhatState == ViewWhat.PreviewReport || _viewWhatState == ViewWhat.Preview;
                this.FindModeEnabled = false;

                // The model is assigned before the check, so PreviewViewModel is set even when
                // there is nothing to preview and the document then closes.
                this.PreviewViewModel = new PreviewViewModel(this, ViewDispatcher, this.CurrentPreviewScheme, selectedPageThumbnailIndex);
                if (this.PreviewViewModel.HasAnythingToPreview)
                {
                    this.CurrentView = CreatePreviewView(this.PreviewViewModel);
                }
                else
                {
                    wasError = true;
                }
            }
            else
            {
                wasError = true;
            }

            // Any failure above closes the whole document rather than leaving an empty preview.
            if(wasError)
            {
                CloseDocument();
            }
        }

        /// <summary>
        /// Calculates the zoomrate given the known facts
        /// </summary>
        public double CalculateZoomRate(PageMode pageMode, double currentZoomRate, double actualWidth, double actualHeight, DrawingImage drawingImage)
        {
            // With no image there is nothing to measure, so the current rate is returned
            // unchanged. Otherwise the result is clamped to 0.1 to 4.0.
            if (drawingImage == null)
            {
                return currentZoomRate;
            }

            double calculatedZoom = 1.0;

            double drawingImageWidth = drawingImage.Width;
            double drawingImageHeight = drawingImage.Height;

            switch (pageMode)
            {
                case PageMode.FitWidth:
                    {
                        // The constants 20 and 12 are subtracted from the width and added to the
                        // image size. Example: a width of 820 and an image width of 788 give (820
                        // - 20) / (788 + 12) = 1.0.
                        calculatedZoom = (actualWidth - 20) / (drawingImageWidth + 12);
                        break;
                    }
                case PageMode.FitPage:
                    {
                        // The smaller ratio wins, so the whole page fits. Example: width 620 with
                        // image width 788 gives 0.75; height 1000 with image height 1188 gives
                        // about 0.833; the result is 0.75.
                        double zoomForWidth = (actualWidth - 20) / (drawingImageWidth + 12);
                        double zoomForHeight = (actualHeight) / (drawingImageHeight + 12);
                        calculatedZoom = Math.Min(zoomForWidth, zoomForHeight);
                        break;
                    }
                case PageMode.Zoom:
                    {
                        calculatedZoom = currentZoomRate;
                        break;
                    }
                case PageMode.ActualSize:
                default:
                    {
                        calculatedZoom = 1.0;
                        break;
                    }
            }

            // Example: a very narrow view giving 0.02 becomes 0.1, and a huge one giving 6 becomes
            // 4.0.
            calculatedZoom = Math.Max(0.1, calculatedZoom);
            calculatedZoom = Math.Min(4.0, calculatedZoom);
            return calculatedZoom;
        }

        /// <summary>
        /// Calculates the ShrinkToFit option availability and setting
        /// </summary>
        public void ProcessShrinkToFitOption()
        {
            // Needs a selected thumbnail and a PreviewView whose DataContext is a
            // PreviewViewModel, because IsShrinkToFitCandidate reads both without null checks.
            bool shrinkToFit = _selectedPageThumbnail.ShrinkToFit;
            bool hasContentOutsideOfPrintableArea = _selectedPageThumbnail.IsContentOutsideOfPrintableArea();

            // The option is offered when content falls outside the printable area or the page is
            // already shrunk, and only for printer or image targets. When it is disabled, the
            // ShrinkToFitIsEnabled setter also unchecks it.
            ShrinkToFitIsEnabled = (hasContentOutsideOfPrintableArea || shrinkToFit) && IsShrinkToFitCandidate();

            if (ShrinkToFitIsEnabled)
            {
                ShrinkToFitIsChecked = shrinkToFit;
            }
        }

        /// <summary>
        /// The view receives the thumbnail's own ShrinkToFit flag, or false when no page is
        /// selected.
        /// </summary>
        public void ProcessShrinkToFitToggle()
        {
            (this.CurrentView as PreviewView)?.ProcessShrinkToFit(_selectedPageThumbnail?.ShrinkToFit ?? false);
        }

        public void CleanupOnClose()
        {

            // The document closes first, releasing views and preview rendering, before the
            // references below are dropped.
            CloseDocument();
            _selectedPageThumbnail = null;
            _previewViewModel = null;
            if (_deliveryTargetUserControlViewModel != null)
            {
                _deliveryTargetUserControlViewModel.CleanupOnClose();
                _deliveryTargetUserControlViewModel = null;
            }
            // The active preview is reset after the delivery panel is cleaned up and no longer
            // held.
            _activePreviewViewModel.Reset();

            if (CommandLineManager.Instance.IsModeless)
                CommandLineManager.Instance.CurrentModelessViewer = null;

            // The in-process delivery service is asked to shut down once the viewer no longer uses
            // it.
            OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();

            if (InstrumentationManager.Instance.IsLogging)
            {
                InstrumentationManager.Instance.ClearLog();
            }

            // Runs a forced full collection over every generation after all the references above
            // are cleared.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.WaitForFullGCComplete();
        }
        #region Custom Methods

        /// <summary>
        /// Closes the current document from preview
        /// </summary>
        internal void CloseDocument()
        {

            // Cached preview artefacts are discarded first, since the preview they came from is
            // about to close and Submit can no longer reuse them.
            OutputSchemeDeliveryHelper.InProcessDeliveryService.CleanupCachedPreviewArtefacts();

            this.ViewWhatState = ViewWhat.Nothing;
            this.GeneralEnabled = false;
            this.ShowDeliveryPanel = false;
            this.FindModeEnabled = false;

            // With CurrentSchemes empty, HasValidSchemeSelectionIndex is false, so the
            // scheme-derived properties return null or empty from here on.
            this.CurrentSchemes.Clear();
            OnNonEntityPropertyChanged("HasParameterInput");

            // clear any delivery target details that have been shown, as no document is open
            this.ViewerHomeTabViewModel.ShortDeliveryText = string.Empty;
            this.ViewerHomeTabViewModel.DeliveryTargetTypeImage = null;

            // The mode in use is saved before switching to Zoom, so the next ViewSchemes can
            // restore it.
            _lastPageMode = _pageMode;
            this.PageMode = PageMode.Zoom;

            // The field is written directly, skipping the setter's notifications and its call to
            // ChangeActiveScheme on the delivery panel, since no scheme remains.
            this._currentPreviewSchemeIndex = -1;

            // Passing true tells the preview model's CancelPreviewing that the document is
            // closing.
            ReleaseCurrentView(true);

            // A new session id makes anything still tagged with the closed document's id stale.
            ChangeTextActivePreviewSession();

            ShrinkToFitIsEnabled = false;
            OnNonEntityPropertyChanged("HasError");
            OnNonEntityPropertyChanged("DynamicDocumentName");

            this.ViewerBackstageViewModel.RequestInvalidateRequery("CloseDocumentCommand");
        }

        /// <summary>
        /// Restarts scheme selection process
        /// </summary>
        private void StartNewScheme()
        {
            // The field is forced to -1 first, so setting 0 always counts as a change. The setter
            // then raises its notifications and calls ChangeActiveScheme even when the index was
            // already 0.
            _currentPreviewSchemeIndex = -1;
            this.CurrentPreviewSchemeIndex = 0;
        }

        /// <summary>
        /// Gets an image for the given DeliveryDefinition
        /// </summary>
        internal BitmapImage GetDeliveryTargetImage(DeliveryDefinition deliveryDefinition)
        {
            // Only printer, file, email-attachment and email-body targets have images. A null
            // definition or any other target type, such as None, gives null.
            if (deliveryDefinition != null)
            {
                if (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.Printer)
                {
                    return _deliveryTargetPrinterImage;
                }
                else if (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.File)
                {
                    return _deliveryTargetFileImage;
                }
                else if (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.EmailAttach)
                {
                    return _deliveryTargetEmailAttachmentImage;
                }
                else if (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.EmailBody)
                {
                    return _deliveryTargetEmailBodyImage;
                }
            }
            return null;
        }

        /// <summary>
        /// Apply the system settings that can be changed at runtime
        /// </summary>
        public void ApplySettings()
        {
            // An unspecified QAT location is written back into the settings as OutsideRibbon
            // before the ribbon uses it.
            if (ReportViewerSettings.Instance.QatLocation == QuickAccessToolBarLocation.Unspecified)
            {
                ReportViewerSettings.Instance.QatLocation = QuickAccessToolBarLocation.OutsideRibbon;
            }
            
            MainRibbon.QuickAccessToolBarLocation = ReportViewerSettings.Instance.QatLocation;
            
            // Scheme navigation is shown only when multiple scheme selection is allowed.
            if (ReportViewerSettings.Instance.AllowMultipleSchemeSelection)
            {
                this.SchemeNavigationVisibility = Visibility.Visible;
            }
            else
            {
                this.SchemeNavigationVisibility = Visibility.Collapsed;
            }

            ClosePreviewAfterSubmit = ReportViewerSettings.Instance.EnableSubmitAndClose;
        }

        /// <summary>
        /// Indicates whether a submit should be performed
        /// </summary>
        internal bool AllowSubmit()
        {
            // Summary data that fails validation blocks any submit.
            if (!CanUseAnySummaryViewData())
            {
                return false;
            }

            // An in-process submit also needs the viewer to be idle: nothing busy, no cancel in
            // progress and no cancellable rendering. A background submit only needs a valid
            // scheme.
            if (ProcessSubmitInProcess || this.ContextSelectionManager.MustProcessInProcess)
            {
                return !IsInProcessBusy && !IsCancelInProgress && !IsCancelPreviewAvailable && HasValidSchemeSelectionIndex;
            }
            else
            {
                return HasValidSchemeSelectionIndex;
            }
        }

        /// <summary>
        /// Disconnects additional handlers that don't disconnect themselves automatically (whether we are going to close or not)
        /// </summary>
        public void DisconnectHandlers()
        {
            // The timer handler is removed with a new delegate, which works because delegates
            // compare equal by target and method.
            if (_statusBarTimer != null)
            {
                _statusBarTimer.Tick -= new EventHandler(StatusBarTimer_Tick);
            }

            // Background work is waited for before the delivery events are unhooked, so jobs still
            // running keep reporting status while the wait lasts.
            WaitForInProcessBackgroundThreadsToFinish(this, "disconnect");

            OutputSchemeDeliveryHelper.InProcessDeliveryService.StatusChanged -= OnInProcessDeliveryServiceStatusChanged;
            OutputSchemeDeliveryHelper.DeliveryServiceStatusChanged -= OnDeliveryServiceStatusChanged;
        }
 

        /// <summary>
        /// Selects the active preview ribbon tab
        /// </summary>
        internal void SelectActivePreviewRibbonTab()
        {
            // Tabs are matched by DataContext against the field, not the lazy property, so no view
            // model is created here.
            Ribbon ribbon = this.MainRibbon;
            foreach (ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab tab in ribbon.Tabs)
            {
                if (tab.DataContext == _viewerActivePreviewTabViewModel)
                {
                    ribbon.SelectedTab = tab;
                    break;
                }
            }
        }

        /// <summary>
        /// Generates a new active preview session id
        /// </summary>
        public void ChangeTextActivePreviewSession()
        {
            // Replaces the id used by active preview sessions and submission options.
            _textActivePreviewSessionId = Guid.NewGuid();
        }

        /// <summary>
        /// Gets if the step context buttons should be shown
        /// </summary>
        internal bool ShowContextStepButtons()
        {
            // True when the context manager holds more than one context.
            return this.ContextSelectionManager.HasMultipleContexts;
        }

        /// <summary>
        /// Gets if the step context buttons are enabled
        /// </summary>
        internal bool AllowContextStepButtons()
        {
            // should not be enabled if we're not in this (zoom) mode
            if (!PreviewViewChecked)
            {
                return false;
            }

            // Context stepping is blocked during active preview and while background work runs.
            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            // Without runtime requirements there is no valid scheme to step through.
            if (this.CurrentPreviewSchemeRuntimeRequirements == null)
            {
                return false;
            }
            else
            {
                return this.ContextSelectionManager.HasMultipleContexts;
            }
        }

        /// <summary>
        /// The flag is set here and on the active preview view model, so both see the designer
        /// preview.
        /// </summary>
        public void SetDesignerPreviewMode()
        {
            this.PreviewingDesignerReport = true;
            this.ActivePreviewViewModel.PreviewingDesignerReport = true;
        }

        /// <summary>
        /// Passing null makes ExitApplicationOrCloseViewer target the active window.
        /// </summary>
        public void ExitAfterTestGeneration()
        {
            ExitApplicationOrCloseViewer(null);
        }

        /// <summary>
        /// Assumes CurrentView is a PreviewView whose DataContext is a PreviewViewModel, since
        /// neither is null-checked. A page with no report is not a candidate.
        /// </summary>
        internal bool IsShrinkToFitCandidate(out PreviewViewModel previewViewModel, out OutputReport outputReport)
        {
            previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
            outputReport = previewViewModel.PageRendering.GetOutputReportByPageThumbnail(this.SelectedPageThumbnail);
            if (outputReport != null)
            {
                DeliveryDefinition deliveryDefinition = null;
                // The scheme's overridden definition is the default; the report's own override
                // replaces it unless its target is None.
                if (this.HasValidSchemeSelectionIndex)
                {
                    deliveryDefinition = this.CurrentPreviewScheme.OverriddenDeliveryDefinition;
                }

                if (outputReport.OverriddenDeliveryDefinition != null && outputReport.OverriddenDeliveryDefinition.TargetType != ReportEngine.Constants.TargetType.None)
                {
                    deliveryDefinition = outputReport.OverriddenDeliveryDefinition;
                }

                if (deliveryDefinition != null)
                {
                    // A missing FileType counts as Image through GetValueOrDefault. Example: a
                    // file target with no file type is a candidate; a file target with another
                    // file type is not.
                    if (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.Printer ||
                        (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.File && deliveryDefinition.FileType.GetValueOrDefault(FileType.Image) == FileType.Image) ||
                        (deliveryDefinition.TargetType == ReportEngine.Constants.TargetType.EmailAttach && deliveryDefinition.FileType.GetValueOrDefault(FileType.Image) == FileType.Image)
                        )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// To be used for in process testing purposes
        /// </summary>
        public void DoTestModeSubmit()
        {
            // Follows the non-early half of Submit only: no summary changes are applied, cached
            // artefacts are not reused, and nothing closes afterwards.
            if (CanExecuteSubmit(null))
            {
                ContextSelectionManager.CopyPreviewDataForSubmit();
                DoSubmitSchemeSelections(ContextSelectionManager);
            }
        }

        /// <summary>
        /// Blocks the caller, sleeping between checks, until IsInProcessBusy reads false. Example:
        /// if the flag clears on the third check, the wait is about 50 + 100 + 100 ms plus the
        /// dispatcher round trips.
        /// </summary>
        public static void WaitForInProcessBackgroundThreadsToFinish(ViewerMainViewModel viewModel, string id)
        {
            Trace.WriteLine(string.Format("Reporting background process is busy check start ({0}): {1} {2}", id, viewModel.IsInProcessBusy, Thread.CurrentThread.ManagedThreadId));

            // The timeout is saved so the status message below can suppress the clear timer for
            // the wait and then be restored.
            int sleepIntervalMilliseconds = 50;
            int originalStatusBarTimerTimeout = viewModel._statusBarTimerTimeout;
            bool isBusy = true;
            do
            {
                Thread.Sleep(sleepIntervalMilliseconds);
                // The busy flag is read on the view thread through Dispatcher.Invoke at Background
                // priority, and the call blocks until CheckIfBusy returns its boxed bool.
                isBusy = (bool)viewModel.ViewDispatcher.Invoke(
                    new CheckIfBusyDelegate(CheckIfBusy),
                    DispatcherPriority.Background,
                    viewModel);
                // The waiting message appears only when the first check finds work running. If
                // work is idle at first and becomes busy later, no message is shown.
                if (isBusy && sleepIntervalMilliseconds == 50) // first time only
                {
                    // Setting the timeout to zero before assigning the text means
                    // StatusBarInfoText does not arm the clear timer, so the waiting message stays
                    // visible for the whole wait. The timeout is restored once the wait ends.
                    viewModel._statusBarTimerTimeout = 0; // stops the status message from flashing
                    viewModel.StatusBarInfoText = ReportingResourceHelper.GetResourceString("ViewerMainWindow_WaitingForBackground");
                }
                Trace.WriteLine(string.Format("Reporting background process is busy check ({0}): {1}", id, viewModel.IsInProcessBusy));
                // Every check after the first waits 100 ms.
                sleepIntervalMilliseconds = 100;
            } while (isBusy);

            // When WindowClosing has already zeroed the timeout, the saved value is 0 and 0 is
            // restored.
            viewModel._statusBarTimerTimeout = originalStatusBarTimerTimeout;

            Trace.WriteLine(string.Format("Reporting background process is busy check end ({0}): {1}", id, viewModel.IsInProcessBusy));
        }
        #endregion


        /// <summary>
        /// Climbs the logical Parent chain from the ribbon until it meets a ViewerMainWindow or
        /// runs out of FrameworkElement parents.
        /// </summary>
        private void InitializeActiveViewerWindow()
        {
            FrameworkElement item = this.MainRibbon;
            while (item != null && _viewerMainWindow == null)
            {
                ViewerMainWindow mainWindow = item as ViewerMainWindow;
                if (mainWindow != null)
                {
                    _viewerMainWindow = mainWindow;
                }
                else
                {
                    item = item.Parent as FrameworkElement;
                }
            }
        }

        /// <summary>
        /// Each report's delivery definition receives that report's own needs. The scheme's
        /// definition receives the combination of all of them. Example: report A uses units, report
        /// B uses localization, so the scheme gets both.
        /// </summary>
        private void PreProcessReportDefinitions(OutputScheme scheme)
        {
            bool usesUnits = false, usesLocalization = false, hasCriSettings = false, hasSettings = false;

            foreach (OutputReport report in scheme.OutputReports)
            {
                bool usesUnits1, usesLocalization1, hasCriSettings1, hasSettings1;
                //Ensure the last known report definition needs have been loaded.
                if (!report.ReportDefinition.UsesUnits.HasValue
                    || !report.ReportDefinition.UsesLocalization.HasValue
                    || !report.ReportDefinition.HasSettings.HasValue
                    || !report.ReportDefinition.HasCriSettings.HasValue)
                {
                    // When any cached need is unknown, all four are loaded together, as in
                    // GetReportDeliveryDefinition.
                    ReportEngineHelper.LoadReportDefinitionNeeds(report.ReportDefinition, out usesUnits1, out usesLocalization1, out hasCriSettings1, out hasSettings1);
                }
                else
                {
                    usesUnits1 = report.ReportDefinition.UsesUnits.Value;
                    usesLocalization1 = report.ReportDefinition.UsesLocalization.Value;
                    hasCriSettings1 = report.ReportDefinition.HasCriSettings.Value;
                    hasSettings1 = report.ReportDefinition.HasSettings.Value;
                }

                report.DeliveryDefinition.ApplyReportRequirements(usesUnits1, usesLocalization1, hasCriSettings1, hasSettings1);
                // The flags only ever go from false to true, so the scheme flag is true when any
                // report needs it.
                if (usesUnits1)
                {
                    usesUnits = true;
                }
                if (usesLocalization1)
                {
                    usesLocalization = true;
                }
                if (hasCriSettings1)
                {
                    hasCriSettings = true;
                }
                if (hasSettings1)
                {
                    hasSettings = true;
                }
            }

            // The scheme also learns whether it has an input parameter, which the report level
            // does not receive.
            scheme.DeliveryDefinition.ApplyReportRequirements(usesUnits, usesLocalization, hasCriSettings, hasSettings, OutputContextHelper.HasInputParameter(scheme));
        }



        /// <summary>
        /// Creates a preview view
        /// </summary>
        private PreviewView CreatePreviewView(PreviewViewModel previewViewModel)
        {
            // The view's size changes go back to ProcessPreviewViewSizeChange through
            // PreviewSizeChangedCommand.
            PreviewView previewView = new PreviewView();
            previewView.SizeChangedCommand = this.PreviewSizeChangedCommand;

            previewView.DataContext = previewViewModel;
            return previewView;
        }

        /// <summary>
        /// Creates a summary view
        /// </summary>
        private SummaryView CreateSummaryView(SummaryViewModel summaryViewModel)
        {
            SummaryView sView = new SummaryView();
            sView.DataContext = summaryViewModel;
            return sView;
        }

        /// <summary>
        /// Releases any current views
        /// </summary>
        private void ReleaseCurrentView(bool closeDocument)
        {
            // Releasing clears CurrentView, whose setter resets the active preview. The flag keeps
            // a nested release from running during that and makes IsCancelPreviewAvailable false
            // while it lasts.
            if (!_processingReleaseCurrentView)
            {
                _processingReleaseCurrentView = true;
                if (this.CurrentView != null)
                {
                    // A preview model has its rendering cancelled before cleanup. closeDocument is
                    // passed on so it can tell a document close from a view swap.
                    if (this.CurrentView.DataContext is PreviewViewModel)
                    {
                        PreviewViewModel viewModel = (PreviewViewModel)this.CurrentView.DataContext;
                        viewModel.CancelPreviewing(closeDocument);
                        viewModel.Cleanup();
                    }
                    else if (this.CurrentView.DataContext is SummaryViewModel)
                    {
                        SummaryViewModel viewModel = (SummaryViewModel)this.CurrentView.DataContext;
                        viewModel.Cleanup();
                    }
                    // The DataContext is cleared before the view is dropped, so the old view holds
                    // no model.
                    this.CurrentView.DataContext = null;
                    this.CurrentView = null;
                }
                // The flag is reset after the release without a try/finally, so an exception from
                // Cleanup leaves it set.
                _processingReleaseCurrentView = false;
            }
        }

        private void SelectedPageThumbnail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new thumbnail image matters: the displayed image and the shrink-to-fit state
            // are both computed from it.
            if (e.PropertyName.Equals("ThumbnailImage"))
            {
                OnNonEntityPropertyChanged("DrawingImage");
                ProcessShrinkToFitOption();
            }
        }

        /// <summary>
        /// Collates one scheme selection and delivers it. Collation failures are reported and
        /// rethrown only in headless mode, except HeadlessProcessingException, which is always
        /// rethrown.
        /// </summary>
        private void DoProcessScheme(ContextSelectionManager selectionManager)
        {
            // copy details to DataContextDefinition for use with collation
            DataContextDefinition dataContextDef = DataContextDefinition.BuildDataContext(selectionManager.SubmitPrimaryDataContext, selectionManager.SubmitSecondaryDataContext);
            // The shared collator is set up with this selection's context manager, settings and
            // input values immediately before DoCollationForScheme reads them.
            CollationProcessor collationProcessor = CollationProcessor.Instance;
            collationProcessor.ContextManager = selectionManager.CurrentContextManager;
            CriSettings bestCriSettings;
            // The best settings for the current user and scheme become the collation's processing
            // settings.
            ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().GetBestSchemeSettingValues(selectionManager.CurrentScheme, LoggedInUserHelper.UserId, out bestCriSettings);
            collationProcessor.ProcessCommandSettings = bestCriSettings;
            collationProcessor.RunTimeInputValues = selectionManager.SubmitRunTimeInputValues;

            // Instrumentation messages tell report wrappers from real schemes and add the context
            // description when a primary context exists.
            if (InstrumentationManager.Instance.IsLogging)
            {
                if (OutputSchemeBC.IsReportWrapper(selectionManager.CurrentScheme))
                {
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, "Starting submit of report " + selectionManager.CurrentScheme.Name);
                }
                else
                {
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, "Starting submit of scheme " + selectionManager.CurrentScheme.Name);
                }

                if (selectionManager.SubmitPrimaryDataContext != null)
                {
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, "Data context:" + Environment.NewLine +
                        selectionManager.SubmitContextDescription);
                }
            }

            ReadOnlyCollection<BaseInstruction> instructions;
            SchemeSubmissionOptions submissionOptions;
            bool doSubmit;

            try
            {

                // Default units are refreshed only for schemes whose delivery definition needs
                // units.
                if (selectionManager.CurrentScheme.DeliveryDefinition.NeedsUnits)
                    FusionIntegrationHelper.EnsureDefaultUnitsAreCurrent();
                // The collation produces the instruction list that the submission options below
                // carry to delivery.
                instructions = CollationProcessor.Instance.DoCollationForScheme(selectionManager.CurrentScheme, selectionManager.CurrentCollationFlow, dataContextDef, selectionManager.InitialPageNumber, selectionManager.SubmitOriginalUserDataContext, false, false, new AttachmentSelectionViewModel());

            }
            catch (ProcessingAbortException ex)
            {
                // An abort is shown in the status bar rather than a message box. In interactive
                // mode the method returns without submitting.
                this.StatusBarInfoText = string.Format(ReportingResourceHelper.GetResourceString("StatusBar_AbortProcessingScheme"), selectionManager.CurrentScheme.Name);

                if (InstrumentationManager.Instance.IsLogging)
                {
                    string abortLoggingMessage = "Submit aborted";
                    if (!string.IsNullOrWhiteSpace(ex.Message))
                    {
                        abortLoggingMessage += ":" + Environment.NewLine + ex.Message;
                    }
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, abortLoggingMessage);
                }
                // Headless callers receive the abort as an exception, so they can record the
                // failure instead of continuing.
                if (HeadlessProcessingHelper.IsProcessingHeadless)
                    throw;

                return;
            }
            catch (HeadlessProcessingException hpEx)
            {
                // Logged like an abort but always rethrown. SubmitScheme catches this type.
                if (InstrumentationManager.Instance.IsLogging)
                {
                    string abortLoggingMessage = "Submit aborted";
                    if (!string.IsNullOrWhiteSpace(hpEx.Message))
                    {
                        abortLoggingMessage += ":" + Environment.NewLine + hpEx.Message;
                    }
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, abortLoggingMessage);
                }
                throw;
            }
            catch (Exception ex)
            {
                // Other failures go to the exception helper. In interactive mode the user also
                // sees a message box.
                Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                if (!HeadlessProcessingHelper.IsProcessingHeadless)
                {
                    ReportingMessageBox.Show(WindowHelper.GetActiveWindow(), ex.Message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (InstrumentationManager.Instance.IsLogging)
                {
                    string abortLoggingMessage = "Submit failed:" + Environment.NewLine + ex.Message;
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Viewer, abortLoggingMessage);
                }
                // As with aborts, only headless runs rethrow; interactive runs return without
                // submitting.
                if (HeadlessProcessingHelper.IsProcessingHeadless)
                    throw;

                return;
            }
            // The options carry the scheme, parameters, session id, collation instructions,
            // printer overrides and seat id.
            submissionOptions = new SchemeSubmissionOptions(selectionManager.CurrentScheme,
                                                            selectionManager.SubmitParameterOutputContext,
                                                            _textActivePreviewSessionId, instructions, selectionManager.CurrentPrinterOverrides,
                                                            selectionManager.CurrentSeatId);
            // The preview's submission settings are copied over only when the preview was of the
            // same scheme id, so the user is not asked for them again.
            if (_previewViewModel != null
                && _previewViewModel.SubmissionOptions != null
                && _previewViewModel.SubmissionOptions.OriginalScheme.Id == selectionManager.CurrentScheme.Id)
            {
                // re-use preview submission / processing settings as they may have been changed by the user and we
                // don't want to re-ask them to set them again
                submissionOptions.CopySubmissionSettings(_previewViewModel.SubmissionOptions);
            }

            doSubmit = true;
            // Background delivery is tried only when neither setting forces in-process work. If
            // the service cannot be configured, the user decides whether to fall back to
            // in-process delivery, and answering No submits nothing.
            if (!ProcessSubmitInProcess && !selectionManager.MustProcessInProcess)
            {
                // make sure queue management tray is running
                OutputSchemeDeliveryHelper.StartQueueManagementTray(true);

                // ensure the delivery service is running
                if (OutputSchemeDeliveryHelper.ConfigureDeliveryService(DeliveryStatusChangedHandler, null, false))
                {
                    // Background delivery reports progress later through
                    // DeliveryStatusChangedHandler, and the status bar says the job was submitted.
                    OutputSchemeDeliveryHelper.DeliverScheme(submissionOptions);
                    string message;

                    if (OutputSchemeBC.IsReportWrapper(selectionManager.CurrentScheme))
                    {
                        message = ReportingResourceHelper.GetResourceString("StatusBar_Submit_Report");
                    }
                    else
                    {
                        message = ReportingResourceHelper.GetResourceString("StatusBar_Submit_Scheme");
                    }
                    this.StatusBarInfoText = string.Format(message, selectionManager.CurrentScheme.Name);

                    doSubmit = false;
                }
                else
                {
                    // fall back to in process
                    doSubmit = ReportingMessageBox.Show(ReportingResourceHelper.GetResourceString("ViewerMainWindow_BackgroundSubmitFailed_SubmitInProcess"),
                        ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.Yes;
                }
            }

            // This is reached for the in-process setting, for a selection that must run in
            // process, and for a fallback the user accepted.
            if (doSubmit)
            {
                OutputSchemeDeliveryHelper.InProcessDeliverScheme(submissionOptions);
            }
        }

        /// <summary>
        /// The delivery service calls this with job status. It only forwards the update to the view
        /// thread.
        /// </summary>
        private void DeliveryStatusChangedHandler(DeliveryJob job, DeliveryStatus status)
        {
            UpdateJobStatusDispatcher(job, status);
        }

        private void UpdateJobStatusDispatcher(DeliveryJob job, DeliveryStatus status)
        {
            // BeginInvoke posts the update without waiting. With no dispatcher, the update is
            // dropped.
            if (_viewDispatcher != null)
            {
                _viewDispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new UpdateJobStatusDispatcherDelegate(UpdateJobStatus),
                    job, status);
            }
        }

        private void UpdateJobStatus(DeliveryJob job, DeliveryStatus status)
        {
            string jobResourceString;
            string description = null;

            // Only InProgress, Completed and Error produce text. Failed, Pending and any other
            // status leave the status bar unchanged.
            switch (status)
            {
                case DeliveryStatus.Failed: //should never happen
                    jobResourceString = null;
                    break;

                case DeliveryStatus.InProgress:
                    jobResourceString = ReportingResourceHelper.GetResourceString("StatusBar_Job_Started");
                    break;

                case DeliveryStatus.Pending: //should never happen
                    jobResourceString = null;
                    break;

                case DeliveryStatus.Completed:
                    jobResourceString = ReportingResourceHelper.GetResourceString("StatusBar_Job_Finished");
                    break;

                case DeliveryStatus.Error:
                    jobResourceString = ReportingResourceHelper.GetResourceString("StatusBar_Job_Failed");
                    description = job.ErrorMessage;
                    break;

                default: //should never happen
                    jobResourceString = null;
                    break;
            }

            // Example: an Error with the message "timeout" shows the formatted failure text
            // followed by " - timeout". A blank message adds nothing.
            if (jobResourceString != null)
            {
                StatusBarInfoText = string.Format(jobResourceString, job.Scheme.Name);
                // Appending assigns through the setter again, which re-arms the clear timer for
                // the full timeout.
                if (!string.IsNullOrWhiteSpace(description))
                    StatusBarInfoText += " - " + description;
            }
        }

        /// <summary>
        /// Handles the customize QAT command by opening the options on the QAT page
        /// </summary>
        private void customizeQuickAccessToolBarCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the options window on its QAT customisation page.
            this.ViewerBackstageViewModel.ReportViewerOptionsCommand.Execute(OptionsWindowViewModel.InitialPage.CustomizeQat);
        }

        private string GetSelectedReportName()
        {
            // Any missing link (no thumbnail, no rendering, no report, no definition) gives an
            // empty name rather than null.
            if (this.HasValidSchemeSelectionIndex && this.CurrentView is PreviewView && this.SelectedPageThumbnail != null)
            {
                PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                if (previewViewModel != null)
                    return previewViewModel.PageRendering?.GetOutputReportByPageThumbnail(SelectedPageThumbnail)?.ReportDefinition?.UiName
                        ?? string.Empty;
            }
            return string.Empty;
        }

        private void StatusBarTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the text is cleared. Empty text does not re-arm it, so
            // it stays stopped until the next message.
            _statusBarTimer.IsEnabled = false;
            StatusBarInfoText = string.Empty;
        }

        /// <summary>
        /// Used from WaitForInProcessBackgroundThreadsToFinish to read the busy state on the UI thread.
        /// </summary>
        private static bool CheckIfBusy(ViewerMainViewModel viewModel)
        {
            // Runs on the view thread through the dispatcher, so the flag is read there.
            return viewModel.IsInProcessBusy;
        }

        private void OnActivePreviewViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handles the image preview tabs group and mode changes; every other property name is
            // ignored.
            switch (e.PropertyName)
            {
                case "ImageContextRibbonTabs":
                    {
                        Ribbon ribbon = this.MainRibbon;
                        if (ribbon != null)
                        {
                            ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextualTabGroup imagePreviewGroup = null;
                            // The group is found by its Tag value "ImageActivePreview". Without
                            // such a group nothing changes.
                            foreach (ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextualTabGroup group in ribbon.ContextualTabGroups)
                            {
                                if (object.Equals(group.Tag, "ImageActivePreview"))
                                {
                                    imagePreviewGroup = group;
                                    break;
                                }
                            }

                            if (imagePreviewGroup != null)
                            {
                                // Null tabs mean image preview ended: the group is emptied and
                                // deactivated.
                                if (_activePreviewViewModel.ImageContextRibbonTabs == null)
                                {
                                    imagePreviewGroup.Items.Clear();
                                    imagePreviewGroup.IsActive = false;
                                }
                                else
                                {
                                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab selectedTab = null;
                                    // Each tab is added to the group and the first one is
                                    // remembered for selection.
                                    foreach (ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab tab in _activePreviewViewModel.ImageContextRibbonTabs)
                                    {
                                        if (selectedTab == null)
                                        {
                                            selectedTab = tab;
                                        }

                                        imagePreviewGroup.Items.Add(tab);
                                    }

                                    // An empty tab collection leaves the group inactive. Otherwise
                                    // the group activates and the first tab is selected.
                                    if (selectedTab == null)
                                    {
                                        imagePreviewGroup.IsActive = false;
                                    }
                                    else
                                    {
                                        imagePreviewGroup.IsActive = true;
                                        ribbon.SelectedTab = selectedTab;
                                    }
                                }
                            }
                        }
                        break;
                    }
                case "Mode":
                    {
                        // OnActivePreviewModeChange refreshes everything that depends on the mode.
                        this.OnActivePreviewModeChange();
                        break;
                    }
            }
        }

        private void OnActivePreviewModeChange()
        {
            // Page hiding, the mode and the command states of all tabs and the backstage depend on
            // ActivePreviewMode.
            OnNonEntityPropertyChanged("HideHtmlPreviewPages");
            OnNonEntityPropertyChanged("ActivePreviewMode");
            this.ViewerActivePreviewTabViewModel.RequestInvalidateRequery("ActivePreviewMode");
            this.ViewerHomeTabViewModel.RequestInvalidateRequery("ActivePreviewMode");
            this.ViewerBackstageViewModel.RequestInvalidateRequery("ActivePreviewMode");

            // Only a preview view needs its own requery. Find mode is switched off when an active
            // preview starts.
            PreviewViewModel previewViewModel = this.CurrentView == null ? null : this.CurrentView.DataContext as PreviewViewModel;
            if (previewViewModel != null)
            {
                previewViewModel.RequestInvalidateRequery("ActivePreviewMode");

                // Find mode is turned off when an active preview mode starts, and is left as it is
                // when the mode returns to None.
                if (this.ActivePreviewMode != ActivePreviewType.None)
                {
                    this.FindModeEnabled = false;
                }
            }
            OnNonEntityPropertyChanged("IsActivePreviewMode");
            OnNonEntityPropertyChanged("AllowMruAccess");
        }

        private void OnViewerMainViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The active preview can start only after rendering has finished and produced at least
            // one thumbnail.
            if (e.PropertyName == "PageProcessingInProgress")
            {
                if (!this.PageProcessingInProgress && this._previewViewModel != null && this._previewViewModel.PageThumbnails != null && this._previewViewModel.PageThumbnails.Count > 0)
                {
                    // Also needs a parameter context and a scheme index in range, and starts with
                    // the current session id on the selected page.
                    if (this.CurrentParameterOutputContext != null && this.CurrentPreviewSchemeIndex >= 0 && this.CurrentSchemes.Count > this.CurrentPreviewSchemeIndex)
                    {
                        this._activePreviewViewModel.Initialise(this.CurrentParameterOutputContext, this.CurrentSchemes[this.CurrentPreviewSchemeIndex], this._previewViewModel, _textActivePreviewSessionId);
                        this._activePreviewViewModel.PageChanged(this.SelectedPageThumbnail);
                    }
                }
            }
        }

        private void OnApplicationMenuOpenChanged(object sender, ActiproSoftware.Windows.BooleanPropertyChangedRoutedEventArgs e)
        {
            this.OnPropertyChanged("HideHtmlPreviewPages");
        }

        /// <summary>
        /// Called by ContextSelectionManager when the selection changes. It pushes the new initial
        /// page to the active preview tab and refreshes the status bar context.
        /// </summary>
        private void NotifyContextChanged()
        {
            this.ViewerActivePreviewTabViewModel.SetInitialPageNumber(this.ContextSelectionManager.InitialPageNumber);
            OnNonEntityPropertyChanged("InitialPageNumber");

            // status bar context
            OnNonEntityPropertyChanged("ShowStatusBarContext");
            OnNonEntityPropertyChanged("StatusBarContextLabel");
            OnNonEntityPropertyChanged("StatusBarContextDescription");
        }

        private bool ApplySummaryViewChanges(bool fromSubmit, out bool deliveryDefinitionChanged)
        {
            // Returns false only when new parameters were required and the user cancelled their
            // entry. Any other outcome, including a view that is not a summary, returns true.
            deliveryDefinitionChanged = false;
            SummaryView summaryView = this.CurrentView as SummaryView;
            if (summaryView != null)
            {
                SummaryViewModel summaryViewModel = summaryView.DataContext as SummaryViewModel;
                if (summaryViewModel != null)
                {
                    OutputScheme scheme = this.CurrentPreviewScheme;

                    // The parameters requested before the change are captured first, so
                    // HaveParametersBeenAdded can compare against them.
                    MultiMap<Guid, ReportParameter> originalReportParamMap = OutputContextHelper.GetRequestedParameters(scheme, this.ContextSelectionManager.CurrentUsedOutputReports);

                    // The clone's edits are copied into the real scheme here. Everything below
                    // runs only when the delivery definition actually changed.
                    deliveryDefinitionChanged = summaryViewModel.CopyChangedDeliveryData(scheme);
                    if (deliveryDefinitionChanged)
                    {
                        // Parameters are re-checked only when some target type is overridden or
                        // the collation flow is dynamic, since only then can the change add
                        // parameters.
                        if (OutputSchemeBC.AreAnyDeliveryTargetTypesOverriden(scheme) || CollationProcessor.IsDynamicCollationFlow(scheme.CollationFlow))
                        {
                            Context parameterContext;

                            // A submit checks the submit parameter context; a switch to preview
                            // checks the preview context.
                            if (fromSubmit)
                            {
                                parameterContext = this.ContextSelectionManager.SubmitParameterOutputContext;
                            }
                            else
                            {
                                parameterContext = this.ContextSelectionManager.PreviewParameterOutputContext;
                            }

                            bool needInputParameters;
                            bool doesReqParams;

                            // When parameters were added and input is needed, the user is asked
                            // for it. When none were added, the scheme's NeedsParameters is set
                            // from doesReqParams.
                            if (OutputContextHelper.HaveParametersBeenAdded(scheme, this.ContextSelectionManager.CurrentUsedOutputReports, parameterContext, originalReportParamMap, out needInputParameters, out doesReqParams))
                            {
                                if (needInputParameters)
                                {
                                    bool parameterInputOk;
                                    if (fromSubmit)
                                    {
                                        parameterInputOk = this.ContextSelectionManager.ProcessSubmitInputParameter();
                                    }
                                    else
                                    {
                                        parameterInputOk = this.ContextSelectionManager.ProcessPreviewInputParameter();
                                    }

                                    // On success the email parameters go into the delivery data,
                                    // and the resolved flags are cleared for the other context
                                    // (preview when submitting, submit when previewing).
                                    if (parameterInputOk)
                                    {
                                        OutputContextHelper.CopyEmailParametersToDeliveryData(scheme, parameterContext);
                                        this.ContextSelectionManager.ClearParameterContextResolvedFlags(!fromSubmit);
                                    }
                                    else
                                    {
                                        // On cancel the summary's delivery edits are reset on the
                                        // scheme and the caller stops.
                                        summaryViewModel.ResetDeliveryData(scheme);
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                // When no parameters were added, NeedsParameters is set to the
                                // reported requirement so HasParameterInput stays accurate.
                                scheme.DeliveryDefinition.NeedsParameters = doesReqParams;
                            }

                        }

                        // update the view using the new scheme values, while retaining the original instance so that some settings are not changed
                        this.DeliveryTargetUserControlViewModel.SchemeDeliveryDefinition = scheme.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;
                        this.DeliveryTargetUserControlViewModel.ReportDeliveryDefinition = null;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True unless the current view is a summary whose data is invalid. Any other view, or no
        /// view, allows use.
        /// </summary>
        private bool CanUseAnySummaryViewData()
        {
            bool canUse = true;
            if (this.CurrentView != null)
            {
                SummaryViewModel summaryViewModel = this.CurrentView.DataContext as SummaryViewModel;
                if (summaryViewModel != null && !summaryViewModel.HasValidData)
                {
                    canUse = false;
                }
            }
            return canUse;
        }

        private bool IsShrinkToFitCandidate()
        {
            PreviewViewModel preModel;
            OutputReport report;

            // Wraps the out-parameter overload when only the result is needed.
            return IsShrinkToFitCandidate(out preModel, out report);
        }

        private void OnIsInProcessBusyChanged()
        {
            // Requery requests go to every child view model, and AllowMruAccess is refreshed
            // because it depends on the busy flag.
            this.OnPropertyChanged("IsInProcessBusy");
            this.ViewerHomeTabViewModel.RequestInvalidateRequery("IsInProcessBusy");
            this.ViewerActivePreviewTabViewModel.RequestInvalidateRequery("IsInProcessBusy");
            this.ViewerBackstageViewModel.RequestInvalidateRequery("IsInProcessBusy");
            this.DeliveryTargetUserControlViewModel.RequestInvalidateRequery("IsInProcessBusy");

            OnNonEntityPropertyChanged("AllowMruAccess");

            // Invoke at ApplicationIdle blocks until the view thread is idle and the command
            // manager is asked to re-evaluate CanExecute. This must run on the view thread, which
            // SetIsInProcessBusyAsync ensures.
            _viewDispatcher.Invoke(new Action(OnInvalidateRequerySuggested), DispatcherPriority.ApplicationIdle, null);
        }

        private void OnInvalidateRequerySuggested()
        {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// (Thread safe) Sets the IsInProcessBusy boolean
        /// </summary>
        private void SetIsInProcessBusyAsync(bool isInProcessBusy)
        {
            // On the view thread it uses the property directly. From another thread the field is
            // written at once and the notifications are posted, so CheckIfBusy sees the new value
            // even before they run.
            if (_viewDispatcher == Dispatcher.CurrentDispatcher)
            {
                IsInProcessBusy = isInProcessBusy;
            }
            else
            {
                // The posted notification is skipped when the value is unchanged, so repeated
                // events post nothing.
                if (isInProcessBusy != _isInProcessBusy)
                {
                    _isInProcessBusy = isInProcessBusy;
                    _viewDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(OnIsInProcessBusyChanged));
                }
            }
        }

        private void OnInProcessDeliveryServiceStatusChanged(object sender, EventArgs e)
        {
            // Two kinds of event arrive here: status changes and post-processing failures. Other
            // event argument types are ignored.
            if (e is DeliveryStatusChangedEventArgs)
            {
                DeliveryStatusChangedEventArgs args = e as DeliveryStatusChangedEventArgs;

                // InProgress marks the viewer busy; any other status ends the busy state and is
                // shown in the status bar.
                if (args.DeliveryStatus == DeliveryStatus.InProgress)
                {
                    SetIsInProcessBusyAsync(true);
                }
                else
                {
                    SetIsInProcessBusyAsync(false);
                    UpdateJobStatusDispatcher(args.DeliveryJob, args.DeliveryStatus);
                }
            }
            else if (e is PostProcessEventArgs)
            {
                // The failure is posted to the view thread because PostProcessFailed may show a
                // message box.
                PostProcessEventArgs postProcessArgs = (PostProcessEventArgs) e;
                _viewDispatcher.BeginInvoke(new Action<PostProcessEventArgs>(PostProcessFailed), postProcessArgs);
            }
        }

        private void PostProcessFailed(PostProcessEventArgs e)
        {
            string title = ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title");
            string messageBoxText;

            // When the command resolves, the message names it without path or extension. Example:
            // a resolved command ending in "tool.exe" is shown as "tool", together with the output
            // file.
            if (OutputSchemeDeliveryHelper.TryResolvePostProcessCommand(e.CommandInfo, out String resolvedCommand, out String platform))
            {
                String cmdDisplayName = Path.GetFileNameWithoutExtension(resolvedCommand);
                String baseMessage = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotOpenProcessedFile");
                messageBoxText = string.Format(CultureInfo.CurrentCulture, baseMessage,
                    cmdDisplayName, e.CommandInfo.OutputFileToProcess);
            }
            else
            {
                messageBoxText = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotResolvePostProcessingCommand");
            }

            // Headless runs record the message as a processing warning instead of showing a
            // dialog.
            if (HeadlessProcessingHelper.IsProcessingHeadless)
            {
                HeadlessProcessingHelper.AddProcessingWarning(messageBoxText);
            }
            else
            {
                ReportingMessageBox.Show(messageBoxText, title, MessageBoxButton.OK);
            }
        }

        private void OnDeliveryServiceStatusChanged()
        {
            // Raised so bindings re-read OutputSchemeDeliveryHelper's display status.
            OnPropertyChanged("CurrentDeliveryServiceStatus");
        }

        private void Submit(object parameter)
        {
            bool deliveryDefinitionChanged;
            // A cancelled parameter entry in the summary stops the submit before anything is sent.
            if (!ApplySummaryViewChanges(true, out deliveryDefinitionChanged))
            {
                return;
            }

            bool doneEarly = false;

            // Cached preview artefacts are reused only with a single context and when neither
            // settings object forbids reuse.
            if (!this.ContextSelectionManager.HasMultipleContexts && !SystemSettings.Instance.DoNotReusePreviewArtefacts && !ReportViewerSettings.Instance.DoNotReusePreviewArtefacts)
            {
                // Reuse is only possible on the in-process path, where the preview artefacts were
                // produced.
                if (this.ProcessSubmitInProcess || this.ContextSelectionManager.MustProcessInProcess)
                {
                    // A changed delivery definition means the cached artefacts may no longer
                    // match, so they are not reused.
                    if (!deliveryDefinitionChanged)
                    {
                        // re-use preview artefacts (if available) rather than regenerate them
                        SchemeSubmissionOptions submissionOptions = new SchemeSubmissionOptions(this.ContextSelectionManager.CurrentScheme,
                                                                                                this.ContextSelectionManager.PreviewParameterOutputContext,
                                                                                                _textActivePreviewSessionId,
                                                                                                null,
                                                                                                this.ContextSelectionManager.CurrentPrinterOverrides,
                                                                                                this.ContextSelectionManager.CurrentSeatId);
                        // When delivery cannot use the artefacts, the full submit below runs
                        // instead.
                        if (OutputSchemeDeliveryHelper.CanDeliverPreviewArtefacts(submissionOptions))
                        {
                            OutputSchemeDeliveryHelper.DeliverPreviewArtefacts(submissionOptions);
                            doneEarly = true;
                        }
                    }
                }
            }

            // The full path copies the preview's context data into the submit selections before
            // processing them.
            if (!doneEarly)
            {
                // copy across any context modifications (e.g. new extract file, var with context)
                ContextSelectionManager.CopyPreviewDataForSubmit();
                DoSubmitSchemeSelections(ContextSelectionManager);
            }

            // Closes after submit when the settings or the command line ask for it.
            if (ClosePreviewAfterSubmit || CommandLineManager.Instance.ExitAfterSubmit)
            {
                // Marked pending before the wait, so the close is already known while background
                // work finishes.
                ClosePending = true;
                // Waits for in-process delivery to finish before the window is torn down.
                WaitForInProcessBackgroundThreadsToFinish(this, "close");
                // A window that has already closed gets only the cleanup in WindowClosing.
                // Otherwise the window is closed, which with no window reference targets the
                // active window.
                if (_viewerMainWindow?.HasClosed ??  false)
                {
                    WindowClosing(null);
                }
                else
                {
                    ExitApplicationOrCloseViewer(_viewerMainWindow);
                }
            }
        }

        private void DoSubmitSchemeSelections(ContextSelectionManager selectionManager)
        {
            // Three paths: in-process with several contexts (with a progress window), background
            // with several contexts, and a single selection.
            if (selectionManager.HasMultipleContexts)
            {
                // In-process delivery of several contexts is sequential: each context waits for
                // the previous one's background work before moving on.
                if (ProcessSubmitInProcess || selectionManager.MustProcessInProcess)
                {
                    // When StartSubmitSelection fails, nothing is processed and no progress window
                    // opens.
                    bool ok = selectionManager.StartSubmitSelection();
                    if (ok)
                    {
                        MultiContextProgressViewModel progressModel = new MultiContextProgressViewModel(selectionManager);
                        MultiContextProgressWindow progressWindow = new MultiContextProgressWindow();
                        progressWindow.DataContext = progressModel;
                        progressWindow.Show();
                        // The loop ends when the user aborts, when GoToNextSubmitSelection fails,
                        // or after the last context.
                        while (ok && !progressModel.AbortProcessing)
                        {
                            // show which context being processed
                            progressModel.SetProcessingIndex(selectionManager.CurrentSubmitSelectionIndex);
                            // process
                            DoProcessScheme(selectionManager);
                            // An abort during processing skips moving on, and the loop then exits.
                            if (!progressModel.AbortProcessing)
                            {
                                // move to next if possible
                                if (selectionManager.HasMoreSubmitContexts)
                                {
                                    // wait for previous process to finish first
                                    WaitForInProcessBackgroundThreadsToFinish(this, "context");
                                    // The abort is checked again after the wait, since the user
                                    // may abort while waiting.
                                    if (!progressModel.AbortProcessing)
                                    {
                                        progressModel.SetProcessingComplete();
                                        ok = selectionManager.GoToNextSubmitSelection();
                                    }
                                }
                                else
                                {
                                    ok = false;
                                }
                            }
                        }
                        // The progress window closes however the loop ended.
                        progressWindow.Close();
                    }
                }
                else
                {
                    
                    // The background path queues each context without waiting, since the delivery
                    // service works on its own.
                    bool ok = selectionManager.StartSubmitSelection();
                    while (ok)
                    {
                        // process
                        DoProcessScheme(selectionManager);
                        // move to next if possible
                        ok = selectionManager.GoToNextSubmitSelection();
                    }
                }
            }
            else
            {
                // The result of StartSubmitSelection is ignored here, and the single selection is
                // processed once.
                selectionManager.StartSubmitSelection();
                DoProcessScheme(selectionManager);
            }
        }
 
        #region Command Methods

        private bool CanExecuteSubmit(object parameter)
        {
            // Submitting is blocked during any active preview mode, on top of AllowSubmit's
            // checks.
            return (this.ActivePreviewMode == ActivePreviewType.None) && this.AllowSubmit();
        }


        private bool CanExecuteViewPreview(object parameter)
        {
            // For a checkable ribbon control, the parameter's IsChecked is set from the current
            // state, so the button shows whether the preview is on.
            ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter checkableParam = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (checkableParam != null)
            {
                checkableParam.Handled = true;
                checkableParam.IsChecked = this.ViewWhatState == ViewWhat.Preview;
            }
            // Preview needs general commands enabled, valid summary data, no active preview and no
            // background work running.
            return this.GeneralEnabled && this.CanUseAnySummaryViewData() && (ActivePreviewMode == ActivePreviewType.None) && !IsInProcessBusy;
        }


        private void ViewPreview(object parameter)
        {
            // Summary edits are applied against the preview context before switching. A cancelled
            // parameter entry keeps the summary open.
            if (this.ViewWhatState != ViewWhat.Preview)
            {
                bool deliveryDefinitionChanged;
                if (!ApplySummaryViewChanges(false, out deliveryDefinitionChanged))
                {
                    return;
                }
                this.SetCurrentView(ViewWhat.Preview, 0);
            }
        }


        private bool CanExecuteViewSummary(object parameter)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter checkableParam = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (checkableParam != null)
            {
                checkableParam.Handled = true;
                checkableParam.IsChecked = this.ViewWhatState == ViewWhat.SchemeSummary;
            }
            // The summary has fewer conditions than the preview: busy state and summary validity
            // do not block it.
            return this.GeneralEnabled && ActivePreviewMode == ActivePreviewType.None;
        }


        private void ViewSummary(object parameter)
        {
            // Nothing happens when the summary is already shown; otherwise it is rebuilt from a
            // fresh clone of the scheme.
            if (this.ViewWhatState != ViewWhat.SchemeSummary)
            {
                this.SetCurrentView(ViewWhat.SchemeSummary, 0);
            }
        }



        private bool CanExecuteSelectPrimaryContext(object parameter)
        {
            // only enable on zoom screens
            if (!PreviewViewChecked)
            {
                // Context selection is offered only on the page thumbnail views.
                return false;
            }

            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            // Without a valid scheme's requirements there is nothing to choose a context for.
            if (this.CurrentPreviewSchemeRuntimeRequirements == null)
            {
                return false;
            }

            // The command-line setting can lock the context in modeless mode.
            if (IsModelessContextInputSuppressed)
            {
                return false; // not in modeless mode or a command line context has suppressed the editing of the context
            }

            // Enabled only when the scheme infers a primary context type.
            return this.CurrentPreviewSchemeRuntimeRequirements.InferredPrimaryContextType != DataContextType.None;
        }


        private void SelectPrimaryContext(object parameter)
        {
            // Rechecks the state, since the command may run without CanExecute having been
            // evaluated.
            OutputScheme scheme = this.CurrentPreviewScheme;
            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = this.CurrentPreviewSchemeRuntimeRequirements;
            if (scheme == null || schemeRequirements == null)
            {
                return;
            }

            if (schemeRequirements.InferredPrimaryContextType != DataContextType.None)
            {
                // Only an accepted edit starts a new session and rebuilds the preview from page 0.
                if (this.ContextSelectionManager.EditPrimaryContextSelection())
                {
                    this.ChangeTextActivePreviewSession();
                    this.RefreshPreviewView(0);
                }
            }
        }


        private bool CanExecuteSelectSecondaryContext(object parameter)
        {
            // only enable on zoom screens
            if (!PreviewViewChecked)
            {
                // Besides view and busy checks, a secondary context needs a selected primary
                // context whose ContextValue is not "*".
                return false;
            }

            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            DataContextPart physicalContext = this.ContextSelectionManager.PreviewPrimaryDataContext;
            if (physicalContext == null)
            {
                return false;
            }

            if (physicalContext.ContextValue == "*")
            {
                return false;
            }

            OutputScheme scheme = this.CurrentPreviewScheme;
            // A scheme that suppresses secondary context disables the command.
            if (scheme == null || scheme.SuppressSecondaryContext)
            {
                return false;
            }

            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = this.CurrentPreviewSchemeRuntimeRequirements;
            if (schemeRequirements == null)
            {
                return false;
            }

            // When the primary context already has the inferred secondary type, a second selection
            // of that type is not offered.
            if (physicalContext.ContextType == schemeRequirements.InferredSecondaryContextType)
            {
                return false;
            }

            if (IsModelessContextInputSuppressed)
            {
                return false; // not in modeless mode or a command line context has suppressed the editing of the context
            }

            // Enabled only when the scheme infers a secondary context type.
            return schemeRequirements.InferredSecondaryContextType != DataContextType.None;
        }


        private void SelectSecondaryContext(object parameter)
        {
            OutputScheme scheme = this.CurrentPreviewScheme;
            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = this.CurrentPreviewSchemeRuntimeRequirements;
            if (scheme == null || schemeRequirements == null)
            {
                return;
            }

            if (scheme.SuppressSecondaryContext)
            {
                return;
            }


            // The primary type comes from the actual selection when there is one, else from the
            // scheme's inferred type.
            DataContextPart physicalContext = this.ContextSelectionManager.PreviewPrimaryDataContext;
            DataContextType primaryDataContextType;
            if (physicalContext != null)
            {
                primaryDataContextType = physicalContext.ContextType;
            }
            else
            {
                primaryDataContextType = schemeRequirements.InferredPrimaryContextType;
            }

            DataContextType secondaryDataContextType = schemeRequirements.InferredSecondaryContextType;
            // A secondary context is edited only when its type exists and differs from the primary
            // type.
            if (secondaryDataContextType != DataContextType.None && secondaryDataContextType != primaryDataContextType)
            {
                if (this.ContextSelectionManager.EditSecondaryContextSelection())
                {
                    this.ChangeTextActivePreviewSession();
                    this.RefreshPreviewView(0);
                }
            }
        }

        private bool CanExecuteRefreshContext(object parameter)
        {
            // only enable on zoom screens
            if (!PreviewViewChecked)
            {
                // Refresh is offered only on the thumbnail views, with no active preview and no
                // background work running.
                return false;
            }

            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            // if there's nothing to 'refresh' back to then the option is not applicable
            if(ContextSelectionManager.PreviewPrimaryDataContext == null)
            {
                // With no primary context there is nothing to refresh back to.
                return false;
            }

            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = this.CurrentPreviewSchemeRuntimeRequirements;
            if (schemeRequirements == null)
            {
                return false;
            }

            // Enabled only when the scheme infers a primary context type.
            return schemeRequirements.InferredPrimaryContextType != DataContextType.None;
        }
        private void RefreshContext(object parameter)
        {
            // Rechecks the state, since the command may run without CanExecute having been
            // evaluated.
            OutputScheme scheme = this.CurrentPreviewScheme;
            Helper.Output.OutputSchemeRuntimeRequirements schemeRequirements = this.CurrentPreviewSchemeRuntimeRequirements;
            if (scheme == null || schemeRequirements == null)
            {
                return;
            }

            // New text session id
            ChangeTextActivePreviewSession();

            // Do the refresh
            if (_refreshDataContextFunc != null)
            {
                // The host supplies new external contexts. A null function or a null result skips
                // straight to rebuilding the preview with the existing contexts.
                IEnumerable<ExternalDataContext> externalContexts = _refreshDataContextFunc();
                if (externalContexts != null)
                {
                    ContextSelectionManager.ApplyCommandLineContext(externalContexts);
                    // If the refreshed contexts no longer suit the scheme, the document closes
                    // instead of previewing stale data.
                    if (!ContextSelectionManager.TrySetScheme(CurrentPreviewSchemeRuntimeRequirements))
                    {
                        CloseDocument();
                        return;
                    }
                }
            }
            // The preview is rebuilt from page 0 under the new session id.
            RefreshPreviewView(0);
        }
        private bool CanExecuteParameterInput(object parameter)
        {
            // Parameter editing is blocked during active preview and while background work runs.
            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            return this.HasValidSchemeSelectionIndex && this.HasParameterInput;
        }

        private void ShowParameterInput(object parameter)
        {
            // The view is rebuilt only when the user changed the parameters; email parameters are
            // copied into the delivery data first.
            if (this.HasValidSchemeSelectionIndex
                && this.ContextSelectionManager.EditParameterContext())
            {
                OutputContextHelper.CopyEmailParametersToDeliveryData(this.CurrentPreviewScheme, this.CurrentParameterOutputContext);
                this.SetCurrentView(0);
            }
        }


        private bool CanExecuteParameterDelete(object parameter)
        {
            if (this.ActivePreviewMode != ActivePreviewType.None
                || this.IsInProcessBusy)
            {
                return false;
            }

            return this.HasValidSchemeSelectionIndex && this.HasParameterInput;
        }

        private void ShowParameterDelete(object parameter)
        {
            bool needToClose;
            // needToClose comes from the context manager after deleting values; when set, the
            // document closes instead of rebuilding.
            if (this.HasValidSchemeSelectionIndex && this.ContextSelectionManager.DeleteParameterValues(out needToClose))
            {
                // Otherwise the scheme takes the remaining email parameters and the view is
                // rebuilt from page 0.
                if (needToClose)
                {
                    this.CloseDocument();
                }
                else
                {
                    OutputContextHelper.CopyEmailParametersToDeliveryData(this.CurrentPreviewScheme, this.CurrentParameterOutputContext);
                    this.SetCurrentView(0);
                }
            }
        }


        private bool CanExecuteGoToScheme(object parameter)
        {
            // The only condition is that no active preview is running.
            return this.ActivePreviewMode == ActivePreviewType.None;
        }


        private void ShowGoToScheme(object parameter)
        {
            GoToWindow goToWindow = new GoToWindow();
            // The dialog works with 1-based numbers, so the current index is shown plus one.
            GoToViewModel goToModel = new GoToViewModel(this.CurrentPreviewSchemeIndex + 1, this.CurrentSchemes.Count, GoToViewModel.GoToMode.ViewerScheme);

            goToWindow.DataContext = goToModel;

            if (goToWindow.ShowDialog() == true)
            {
                // Example: with 5 schemes, entering 0 gives index -1 and is clamped to 0; entering
                // 9 gives 8 and is clamped to 4.
                int newSchemeIndex = goToModel.Number - 1;

                if (newSchemeIndex < 0)
                {
                    this.CurrentPreviewSchemeIndex = 0;
                }
                else if (newSchemeIndex >= this.CurrentSchemes.Count)
                {
                    this.CurrentPreviewSchemeIndex = this.CurrentSchemes.Count - 1;
                }
                else
                {
                    this.CurrentPreviewSchemeIndex = newSchemeIndex;
                }

                this.SetCurrentView(0);
            }
        }


        private bool CanExecuteGoToPage(object parameter)
        {
            // Needs at least one page and no active preview.
            return this.TotalNumberOfPages > 0 && this.ActivePreviewMode == ActivePreviewType.None;
        }


        private void ShowGoToPage(object parameter)
        {
            GoToWindow goToWindow = new GoToWindow();
            // Pages are numbered from 1 in the dialog and from 0 in the index.
            GoToViewModel goToModel = new GoToViewModel(this.CurrentPageThumbnailIndex + 1, this.TotalNumberOfPages, GoToViewModel.GoToMode.ViewerPage);

            goToWindow.DataContext = goToModel;

            if (goToWindow.ShowDialog() == true)
            {
                // Clamped as for schemes. Only the index changes; the preview is not rebuilt.
                int newIndex = goToModel.Number - 1;

                if (newIndex < 0)
                {
                    this.CurrentPageThumbnailIndex = 0;
                }
                else if (newIndex >= this.TotalNumberOfPages)
                {
                    this.CurrentPageThumbnailIndex = this.TotalNumberOfPages - 1;
                }
                else
                {
                    this.CurrentPageThumbnailIndex = newIndex;
                }
            }
        }


        private bool CanShowContextDetails(object parameter)
        {
            // Details are available whenever a primary context is selected.
            return ShowStatusBarContext;
        }

        private void ShowContextDetails(object parameter)
        {
            ContextSelectionDetailsWindow detailsWindow = new ContextSelectionDetailsWindow();
            ContextSelectionDetailsViewModel detailsModel = new ContextSelectionDetailsViewModel(this);

            detailsWindow.DataContext = detailsModel;

            // Clearing resets the selection to empty and re-applies the scheme. Choosing another
            // context jumps to it and rebuilds the preview.
            if (detailsWindow.ShowDialog() == true)
            {
                if (detailsModel.ClearContextSelections)
                {
                    // don't let process continue if cleared
                    this.ContextSelectionManager.ResetToEmpty();
                    // After clearing, a scheme that cannot run without a context closes the
                    // document.
                    if (this.HasValidSchemeSelectionIndex)
                    {
                        if (ContextSelectionManager.TrySetScheme(CurrentPreviewSchemeRuntimeRequirements))
                        {
                            this.SetCurrentView(0);
                        }
                        else
                        {
                            this.CloseDocument();
                        }
                    }
                }
                else if (this.HasValidSchemeSelectionIndex && detailsModel.NewContextSelectionIndex != -1)
                {
                    // NewContextSelectionIndex of -1 means no context was chosen, so nothing
                    // changes.
                    this.ContextSelectionManager.GoToContext(detailsModel.NewContextSelectionIndex);
                    this.RefreshPreviewView(0);
                }
            }
        }

        private void ShowRenderingErrors(object parameter)
        {
            // Error details exist only for a preview view with a preview model.
            if (this.CurrentView is PreviewView)
            {
                PreviewViewModel previewViewModel = this.CurrentView.DataContext as PreviewViewModel;
                if (previewViewModel != null)
                {
                    string message = previewViewModel.PageRendering.ErrorMessage;

                    PageRenderingErrorWindow pageRenderingErrorWindow = new PageRenderingErrorWindow();
                    PageRenderingErrorViewModel pageRenderingErrorViewModel = new PageRenderingErrorViewModel(message);
                    pageRenderingErrorWindow.Owner = WindowHelper.GetActiveWindow();
                    pageRenderingErrorWindow.DataContext = pageRenderingErrorViewModel;
                    pageRenderingErrorWindow.ShowDialog();
                }
            }
        }

        private bool CanExecuteShowInstrumentationLog(object parameter)
        {
            // Enabled once the instrumentation manager holds any logged data.
            return InstrumentationManager.Instance.HasLoggedData;
        }

        private void ShowInstrumentationLog(object parameter)
        {
            InstrumentationLogWindow instrumentationLogWindow = new InstrumentationLogWindow();
            InstrumentationLogViewModel instrumentationLogViewModel = new InstrumentationLogViewModel();
            instrumentationLogWindow.Owner = WindowHelper.GetActiveWindow();
            instrumentationLogWindow.DataContext = instrumentationLogViewModel;
            instrumentationLogWindow.ShowDialog();
        }


        private void ShowHelp(object parameter)
        {
            // Opens the viewer's initial help topic.
            HelpProvider.ShowTopic(ReportingResourceHelper.ViewerInitialHelpTopic);
        }


        private bool CanExecuteSetZoom(object parameter)
        {
            // Same conditions as EnableZoomControls.
            return this.PreviewViewChecked && this.PreviewViewModel != null && !this.PreviewViewModel.IsSingleHtmlPreview;
        }


        private void ShowSetZoom(object parameter)
        {
            SetZoomWindow setZoomWindow = new SetZoomWindow();
            SetZoomViewModel setZoomModel = new SetZoomViewModel(this);

            setZoomWindow.DataContext = setZoomModel;

            // A cancelled dialog changes nothing. The dialog's percentage is converted to a rate
            // only for Zoom mode, for example 150 becomes 1.5.
            if (setZoomWindow.ShowDialog() == true)
            {
                this.PageMode = setZoomModel.SelectedPageMode;
                if (setZoomModel.SelectedPageMode == PageMode.Zoom)
                {
                    // The ZoomRate setter clamps the value and adjusts the view's scroll.
                    this.ZoomRate = (setZoomModel.ZoomRate / 100.0f);
                }
            }
        }


        private void ProcessPreviewViewSizeChange(object parameter)
        {
            // Only a preview view can be resized into a new zoom.
            if (this.CurrentView is PreviewView)
            {
                int previewViewHeight = (this.CurrentView as PreviewView).PreviewViewHeight;
                int previewViewWidth = (this.CurrentView as PreviewView).PreviewViewWidth;
                // A size that differs from the view's current size is ignored, so an event with
                // stale dimensions cannot set the zoom.
                if (parameter is Size)
                {
                    Size s = (Size)parameter;
                    if (previewViewHeight != s.Height || previewViewWidth != s.Width)
                    { 
                        return;
                    }
                }

                // The field is written directly, so SetZoomScrollAdjust is not called.
                // CalculateZoomRate has already clamped the value.
                _zoomRate = (float)CalculateZoomRate(this.PageMode, this.ZoomRate, previewViewWidth, previewViewHeight, this.DrawingImage);
                OnNonEntityPropertyChanged("ZoomRate");
            }
        }


        private bool CanExecutePreviousContext(object parameter)
        {
            // Stepping back is blocked on the first context.
            return AllowContextStepButtons() && !this.ContextSelectionManager.IsFirstPreviewSelected;
        }


        private void PreviousContext(object parameter)
        {
            // Each context step rebuilds the preview from page 0.
            this.ContextSelectionManager.GotoPreviousContext();
            this.RefreshPreviewView(0);
        }


        private bool CanExecuteNextContext(object parameter)
        {
            // Stepping forward is blocked on the last context.
            return AllowContextStepButtons() && !this.ContextSelectionManager.IsLastPreviewSelected;
        }


        private void NextContext(object parameter)
        {
            this.ContextSelectionManager.GotoNextContext();
            this.RefreshPreviewView(0);
        }


        private bool CanExecutePreviousScheme(object parameter)
        {
            // Needs at least two schemes and a current index above 0, with no active preview.
            return (this.ActivePreviewMode == ActivePreviewType.None) &&
                (this.CurrentSchemes.Count > 1 && this.CurrentPreviewSchemeIndex > 0);
        }


        private void PreviousScheme(object parameter)
        {
            // The index setter notifies listeners, then the view is rebuilt for the new scheme.
            this.CurrentPreviewSchemeIndex--;
            this.SetCurrentView(0);
        }


        private bool CanExecuteNextScheme(object parameter)
        {
            // Example: with 3 schemes, the command is enabled for indexes 0 and 1 and disabled at
            // 2.
            int count = this.CurrentSchemes.Count;
            return (this.ActivePreviewMode == ActivePreviewType.None) &&
                (count > 1 && this.CurrentPreviewSchemeIndex < (count - 1));
        }


        private void NextScheme(object parameter)
        {
            this.CurrentPreviewSchemeIndex++;
            this.SetCurrentView(0);
        }


        private bool CanExecutePreviousPage(object parameter)
        {
            // Page stepping needs a thumbnail view, no active preview and a page before the
            // current one.
            return this.PreviewViewChecked && (this.ActivePreviewMode == ActivePreviewType.None) && 
                (this.CurrentPageThumbnailIndex > 0);
        }


        private void PreviousPage(object parameter)
        {
            this.CurrentPageThumbnailIndex--;
        }


        private bool CanExecuteNextPage(object parameter)
        {
            // Example: with 5 pages, indexes 0 to 3 can step forward and index 4 cannot.
            return this.PreviewViewChecked && (this.ActivePreviewMode == ActivePreviewType.None) &&
                (this.CurrentPageThumbnailIndex < (this.TotalNumberOfPages - 1));
        }


        private void NextPage(object parameter)
        {
            this.CurrentPageThumbnailIndex++;
        }


        private bool CanExecuteFirstPage(object parameter)
        {
            // Same conditions as stepping back: nothing to do on the first page.
            return this.PreviewViewChecked && (this.ActivePreviewMode == ActivePreviewType.None) &&
                (this.CurrentPageThumbnailIndex > 0);
        }


        private void FirstPage(object parameter)
        {
            this.CurrentPageThumbnailIndex = 0;
        }


        private bool CanExecuteLastPage(object parameter)
        {
            // Example: with 5 pages this is false at index 4 and true for 0 to 3. With no pages it
            // is false.
            return this.PreviewViewChecked && (this.ActivePreviewMode == ActivePreviewType.None) &&
                (this.CurrentPageThumbnailIndex >= 0 && this.CurrentPageThumbnailIndex < (this.TotalNumberOfPages - 1));
        }


        private void LastPage(object parameter)
        {    
            this.CurrentPageThumbnailIndex = this.TotalNumberOfPages - 1;
        }


        private bool CanExecuteChangeZoom(object parameter)
        {
            // Zoom buttons need only the thumbnail views.
            return this.PreviewViewChecked;
        }


        private void ChangeZoom(object parameter)
        {
            float zoomAdjustment;

            // The parameter must be a boxed float, because unboxing to float fails for any other
            // type. Without a parameter the step is +0.1.
            if (parameter != null)
            {
                zoomAdjustment = (float)parameter;
            }
            else
            {
                zoomAdjustment = 0.1f;
            }

            // Any zoom step switches the page mode to Zoom first.
            this.PageMode = PageMode.Zoom;
            
            // The field is changed directly and then clamped. Example: 3.95 + 0.1 becomes 4.0, and
            // 0.15 - 0.1 stays 0.1.
            _zoomRate += zoomAdjustment;
            _zoomRate = Math.Min(4.0f, _zoomRate);
            _zoomRate = Math.Max(0.1f, _zoomRate);
            
            OnNonEntityPropertyChanged("ZoomRate");
        }

        private void ExitApplicationOrCloseViewer(object parameter)
        {
            Window targetWindow;

            // A ViewerMainWindow passed as the parameter is closed. Otherwise the active window is
            // used.
            if (parameter is ViewerMainWindow)
            {
                targetWindow = parameter as ViewerMainWindow;
            }
            else
            {
                targetWindow = WindowHelper.GetActiveWindow();
            }

            // A viewer window is closed. For any other window, the application shuts down only
            // when the viewer does not run in-process.
            if (targetWindow is ViewerMainWindow)
            {
                targetWindow.Close();
            }
            else if (!this.RunningInProcess)
            {
                Application.Current.Shutdown();
            }
        }

        private bool CanExecuteCancelPreviewRendering(object parameter)
        {
            // Same condition as IsCancelPreviewAvailable.
            return this.IsCancelPreviewAvailable;
        }

        private void CancelPreviewRendering(object parameter)
        {
            // The flag is held only while the view is released, so AllowSubmit refuses an
            // in-process submit during that time.
            this.IsCancelInProgress = true;
            this.ReleaseCurrentView(true);
            this.IsCancelInProgress = false;
            // Dropping the model also refreshes IsCancelPreviewAvailable and EnableZoomControls,
            // and any status text is cleared.
            this.PreviewViewModel = null;
            this.StatusBarInfoText = null;
        }

        private void LaunchQueueManagementTray(object parameter)
        {
            // A running tray is asked to activate; otherwise it is started.
            bool ok = false;
            if (OutputSchemeDeliveryHelper.IsQueueManagementTrayRunning())
            {
                ok = QueueManagementTrayActivator.SendActivationSignal();
            }
            else
            {
                ok = OutputSchemeDeliveryHelper.StartQueueManagementTray(false);
            }

            // Once the tray is running, the delivery service is configured to report job status
            // through DeliveryStatusChangedHandler.
            if (ok)
            {
                OutputSchemeDeliveryHelper.ConfigureDeliveryService(DeliveryStatusChangedHandler, null, false);
            }
        }

        private void WindowClosing(object parameter)
        {
            // Nothing is cleaned up when no viewer window was found.
            if (_viewerMainWindow != null)
            {
                _viewerMainWindow.IsEnabled = false;
                WindowHelper.DisableSystemButtons(_viewerMainWindow);
                // The window and its system buttons are disabled first, and a timeout of 0 stops
                // any new status message from arming the clear timer during shutdown.
                _statusBarTimerTimeout = 0;
                // In-process viewers release the current view before the handlers are
                // disconnected.
                if (RunningInProcess)
                {
                    ReleaseCurrentView(true);
                }
                // DisconnectHandlers waits for background work before cleanup closes the document
                // and shuts down in-process delivery.
                DisconnectHandlers();
                CleanupOnClose();
            }
        }

        #endregion
    }
}
