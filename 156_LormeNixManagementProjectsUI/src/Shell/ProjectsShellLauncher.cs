/*
 * Opens the simple project shell window, reusing an existing one where allowed and building a new
 * one otherwise. OpenShell does nothing but show an information message while a shell registered
 * under ShellNames.ProjectShell exists. Otherwise it may look up a shell to reuse, first by id and
 * then by the simple shell name. With no shell to reuse, it falls back to the last closed entity
 * stored in user settings. A reused shell is saved and restored; otherwise CreateShell builds one.
 * Either way it then loads navigation and closes one bridging window. CreateShell gives every
 * shell its own child container and region manager, fills the ribbon and content regions, and
 * shows the window only after they are filled.
 */
using System;
using System.Windows;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.StatusBars;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Management.Projects.UI.Shell;
using LormeNix.Management.Projects.UI.Shell.Attachments;
using LormeNix.Management.Projects.UI.Shell.Navigation;
using LormeNix.Management.Projects.UI.Shell.PricingDetails;
using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
using LormeNix.Management.Projects.UI.Shell.Ribbons;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Ribbons;
using LormeNix.Reporting.UI.Ribbons;
using Prism.Regions;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Management.Projects.UI.Shell
{
    public sealed class ProjectsShellLauncher : ShellLauncher
    {
        /// <summary>
        /// Parent container; each new shell resolves its parts from its own child container created
        /// from this one.
        /// </summary>
        readonly IUnityContainer _container;
        /// <summary>
        /// Root region manager; each shell gets a separate region manager created from it, so
        /// region names like "RibbonRegion" do not clash between windows.
        /// </summary>
        readonly IRegionManager _regionManager;
        readonly ManagementUserSettings _userSettings;
        readonly IMessageBoxService _messageBoxService;

        public ProjectsShellLauncher(IUnityContainer container, IRegionManager regionManager, ManagementUserSettings userSettings, IMessageBoxService messageBoxService) : base(Resource.Projects_Module_Open_Command, ShellNames.ProjectSimpleShell)
        {
            _container = container;
            _regionManager = regionManager;
            _userSettings = userSettings;
            _messageBoxService = messageBoxService;
        }

        /// <summary>
        /// An empty entityId or an empty entityName counts as "no entity chosen"; shellId, when
        /// given, picks which existing shell to reuse.
        /// </summary>
        public void OpenShell(Guid entityId, string entityName, bool openInNewShell, Guid? shellId)
        {
            ProjectsShell shell = null;

            // Opening is refused entirely while a shell named ShellNames.ProjectShell is
            // registered; the else branch only shows a message.
            if (ShellManager.GetShell(ShellNames.ProjectShell) == null)
            {
                // Reuse is tried when the caller did not ask for a new window, or when the user
                // setting forces a single project window. Example: openInNewShell true with
                // SingleProjectWindow false skips the lookup, so a new shell is always created.
                if (openInNewShell == false || _userSettings.SingleProjectWindow)
                {
                    shell = GetProjectShell(shellId);
                }

                if (shell == null)
                {
                    // The last closed entity is used only when no shell was reused and the
                    // caller's id or name is missing.
                    if (entityId == Guid.Empty || string.IsNullOrEmpty(entityName))
                    {
                        if (_userSettings.LastClosedEntityId != null)
                        {
                            // LastClosedEntityTypeName is taken as the name; if it is null or
                            // empty, the check before LoadNavigation skips loading.
                            entityId = _userSettings.LastClosedEntityId.Value;
                            entityName = _userSettings.LastClosedEntityTypeName;
                        }
                    }
                }

                if (shell != null)
                {
                    shell.Activate();
                    // Pending changes in the reused shell are saved before it is pointed at
                    // another entity.
                    shell.ExecuteShellSave();
                    RestoreShell(shell);
                }

                if (shell == null)
                {
                    shell = CreateShell();
                }

                // Navigation loads only when both an id and a name are present; otherwise the
                // shell opens without a loaded entity.
                if (entityId != Guid.Empty && !(string.IsNullOrEmpty(entityName)))
                {
                    shell.LoadNavigation(entityId, entityName);
                }

                // Only the first ProjectShellBridgingWindow found is closed; the loop stops right
                // after it.
                foreach (object window in Application.Current.Windows)
                {
                    ProjectShellBridgingWindow bridgingWindow = window as ProjectShellBridgingWindow;
                    if (bridgingWindow != null)
                    {
                        bridgingWindow.Close();
                        break;
                    }
                }
            }
            else
            {
                _messageBoxService.ShowInformationMessage(Resource.AttemptToOpenBothProjectShells, null);
            }
        }

        /// <summary>
        /// Passes openInNewShell true and no shell id, so a shell is reused only when
        /// SingleProjectWindow is set; a null LastClosedEntityId becomes Guid.Empty.
        /// </summary>
        protected override void LaunchShell()
        {
            OpenShell((_userSettings.LastClosedEntityId == null) ? Guid.Empty : _userSettings.LastClosedEntityId.Value, _userSettings.LastClosedEntityTypeName, true, null);
        }

        private ProjectsShell CreateShell()
        {
            //Register our region manager as an instance in the container
            IUnityContainer childContainer = _container.CreateChildContainer();
            // The scoped region manager is registered in the child container so that views
            // resolved for this shell get it instead of the root one.
            IRegionManager projectShellRegionManager = _regionManager.CreateRegionManager();
            childContainer.RegisterInstance(projectShellRegionManager);
            childContainer.AddNewExtension<SimpleProjectShellConfigurator>();
            ProjectsShell shell = childContainer.Resolve<ProjectsShell>();
            // Keyed by ShellId so ShellManager can return this shell's region manager.
            ShellManager.RegionManagers.Add(shell.ShellId, projectShellRegionManager);
            // Attaching the region manager to the window lets the region names looked up below
            // resolve against this shell.
            RegionManager.SetRegionManager(shell, projectShellRegionManager);
            shell.PropagateRegionManagerToDockingWindows(projectShellRegionManager);

            // The controller receives the shell's id as its Guid constructor argument; registering
            // it afterwards as a container-controlled IShellController makes every later resolve
            // in this child container share that instance.
            IProjectsController projectsController = childContainer.Resolve<IProjectsController>(new DependencyOverride(typeof(Guid), shell.ShellId));
            childContainer.RegisterInstance<IShellController>(projectsController, new ContainerControlledLifetimeManager());
            // One AttachmentPathUpdater per child container, and so per shell.
            childContainer.RegisterType<AttachmentPathUpdater>(new ContainerControlledLifetimeManager());

            //it is very important that the shell view-model only be created after the shell has been registered with the shell manager so 
            // that it does not show up as the top most shell on creation
            shell.ViewModel = childContainer.Resolve<ProjectsShellViewModel>(new DependencyOverride(typeof(IShellView), shell));

            // Ribbon tabs appear in insertion order: home, reporting, then actions; the reporting
            // tab gets the shell's save method to call.
            IRegion ribbonRegion = projectShellRegionManager.Regions["RibbonRegion"];
            HomeTab homeTab = childContainer.Resolve<HomeTab>();
            ActionsTab actionsTab = childContainer.Resolve<ActionsTab>();

            ribbonRegion.Add(homeTab);
            ReportingTabViewModel.CreateAndAttachReportingTab(shell, ribbonRegion, childContainer, ShellNames.ProjectSimpleShell, shell.ExecuteShellSave);
            ribbonRegion.Add(actionsTab);
            // The home tab is initialized only after all tabs are in the region.
            homeTab.ViewModel.Initialize();

            IRegion simpleNavigationRegion = projectShellRegionManager.Regions["SimpleNavigationRegion"];
            ProjectNavigationView projectNavigationView = childContainer.Resolve<ProjectNavigationView>();
            simpleNavigationRegion.AddAndActivateView(projectNavigationView);

            IRegion simpleProjectOverviewRegion = projectShellRegionManager.Regions["SimpleProjectOverviewRegion"];
            ProjectOverviewView projectOverviewView = childContainer.Resolve<ProjectOverviewView>();
            simpleProjectOverviewRegion.AddAndActivateView(projectOverviewView);

            // The attachments view is added only if the user may read at least one kind of
            // attachment.
            if (HasAttachmentViewingPrivileges())
            {
                IRegion simpleAttachmentsRegion = projectShellRegionManager.Regions["SimpleAttachmentsRegion"];
                MultiLevelAttachmentsView attachmentsView = childContainer.Resolve<MultiLevelAttachmentsView>();
                simpleAttachmentsRegion.AddAndActivateView(attachmentsView);
            }

            IRegion simpleJobInfoRegion = projectShellRegionManager.Regions["SimpleJobInfoRegion"];
            JobInfoView jobInfoView = childContainer.Resolve<JobInfoView>();
            simpleJobInfoRegion.AddAndActivateView(jobInfoView);

            IRegion simpleJobSiteRegion = projectShellRegionManager.Regions["SimpleJobSiteRegion"];
            JobSiteView jobSiteView = childContainer.Resolve<JobSiteView>();
            simpleJobSiteRegion.AddAndActivateView(jobSiteView);

            IRegion simpleNotesRegion = projectShellRegionManager.Regions["SimpleNotesControlRegion"];
            NotesControl notesView = childContainer.Resolve<NotesControl>();
            simpleNotesRegion.AddAndActivateView(notesView);

            IRegion simpleProductionGroupsRegion = projectShellRegionManager.Regions["SimpleProductionGroupsRegion"];
            ProductionGroupsView productionGroupsView = childContainer.Resolve<ProductionGroupsView>();
            simpleProductionGroupsRegion.AddAndActivateView(productionGroupsView);

            IRegion simplePricingDetailsRegion = projectShellRegionManager.Regions["SimplePricingDetailsRegion"];
            PricingDetailsView pricingDetailsView = childContainer.Resolve<PricingDetailsView>();
            simplePricingDetailsRegion.AddAndActivateView(pricingDetailsView);

            // The status bar also gets the shell id through the Guid override.
            StatusBar statusBar = childContainer.Resolve<StatusBar>(new DependencyOverride(typeof(Guid), shell.ShellId));

            // In single-window mode the status bar is initialized with the simple shell name;
            // otherwise with null.
            if (childContainer.Resolve<ManagementUserSettings>().SingleProjectWindow)
            {
                statusBar.ViewModel.Initialize(ShellNames.ProjectSimpleShell);
            }
            else
            {
                statusBar.ViewModel.Initialize(null);
            }

            IRegion statusBarRegion = projectShellRegionManager.Regions["SimpleStatusBarRegion"];
            statusBarRegion.AddAndActivateView(statusBar);

            // Shown last, after every region is populated.
            shell.Show();

            return shell;
        }

        /// <summary>
        /// Masks each privilege with Read so any extra bits are ignored. Example: a privilege of
        /// Read plus Write masked with Read equals Read, which passes. Any one of the three
        /// permissions suffices.
        /// </summary>
        private bool HasAttachmentViewingPrivileges()
        {
            return ((ProjectsController.GetCurrentUserPrivilege(LormeNix.ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.ProjectAttachments, null) & LormeNix.Infrastructure.Entity.Privilege.Read) == LormeNix.Infrastructure.Entity.Privilege.Read ||
                    (ProjectsController.GetCurrentUserPrivilege(LormeNix.ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.ProductionGroupAttachments, null) & LormeNix.Infrastructure.Entity.Privilege.Read) == LormeNix.Infrastructure.Entity.Privilege.Read ||
                    (ProjectsController.GetCurrentUserPrivilege(LormeNix.ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.StructureAttachments, null) & LormeNix.Infrastructure.Entity.Privilege.Read) == LormeNix.Infrastructure.Entity.Privilege.Read);
        }

        /// <summary>
        /// Null and Guid.Empty ids skip the id lookup. A result that is not a ProjectsShell becomes
        /// null through the cast, so the name lookup is tried next. The method returns null when
        /// neither finds one.
        /// </summary>
        private ProjectsShell GetProjectShell(Guid? shellId)
        {
            ProjectsShell shell = null;

            if (shellId != null && shellId != Guid.Empty)
            {
                shell = ShellManager.GetShellById(shellId.Value) as ProjectsShell;
            }

            if (shell == null)
            {
                shell = ShellManager.GetShell(ShellNames.ProjectSimpleShell) as ProjectsShell;
            }

            return shell;
        }
    }
}
