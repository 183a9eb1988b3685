using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Projects.UI;
using LormeNix.Management.Projects.UI.Shell;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Part 156: the simple projects module as Management.exe's bootstrapper initializes it, with
    // the services its launcher and message handler take registered as the suite's configurators
    // register them.
    public class ManagementProjectsUITests
    {
        [Fact]
        public void SimpleProjectsModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new SimpleProjectsModule().OnInitialized(null));
        }

        [Fact]
        public void SimpleProjectsModule_AddsTheLauncherOfTheSimpleProjectShell()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IRegionManager>(new RegionManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterType<IMessageBoxService, MessageBoxService>();
            container.RegisterType<ICommonDialogService, CommonDialogService>();
            container.RegisterInstance<IFacilityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>());
            int before = ShellManager.ShellLaunchers.Count;

            new SimpleProjectsModule().OnInitialized(new UnityContainerExtension(container));

            Assert.Equal(before + 1, ShellManager.ShellLaunchers.Count);
            var launcher = Assert.IsType<ProjectsShellLauncher>(ShellManager.ShellLaunchers.Last());
            Assert.Equal("ProjectLiteShell", launcher.ModuleIdentifier);
        }
    }
}
