/*
 * Opens the tract release window inside a child container of the injected Unity container. The
 * child container holds its own projects controller, action context provider and action
 * exclusions, and the window gets that same controller. The window is shown modally only if its
 * view model reports a successful initialization; otherwise an error naming the parent project is
 * shown. Each call cleans up the controller and disposes the child container when it finishes.
 */
using LormeNix.Projects.UI.Services;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Common.UI.Views;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Projects;
using Prism.Events;
using Prism.Regions;
using System;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public class TractReleaseService : DialogService, ITractReleaseService
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;

        public TractReleaseService(IUnityContainer container, IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            // Registers an empty region named MainWorkingRegion on the injected region manager,
            // once for each service instance.
            _regionManager.Regions.Add("MainWorkingRegion", new Region());
        }

        public void CreateNewTractRelease(TractReleaseBuilderEventArgs args)
        {
            // Keeps these registrations local to one release window; the end of the using block
            // disposes the container and drops them.
            using (var newContainer = _container.CreateChildContainer())
            {
                newContainer.RegisterType<IActionContextProvider, ProjectsActionContextProvider>();
                newContainer.RegisterInstance<IActionExclusions>(new ActionExclusions { ActionType.SpecificActions });
                // The container-controlled lifetime gives one controller per child container, so
                // the resolve below and the IFileAttachableContainer registration refer to the
                // same object.
                newContainer.RegisterType<IProjectsController, ProjectsController>(new ContainerControlledLifetimeManager());

                // The overrides fill the controller's constructor parameters named container,
                // shellId and regionManager with the child container, the shell id from the args
                // and the region manager.
                var projectController = newContainer.Resolve<IProjectsController>(new ParameterOverride("container", newContainer), new ParameterOverride("shellId", args.ShellId), new ParameterOverride("regionManager", _regionManager));

                newContainer.RegisterInstance<IFileAttachableContainer>(projectController, new ContainerControlledLifetimeManager());

                //The main entry point for the new TractRelease function.
                var overallReleaseWindow = newContainer.Resolve<TractReleaseWindow>(new ParameterOverride("container", newContainer),
                                                                                              new ParameterOverride("controller", projectController),
                                                                                              new ParameterOverride("releaseBuilderArgs", args));

                // A window that has no view model counts as a failed initialization.
                var viewModelResultsSynchronized = overallReleaseWindow.ViewModel?.InitializedSuccessfully ?? false;
                
                if (viewModelResultsSynchronized)
                {
                    overallReleaseWindow.Owner = FindActiveWindow();
                    overallReleaseWindow.ShowDialog();

                    // Published after the dialog closes, whatever the dialog result was.
                    _eventAggregator.GetEvent<RefreshTractReleasesEvent>().Publish(EventArgs.Empty);
                }
                else
                {
                    // The dialog service is resolved from the outer container, not the child one.
                    var commonDialogService = _container.Resolve<ICommonDialogService>();
                    // Get the parent project of the tract release so that we can include the project name in the error message.
                    var parentKey = DataTableUtilities.GetParentEntityKey(args.ContextEntityKey, CommonBusinessObjectType.Project);
                    var tractProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(parentKey.UniqueId, parentKey.Id, false);
                    var message = String.Format(Resource.ErrorOpeningTractReleaseWindow, args.ContextEntityKey.TypeName, tractProject.Name ?? string.Empty, tractProject.Reference);
                    commonDialogService.ShowErrorMessage(message);
                }
                // Runs on both branches, before the child container is disposed.
                projectController.Cleanup();
            }
        }
    }
}
