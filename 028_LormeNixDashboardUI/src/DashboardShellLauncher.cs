/*
 * Opens the dashboard window, or brings back the one already open. For a new window it builds a
 * child Unity container and a scoped region manager, so each dashboard's services and regions stay
 * apart. It resolves the shell and its view model from that container. Run then fills the ribbon,
 * working and status-bar regions and queues the restore of the saved gadgets.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Utility;
using LormeNix.Dashboard.UI.Docking;
using LormeNix.Dashboard.UI.Ribbons;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Core;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Reporting.UI.Ribbons;
using Prism.Regions;
using Unity;
using Unity.Resolution;

namespace LormeNix.Dashboard.UI
{
	public class DashboardShellLauncher : ShellLauncher
	{
		private readonly IUnityContainer _container;
		private readonly IRegionManager _regionManager;

		public DashboardShellLauncher(IUnityContainer container, IRegionManager regionManager) :
			base(Resource.Dashboard_Module_OpenCommand_Label, ShellNames.DashboardShell)
		{
			_container = container;
			_regionManager = regionManager;
		}

		protected override void LaunchShell()
		{
			// Only one dashboard shell is kept: an existing one is activated and restored instead
			// of opening a second.
			if (ShellManager.GetShell(ShellNames.DashboardShell) is DashboardShell shell)
			{
				shell.Activate();
				RestoreShell(shell);
				return;
			}

			IUnityContainer childContainer = _container.CreateChildContainer();
			IRegionManager childRegionManager = _regionManager.CreateRegionManager();
			// This is registered before the extension and the resolves, so anything in this child
			// scope that needs IRegionManager gets the scoped manager rather than the parent's.
			childContainer.RegisterInstance(childRegionManager);
			childContainer.AddNewExtension<DashboardConfigurator>();
			childContainer.RegisterType<IActionContextProvider, DashboardActionContextProvider>();
			// Passes EnableTransmitted as an exclusion to whatever resolves IActionExclusions in
			// this scope.
			childContainer.RegisterInstance<IActionExclusions>(new ActionExclusions { ActionType.EnableTransmitted });
			shell = childContainer.Resolve<DashboardShell>();
			RegionManager.SetRegionManager(shell, childRegionManager);
			// The override supplies the shell as the shellView constructor argument. This replaces
			// the view model the shell created in its own constructor.
			shell.ViewModel = childContainer.Resolve<DashboardShellViewModel>(
				new ParameterOverride("shellView", shell), new ParameterOverride("shellId", shell.ShellId));
			new ChangeDetector().Initialize(shell, false);
			Run(childRegionManager, shell, childContainer);
			shell.Show();
		}

		private void Run(IRegionManager regionManager, IShellView shell, IUnityContainer container)
		{
			ShellManager.RegionManagers.Add(shell.ShellId, regionManager);
			RegionManager.SetRegionManager((DependencyObject) shell, regionManager);
			IRegion ribbonRegion = regionManager.Regions["RibbonRegion"];
			HomeTab homeTab = container.Resolve<HomeTab>(new ParameterOverride("shellId", shell.ShellId));
			ribbonRegion.Add(homeTab);
			ReportingTabViewModel.CreateAndAttachReportingTab((Window)shell, ribbonRegion, container, ShellNames.DashboardShell);
			LormeNix.Management.Common.UI.Ribbons.Actions.ActionsTab actionsTab = container.Resolve<LormeNix.Management.Common.UI.Ribbons.Actions.ActionsTab>();
			ribbonRegion.Add(actionsTab);
			GadgetDockSiteView gadgetDockSite = container.Resolve<GadgetDockSiteView>();
			IRegion region = regionManager.Regions["MainWorkingRegion"];
			region.Add(gadgetDockSite);
			region.Activate(gadgetDockSite);

			LormeNix.Common.UI.StatusBars.StatusBar statusBar = container.Resolve<LormeNix.Common.UI.StatusBars.StatusBar>(new ParameterOverride("shellId", shell.ShellId));
			statusBar.ViewModel.Initialize(ShellNames.DashboardShell);
			IRegion statusBarRegion = regionManager.Regions["DashboardStatusBarRegion"];
			statusBarRegion.Add(statusBar);
			statusBarRegion.Activate(statusBar);

			// Queued at Loaded dispatcher priority, so the gadgets and the active dock window are
			// restored after higher-priority work such as layout of the views added above.
			Action dashboardGadgets = () =>
			{
				container.Resolve<IDashboardController>().RestoreSelectedGadgets();
				gadgetDockSite.RestoreActiveWindow();
			};
			Dispatcher.CurrentDispatcher.BeginInvoke(dashboardGadgets, DispatcherPriority.Loaded);
		}
	}
}
