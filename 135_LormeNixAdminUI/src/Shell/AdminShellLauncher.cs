/*
 * Opens the Administration shell window, or brings the existing one to the front. A new shell gets
 * its own child Unity container and region manager, so its per-shell services and regions stay
 * separate from other shells. The view is resolved first and given its region manager and view
 * model. Then the ribbon, navigation and status bar regions are filled, all tied to the view's
 * ShellId, and the window is shown last.
 */
using System.Windows.Threading;

using LormeNix.Administration.Resources; 
using LormeNix.Admin.UI.Security;
using LormeNix.Common.UI.Services; 
using LormeNix.Common.UI.StatusBars;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI; 
using LormeNix.Foundation.UI.ObjectModel; 
using LormeNix.Infrastructure.ManagerBC; 
using LormeNix.Infrastructure.UI.Adapters; 
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.TransferCenter;
using LormeNix.Common.UI;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Materials.API;
using LormeNix.Production.Interfaces; 
using LormeNix.Reporting.UI.Ribbons;

using Prism.Regions; 

using Unity; 
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Admin.UI.Shell
{
  /// <summary>
  /// Shell launcher for the Administration Shell.
  /// </summary>
  public class AdminShellLauncher : ShellLauncher
  {
    private readonly IUnityContainer _container;
    private readonly IRegionManager _regionManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="AdminShellLauncher"/> class.
    /// </summary>
    public AdminShellLauncher(IUnityContainer container, IRegionManager regionManager)
      : base(Resource.Admin_Module_OpenCommand_Label, ShellNames.AdminShell)
    {
      _container = container;
      _regionManager = regionManager;
    }

    /// <summary> 
    /// Launches the shell. 
    /// </summary> 
    protected override void LaunchShell()
    {
      // The `as` cast gives null when no shell is registered under this name or when the
      // registered one is not an AdminShell; either case falls through to creating a new shell.
      var adminShell = ShellManager.GetShell( ShellNames.AdminShell ) as AdminShell;
      if ( adminShell != null )
      {
        // Bring the shell into focus and restore into its previous window state.
        adminShell.Activate();
        RestoreShell( adminShell );
      }
      else
      {
        // If there is no shell instance present, create a new one.
        CreateNewShell();
      }
    }

    private void CreateNewShell()
    {
      // With ContainerControlledLifetimeManager, these registrations give one controller and one
      // dialog service per child container, and so one per shell window.
      var childContainer = _container.CreateChildContainer();
      var childRegionManager = _regionManager.CreateRegionManager();

      childContainer.RegisterInstance(childRegionManager);
      childContainer.RegisterType<IAdminController, AdminController>(new ContainerControlledLifetimeManager());
      childContainer.RegisterType<ICommonDialogService, CommonDialogService>(new ContainerControlledLifetimeManager()); // the transfer center needs to have its own common dialog service instance
      childContainer.RegisterType<IActionContextProvider, AdminActionContextProvider>();
      // Copy, Paste and Delete are excluded from the actions available in this shell.
      childContainer.RegisterInstance<IActionExclusions>(new ActionExclusions {
                                                            ActionType.Copy,
                                                            ActionType.Paste,
                                                            ActionType.Delete });

      // The container fills the AdminShell constructor's ShellService and ManagementUserSettings
      // parameters.
      var shellView = childContainer.Resolve<Shell.AdminShell>();

      // The view must carry the child region manager before the Regions lookups below, so that its
      // named regions register with that manager.
      RegionManager.SetRegionManager(shellView, childRegionManager);

      // The overrides pass this view and its ShellId to the view model's constructor parameters of
      // those names.
      shellView.ViewModel = childContainer.Resolve<AdminShellViewModel>(new ParameterOverride("shellView", shellView), new ParameterOverride("shellId", shellView.ShellId));

      new ChangeDetector().Initialize(shellView, false);

      /* Ribbon */
      var ribbonRegion = childRegionManager.Regions["RibbonRegion"];
      var systemAdministrationTab = childContainer.Resolve<SystemAdministrationTab>(new ParameterOverride("shellId", shellView.ShellId));
      var actionsTab = childContainer.Resolve<ActionsTab>();

      ribbonRegion.Add(systemAdministrationTab);

      // The reporting tab calls the shell's save-or-cancel prompt, which goes through the
      // controller's PromptForSave, before it works with a report.
      ReportingTabViewModel.CreateAndAttachReportingTab( shellView, ribbonRegion, childContainer, ShellNames.AdminShell, shellView.ExecuteShellSaveCancelChangesDialog );

      ribbonRegion.Add(actionsTab);

      /* Navigation Panel */
      var navBarRegion = childRegionManager.Regions["OrganizationTreeRegion"];
      var organizationNavigation = childContainer.Resolve<OrganizationNavigation>(new ParameterOverride("shellId", shellView.ShellId));

      navBarRegion.Add(organizationNavigation);
      navBarRegion.Activate(organizationNavigation);

      /* Status Bar */
      var statusBarModule = childContainer.Resolve<StatusBar>(new ParameterOverride("shellId", shellView.ShellId)); 
      statusBarModule.ViewModel.Initialize(ShellNames.AdminShell);
      var statusBarRegion = childRegionManager.Regions["AdminStatusBarRegion"];

      statusBarRegion.Add(statusBarModule);
      statusBarRegion.Activate(statusBarModule);

      // The window is shown only after every region is filled; its Loaded handler then restores
      // the quick access toolbar.
      shellView.Show();
    }
  }
}
