using System;
using LormeNix.Foundation.UI;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Shell;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the projects module as Management.exe's bootstrapper initializes it (RegisterTypes,
    // then OnInitialized, on the container that holds the event aggregator and region manager).
    public class ProjectsUITests
    {
        [Fact]
        public void ProjectsModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().RegisterTypes(null));
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().OnInitialized(null));
        }

        [Fact]
        public void ProjectsModule_RegistersTheShellsTypesThenStopsAtTheLaunchersWpfServices()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IRegionManager>(new RegionManager());
            var extension = new UnityContainerExtension(container);
            var module = new ProjectsModule();

            // The shell's configurators run through: services, views, managers, factories.
            module.RegisterTypes(extension);
            Assert.IsType<PricingEngineFactory>(container.Resolve<IPricingEngineFactory>());

            // The rules load, then the launcher asks for the message boxes, which 233's common
            // configurator registers with WPF's windows (WPF does not run under Mono): it stops there.
            var error = Assert.Throws<ResolutionFailedException>(() => module.OnInitialized(extension));
            Assert.Contains("IMessageBoxService", error.Message);
            Assert.DoesNotContain(ShellManager.ShellLaunchers, launcher => launcher is ProjectShellLauncher);
        }
    }
}
