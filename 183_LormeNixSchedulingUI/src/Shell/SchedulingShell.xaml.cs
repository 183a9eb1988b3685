/*
 * Hosts the scheduling workspace as a ribbon window whose dock site holds a main working area and
 * calendar, day view, available-items and work-stations tool windows, and persists the docking
 * layout, MDI kind, quick access toolbar and customizations between sessions. The constructor
 * wires controller and theme events and reads the saved settings; OnLoaded first captures the
 * designed layout as the reset default, then applies the saved one, and only then subscribes to
 * calendar changes. The work-stations window is opened or closed from the facility calendar and
 * the trips flag whenever either changes. Expanding the calendar snapshots window, ribbon and tool
 * window states into one private object that restoring reads back. Closing saves settings only
 * when no associated shells remain open, and OnClosed removes the controller, theme and help hooks
 * added earlier.
 */
#region

using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Docking;
using LormeNix.Common.UI.Services;
using LormeNix.Configuration;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI.Interfaces;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Main;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Unity;

#endregion

namespace LormeNix.Scheduling.UI.Shell
{
    /// <summary>
    /// Interaction logic for SchedulingShell.xaml
    /// </summary>
    public partial class SchedulingShell : RibbonWindow, IShellView, ISetReportingMultiDataContext
    {
        /// <summary>
        /// Supplies the calendar, the trips flag, reporting contexts and user settings; its
        /// ResetDockingLayout, CalendarChanged and trips-flag events drive the layout handlers
        /// below.
        /// </summary>
        private readonly ISchedulingController _controller;
        private readonly CustomizationControlService _customizationControlService;
        private readonly ShellService _shellService;
        private readonly Guid _shellId;
        private readonly SchedulingSettingsManager _settingsManager;
        /// <summary>
        /// Loaded once in the constructor, applied in OnLoaded, and written back only on a close
        /// that is not cancelled.
        /// </summary>
        private readonly DockingUserSettings _settings;
        /// <summary>
        /// Its Layout is captured in OnLoaded before the saved layout is applied, so it holds the
        /// XAML-designed layout that a reset reloads.
        /// </summary>
        private readonly DockingUserSettings _defaultSettings = new DockingUserSettings();
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        /// <summary>
        /// Filled by ExpandCalendarWindow and read by RestoreCalendarWindowToOriginalState; its
        /// contents are only meaningful while the view model reports the calendar as expanded.
        /// </summary>
        private readonly ExpandCalendarWindowSettings _expandCalendarWindowSettings = new ExpandCalendarWindowSettings();

        public SchedulingShell(ShellService shellService,
                               Guid shellId,
                               ISchedulingController controller,
                               SchedulingSettingsManager settingsManager,
                               IRegionManager regionManager,
                               IUnityContainer container,
                               IFacilityManagerBC facilityManagerBC)
        {
            // Must run first: the ribbon, dock site and tool windows used below are the named
            // elements it creates.
            InitializeComponent();

            shellService.SetHelpSource(this);

            // We need to set the theme when the application starts via .xaml or by code that isn't the Preference Editor.
            // This ensures the ribbon backstage and all tabs are set to the current theme. This is called after the InitializeComponent.
            ThemeManager.Instance.SetRibbonBackstageTheme(_schedulingShellRibbon);

            // This event is here because it doesn't work in the .xaml
            ThemeManager.Instance.ThemeChanged += ThemeChanged;

            Loaded += OnLoaded;

            _customizationControlService = new CustomizationControlService(this);
            _shellService = shellService;

            _controller = controller;
            _controller.ResetDockingLayout += _controller_ResetDockingLayout;
            _controller.IsTripsShowing.PropertyChanged += IsTripsShowing_PropertyChanged;
            _settingsManager = settingsManager;
            // Read a single time here; the same instance is later mutated and passed back to
            // SaveSettings when the window closes.
            _settings = _settingsManager.GetSettings();
            _shellId = shellId;

            // The ViewModel setter assigns DataContext, so every handler below that reads
            // ViewModel depends on this assignment having happened.
            ViewModel = new SchedulingShellViewModel(this, shellService, controller, regionManager, container, facilityManagerBC);
        }

