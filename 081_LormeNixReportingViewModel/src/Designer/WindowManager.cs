using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Controls.Ribbon.Collections;
using System.Windows;
using System.Windows.Input;
using LormeNix.Infrastructure.Entity;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.View.Designer;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Foundation.ResourceManagement.Resources;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Layout;
using System.Drawing;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ViewModel.Composer;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Helpers;
using System.IO.IsolatedStorage;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using Matrix = System.Windows.Media.Matrix;
using Rectangle = System.Drawing.Rectangle;


namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Manages shared state and coordination between multiple report editor windows.
    /// </summary>
    public class WindowManager
    {
        #region fields

        static WindowManager _instance;
        bool _closingAll;
        bool _qatUpdateing;
        bool _qatPositionUpdateing;
        bool _composerQatUpdateing;
        bool _composerQatPositionUpdateing;
        bool _isRunningInProcess;

        /// <summary>
        /// List of all the open windows
        /// </summary>
        List<RibbonWindow> _openWindows;

        /// <summary>
        /// Flag to tell the manger if is running in Designer or Composer mode
        /// </summary>
        ManagerMode _managerMode;

        /// <summary>
        /// Different modes the manager can be in
        /// </summary>
        public enum ManagerMode:int
        {
            Unknown = 0,
            Composer = 1,
            Designer = 2,
            /// <summary>Scheme windows opened from the process output window.</summary>
            PWS = 3
        }

        #endregion

        #region constructor and create

        /// <summary>
        /// Create the WindowManager instance unique in the application, can be done only one.
        /// </summary>
        /// <param name="managerMode">New manager mode</param>
        public static void Create(ManagerMode managerMode, bool isInProcess)
        {
            // Only the first call takes effect. Later calls are ignored, even with a different
            // mode or process flag.
            if (_instance == null)
            {
                _instance = new WindowManager(managerMode, isInProcess);
            }
        }

        #endregion

        #region properties

        public static WindowManager Instance
        {
            get 
            {
                // If Create was never called, the first access builds a designer-mode manager that
                // is not in process.
                if (_instance == null)
                {
                    _instance = new WindowManager(ManagerMode.Designer, false);
                }
                return _instance; 
            }
        }

        public static bool IsManagerCreated
        {
            get { return _instance != null; }
        }

        /// <summary>
        /// Flag is set during startup. If true treat all windows as a single instance
        /// </summary>
        public bool IsRunningInProcess
        {
            get { return _isRunningInProcess; }
        }

        #endregion 

        #region initialisation

        private WindowManager(ManagerMode managerMode, bool isInProcess)
        {
            _managerMode = managerMode;
            _isRunningInProcess = isInProcess;

            _closingAll = false;
            _qatUpdateing = false;
            _qatPositionUpdateing = false;

            _openWindows = new List<RibbonWindow>();

            // Recent lists are loaded once, when the single instance is built.
            LoadMostRecentlyUsedList();

            // Sign up to clone creation event
            EventManager.RegisterClassHandler(typeof(DesignerMainWindow), CloneService.CloneCreatedEvent, new EventHandler<DependencyObjectItemRoutedEventArgs>(OnCloneCreated));
            // Class handlers apply to every window of these types, so cloned ribbon elements in
            // any of them get their data context fixed up.
            EventManager.RegisterClassHandler(typeof(LormeNix.Reporting.View.Composer.ComposerMainWindow), CloneService.CloneCreatedEvent, new EventHandler<DependencyObjectItemRoutedEventArgs>(OnCloneCreated));
            
            ReportingTaskMonitorUI.Initialise();
        }

        #endregion

        #region create windows
        public void CreateNewReportWindow(ReportDefinition report, IList<ReportDefinitionCategory> initialCategories, bool fromComposer)
        {
            CreateWindow(report, initialCategories, null, fromComposer,false);
        }

        /// <summary>
        /// Creates a new window
        /// Will redirect the creation to either the Designer/Composer window depending on the report.
        /// If a report is passed into the manager, the manager will check to see if the report is already open
        ///   and focus/load accordingly.
        /// </summary>
        /// <param name="report">The report to open initially, can be null</param>
        /// <param name="requestingViewModel">Model of the window requesting a new window, used to find window positions</param>
        public void CreateWindow(BaseEntity report, BaseReportMainViewModel requestingViewModel, bool fromComposer = false)
        {
            CreateWindow(report, null, requestingViewModel,fromComposer,false);
        }

        /// <summary>
        /// Creates a new window
        /// Will redirect the creation to either the Designer/Composer window depending on the report.
        /// If a report is passed into the manager, the manager will check to see if the report is already open
        ///   and focus/load accordingly.
        /// </summary>
        /// <param name="report">The report to open initially, can be null</param>
        /// <param name="initialCategories">Categories to initially switch on</param>
        /// <param name="requestingViewModel">Model of the window requesting a new window, used to find window positions</param>
        /// <returns>Requested window</returns>
        public Window CreateWindow(BaseEntity report, IEnumerable<BaseEntity> initialCategories, BaseReportMainViewModel requestingViewModel, bool fromComposer )
        {
            return CreateWindow(report, initialCategories, requestingViewModel, fromComposer, false);
        }

        /// <summary>
        /// Creates a new window
        /// Will redirect the creation to either the Designer/Composer window depending on the report.
        /// If a report is passed into the manager, the manager will check to see if the report is already open
        ///   and focus/load accordingly.
        /// </summary>
        /// <param name="report">The report to open initially, can be null</param>
        /// <param name="initialCategories">Categories to initially switch on</param>
        /// <param name="requestingViewModel">Model of the window requesting a new window, used to find window positions</param>
        /// <returns>Requested window</returns>
        public Window CreateWindow(BaseEntity report, IEnumerable<BaseEntity> initialCategories, BaseReportMainViewModel requestingViewModel, bool fromComposer, bool isSecuredConvertedReport)
        {
            RibbonWindow existingWindow = null;
            // With no report, the fromComposer flag alone decides the window type. With a report,
            // its own definition decides, whatever fromComposer says.
            bool composerReport = report == null ? fromComposer : ReportDefinitionManagerBC.IsComposedReportDefinition(report as ReportDefinition);

            // An already open or reusable window is returned before anything is refreshed or
            // built.
            existingWindow = FindWindowOpen(report, initialCategories, composerReport);
            if (existingWindow != null)
                return existingWindow;

            using (new WindowHelper.OverrideCursor(System.Windows.Input.Cursors.Wait))
            {
                // The report is refreshed from the database before a window is created. A missing
                // record shows an error and returns null without opening any window.
                try
                {
                    if (report is ReportBlock)
                    {
                        SyncHelper.RefreshReportBlock(report as ReportBlock);
                    }
                    else
                    {
                        SyncHelper.RefreshReportDefinition(report as ReportDefinition);
                    }
                }
                catch (DatabaseRecordNotExistException ex)
                {
                    BaseViewModel.ReportExceptionMessage(ex);
                    return null;
                }

                if (composerReport)
                {
                    ComposerMainViewModel x = requestingViewModel as ComposerMainViewModel;
                    // The requesting view model is passed on only when it matches the target
                    // window type. Otherwise the cast yields null and the new window keeps its
                    // default position.
                    return CreateComposerWindow(report as ReportDefinition, initialCategories as IList<LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinitionCategory>, x);
                }
                else
                {
                    DesignerMainViewModel y = requestingViewModel as DesignerMainViewModel;
                    return CreateDesignerWindow(report as BaseEntity, initialCategories, y, fromComposer, isSecuredConvertedReport);
                }
            }
        }


        #endregion

        #region designer window

        public Window CreateDesignerWindow(BaseEntity report, IEnumerable<BaseEntity> initialCategories, DesignerMainViewModel requestingViewModel, bool fromComposer, bool isSecuredConvertedReport)
        {
            DesignerMainViewModel designerViewModel;
            // The designer window is registered and shown before the report is opened, so a failed
            // open has to close a visible window. Its OnWindowClosed handler then removes it from
            // _openWindows.
            var designerWindow = BuildDesignerWindow(requestingViewModel, out designerViewModel);

            WindowHelper.MakeApplicationWindow(designerWindow);
            _openWindows.Add(designerWindow);
            designerWindow.Show();

            if (report != null)
            {
                bool ok;
                if (fromComposer && report is ReportDefinition)
                {
                    ok = designerViewModel.OpenConvertedReportDefinition(report, initialCategories, isSecuredConvertedReport);
                }
                else
                {
                    ok = designerViewModel.OpenReportDefinition(report, initialCategories);
                }

                // A failed open closes the window and returns null. The switch lists are refreshed
                // after a successful open, or when no report was given.
                if (!ok)
                {
                    designerWindow.Close();
                    return null;
                }
            }

            UpdateShowWindowsLists();

            return designerWindow;
        }

        public void RefreshSwitchWindowNames()
        {
            UpdateShowWindowsLists();
        }

        private DesignerMainWindow BuildDesignerWindow(DesignerMainViewModel requestingViewModel, out DesignerMainViewModel designerViewModel)
        {
            var designerWindow = new DesignerMainWindow();

            // Create and configure view
            designerViewModel = new DesignerMainViewModel(designerWindow.Dispatcher, designerWindow.Ribbon);
            designerViewModel.AttachRoutedCommandHandlers(designerWindow);
            designerWindow.DataContext = designerViewModel;

            // New windows take the saved toolbar location so that they match the windows already
            // open.
            designerWindow.Ribbon.QuickAccessToolBarLocation = ReportDesignerSettings.Instance.QatLocation;

            designerWindow.Ribbon.QuickAccessToolBarItems.CollectionChanged +=
                QuickAccessToolBarItemsCollectionChanged;
            designerWindow.Ribbon.QuickAccessToolBarLocationChanged += QuickAccessToolBarLocationChanged;

            // Add Clipboard handling code
            designerWindow.ClipboardChangedCommand = designerViewModel.ClipboardChangedCommand;

            designerWindow.Loaded += DesignerWindowLoaded;
            designerWindow.Closing += OnWindowClosing;
            designerWindow.Closed += OnWindowClosed;

            // Set the position of the new window
            if (requestingViewModel != null)
            {
                // The new window is laid exactly over the parent's restored bounds. If the parent
                // is maximised or minimised, that state is copied over afterwards.
                var parentWindow = FindWindowForViewModel(requestingViewModel) as DesignerMainWindow;
                MoveWindow(designerWindow,
                            parentWindow.RestoreBounds.Left,
                            parentWindow.RestoreBounds.Top,
                            parentWindow.RestoreBounds.Width,
                            parentWindow.RestoreBounds.Height,
                            WindowState.Normal);
                if (parentWindow.WindowState != WindowState.Normal)
                    designerWindow.WindowState = parentWindow.WindowState;
            }
            return designerWindow;
        }

        /// <summary>
        /// One-time-only Designer window loaded event handler. This is being used to initialize
        /// some other UI elements that require the presence of various styles from within a fully-built
        /// scene, which is not possible at the time of the objects creation.
        /// </summary>
        void DesignerWindowLoaded(object sender, RoutedEventArgs e)
        {
            DesignerMainWindow designerWindow = sender as DesignerMainWindow;
            if (designerWindow != null)
            {
                // The handler unsubscribes itself, so tool window handlers are attached only on
                // the first Loaded, even if the window is loaded again.
                designerWindow.Loaded -= DesignerWindowLoaded;

                DesignerMainViewModel designerViewModel = designerWindow.DataContext as DesignerMainViewModel;
                if (designerViewModel != null)
                {
                    designerViewModel.AttachToolWindowHandlers(designerWindow.DockSite);
                }
            }
        }

        #endregion

        #region scheme window

        /// <summary>
        /// Raised when a scheme window opened by CreateSchemeWindow closes: the scheme's id and the
        /// window's result (null: closed with no result).
        /// </summary>
        public static event Action<Guid, bool?> ModelessSchemeWindowClosed;

        /// <summary>
        /// Opens a scheme in a window of its own, beside the window that asked for it, its
        /// categories given in initialCategories switched on.
        /// </summary>
        public Window CreateSchemeWindow(LormeNix.Reporting.BusinessEntities.Output.OutputScheme scheme, EditMode mode,
            IReportingRootBase reportingRoot, IEnumerable<LormeNix.Reporting.BusinessEntities.Output.SchemeCategory> initialCategories)
        {
            var viewModel = new LormeNix.Reporting.ViewModel.Viewer.OutputSchemeConfigurationViewModel(scheme, mode, reportingRoot);
            foreach (var category in initialCategories)
                viewModel.AddToCategory(category);

            var window = new LormeNix.Reporting.View.Viewer.OutputSchemeConfigurationWindow { DataContext = viewModel };
            Guid schemeId = scheme.Id;
            window.Closed += (sender, e) => ModelessSchemeWindowClosed?.Invoke(schemeId, null);
            window.Show();
            return window;
        }

        #endregion

        #region composer window
        
        public Window CreateComposerWindow(ReportDefinition reportDefinition, IList<ReportDefinitionCategory> initialCategories, ComposerMainViewModel requestingViewModel)
        {
            ComposerMainViewModel composerViewModel;
            var composerWindow = BuildComposerWindow(requestingViewModel, out composerViewModel);

            WindowHelper.MakeApplicationWindow(composerWindow);
            _openWindows.Add(composerWindow);

            // The composer opens the report before Show, so a failed open closes a window that was
            // never displayed.
            if (reportDefinition != null)
            {
                if (!composerViewModel.OpenReportDefinition(reportDefinition, initialCategories))
                {
                    composerWindow.Close();
                    return null;
                }
            }

            composerWindow.Show();
            composerViewModel.CheckComposedReportState();

            UpdateShowWindowsLists();

            return composerWindow;
        }

        private LormeNix.Reporting.View.Composer.ComposerMainWindow BuildComposerWindow(ComposerMainViewModel requestingViewModel, out ComposerMainViewModel composerViewModel)
        {
            var composerWindow = new LormeNix.Reporting.View.Composer.ComposerMainWindow();

            // Create and configure view
            composerViewModel = new ComposerMainViewModel(composerWindow.Dispatcher, composerWindow.Ribbon);
            composerViewModel.AttachRoutedCommandHandlers(composerWindow);
            composerWindow.DataContext = composerViewModel;

            composerWindow.Ribbon.QuickAccessToolBarLocation = ReportComposerSettings.Instance.QatLocation;

            composerWindow.Ribbon.QuickAccessToolBarItems.CollectionChanged +=
                ComposerQuickAccessToolBarItemsCollectionChanged;
            composerWindow.Ribbon.QuickAccessToolBarLocationChanged += ComposerQuickAccessToolBarLocationChanged;



            composerWindow.Loaded += ComposerWindowLoaded;
            composerWindow.Closed += OnWindowClosed;
            composerWindow.Closing += OnWindowClosing;

            // Set the position of the new window
            if (requestingViewModel != null)
            {
                LormeNix.Reporting.View.Composer.ComposerMainWindow parentWindow = FindWindowForViewModel(requestingViewModel) as LormeNix.Reporting.View.Composer.ComposerMainWindow;
                MoveWindow(composerWindow,
                            parentWindow.RestoreBounds.Left,
                            parentWindow.RestoreBounds.Top,
                            parentWindow.RestoreBounds.Width,
                            parentWindow.RestoreBounds.Height,
                            WindowState.Normal);
                if (parentWindow.WindowState != WindowState.Normal)
                    composerWindow.WindowState = parentWindow.WindowState;
            }
            return composerWindow;
        }

        /// <summary>
        /// One-time-only Composer window loaded event handler. This is being used to initialize
        /// some other UI elements that require the presence of various styles from within a fully-built
        /// scene, which is not possible at the time of the objects creation.
        /// </summary>
        void ComposerWindowLoaded(object sender, RoutedEventArgs e)
        {
            LormeNix.Reporting.View.Composer.ComposerMainWindow composerWindow = sender as LormeNix.Reporting.View.Composer.ComposerMainWindow;
            if (composerWindow != null)
            {
                // The handler unsubscribes itself, so tool window handlers are attached only on
                // the first Loaded.
                composerWindow.Loaded -= ComposerWindowLoaded;

                ComposerMainViewModel composerViewModel = composerWindow.DataContext as ComposerMainViewModel;
                if (composerViewModel != null)
                {
                    composerViewModel.AttachToolWindowHandlers(composerWindow.DockSite);
                }
            }
        }

        #endregion

        #region close windows
        public void CloseWindow(BaseReportMainViewModel mainViewModel)
        {
            // If we are running as an isolated process (ie from composer) treat all windows as belonging to the same process
            if (!_isRunningInProcess && this._openWindows.Count == 1)
            {
                ViewModelFromWindow(_openWindows[0]).CloseReportDefinition();
            }
            else
            {
                RibbonWindow window = FindWindowForViewModel(mainViewModel);
                if (window != null)
                    window.Close();
            }
        }

        public void CloseAll(bool allowCancel)
        {
            // Use as a flag from OnWindowClosing
            _closingAll = true;

            // The loop relies on OnWindowClosed removing each closed window from _openWindows, so
            // index 0 moves on to the next window. A refused query breaks out and leaves the
            // remaining windows open.
            while (_openWindows.Count > 0)
            {
                // Need to make sure the window is active before trying to close it or everything gets
                // to jumbled, not sure why :(       
                RibbonWindow window = _openWindows[0];
                window.Activate();

                if (!QueryCloseWindow(window, allowCancel))
                {
                    break;
                }
                window.Close();
            }

            // The flag is cleared whether the loop finished or was stopped, so later single-window
            // closes query again.
            _closingAll = false;
        }

        public event EventHandler LastWindowClosed;

        #endregion

        #region multiple window support

        internal void ActivateWindow(BaseReportMainViewModel viewModel)
        {
            RibbonWindow window = FindWindowForViewModel(viewModel);
            // A minimised window is restored before activation so that it actually comes into
            // view.
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
        }

        /// <summary>
        /// Arange the windows so the monitor is split up equally
        /// </summary>
        internal void ArrangeAll(BaseReportMainViewModel requestingViewModel)
        {
            RibbonWindow requestingWindow = FindWindowForViewModel(requestingViewModel);

            ArrangeAll(requestingWindow);
        }

        internal void ArrangeAll(RibbonWindow requestingWindow)
        {

            // The rectangle is built from the window's WPF position and size and is used only to
            // pick the monitor the window is on.
            var currentWindow = new Rectangle((int)requestingWindow.Left, (int)requestingWindow.Top, (int)requestingWindow.Width, (int)requestingWindow.Height);

            // Get the working area of the monitor the window currently resides on
            var workingRect = System.Windows.Forms.Screen.GetWorkingArea(currentWindow);
            var screen = System.Windows.Forms.Screen.FromRectangle(currentWindow);

            // TransformToDevice maps WPF device-independent units to device pixels, so dividing
            // the screen's pixel values by M11 and M22 gives WPF units. At 150% scaling, M11 is
            // 1.5 and a 1920-pixel-wide working area becomes 1280 units.
            Matrix m = PresentationSource.FromVisual(requestingWindow).CompositionTarget.TransformToDevice;

            double xStart = workingRect.Left / m.M11;
            double yStart = workingRect.Top / m.M22;

            double xWidth = (workingRect.Width) / m.M11;
            double yHeight = (workingRect.Height) / m.M22;

            // The layout never uses more than three bands of windows, so each band is a third of
            // the working height once three or more windows are open. With two windows each takes
            // half.
            int maxNumberOfCols = Math.Min(3, _openWindows.Count);

            double colHeight = yHeight / maxNumberOfCols;

            // With up to three windows, each one spans the full working width and they are stacked
            // top to bottom, with the requesting window at the top.
            if (_openWindows.Count <= 3)
            {
                MoveWindow(requestingWindow, xStart, yStart, xWidth, colHeight, WindowState.Normal);

                var startTop = yStart + colHeight;

                //Now arrange the rest of the windows one above the other (but not wider than 3)
                foreach (var window in _openWindows)
                {
                    if (window != requestingWindow)
                    {
                        MoveWindow(window, xStart, startTop, xWidth, colHeight, WindowState.Normal);
                        startTop = startTop + colHeight;
                    }
                }
            }
            else
            {
                // Work out the number of columns - max up to 4 high
                // 42 / 3 = 14 per column
                // 43/3 = 14.333 = 15.
                // 44/3 = 14.66 = 15.
                // 45/3 = 15 = 15.
                // 46/3 = 15.33 = 16.
                int numberOfnumberOfRows = (int)Math.Ceiling((double)_openWindows.Count / (double)maxNumberOfCols);
                double colwidth = xWidth / (double)numberOfnumberOfRows;

                // Calculate work for the rows
                // 42  = (14, 14, 14) (4)
                // 43 = 14.333 = 15. (14, 14, 15) (4)
                // 44 = 14.66 = 15. (14, 15, 15) (4)
                // 45 = 15 = 15. (15, 15, 15) (4)
                // 46 = 15.33 = 16. (15, 15, 16) (4)
                int numberOfFirstRowWindows = (int)Math.Ceiling((double)(_openWindows.Count - numberOfnumberOfRows) / 2);
                int numberFirstLastRow = _openWindows.Count - numberOfFirstRowWindows - numberOfnumberOfRows;
                // Each band divides the full working width by its own window count, so windows
                // within a band are all the same width. For the 5-window case the middle and
                // bottom bands each get half the width.
                double finalWidthFirst = xWidth / numberOfFirstRowWindows;
                double finalWidLast = xWidth / numberFirstLastRow;

                // Calculate starting numbers
                double top = yStart;
                double left = xStart;
                double col = finalWidLast;
                double colH = colHeight;
                // windowNo counts only the windows that are not the requesting window. The band
                // breaks happen when it reaches endYFirst and then endYSec, which are the running
                // totals of the top and middle band sizes.
                int windowNo = 1;
                int endYFirst = numberFirstLastRow;
                int endYSec = numberFirstLastRow + numberOfFirstRowWindows;

                // First one goes first
                MoveWindow(requestingWindow, left, top, col, colH, WindowState.Normal);

                // Work through all windows
                for (int i = 0; i < _openWindows.Count; i++)
                {
                    if (_openWindows[i] != requestingWindow)
                    {
                        // When a band boundary is reached, left resets to the screen edge and top
                        // moves down one band height. Otherwise the next window sits immediately
                        // to the right of the previous one, offset by that band's width.
                        if (windowNo == endYFirst)
                        {
                            // Set the next row
                            left = xStart;
                            top = top + colHeight;
                            col = finalWidthFirst;
                        }
                        else if (windowNo == endYSec)
                        {
                            left = xStart;
                            top = top + colHeight;
                            col = colwidth;
                        }
                        else
                        {
                            left = left + col;
                        }

                        MoveWindow(_openWindows[i], left, top, col, colH, WindowState.Normal);
                        windowNo++;
                    }
                }
            }
        }

        internal BaseReportMainViewModel FindViewModelForId(Guid reportId)
        {
            RibbonWindow window = FindWindowForItemId(reportId);

            // Returns null when no open window shows the given id.
            if (window != null)
                return ViewModelFromWindow(window);
            else
                return null;
        }

        #endregion

        #region clone handlers

        public static void OnCloneCreated(object source, DependencyObjectItemRoutedEventArgs e)
        {
            if ((source is DesignerMainWindow) || (source is LormeNix.Reporting.View.Composer.ComposerMainWindow) || (source is View.Viewer.ViewerMainWindow))
            {
                // The first check whose type matches the original source ends the chain, whether
                // or not the cloned item was of that type.
                if (TryUpdateDataContext<FrameworkElement>(e)) return;
                if (TryUpdateDataContext<Button>(e)) return;
                if (TryUpdateDataContext<SplitButton>(e)) return;
                if (TryUpdateDataContext<ComboBox>(e)) return;
                if (TryUpdateDataContext<RibbonGallery>(e)) return;
                if (TryUpdateDataContext<Group>(e)) return;
            }
        }

        #endregion

        #region services

        public void EnableAllWindows()
        {
            foreach (var window in _openWindows)
            {
                WindowHelper.EnableWindow(window, true);
            }
        }
        

        public void RefreshOpenReportsSharedParametersDefinitions()
        {
            var flushCache = false;

            foreach (var window in _openWindows)
            {
                DesignReport designReport;

                // Only designer windows with a loaded design report take part. The parser cache is
                // flushed once, and only if at least one such report was refreshed.
                if (TryGetDesignReport(window, out designReport))
                {
                    flushCache = true;

                    designReport.RefreshSharedParameters();
                    designReport.NotifyPropertyChanged("DesignReportParameters");
                }
            }

            if (flushCache)
            {
                // When symbols (parameters) have been modified, all reports must be re-loaded to refresh the symbols cached against each report.
                RDLParser.FlushCache();
            }

        }

        public void RefreshOpenReportsSharedSettingsDefinitions()
        {
            var flushCache = false;

            foreach (var window in _openWindows)
            {
                DesignReport designReport;

                // Settings are refreshed only for designer windows that have a design report. The
                // cache flush follows the same rule as for parameters.
                if (TryGetDesignReport(window, out designReport))
                {
                    flushCache = true;

                    designReport.RefreshSharedSettings();
                }
            }

            if (flushCache)
            {
                // When symbols (parameters) and settings have been modified, all reports must be re-loaded to refresh the symbols cached against each report.
                RDLParser.FlushCache();
            }

        }

        #endregion

        #region private

        RibbonWindow FindWindowForItemId(Guid guid)
        {
            foreach (var window in _openWindows)
            {
                // Each window is matched on the id of the item its view model has open. The first
                // match is returned.
                if (ViewModelFromWindow(window).OpenItemId == guid)
                    return window;
            }
            return null;
        }

        /// <summary>
        /// Find the window that is showing the given view model
        /// </summary>
        private RibbonWindow FindWindowForViewModel(BaseReportMainViewModel viewModel)
        {
            foreach (RibbonWindow window in _openWindows)
            {
                if (ViewModelFromWindow(window) == viewModel)
                    return window;
            }

            return null;
        }

        static BaseReportMainViewModel ViewModelFromWindow(RibbonWindow window)
        {
            return window.DataContext as BaseReportMainViewModel;
        }

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A cancelled query keeps the window open. During CloseAll the query has already been
            // made, so it is not repeated here.
            if (!_closingAll && !QueryCloseWindow(sender as RibbonWindow, true))
            {
                e.Cancel = true;
            }
        }

        private static bool QueryCloseWindow(RibbonWindow window, bool allowCancel)
        {
            Boolean result = true;

            // A null window or a window without a view model counts as agreeing to close.
            if (window != null)
            {
                BaseReportMainViewModel viewModel = ViewModelFromWindow(window);
                if (viewModel != null)
                {
                    if (!viewModel.QueryClose(allowCancel))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Handles the window closed event
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // The window is removed before the lists are refreshed and the count is checked. This
            // keeps the closed window out of the switch lists and lets the last close be detected.
            RibbonWindow closedWindow = sender as RibbonWindow;
            if (closedWindow != null)
                _openWindows.Remove(closedWindow);

            UpdateShowWindowsLists();

            // If the last window has closed, application can quit
            if (_openWindows.Count == 0)
            {
                SaveMostRecentlyUsedList();

                if (ReportDesignerSettings.InstanceLoaded)
                    ReportDesignerSettings.Instance.Save();

                if (ReportComposerSettings.InstanceLoaded)
                    ReportComposerSettings.Instance.Save();

                ModulesAndClassesHelper.ClearCache();

                RaiseLastWindowClosed();
            }

            // The closed window's view model is disposed last, after the last-window save and
            // event have run.
            if (closedWindow != null)
            {
                var dataContext = closedWindow.DataContext as IDisposable;
                if (dataContext != null)
                    dataContext.Dispose();
            }
        }

        /// <summary>
        /// Raises the last window close event
        /// </summary>
        private void RaiseLastWindowClosed()
        {
            if (LastWindowClosed != null)
                LastWindowClosed(this, EventArgs.Empty);
        }

        private void UpdateShowWindowsLists()
        {
            // Every open window gets its own newly built list, so each ribbon shows all open
            // windows, including itself.
            foreach (RibbonWindow window in _openWindows)
            {
                // have to do this on all windows...
                var designerViewModel = (ViewModelFromWindow(window) as DesignerMainViewModel);
                if (designerViewModel != null)
                {
                    designerViewModel.DesignerViewTabViewModel.AvailableWindows = BuildSwitchWindowsList();
                }
                else
                {
                    var composerViewModel = (ViewModelFromWindow(window) as ComposerMainViewModel);
                    if (composerViewModel != null)
                    {
                        composerViewModel.ComposerViewTabViewModel.AvailableWindows = BuildSwitchWindowsList();
                    }
                }
            }
        }

        private List<CheckBox> BuildSwitchWindowsList()
        {
            List<CheckBox> switchItems = new List<CheckBox>();

            // Window ones
            foreach (RibbonWindow window in _openWindows)
            {
                BaseReportMainViewModel viewModel = ViewModelFromWindow(window);
                CheckableCommandParameter param = new CheckableCommandParameter();
                // The tag carries the window's view model, so a choice made in the list can be
                // traced back to the window that should be activated.
                param.Tag = viewModel;

                CheckBox cBox = new CheckBox();
                cBox.Label = viewModel.DynamicDocumentName;
                cBox.CommandParameter = param;

                switchItems.Add(cBox);
            }
            return switchItems;
        }

        /// <summary>
        /// Moves the window to the given window parameters
        /// </summary>
        private void MoveWindow(RibbonWindow window, double left, double top,
                                                        double width, double height,
                                                        WindowState state)
        {
            // The state is set before the bounds so that a maximised or minimised window is first
            // restored, and the position and size then apply to its normal bounds.
            window.WindowState = state;
            window.Top = top;
            window.Left = left;
            window.Width = width;
            window.Height = height;
        }

        /// <summary>
        /// QAT has been moved, sync the position with all other windows
        /// </summary>
        private void QuickAccessToolBarLocationChanged(object sender, RoutedEventArgs e)
        {
            // Setting the location on the other ribbons raises this event again. The flag makes
            // those nested calls return straight away, so the sync runs once per user change.
            if (!_qatPositionUpdateing)
            {
                Ribbon sourceRibbon = sender as Ribbon;
                if (sourceRibbon != null)
                {
                    // The new location is stored in settings, and from there new windows and the
                    // last-window save pick it up.
                    ReportDesignerSettings.Instance.QatLocation = sourceRibbon.QuickAccessToolBarLocation;
                    _qatPositionUpdateing = true;

                    foreach (var window in _openWindows)
                    {
                        DesignerMainWindow designerWin = window as DesignerMainWindow;
                        if (designerWin != null && designerWin.Ribbon != sourceRibbon)
                        {
                            designerWin.Ribbon.QuickAccessToolBarLocation = sourceRibbon.QuickAccessToolBarLocation;
                        }
                    }
                    _qatPositionUpdateing = false;
                }
            }
        }

        /// <summary>
        /// Collection of QAT items changed, sync the changes with other windows
        /// </summary>
        private void QuickAccessToolBarItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Deserialising items into the other ribbons changes their collections and would
            // re-enter here. The flag stops that recursion.
            if (!_qatUpdateing)
            {
                var ribbonCollection = sender as RibbonControlCollection<System.Windows.UIElement>;
                Ribbon sourceRibbon = null;

                // Find the toolbar this is applied to
                foreach (var window in _openWindows)
                {
                    DesignerMainWindow designerWin = window as DesignerMainWindow;
                    if (designerWin != null && designerWin.Ribbon.QuickAccessToolBarItems == ribbonCollection)
                    {
                        sourceRibbon = designerWin.Ribbon;
                        // The serialised toolbar from the source ribbon becomes the stored
                        // customisation and is copied into every other designer ribbon.
                        ReportDesignerSettings.Instance.QatCustomization =
                            designerWin.Ribbon.SerializeQuickAccessToolBarItems();
                        break;
                    }
                }

                if (sourceRibbon != null)
                {
                    _qatUpdateing = true;
                    foreach (var window in _openWindows)
                    {
                        DesignerMainWindow designerWin = window as DesignerMainWindow;
                        if (designerWin != null && designerWin.Ribbon != sourceRibbon)
                        {
                            designerWin.Ribbon.DeserializeQuickAccessToolBarItems(ReportDesignerSettings.Instance.QatCustomization);
                        }
                    }
                    _qatUpdateing = false;
                }
            }

        }

        /// <summary>
        /// QAT has been moved, sync the position with all other windows
        /// </summary>
        private void ComposerQuickAccessToolBarLocationChanged(object sender, RoutedEventArgs e)
        {
            // The same re-entry guard as for the designer toolbar, but with its own flag, so
            // composer and designer syncs are independent.
            if (!_composerQatPositionUpdateing)
            {
                Ribbon sourceRibbon = sender as Ribbon;
                if (sourceRibbon != null)
                {
                    ReportComposerSettings.Instance.QatLocation = sourceRibbon.QuickAccessToolBarLocation;
                    _composerQatPositionUpdateing = true;

                    foreach (var window in _openWindows)
                    {
                        LormeNix.Reporting.View.Composer.ComposerMainWindow designerWin = window as LormeNix.Reporting.View.Composer.ComposerMainWindow;
                        if (designerWin != null && designerWin.Ribbon != sourceRibbon)
                        {
                            designerWin.Ribbon.QuickAccessToolBarLocation = sourceRibbon.QuickAccessToolBarLocation;
                        }
                    }
                    _composerQatPositionUpdateing = false;
                }
            }
        }

        /// <summary>
        /// Collection of QAT items changed, sync the changes with other windows
        /// </summary>
        private void ComposerQuickAccessToolBarItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_composerQatUpdateing)
            {
                // The owning composer ribbon is found by its collection, and only composer windows
                // receive the copied items.
                var ribbonCollection = sender as RibbonControlCollection<System.Windows.UIElement>;
                Ribbon sourceRibbon = null;

                // Find the toolbar this is applied to
                foreach (var window in _openWindows)
                {
                    LormeNix.Reporting.View.Composer.ComposerMainWindow designerWin = window as LormeNix.Reporting.View.Composer.ComposerMainWindow;
                    if (designerWin != null && designerWin.Ribbon.QuickAccessToolBarItems == ribbonCollection)
                    {
                        sourceRibbon = designerWin.Ribbon;
                        ReportComposerSettings.Instance.QatCustomization =
                            designerWin.Ribbon.SerializeQuickAccessToolBarItems();
                        break;
                    }
                }

                if (sourceRibbon != null)
                {
                    _composerQatUpdateing = true;
                    foreach (var window in _openWindows)
                    {
                        LormeNix.Reporting.View.Composer.ComposerMainWindow designerWin = window as LormeNix.Reporting.View.Composer.ComposerMainWindow;
                        if (designerWin != null && designerWin.Ribbon != sourceRibbon)
                        {
                            designerWin.Ribbon.DeserializeQuickAccessToolBarItems(ReportComposerSettings.Instance.QatCustomization);
                        }
                    }
                    _composerQatUpdateing = false;
                }
            }

        }

        /// <summary>
        /// Loads the serialized MRUList from the application settings and loads
        /// them into the document managers.
        /// </summary>
        private void LoadMostRecentlyUsedList()
        {
            if (_managerMode == ManagerMode.Designer)
            {
                // Designer mode keeps separate recent lists for reports and blocks. Any block
                // entries loaded into the reports list are moved over to the blocks manager.
                ReportingRecentDocumentManager.DesignerBlocksInstance.InitializeDocumentManager(ReportDesignerSettings.Instance.MostRecentlyUsedBlocksList);
                ReportingRecentDocumentManager.DesignerReportsInstance.InitializeDocumentManager(ReportDesignerSettings.Instance.MostRecentlyUsedList);

                // Hack for blocks being shown in designer reports MRU.
                ReportingRecentDocumentManager.DesignerReportsInstance.MoveTypeToNewManager(ReportingRecentDocumentManager.DesignerBlocksInstance, typeof(ReportBlock));

            }
            else if (_managerMode == ManagerMode.Composer)
            {
                ReportingRecentDocumentManager.ComposerInstance.InitializeDocumentManager(ReportComposerSettings.Instance.MostRecentlyUsedList);
            }
        }

        /// <summary>
        /// Serializes the MRU list to the application settings
        /// </summary>
        private void SaveMostRecentlyUsedList()
        {
            ReportingRecentDocumentManager currentManager;
            // The mode is fixed at construction, so only the lists for that mode are saved. In
            // Unknown mode nothing is saved.
            if (_managerMode == ManagerMode.Designer)
            {
                currentManager = ReportingRecentDocumentManager.DesignerReportsInstance;
                currentManager.CleanUpDocumentsList();
                ReportDesignerSettings.Instance.MostRecentlyUsedList = currentManager.Manager.Serialize();

                // Hack for blocks being shown in designer reports MRU.
                currentManager = ReportingRecentDocumentManager.DesignerBlocksInstance;
                currentManager.CleanUpDocumentsList();
                ReportDesignerSettings.Instance.MostRecentlyUsedBlocksList = currentManager.Manager.Serialize();

            }
            else if (_managerMode == ManagerMode.Composer)
            {
                currentManager = ReportingRecentDocumentManager.ComposerInstance;
                currentManager.CleanUpDocumentsList();
                ReportComposerSettings.Instance.MostRecentlyUsedList = currentManager.Manager.Serialize();
            }
        }


        /// <summary>
        /// Locates a window already open for the given report and category list
        /// </summary>
        /// <param name="report">The definition of the report</param>
        /// <param name="initialCategories">List of enabled report categories</param>
        /// <param name="isComposerReport">Flag if is a composer report</param>
        private RibbonWindow FindWindowOpen(BaseEntity report, IEnumerable<BaseEntity> initialCategories, bool isComposerReport)
        {
            RibbonWindow existingWindow = null;

            // If a report was given to check check the id with those already open
            if (report != null)
            {
                existingWindow = FindWindowForItemId(report.Id);
                if (existingWindow != null)
                {
                    existingWindow.Activate();
                    return existingWindow;
                }

                // If a window is open, and it has no report, use this one to load the report
                // There is a special case here where an MRU is clicked from an open composer window, but 
                // it's a designer report, REFRESH the report, and RETURN this window
                if (this._openWindows.Count == 1)
                {
                    try
                    {
                        // The report is refreshed first. If the record no longer exists in the
                        // database, the error is shown and null is returned, so the caller then
                        // reaches its own refresh.
                        if (report is ReportBlock)
                        {
                            SyncHelper.RefreshReportBlock(report as ReportBlock);
                        }
                        else
                        {
                            SyncHelper.RefreshReportDefinition(report as ReportDefinition);
                        }
                    }
                    catch (DatabaseRecordNotExistException ex)
                    {
                        BaseViewModel.ReportExceptionMessage(ex);
                        return null;
                    }
                    if ((isComposerReport && this._openWindows[0] is LormeNix.Reporting.View.Composer.ComposerMainWindow) ||
                        (!isComposerReport && this._openWindows[0] is DesignerMainWindow))
                    {
                        existingWindow = this._openWindows[0];
                        var model = ViewModelFromWindow(existingWindow);

                        if (!model.ReportOpen)
                        {
                            // If opening fails, the report is closed again, but the same window is
                            // still returned, so the caller treats the request as handled and
                            // creates no new window.
                            if (model.OpenReportDefinition(report, initialCategories))
                                existingWindow.Activate();
                            else
                                model.CloseReportDefinition();


                            if (isComposerReport)
                            {
                                ComposerMainViewModel viewModel = model as ComposerMainViewModel;
                                if (viewModel != null)
                                    viewModel.CheckComposedReportState();
                            }
                            UpdateShowWindowsLists();
                            return existingWindow;
                        }
                    }
                }
            }
            return null;
        }

        private static bool TryUpdateDataContext<T>(DependencyObjectItemRoutedEventArgs e)
            where T : FrameworkElement
        {
            T originalElement = e.OriginalSource as T;

            if (originalElement != null)
            {
                T clonedElement = (e.Item as T);

                if (clonedElement != null)
                {
                    // The clone takes its data context from the element it was cloned from, so its
                    // bindings resolve against the same view model.
                    clonedElement.DataContext = originalElement.DataContext;
                }

                return true;
            }

            return false;
        }

        private bool TryGetDesignReport(RibbonWindow window, out DesignReport designReport)
        {
            var designerWindow = window as DesignerMainWindow;

            if (designerWindow != null)
            {
                var viewModel = designerWindow.DataContext as DesignerMainViewModel;

                if (viewModel != null && viewModel.DesignReport != null)
                {
                    designReport = viewModel.DesignReport;
                    return true;
                }
            }

            designReport = null;
            return false;

        }

        #endregion

    }
}
