/*
 * Sets up the report designer view model and opens reports and report blocks into it. The
 * constructor wires the selection manager's events, loads ruler and ribbon settings, applies the
 * theme and creates the designer commands before any report is opened. OpenReportDefinition and
 * OpenConvertedReportDefinition follow the same order: a security check, setting
 * CurrentReportDefinition or CurrentReportBlock, TryInitialiseDesignReport, margin flags,
 * categories, then selecting the report and its body. New items also get a generated XML template
 * and a modal assistant, and cancelling the assistant abandons the open. The other methods open
 * designer windows, push settings to the ribbon, recompute page sizes and gate Live Preview behind
 * a save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.Backup;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Filters;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Styles;
using LormeNix.Reporting.BusinessEntities.Visualization;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers.Backup;
using LormeNix.Reporting.BusinessManagers.Decisions;
using LormeNix.Reporting.BusinessManagers.Equality;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.State;
using LormeNix.Reporting.BusinessManagers.State.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DataProcessingService;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Database;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.StyleHandling;
using LormeNix.Reporting.Helper;
using static LormeNix.Reporting.Helper.WindowHelper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Renderers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.DeliveredReportDataRetrieval;
using LormeNix.Reporting.Services.DeliveredReportDataRetrieval.DataRequest;
using LormeNix.Reporting.Services.DeliveredReportDataRetrieval.DataResponse;
using LormeNix.Reporting.Services.Report;
using LormeNix.Reporting.Services.ReportDefinition.DataRequest;
using LormeNix.Reporting.Services.ReportDefinition.DataResponse;
using LormeNix.Reporting.Services.SnapshotEvent.DataRequest;
using LormeNix.Reporting.Services.SnapshotEvent.DataResponse;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.UserExtensions;
using LormeNix.Reporting.UserExtensions.Data;
using LormeNix.Reporting.UserExtensions.Types;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.ViewModel.Designer.EList;
using LormeNix.Reporting.ViewModel.Designer.PropertyBinding;
using LormeNix.Reporting.ViewModel.Designer.Wizard;
using Environment = System.Environment;
using Rectangle = System.Windows.Shapes.Rectangle;
using QuickAccessToolBarLocation = ActiproSoftware.Windows.Controls.Ribbon.QuickAccessToolBarLocation;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View model for the report designer. It knows how to maintain the
    /// designer ribbon, initial screen display views, and common designer commands.
    /// </summary>
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        #region Fields

        private IList<IDataModel> _selectedDesignItemsDataModels = new List<IDataModel>();

        #endregion

        #region Properties

        /// <summary>
        /// The command properties from here down are assigned once in the constructor, and the
        /// private setters stop bound views from replacing them.
        /// </summary>
        public ICommand IgnoreOutputItemsCommand { get; private set; }

        public ICommand IgnoreDataRegionsCommand { get; private set; }

        public ICommand IgnorePanelsCommand { get; private set; }

        public ICommand IgnoreEditorsCommand { get; private set; }

        public ICommand InsertionModifierChangedCommand { get; private set; }

        public ICommand FormatPainterCommand { get; private set; }

        public ICommand ResolveFormatPainterPropertiesCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DesignerMainViewModel(System.Windows.Threading.Dispatcher viewDispatcher, ActiproSoftware.Windows.Controls.Ribbon.Ribbon mainRibbon)
            : base(viewDispatcher, mainRibbon)
        {
            // The dispatcher and backstage view model are stored before the selection manager is
            // built, because later setup steps and the event handlers run against this instance.
            _viewDispatcher = viewDispatcher;
            _designerBackstageViewModel = new DesignerBackstageViewModel(this);

            // The selection manager is built around the designer mode mini toolbar and is the
            // single source of selection, insertion and drag events for the design surface.
            // Move-completed and resize-completed both go to OnPossibleCanvasExtentChange, because
            // either one can change how far items reach on the canvas.
            _selectionManager = new SelectionManager(this.DesignerModeMiniToolBar);
            _selectionManager.SelectionChanged += SelectionManagerSelectionChanged;
            _selectionManager.ReportItemInserted += OnReportItemInserted;
            _selectionManager.SelectionMissed += OnSelectionMissed;
            _selectionManager.ItemMoveCompleted += OnPossibleCanvasExtentChange;
            _selectionManager.ItemResizeCompleted += OnPossibleCanvasExtentChange;
            _selectionManager.BoxSelectionCompleted += OnBoxSelectionCompleted;

            // The false argument is passed through unchanged to DesignItemDataFactory, which
            // builds design item data for this view model.
            this.DesignItemDataFactory = new DesignItemDataFactory(this, false);

            // Ruler unit and ruler visibility are copied from the settings singleton into fields,
            // so later changes to the settings do not reach this instance unless they are copied
            // again.
            _measurementUnitOfRuler = ReportDesignerSettings.Instance.MeasurementUnitOfRuler;
            _showHorizontalRuler = ReportDesignerSettings.Instance.ShowHorizontalRuler;
            _showVerticalRuler = ReportDesignerSettings.Instance.ShowVerticalRuler;
            _selectedDesignItems = new List<BaseDesignItem>();
            // Zoom starts at 1, meaning 100%, in actual-size page mode with free drag off, so a
            // freshly opened designer is not scaled.
            _zoomRate = 1;
            _pageMode = PageMode.ActualSize;
            _allowFreeDrag = false;

            // The theme is set globally on the theme manager before ApplySettings, so the ribbon
            // changes made there use the dark theme.
            ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = ActiproSoftware.Windows.Themes.ThemeName.Office2016Dark.ToString();
            ApplySettings();

            DefineDesignStyleManager();

            // Each DelegateCommand pairs an action with its can-execute predicate.
            // InsertionModifierChangedCommand is the only one here created without a predicate.
            ShowDesignErrorsCommand = new DelegateCommand(ShowDesignErrorsWindow, CanShowDesignErrorsWindow);
            OpenSubreportCommand = new DelegateCommand(OpenSubreport, CanOpenSubreport);
            IgnoreOutputItemsCommand = new DelegateCommand(ToggleIgnoreOutputItems, CanToggleIgnoreOutputItems);
            IgnoreDataRegionsCommand = new DelegateCommand(ToggleIgnoreDataRegions, CanToggleIgnoreDataRegions);
            IgnorePanelsCommand = new DelegateCommand(ToggleIgnorePanels, CanToggleIgnorePanels);
            IgnoreEditorsCommand = new DelegateCommand(ToggleIgnoreEditors, CanToggleIgnoreEditors);
            InsertionModifierChangedCommand = new DelegateCommand(ProcessInsertionModifierChange);
            FormatPainterCommand = new DelegateCommand(ToggleFormatPainting, CanToggleFormatPainting);
            ResolveFormatPainterPropertiesCommand = new DelegateCommand(ToggleResolveInheritedFormatPainterProperties, CanToggleResolveInheritedFormatPainterProperties);

            //attach the window for the user control views
            ActiveView = DesignerView;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the ribbon's CustomizeQuickAccessToolBar routed command on the given window to
        /// this view model's handler. The window has to be passed in because routed commands
        /// resolve through the window's CommandBindings.
        /// </summary>
        public void AttachRoutedCommandHandlers(Window window)
        {
            window.CommandBindings.Add(new CommandBinding(RibbonCommands.CustomizeQuickAccessToolBar, this.customizeQuickAccessToolBarCommand_Execute));
        }

        /// <summary>
        /// Finds tool windows by the string in their Tag using ordinal comparison. A Tag that is
        /// not a string becomes null and matches nothing, windows with unknown tags are ignored,
        /// and if two windows share a tag the later one in the collection is kept. After the scan
        /// the handler subscribes to the dock site's open and close events.
        /// </summary>
        public void AttachToolWindowHandlers(DockSite dockSite)
        {
            //remember the tool windows (on creation of tool window)
            foreach (ToolWindow tw in dockSite.ToolWindows)
            {
                string twName = tw.Tag as string;
                if (string.CompareOrdinal(twName, "DocumentWindow") == 0)
                {
                    _documentSummaryToolWindow = tw;
                }
                else if (string.CompareOrdinal(twName, "PropertiesWindow") == 0)
                {
                    _propertiesToolWindow = tw;
                }
                else if (string.CompareOrdinal(twName, "DataWindow") == 0)
                {
                    _dataSummaryToolWindow = tw;
                }
                else if (string.CompareOrdinal(twName, "FindWindow") == 0)
                {
                    _findToolWindow = tw;
                }
            }

            dockSite.WindowsOpened += OnDockSiteWindowsOpened;
            dockSite.WindowsClosed += OnDockSiteWindowsClosed;
        }

        /// <summary>
        /// Causes the underlying DesignerView to move focus back to its current Part (not in the C# code behind).
        /// </summary>
        public void MoveFocusToDesignSurface()
        {
            // Forwards the request to the view's SetFocusOnCurrentPart, so focus returns to the
            // part of the design surface that is currently active.
            DesignerView.SetFocusOnCurrentPart();
        }

        /// <summary>
        /// Recomputes the page size of every page of the open report.
        /// </summary>
        public void UpdatePageSize()
        {
            // Does nothing when no report is open. Otherwise it asks the page size manager to
            // classify each page from its layout width and height and stores the result on that
            // page.
            if (ReportOpen)
            {
                var pageSizeManager = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>();
                foreach (DesignReportPage page in _designReport.DesignReportPages)
                {
                    page.PageSize = pageSizeManager.GetReportingPageSize(page.PageWidth.LayoutValue, page.PageHeight.LayoutValue);
                    // PageSize is raised explicitly after the assignment so bindings on each page
                    // refresh, instead of relying on the setter to notify.
                    page.OnPropertyChanged("PageSize");
                }
            }
        }

        #endregion

        #region Internal Methods

        internal void ApplySettings()
        {
            // An unspecified toolbar location is replaced with Below and written back into the
            // settings singleton, so the ribbon is never given Unspecified and the saved setting
            // keeps the chosen value.
            if (ReportDesignerSettings.Instance.QatLocation == QuickAccessToolBarLocation.Unspecified)
            {
                ReportDesignerSettings.Instance.QatLocation = QuickAccessToolBarLocation.Below;
            }

            MainRibbon.QuickAccessToolBarLocation = ReportDesignerSettings.Instance.QatLocation;

            // Button size preferences are pushed into the insert and format tab view models.
            // Calling ApplySettings again after a settings change updates both tabs and the
            // toolbar location.
            DesignerInsertTabViewModel.PreferLargeButtons = ReportDesignerSettings.Instance.PreferLargeInsertButtons;
            DesignerFormatTabViewModel.PreferLargeButtons = ReportDesignerSettings.Instance.PreferLargeFormatButtons;
        }

        internal void OpenReportWindow(ReportDefinition reportDefinition)
        {
            // A wait cursor is shown while WindowManager creates the designer window, and the
            // using scope restores the cursor once creation returns or throws.
            using (new OverrideCursor(System.Windows.Input.Cursors.Wait))
            {
                WindowManager.Instance.CreateWindow(reportDefinition, this);
            }
        }

        internal void OpenReportWindow(Guid reportDefinitionId)
        {
            // Loads the definition by id through the mapped manager. When the result is null, no
            // window is created and a localized warning is shown over the active window.
            var manager = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.ReportDefinitions.ReportDefinitionManagerBC, ReportDefinition>();
            ReportDefinition reportDef = manager.Get(reportDefinitionId);

            if (reportDef != null)
            {
                using (new OverrideCursor(System.Windows.Input.Cursors.Wait))
                {
                    WindowManager.Instance.CreateWindow(reportDef, this);
                }
            }
            else
            {
                MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("DesignerMainViewModel_OpenReportByIdFailed"),
                ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// This is the report block version of the same wait-cursor window creation used for report
        /// definitions.
        /// </summary>
        internal void OpenReportBlockWindow(ReportBlock reportBlock)
        {
            using (new OverrideCursor(System.Windows.Input.Cursors.Wait))
            {
                WindowManager.Instance.CreateWindow(reportBlock, this);
            }
        }

        /// <summary>
        /// Opens an existing report definition or a report block, or creates a new one.
        /// </summary>
        internal override bool OpenReportDefinition(BaseEntity report, IEnumerable<BaseEntity> initialCategories)
        {
            // report must not be null because report.Id is read for the security check. A report
            // that is neither ReportDefinition nor ReportBlock passes that check and then returns
            // false below. A missing Template marks the item as new.
            bool isNewReport = false;
            var reportDefinition = report as ReportDefinition;
            var reportBlock = report as ReportBlock;

            // Access is checked before any state changes, so a denied user leaves
            // CurrentReportDefinition and CurrentReportBlock as they were.
            if (!ReportingSecurityManager.CanCurrentUserExecuteReport(report.Id))
            {
                ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
                return false;
            }

            //First, we get the proper CurrentReport fleshed out.
            if (reportBlock != null)
            {
                // new when template is null
                if (reportBlock.Template == null)
                {
                    //create a default design name and author
                    string designName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportPage_DesignName") + 1.ToString();
                    // The new block's page name is the localized base name followed by "1", and
                    // its author is the logged-in user's full name.
                    string author = LoggedInUserHelper.FullName;
                    ReportComposerSettings settings = ReportComposerSettings.Instance;

                    // Compute the page width from the left and right margins and the width of the Body of the report block
                    double leftMarginInPercent = RSize.Evaluate(settings.DefaultPageLeftMargin, RSizeUnit.WpfUnits);
                    // Both margins are evaluated as WPF device units, where 96 units make one
                    // inch, so they can be subtracted directly from the default page width.
                    double rightMarginInPercent = RSize.Evaluate(settings.DefaultPageRightMargin, RSizeUnit.WpfUnits);

                    // Get the page width from settings. If it's not available, force the page width to be 0 - no constraint for the left and right margins. 
                    bool isCentimeters = ReportDesignerSettings.Instance.MeasurementUnitOfRuler == "Centimeters";
                    // TryGetDefaultPageSize also assigns isCentimeters through its out argument.
                    // The value read from the ruler setting above is therefore always replaced,
                    // and the unit used below comes from that call.
                    double defaultPageWidth;
                    double defaultPageHeight;
                    if (!(ReportComposerSettings.Instance.TryGetDefaultPageSize(out defaultPageWidth, out defaultPageHeight, out isCentimeters)))
                    {
                        // When no default page size is available, the width falls to 0. The
                        // Math.Max clamp then turns the negative width into 0, which leaves the
                        // block width unconstrained.
                        defaultPageWidth = 0;
                    }

                    string pageWidth;
                    // Page width minus both margins is clamped at 0. For example, 816 units
                    // (8.5in) minus two 96-unit margins gives 624, which becomes "6.50in", or 624
                    // × 25.4 / 96 = 165.1, formatted as "165mm".
                    double pageWidthInDevUnitMinusLeftAndRightMargin = Math.Max(defaultPageWidth - leftMarginInPercent - rightMarginInPercent, 0); 
                    if (isCentimeters)
                    {
                        // Invariant culture keeps the decimal separator a dot, so the value can be
                        // parsed inside the XML template whatever the user's locale is.
                        pageWidth = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F0}mm", (pageWidthInDevUnitMinusLeftAndRightMargin * 25.4 / 96));
                    }
                    else
                    {
                        pageWidth = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}in", (pageWidthInDevUnitMinusLeftAndRightMargin / 96));
                    }

                    // The placeholders are {0} page name, {1} author, {2} default body height and
                    // {3} the computed page width. Single quotes around the Name attribute avoid
                    // escaping double quotes inside the C# string.
                    string template = "<Report>\r\n   <Author>{1}</Author>\r\n   <SettingAndParameterMode>Extended</SettingAndParameterMode>\r\n   <ReportPages>\r\n      <ReportPage Name='{0}'>\r\n         <PageWidth>{3}</PageWidth>\r\n         <Body>\r\n            <Height>{2}</Height>\r\n         </Body>\r\n      </ReportPage>\r\n   </ReportPages>\r\n</Report>";
                    reportBlock.Template = string.Format(System.Globalization.CultureInfo.InvariantCulture, template,
                        designName,
                        author,
                        ReportDesignerSettings.Instance.DefaultBodyHeight, pageWidth); 

                    // A new block is used directly without cloning, and isNewReport makes the
                    // block assistant run further down.
                    CurrentReportBlock = reportBlock;
                    isNewReport = true;
                }
                else
                {
                    //clone the report definition
                    CurrentReportBlock = reportBlock.Clone() as ReportBlock;
                    DesignerBackstageViewModel.AddReportingRecentDocuments(reportBlock);
                }
            }
            else if (reportDefinition != null)
            {
                // new when template null
                if (reportDefinition.Template == null)
                {
                    //create a default design name and author
                    string designName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignReportPage_DesignName") + 1.ToString();
                    string author = LoggedInUserHelper.FullName;
                    // This template matches the block template except that it has no PageWidth
                    // element. Its body height comes from the same DefaultBodyHeight setting.
                    string template = "<Report>\r\n   <Author>{1}</Author>\r\n   <SettingAndParameterMode>Extended</SettingAndParameterMode>\r\n   <ReportPages>\r\n      <ReportPage Name='{0}'>\r\n         <Body>\r\n            <Height>{2}</Height>\r\n         </Body>\r\n      </ReportPage>\r\n   </ReportPages>\r\n</Report>";
                    reportDefinition.Template = string.Format(System.Globalization.CultureInfo.InvariantCulture, template,
                        designName,
                        author,
                        ReportDesignerSettings.Instance.DefaultBodyHeight);
                    // As with blocks, a new definition is used directly, while an existing one is
                    // cloned below and the original is added to recent documents.
                    CurrentReportDefinition = reportDefinition;
                    isNewReport = true;
                }
                else
                {
                    //clone the report definition
                    CurrentReportDefinition = reportDefinition.Clone() as ReportDefinition;
                    DesignerBackstageViewModel.AddReportingRecentDocuments(reportDefinition);
                }
            }
            else
            {
                // Neither a definition nor a block was supplied, so nothing is initialised and the
                // open fails.
                return false;
            }

            //We now have enough data to create the design report...
            if (!TryInitialiseDesignReport())
                return false;

            //take the report settings and produce an appropriate design report
            //initialise margin constraints for page and body
            SetConstrainToMarginsFlags();

            //if flagged as a new report, have the the new report wizard modify the initial state as appropriate
            if (isNewReport)
            {
                // Initial categories are filtered by type. Only ReportBlockCategory entries go to
                // a block and only ReportDefinitionCategory entries go to a report, and a null
                // list is skipped.
                if (IsCurrentItemReportBlock)
                {
                    // Populate block categories
                    if (initialCategories != null)
                    {
                        foreach (BaseEntity category in initialCategories)
                        {
                            var blockCategory = category as ReportBlockCategory;

                            if (blockCategory != null)
                            {
                                _designReport.BlockCategories.Add(blockCategory);
                            }
                        }
                    }

                    // The block assistant gets this view model as its DataContext so it can change
                    // the new design report before it is shown.
                    var blockAssistantWindow = new NewBlockAssistantWindow();
                    var blockAssistantViewModel = new NewBlockAssistantViewModel(this);
                    blockAssistantWindow.DataContext = blockAssistantViewModel;

                    // The null OverrideCursor scope covers only the modal dialog and is disposed
                    // as soon as ShowDialog returns.
                    using (new OverrideCursor(null))
                    {
                        // ShowDialog returns a nullable bool, and GetValueOrDefault(false) treats
                        // a null result the same as cancel.
                        if (!blockAssistantWindow.ShowDialog().GetValueOrDefault(false))
                        {
                            // Cancel was hit in the Block Wizard. Mark the report as not modified. This allows other operation like exit window to run without a save prompt
                            DesignReport.IsModified = false;
                            return false;
                        }
                    }
                }
                else
                {
                    // Default values are set before categories are added and before the assistant
                    // runs, so the wizard starts from the defaults.
                    SetReportDefaultValues();

                    //populate the categories
                    if (initialCategories != null)
                    {
                        foreach (BaseEntity category in initialCategories)
                        {
                            var reportCategory = category as ReportDefinitionCategory;

                            if (reportCategory != null)
                            {
                                _designReport.ReportCategories.Add(reportCategory);
                            }
                        }
                    }

                    var newReportAssistantWindow = new NewReportAssistantWindow();
                    var newReportAssistantViewModel = new NewReportAssistantViewModel(this);
                    newReportAssistantWindow.DataContext = newReportAssistantViewModel;
                    using (new OverrideCursor(null))
                    {
                        if (!newReportAssistantWindow.ShowDialog().GetValueOrDefault(false))
                        {
                            // Cancel was hit in the New Report Wizard. Mark the report as not modified. This allows other operation like exit window to run without a save prompt
                            DesignReport.IsModified = false;
                            // On cancel, IsModified is cleared before returning false, so closing
                            // the window does not trigger a save prompt for a report the user
                            // abandoned.
                            return false;
                        }
                    }
                }
            }
            else
            {
                // An existing report has just been loaded and cloned, so it starts unmodified even
                // if building the design report changed its state.
                DesignReport.IsModified = false;
            }

            //select the Body or canvas
            SelectionManager.SelectItem(DesignReport);

            // The design report is selected first and then the body item, so the surface opens
            // with the body selected.
            SetBodyItemSelected();

            return true;
        }
        
        /// <summary>
        /// Opens an a report definition that was converted from an RPX file
        /// </summary>
        internal bool OpenConvertedReportDefinition(BaseEntity report, IEnumerable<BaseEntity> initialCategories, bool isSecured)
        {
            // This path mirrors OpenReportDefinition for an already converted definition. It does
            // not clone the definition, run an assistant or clear IsModified, and it adds
            // categories whether or not the report is new.
            var reportDefinition = report as ReportDefinition;

            if (!ReportingSecurityManager.CanCurrentUserExecuteReport(report.Id))
            {
                ReportingSecurityManager.ShowRunTimeAccessMessage("SecurityMessage_NoAccesToReport");
                return false;
            }

            //First, we get the proper CurrentReport fleshed out.
            if (reportDefinition != null)
            {
                CurrentReportDefinition = reportDefinition;
            }
            else
            {
                return false;
            }
            
            //We now have enough data to create the design report...
            if (!TryInitialiseDesignReport())
                return false;

            // isSecured can only turn IsSecured on, and a false argument leaves the value set
            // during initialisation unchanged.
            if (isSecured)
            {
                DesignReport.IsSecured = true;
            }

            //take the report settings and produce an appropriate design report
            //initialise margin constraints for page and body
            SetConstrainToMarginsFlags();

            //populate the categories
            if (initialCategories != null)
            {
                // Only ReportDefinitionCategory entries are added here, so block categories in the
                // list are ignored.
                foreach (BaseEntity category in initialCategories)
                {
                    var reportCategory = category as ReportDefinitionCategory;

                    if (reportCategory != null)
                    {
                        _designReport.ReportCategories.Add(reportCategory);
                    }
                }
            }

            //select the Body or canvas
            SelectionManager.SelectItem(DesignReport);

            SetBodyItemSelected();

            return true;
        }

        /// <summary>
        /// Determine if a report or report-block designer can do Live Preview
        /// </summary>
        internal bool CanPreviewReport()
        {
            // Live Preview needs an open design report and is never offered for report blocks.
            return DesignReport != null && !IsCurrentItemReportBlock;
        }

        internal bool PreviewReport()
        {
            // When preview is not allowed, this returns false without saving or changing modes.
            if (CanPreviewReport())
            {
                //Save the document first if it's been modified
                if (DesignReport.IsModified)
                {
                    // A modified report is saved first with SaveBeforePreview. If the save fails
                    // or is cancelled, preview is abandoned and nothing else changes.
                    if (!SaveReport(false, SaveContext.SaveBeforePreview))
                    {
                        return false;
                    }
                }

                // Reset insert mode or format painter mode.
                if (SelectionManager.IsInInsertMode)
                {
                    // Insert mode is left through the insert tab's select mode, and format
                    // painting is stopped, so preview does not start while a placement or paint
                    // operation is pending.
                    this.DesignerInsertTabViewModel.EnterSelectMode();
                }
                else if (SelectionManager.IsInFormatPainterMode)
                {
                    StopFormatPainting();
                }

                //Now just call Live Preview straight off the persisted setting.
                //Parameter must be non-null and non-whitespace
                //The report name could be null or empty string when it's never saved before.
                if (this.PreviewHelper.PreviewReport(this._designReport.Name, true, this.ContextDataDescriptor))
                {
                    // Need a forced refresh of live preview.
                    DesignReport.LivePreviewRebuildNeeded = true;

                    // Mark the live preview as stale when already in live preview mode
                    if (InLivePreviewMode)
                    {
                        DesignReport.IsLivePreviewFresh = false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        internal bool SaveReport(bool saveAs, SaveContext saveContext)
        {
            bool canceled;
            // This convenience overload calls the three-argument SaveReport and discards its
            // canceled output, so callers only see whether the save succeeded.
            return this.SaveReport(saveAs, saveContext, out canceled);
        }

        #endregion
    }
}