        /// <summary>
        /// Attaches the given region manager to the main working area and to the day view,
        /// available-items and work-stations tool windows, so that regions declared inside those
        /// elements are resolved against it; the calendar tool window is not given one here.
        /// </summary>
        internal void PropagateRegionManagerToDockingWindows(IRegionManager regionManager)
        {
            RegionManager.SetRegionManager(_mainWorkingArea, regionManager);
            RegionManager.SetRegionManager(_dayViewToolWindow, regionManager);
            RegionManager.SetRegionManager(_availableItemsToolWindow, regionManager);
            RegionManager.SetRegionManager(_workStationsToolWindow, regionManager);
        }

        #region Properties
        public SchedulingShellViewModel ViewModel
        {
            // A plain cast, so a DataContext of any other type throws InvalidCastException, while
            // a null DataContext returns null.
            get { return (SchedulingShellViewModel)DataContext; }
            set
            {
                // Assignment is skipped when the same object is already the data context.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public string ShellName
        {
            get { return ShellNames.SchedulingShell; }
        }

        public Guid ShellId
        {
            get { return _shellId; }
        }

        /// <summary>
        /// Gets the data context for the report or reports contained by the child control or window.
        /// </summary>
        public IEnumerable<ExternalDataContext> DataContexts { get { return _controller.GetReportingContexts(); } }
        #endregion


        #region Event Handlers

        private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            HandleWorkStationsToolWindow();
        }

        /// <summary>
        /// Shows the work-stations window only when a facility calendar exists, that calendar uses
        /// work stations and trips are not showing; otherwise closes it. The IsOpen checks make
        /// repeated calls harmless, which is why it is called from calendar changes, trips changes,
        /// load and layout reset alike.
        /// </summary>
        private void HandleWorkStationsToolWindow()
        {
            if (ViewModel.FacilityCalendar != null
                && ViewModel.FacilityCalendar.UseWorkStations
                && !_controller.IsTripsShowing.Value)
            {
                if (!_workStationsToolWindow.IsOpen)
                {
                    _workStationsToolWindow.Open();
                }
            }
            else
            {
                if (_workStationsToolWindow.IsOpen)
                {
                    _workStationsToolWindow.Close();
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the keyboard-focused element to the nearest DevExpress
        /// BaseEdit and reports whether that editor has a validation error; if focus is not a
        /// Visual or no editor ancestor exists, the result is false.
        /// </summary>
        private bool FocusedEditFieldHasError()
        {
            var editType = typeof(DevExpress.Xpf.Editors.BaseEdit);
            var visual = Keyboard.FocusedElement as Visual;
            while (visual != null && !editType.IsInstanceOfType(visual))
            {
                visual = (Visual)VisualTreeHelper.GetParent(visual);
            }

            return visual != null && ((DevExpress.Xpf.Editors.BaseEdit)visual).HasValidationError;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Associated shells are asked to close first; if any of them stays open, the count
            // check below sends this close to the else branch, which cancels it so this window
            // does not close while they remain.
            ShellManager.CloseAssociatedShellsByOwnerId(ShellId);

            if (ShellManager.GetAssociatedShellCountByOwnerId(ShellId) == 0)
            {
                // With an invalid value in the focused editor, the user is asked; any answer other
                // than Yes cancels the close before anything below is saved.
                if (FocusedEditFieldHasError()
                    && MessageBoxEx.ShowQuestionMessage(Resource.ShellClosing_Error,
                        MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                // Collapsing the calendar here, before the layout is serialized further down,
                // means the stored layout is the normal one rather than the expanded one with the
                // other tool windows auto-hidden.
                if (ViewModel.IsCalendarWindowExpanded)
                {
                    RestoreCalendarWindowToOriginalState();
                }

                // Check if we're the last shell, and if so, we'll display any exit message.
                var home = _facilityManagerBC.GetHomeFacility();
                // A count of one means this window is the only open window of the application; the
                // exit message is shown only if a home facility is also found.
                if (Application.Current.Windows.Count == 1 && home != null)
                {
                    _shellService.DisplayAppExitMessage(home.ExitMessage);
                }

                _settings.Layout = DefaultDockSiteLayoutSerializer.Instance.SaveToString(_dockSite);
                // The dock site's MdiKind.Standard is stored as Standard (SDI); every other kind is stored as
                // Tabbed (MDI).
                _settings.MdiType = _dockSite.MdiKind == MdiKind.Standard ? MdiType.Standard : MdiType.Tabbed;
                // Settings and customizations are saved only on this path, so a cancelled close
                // leaves the previously stored values untouched.
                _settingsManager.SaveSettings(_settings);
                _customizationControlService.SaveCustomizations();
            }
            else
            {
                e.Cancel = true;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The last calendar id is only overwritten when a calendar is selected; otherwise the
            // previously stored id stays.
            if (_controller.Calendar != null)
            {
                _controller.ManagementUserSettings.LastSelectedCalendarId = _controller.Calendar.Id;
            }
            // Serialized here on close and deserialized in OnLoaded on the next start, forming the
            // round trip of the toolbar setting.
            _controller.ManagementUserSettings.SchedulingQuickAccessToolbar = _schedulingShellRibbon.SerializeQuickAccessToolBarItems();
            _controller.ResetDockingLayout -= _controller_ResetDockingLayout;
            _controller.IsTripsShowing.PropertyChanged -= IsTripsShowing_PropertyChanged;
            _controller.CalendarChanged -= ControllerCalendarChanged;
            // Removes the help binding that OnLoaded added.
            CommandBindings.Remove(HelpProvider.CommandBinding);
            ShellManager.DisposeShellResources(this);

            ThemeManager.Instance.ThemeChanged -= ThemeChanged;

            // Runs last, after this window's subscriptions to the controller have been removed.
            _controller.Cleanup();
        }

        private void ThemeChanged(object sender, EventArgs e)
        {
            ThemeManager.Instance.SetRibbonBackstageTheme(_schedulingShellRibbon);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _customizationControlService.LoadCustomizations();

            // It is possible that this setting may be an empty string, if never set. In that case, this load will
            // try the load and fail. It will be corrected and never an issue the next time the setting is saved at exit.
            if (!string.IsNullOrWhiteSpace(_controller.ManagementUserSettings.SchedulingQuickAccessToolbar))
            {
                _schedulingShellRibbon.DeserializeQuickAccessToolBarItems(_controller.ManagementUserSettings.SchedulingQuickAccessToolbar);

                // Remove "Create Production Groups" and "Go To Full View" buttons when we're not in a simple shell.
                if (string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:SimpleProjectShell")))
                {
                    RibbonControlCollection<UIElement> topButtons = _schedulingShellRibbon.QuickAccessToolBarItems;

                    UIElement createProductionGroups = topButtons["Create Production Groups"];
                    if (createProductionGroups != null)
                    {
                        topButtons.Remove(createProductionGroups);
                    }

                    UIElement goToFullView = topButtons["Go To Full View"];
                    if (goToFullView != null)
                    {
                        topButtons.Remove(goToFullView);
                    }

                    // Re-serializing stores the trimmed toolbar in the user settings right away,
                    // not only when OnClosed writes it again.
                    _controller.ManagementUserSettings.SchedulingQuickAccessToolbar = _schedulingShellRibbon.SerializeQuickAccessToolBarItems();
                }
            }

            CommandBindings.Add(HelpProvider.CommandBinding);

            // This saves us from re-creating the entire layout when Reset View is called
            _defaultSettings.Layout = DefaultDockSiteLayoutSerializer.Instance.SaveToString(_dockSite);

            // On a first run with no saved layout, the designed layout stays as it is and the MDI
            // kind of the default settings is not recorded.
            if (_settings.Layout != null)
            {
                // Read before LoadFromString, so this is the designed MDI kind, not the saved one.
                _defaultSettings.MdiType = _dockSite.MdiKind == MdiKind.Standard ? MdiType.Standard : MdiType.Tabbed;
                DefaultDockSiteLayoutSerializer.Instance.LoadFromString(_settings.Layout, _dockSite);
            }

            // Both checks run after the saved layout is in place, because that layout can change
            // which tool windows are open and how the calendar is docked.
            HandleWorkStationsToolWindow();
            CheckCanExpandCalendarWindow();

            // Calendar changes are only handled from this point on; the call to
            // HandleWorkStationsToolWindow above covers whatever calendar is current at load.
            _controller.CalendarChanged += ControllerCalendarChanged;

            // One-shot handler: unsubscribing keeps a later Loaded event from reapplying the saved
            // layout and adding the help command binding a second time.
            Loaded -= OnLoaded;
        }

        private void _controller_ResetDockingLayout(object sender, EventArgs e)
        {
            // Collapsing before the reset clears the expanded flag; left expanded, a later
            // collapse would reload the pre-expansion layout on top of the reset default.
            if (ViewModel.IsCalendarWindowExpanded)
            {
                RestoreCalendarWindowToOriginalState();
            }

            // This setting of the cursor needs to be before the  calls to LoadFromString so the cursor doesn't animate when switching back to Default.
            Mouse.OverrideCursor = Cursors.Wait;

            // Only the default layout string is reloaded here; the MdiType stored in the default
            // settings is not applied to the dock site.
            DefaultDockSiteLayoutSerializer.Instance.LoadFromString(_defaultSettings.Layout, _dockSite);
            HandleWorkStationsToolWindow();
            CheckCanExpandCalendarWindow();

            Mouse.OverrideCursor = null;
        }

        private void IsTripsShowing_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HandleWorkStationsToolWindow();
        }

        private void _calendarToolWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus on the calendar or the day view sets the Scheduled mode; nothing in this
            // window sets any other mode.
            _controller.ReportingContextMode = SchedulingReportingContextMode.Scheduled;
        }

        private void _dayViewToolWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            _controller.ReportingContextMode = SchedulingReportingContextMode.Scheduled;
        }

        private void _dockSite_WindowsDockHostChanged(object sender, DockingWindowsEventArgs e)
        {
            // Because we can get multiple DockingWindowsEventArgs, we need to check & see if ANY of them are for the 
            //    Calendar tool window...if so, we have to run the checks for IsFloating and State.
            if (sender is DockSite
                && e.Windows.Any(w => w is ToolWindow && (ToolWindow)w == _calendarToolWindow))
            {
                CheckCanExpandCalendarWindow();
            }
        }

        private void _dockSite_WindowsStateChanged(object sender, DockingWindowsEventArgs e)
        {
            // Because we can get multiple DockingWindowsEventArgs, we need to check & see if ANY of them are for the 
            //    Calendar tool window...if so, we have to run the checks for IsFloating and State.
            if (sender is DockSite
                && e.Windows.Any(w => w is ToolWindow && (ToolWindow)w == _calendarToolWindow))
            {
                CheckCanExpandCalendarWindow();
            }
        }

        private void _calendarToolWindow_ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            ExpandCalendarWindow();
        }

        private void _calendarToolWindow_CollapseButton_Click(object sender, RoutedEventArgs e)
        {
            RestoreCalendarWindowToOriginalState();
        }

        private void CheckCanExpandCalendarWindow()
        {
            // Expansion is offered only when the calendar window is docked and not floating, the
            // same test ExpandCalendarWindow applies before changing anything.
            ViewModel.CanExpandCalendarWindow = _calendarToolWindow.State == DockingWindowState.Docked && !_calendarToolWindow.IsFloating;
        }

        private void ExpandCalendarWindow()
        {
            // Returning early keeps a second expand from overwriting the snapshot with the
            // already-expanded states.
            if (ViewModel.IsCalendarWindowExpanded)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // First save off some info so we can restore the various windows later.
            _expandCalendarWindowSettings.SchedulingShellWindowState = WindowState;
            // The layout and every state are recorded before any check, so the snapshot is taken
            // even when the guard below prevents expansion.
            _expandCalendarWindowSettings.WindowLayout = DefaultDockSiteLayoutSerializer.Instance.SaveToString(_dockSite);
            _expandCalendarWindowSettings.IsRibbonMinimized = _schedulingShellRibbon.IsMinimized;
            _expandCalendarWindowSettings.CalendarWindowWindowState = _calendarToolWindow.State;
            _expandCalendarWindowSettings.DayViewWindowWindowState = _dayViewToolWindow.State;
            _expandCalendarWindowSettings.AvailableItemsWindowWindowState = _availableItemsToolWindow.State;
            _expandCalendarWindowSettings.WorkStationsWindowWindowState = _workStationsToolWindow.State;

            _expandCalendarWindowSettings.CalendarWindowIsFloating = _calendarToolWindow.IsFloating;
            _expandCalendarWindowSettings.DayViewWindowIsFloating = _dayViewToolWindow.IsFloating;
            _expandCalendarWindowSettings.AvailableItemsWindowIsFloating = _availableItemsToolWindow.IsFloating;
            _expandCalendarWindowSettings.WorkStationsWindowIsFloating = _workStationsToolWindow.IsFloating;

            // Can't expand the Calendar window if it is floated or if it is hidden away (stored via auto-hide, for example).
            if (!_expandCalendarWindowSettings.CalendarWindowIsFloating && _expandCalendarWindowSettings.CalendarWindowWindowState == DockingWindowState.Docked)
            {
                // Only minimize the ribbon if it's not already minimized.
                if (_expandCalendarWindowSettings.IsRibbonMinimized == false)
                {
                    _schedulingShellRibbon.IsMinimized = true;
                }

                // Only hide the other tool windows if they are docked.
                if (!_expandCalendarWindowSettings.DayViewWindowIsFloating && _expandCalendarWindowSettings.DayViewWindowWindowState == DockingWindowState.Docked)
                {
                    _dayViewToolWindow.State = DockingWindowState.AutoHide;
                }
                if (!_expandCalendarWindowSettings.AvailableItemsWindowIsFloating && _expandCalendarWindowSettings.AvailableItemsWindowWindowState == DockingWindowState.Docked)
                {
                    _availableItemsToolWindow.State = DockingWindowState.AutoHide;
                }
                if (!_expandCalendarWindowSettings.WorkStationsWindowIsFloating && _expandCalendarWindowSettings.WorkStationsWindowWindowState == DockingWindowState.Docked)
                {
                    _workStationsToolWindow.State = DockingWindowState.AutoHide;
                }

                WindowState = WindowState.Maximized;
                // The flag is set only inside this branch, so a floating or hidden calendar leaves
                // the window unexpanded and the restore method will ignore the snapshot.
                ViewModel.IsCalendarWindowExpanded = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Needed to handle the UI when canceling/resetting the Maximize state of the Calendar.
        /// </summary>
        private void RestoreCalendarWindowToOriginalState()
        {
            if (!ViewModel.IsCalendarWindowExpanded)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // This branch condition matches the one used when expanding; because the flag can only
            // have been set when it held, it is true whenever this point is reached with the flag
            // set.
            if (!_expandCalendarWindowSettings.CalendarWindowIsFloating && _expandCalendarWindowSettings.CalendarWindowWindowState == DockingWindowState.Docked)
            {
                // Reloading the saved layout restores the docking positions first; the ribbon
                // state, tool window states and window state are then reapplied on top of it.
                DefaultDockSiteLayoutSerializer.Instance.LoadFromString(_expandCalendarWindowSettings.WindowLayout, _dockSite);
                _schedulingShellRibbon.IsMinimized = _expandCalendarWindowSettings.IsRibbonMinimized;
                // Forces a layout pass of the ribbon right after its minimized state changes,
                // before the tool window states and the window state are changed.
                _schedulingShellRibbon.UpdateLayout();

                // Only restore state for the other tool windows if they aren't floating.
                if (!_expandCalendarWindowSettings.DayViewWindowIsFloating)
                {
                    // Floating windows were never auto-hidden by the expand, so only non-floating
                    // ones have their recorded state reapplied.
                    _dayViewToolWindow.State = _expandCalendarWindowSettings.DayViewWindowWindowState;
                }
                if (!_expandCalendarWindowSettings.AvailableItemsWindowIsFloating)
                {
                    _availableItemsToolWindow.State = _expandCalendarWindowSettings.AvailableItemsWindowWindowState;
                }
                if (!_expandCalendarWindowSettings.WorkStationsWindowIsFloating)
                {
                    _workStationsToolWindow.State = _expandCalendarWindowSettings.WorkStationsWindowWindowState;
                }

                // Puts back the window state recorded before maximizing, for example Normal if the
                // shell was not maximized when the calendar was expanded.
                WindowState = _expandCalendarWindowSettings.SchedulingShellWindowState;
                ViewModel.IsCalendarWindowExpanded = false;
            }

            Mouse.OverrideCursor = null;
        }

        #endregion


        /// <summary>
        /// Plain holder for the values captured by ExpandCalendarWindow: the serialized dock
        /// layout, the ribbon's minimized flag, the shell's window state, and the state and
        /// floating flag of each of the four tool windows.
        /// </summary>
        private class ExpandCalendarWindowSettings
        {
            public string WindowLayout { get; set; }
            public bool IsRibbonMinimized { get; set; }
            public WindowState SchedulingShellWindowState { get; set; }
            public DockingWindowState CalendarWindowWindowState { get; set; }
            public DockingWindowState DayViewWindowWindowState { get; set; }
            public DockingWindowState AvailableItemsWindowWindowState { get; set; }
            public DockingWindowState WorkStationsWindowWindowState { get; set; }
            public bool CalendarWindowIsFloating { get; set; }
            public bool DayViewWindowIsFloating { get; set; }
            public bool AvailableItemsWindowIsFloating { get; set; }
            public bool WorkStationsWindowIsFloating { get; set; }
        }
    }
}
