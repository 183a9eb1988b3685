using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Scheduling.UI.Events;
using Prism.Regions;
using Unity;

namespace LormeNix.Scheduling.UI.Shell
{
    /// <summary>
    /// The scheduling shell's view model: the backstage of every management shell, the window's
    /// titles, the facility calendar the controller shows (the shell opens the work stations pane
    /// by it) and the state of the calendar pane's Expand and Collapse buttons.
    /// </summary>
    public class SchedulingShellViewModel : ShellViewModel
    {
        private readonly ISchedulingController _controller;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private bool _canExpandCalendarWindow;
        private bool _isCalendarWindowExpanded;

        public SchedulingShellViewModel(IShellView shellView, ShellService shellService, ISchedulingController controller,
                                        IRegionManager regionManager, IUnityContainer container, IFacilityManagerBC facilityManagerBC)
            : base(shellView, shellService)
        {
            _controller = controller;
            _facilityManagerBC = facilityManagerBC;
            RegionManager = regionManager;
            Container = container;
            ManagementSectionName = LormeNix.Common.Resources.Resource.Scheduling_Module_OpenCommand_Label;
            GettingStartedHelpKeyword = "Scheduling_Module\\Scheduling_Getting_Started.htm";

            // The facility calendar follows the controller's calendar.
            _controller.CalendarChanged += ControllerCalendarChanged;
        }

        /// <summary>The shell's own region manager.</summary>
        public IRegionManager RegionManager { get; }

        /// <summary>The shell's child container.</summary>
        public IUnityContainer Container { get; }

        public ISchedulingController Controller => _controller;

        /// <summary>The controller's facility calendar; null where no calendar is selected.</summary>
        public FacilityCalendar FacilityCalendar => _controller.FacilityCalendar;

        public string ApplicationName
        {
            // The title is the application title followed by the suite version.
            get { return Resource.Application_Title + " " + LormeNixProductInformation.Instance.SuiteVersion; }
        }

        public string DocumentName
        {
            get
            {
                // The home facility's name follows the section's name where there is one.
                Facility home = _facilityManagerBC?.GetHomeFacility();
                return home == null ? Resource.DocumentationName_Scheduling : Resource.DocumentationName_Scheduling + " - " + home.Name;
            }
        }

        /// <summary>Whether the calendar pane can be expanded (it is docked, not floating).</summary>
        public bool CanExpandCalendarWindow
        {
            get { return _canExpandCalendarWindow; }
            set { Set(nameof(CanExpandCalendarWindow), ref _canExpandCalendarWindow, value); }
        }

        /// <summary>Whether the calendar pane is expanded over the other panes.</summary>
        public bool IsCalendarWindowExpanded
        {
            get { return _isCalendarWindowExpanded; }
            set { Set(nameof(IsCalendarWindowExpanded), ref _isCalendarWindowExpanded, value); }
        }

        private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            OnPropertyChanged(nameof(FacilityCalendar));
        }
    }
}
