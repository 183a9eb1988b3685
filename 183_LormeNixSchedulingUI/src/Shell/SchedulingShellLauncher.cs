using System;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Scheduling.UI.Main;
using Prism.Regions;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Scheduling.UI.Shell
{
    /// <summary>
    /// Opens the scheduling window (SchedulingModule adds it to ShellManager.ShellLaunchers). Only one
    /// scheduling window is open at a time: a second launch brings the open one forward.
    /// </summary>
    public class SchedulingShellLauncher : ShellLauncher
    {
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;

        public SchedulingShellLauncher(IUnityContainer container, IRegionManager regionManager)
            : base(Resource.Scheduling_Module_OpenCommand_Label, ShellNames.SchedulingShell)
        {
            _container = container;
            _regionManager = regionManager;
        }

        protected override void LaunchShell()
        {
            if (ShellManager.GetShell(ShellNames.SchedulingShell) is SchedulingShell shell)
            {
                shell.Activate();
                RestoreShell(shell);
                return;
            }

            // The shell gets its own child container and scoped region manager, so its controller
            // and regions stay apart from other shells. The controller and the shell share its id.
            Guid shellId = Guid.NewGuid();
            IUnityContainer childContainer = _container.CreateChildContainer();
            IRegionManager childRegionManager = _regionManager.CreateRegionManager();
            childContainer.RegisterInstance(childRegionManager);
            childContainer.RegisterType<IActionContextProvider, SchedulingActionContextProvider>();

            // One controller for the shell: every view model of the window resolves this instance.
            ISchedulingController controller = childContainer.Resolve<ISchedulingController>(new ParameterOverride("shellId", shellId));
            childContainer.RegisterInstance(controller, new ContainerControlledLifetimeManager());

            shell = childContainer.Resolve<SchedulingShell>(new ParameterOverride("shellId", shellId));
            ShellManager.RegionManagers.Add(shell.ShellId, childRegionManager);
            RegionManager.SetRegionManager(shell, childRegionManager);
            shell.PropagateRegionManagerToDockingWindows(childRegionManager);

            // Change detection has to be in place before the shell is shown.
            new ChangeDetector().Initialize(shell, false);

            // The ribbon's home tab and the four panes of the dock site, each view with its view
            // model from the child container.
            shell._schedulingShellRibbon.Tabs.Add(childContainer.Resolve<SchedulingHomeTab>());
            shell._mainWorkingArea.Content = childContainer.Resolve<MainSchedulingWorkArea>();
            shell._schedulingDetails.Content = childContainer.Resolve<SchedulingDetails>();
            shell._availableItems.Content = childContainer.Resolve<AvailableItemsView>();
            shell._workStations.Content = childContainer.Resolve<WorkStationsView>();

            shell.Show();
        }
    }
}
