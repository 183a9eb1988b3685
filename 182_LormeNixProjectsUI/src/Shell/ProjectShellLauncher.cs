/*
 * Opens the projects window: it either reuses and restores an existing project shell or builds a
 * new one, then tells it what to select. Every public entry point funnels into the private
 * seven-argument OpenShell. That method refuses to open while the simple project shell is open or
 * the session has expired, and it falls back to the last closed project when nothing was
 * requested. DisplayShell then saves and restores a reusable shell, or calls CreateNewShell, which
 * wires a child container, a scoped region manager, the ribbon, tree, filter list and status bar.
 * Finally DisplayShell publishes a selection or import event carrying the shell id.
 */
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Settings;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.StatusBars;
using LormeNix.Common.UI.Utility;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Utility;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shell.Ribbons;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.Shell.WorkingLists;
using LormeNix.Reporting.UI.Ribbons;
using Prism.Events;
using Prism.Regions;
using System.Runtime;
using System.Windows;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Shell
{
  public class ProjectShellLauncher : ShellLauncher
  {
    private readonly IUnityContainer _container;
    private readonly IEventAggregator _eventAggregator;
    private readonly IRegionManager _regionManager;
    private readonly ManagementUserSettings _managementUserSettings;
    private readonly IMessageBoxService _messageBoxService;

    /// <summary>
    /// The base receives the module's open-command text and the ProjectShell name this launcher
    /// serves.
    /// </summary>
    public ProjectShellLauncher(IUnityContainer container, IEventAggregator eventAggregator, IRegionManager regionManager, ManagementUserSettings managementUserSettings, IMessageBoxService messageBoxService)
      : base(Resource.Projects_Module_Open_Command, ShellNames.ProjectShell)
    {
      _container = container;
      _eventAggregator = eventAggregator;
      _regionManager = regionManager;
      _managementUserSettings = managementUserSettings;
      _messageBoxService = messageBoxService;
    }

    /// <summary>
    /// The public overloads fill missing arguments with null; LaunchShell passes no entity, which
    /// lets the last closed project be restored.
    /// </summary>
    public void OpenShell(BaseEntity parameter)
    {
      OpenShell(parameter, null, null, null);
    }

    public void OpenShell(BaseEntity orderTransaction, string entityName, System.Guid? entityId, long? entityDbId)
    {
      OpenShell(orderTransaction, entityName, entityId, entityDbId, null, null);
    }

    public void OpenShell(BaseEntity entity, string entityName, System.Guid? entityId, long? entityDbId, bool? openInNewShell, System.Guid? shellId)
    {
      OpenShell(entity, entityName, entityId, entityDbId, openInNewShell, shellId, null);
    }

    public void OpenShellAndImportFromExportFile(BaseEntity entity, ImportExportFileDetails importExportFileDetails)
    {
      OpenShell(entity, null, null, null, null, null, importExportFileDetails);
    }

    protected override void LaunchShell()
    {
      OpenShell(null);
    }

    private ProjectsShell CreateNewShell()
    {
      Log.Debug("ProjectShellLauncher.CreateNewShell|Create new project shell|");
      // Each shell gets its own child container, so the controller and the per-shell registrations
      // below stay separate from other shells while shared services still resolve from the parent.
      IUnityContainer childContainer = _container.CreateChildContainer();

      // The scoped region manager keeps region names such as RibbonRegion distinct per shell; it
      // is stored in ShellManager.RegionManagers under the shell id and attached to the window.
      IRegionManager regionManager = _regionManager.CreateRegionManager();

      childContainer.RegisterInstance(regionManager);

      childContainer.RegisterType<IActionContextProvider, ProjectsActionContextProvider>();
      childContainer.RegisterInstance<IActionExclusions>(new ActionExclusions { ActionType.New });

      // Container-controlled lifetime makes the controller a singleton within this child
      // container, so the views resolved here share one controller per shell.
      childContainer.RegisterType<IProjectsController, ProjectsController>(new ContainerControlledLifetimeManager());
      ProjectsShell newShell = childContainer.Resolve<ProjectsShell>();
      ShellManager.RegionManagers.Add(newShell.ShellId, regionManager);
      RegionManager.SetRegionManager(newShell, regionManager);

      newShell.ViewModel = childContainer.Resolve<ProjectShellViewModel>(new ParameterOverride("shellView", newShell), new ParameterOverride("shellId", newShell.ShellId));
      IProjectsController controller = childContainer.Resolve<IProjectsController>();
      // The same controller instance is registered under three more interfaces, so code asking for
      // IShellController or ISelectionContainer reaches the instance resolved above.
      childContainer.RegisterInstance<IFileAttachableContainer>(controller, new ContainerControlledLifetimeManager());
      childContainer.RegisterInstance<IShellController>(controller, new ContainerControlledLifetimeManager());
      childContainer.RegisterInstance<ISelectionContainer>(controller, new ContainerControlledLifetimeManager());
      childContainer.RegisterType<AttachmentPathUpdater>(new ContainerControlledLifetimeManager());
      childContainer.RegisterType<TreeLabelHelper>(new ContainerControlledLifetimeManager());

      ChangeDetector changeDetector = new ChangeDetector();
      changeDetector.Initialize(newShell, false);

      // These lookups rely on regions declared in the shell, which are reachable because
      // SetRegionManager attached the scoped region manager to newShell.
      IRegion ribbonRegion = regionManager.Regions["RibbonRegion"];
      HomeTab homeTab = childContainer.Resolve<HomeTab>();
      ManageTab manageTab = childContainer.Resolve<ManageTab>();
      ItemToolsGroup itemToolsGroup = childContainer.Resolve<ItemToolsGroup>();
      // One SaveAsService built with the shell id is passed to NewService, and that NewService to
      // TractGroup, so both share it; SaveAsService is not registered, so a plain Resolve would
      // build a separate one.
      SaveAsService saveAsService = childContainer.Resolve<SaveAsService>(new ParameterOverride("shellId", newShell.ShellId));
      NewService newService = childContainer.Resolve<NewService>(new ParameterOverride("saveAsService", saveAsService));
      TractGroup tractGroup = childContainer.Resolve<TractGroup>(new ParameterOverride("newService", newService));
      ActionsTab actionTab = childContainer.Resolve<ActionsTab>();
      ribbonRegion.Add(homeTab);
      ribbonRegion.Add(manageTab);
      ribbonRegion.Add(itemToolsGroup);
      ribbonRegion.Add(tractGroup);

      ReportingTabViewModel.CreateAndAttachReportingTab(newShell, ribbonRegion, childContainer, ShellNames.ProjectShell, newShell.VerifyReportingTargetSyncStatusIsOK);

      ribbonRegion.Add(actionTab);
      // The home tab's view model is initialized only after every tab is in the region.
      homeTab.ViewModel.Initialize();

      IRegion projectTreeRegion = regionManager.Regions["ProjectsTreeRegion"];
      ProjectTreeUC projectsTreeView = childContainer.Resolve<ProjectTreeUC>(new ParameterOverride("shellId", newShell.ShellId));
      projectTreeRegion.Add(projectsTreeView);
      projectTreeRegion.Activate(projectsTreeView);

      IRegion filterListRegion = regionManager.Regions["FilterListRegion"];
      FilterList filterList = childContainer.Resolve<FilterList>(new ParameterOverride("shellId", newShell.ShellId));
      filterListRegion.Add(filterList);
      filterListRegion.Activate(filterList);

      StatusBar statusBar = childContainer.Resolve<StatusBar>(new ParameterOverride("shellId", newShell.ShellId));

      ApplicationUserSettings managementUserSettings = childContainer.Resolve<ManagementUserSettings>();
      // In single-window mode the status bar is initialized with the ProjectShell name; otherwise
      // it gets null.
      statusBar.ViewModel.Initialize(managementUserSettings.SingleProjectWindow ? ShellNames.ProjectShell : null);

      IRegion statusBarRegion = regionManager.Regions["ProjectStatusBarRegion"];
      statusBarRegion.Add(statusBar);
      statusBarRegion.Activate(statusBar);

      // The window is shown only once all regions are filled, and it is returned to DisplayShell,
      // which then publishes the selection.
      newShell.Show();
      return newShell;
    }

    private void OpenShell(BaseEntity entity, string entityName, System.Guid? entityId, long? entityDbId, bool? openInNewShell, System.Guid? shellId, ImportExportFileDetails importExportFileDetails)
    {
      Log.Debug("ProjectShellLauncher.OpenShell|Open project shell|");

      // Opening is refused while the simple project shell is open, so the two kinds never run
      // together.
      if (ShellManager.GetShell(ShellNames.ProjectSimpleShell) != null)
      {
        _messageBoxService.ShowInformationMessage(Resource.AttemptToOpenBothProjectShells);
        return;
      }

      // On an expired session nothing opens: the user sees an error and is sent to log on again.
      if (!LogonAPI.Instance.IsUserLoggedOn(((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId))
      {
        MessageBoxEx.ShowErrorMessage(Resource.SessionExpired, MessageBoxEx.MessageBoxExButton.OK);
        ApplicationModel.RequestLogonAsDifferentUser();
        return;
      }

      // The last closed project is restored only when no project shell exists and the caller named
      // neither an entity nor an entity id.
      if (ShellManager.GetShell(ShellNames.ProjectShell) == null && entity == null && entityId == null)
        entity = GetLastClosedProject();

      // openInNewShell becomes useExistingShell by negation, and null means reuse: null gives
      // true, true gives false, false gives true.
      DisplayShell(entity, entityName, entityId, entityDbId, !openInNewShell ?? true, shellId, importExportFileDetails);
    }

    private void DisplayShell(BaseEntity orderTransaction, string entityName, System.Guid? entityId, long? entityDbId, bool useExistingShell, System.Guid? shellId, ImportExportFileDetails importExportFileDetails)
    {
      Log.Debug("ProjectShellLauncher.DisplayShell|Display project shell|");

      ProjectsShell launchedProjectShell = null;

      // The SingleProjectWindow setting forces reuse even when the caller asked for a new shell.
      if (useExistingShell || _managementUserSettings.SingleProjectWindow)
      {
        launchedProjectShell = GetProjectShell(shellId);

        // Falls back to the shell registered under the ProjectShell name when a shell id was given
        // but no shell carries it.
        if (launchedProjectShell == null)
          launchedProjectShell = ShellManager.GetShell(ShellNames.ProjectShell) as ProjectsShell;

        if (launchedProjectShell != null)
        {
          launchedProjectShell.Activate();
          // Both calls run before the check, so the save is attempted even when the UDF update
          // fails. If either reports false the user must answer Yes; any other answer ends the
          // whole request and nothing is selected.
          bool udfChangesUpdated = launchedProjectShell.UpdateProjectUDFChanges();
          bool saved = launchedProjectShell.ExecuteShellSave();

          if (!udfChangesUpdated || !saved)
          {
            if (MessageBoxEx.ShowQuestionMessage(LormeNix.Common.Resources.Resource.ShellClosing_Error, MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
              return;
          }

          RestoreShell(launchedProjectShell);
          // After the restore, the large object heap is set to compact once and a full generation
          // 2 collection is forced.
          GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
          System.GC.Collect(2);
        }
      }

      // Reached when reuse was not requested or no project shell was found.
      if (launchedProjectShell == null)
        launchedProjectShell = CreateNewShell();

      // Only the first ProjectShellBridgingWindow found is closed.
      foreach (Window window in System.Windows.Application.Current.Windows)
      {
        if (window is ProjectShellBridgingWindow bridgingWindow)
        {
          bridgingWindow.Close();
          break;
        }
      }

      // The payload is the entity when one is given, otherwise the boxed entity id; with neither,
      // the shell opens with no event. With import details, import arguments are published on the
      // same SelectedItemChangedEvent instead of plain selection arguments.
      if (entityId != null || orderTransaction != null)
      {
        if (importExportFileDetails == null)
        {
          SelectedItemChangedEventArgs eventArgs = new SelectedItemChangedEventArgs(this, orderTransaction ?? (object)entityId, launchedProjectShell.ShellId, entityId, entityDbId, entityName, typeof(ProjectsModule).FullName);
          _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(eventArgs);
        }
        else
        {
          ImportSelectedExportFileEventArgs importSelectedExportFileEventArgs = new ImportSelectedExportFileEventArgs(this, orderTransaction ?? (object)entityId, null, importExportFileDetails, launchedProjectShell.ShellId, typeof(ProjectsModule).FullName);
          _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(importSelectedExportFileEventArgs);
        }
      }
    }

    private ProjectsShell GetProjectShell(System.Guid? shellId)
    {
      // Guid.Empty is treated like a missing id and falls back to the shell found by name.
      if (shellId != null && shellId != System.Guid.Empty)
        return ShellManager.GetShellById((System.Guid)shellId) as ProjectsShell;

      return ShellManager.GetShell(ShellNames.ProjectShell) as ProjectsShell;
    }

    private BaseEntity GetLastClosedProject()
    {
      Log.Debug("ProjectShellLauncher.GetLastClosedProject|Getting last closed project|");

      BaseEntity result = null;

      ManagementUserSettings userSettings = _managementUserSettings;

      // All four stored values must be present, with a non-empty id, or nothing is restored.
      if (userSettings.LastClosedEntityId == null || userSettings.LastClosedEntitydbId == null || userSettings.LastClosedEntityId.Value == System.Guid.Empty || userSettings.LastClosedEntityTypeName == null)
        return result;

      // The stored type name is compared with full type names; any other type restores nothing.
      if (userSettings.LastClosedEntityTypeName == typeof(Project).FullName)
      {
        ProjectManagerBC entityManager = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        result = entityManager.Get(userSettings.LastClosedEntityId.Value, userSettings.LastClosedEntitydbId.Value);
      }
      else if (userSettings.LastClosedEntityTypeName == typeof(OrderTransaction).FullName)
      {
        OrderTransactionManagerBC entityManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        // An order transaction is restored as itself and fetched shallow; the result stays null
        // when the lookup returns null.
        OrderTransaction orderTransaction = entityManager.GetShallowOrderTransactionIfNotFromCache(userSettings.LastClosedEntityId.Value, userSettings.LastClosedEntitydbId.Value);

        if (orderTransaction != null)
        {
          ProjectManagerBC projectEntityManager = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
          Project project = projectEntityManager.Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);

          result = orderTransaction;
        }
      }

      return result;
    }
  }
}
