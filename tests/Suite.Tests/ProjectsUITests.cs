using System;
using LormeNix.Projects.UI;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the projects module as Management.exe's bootstrapper initializes it.
    public class ProjectsUITests
    {
        [Fact]
        public void ProjectsModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().RegisterTypes(null));
            Assert.Throws<ArgumentNullException>(() => new ProjectsModule().OnInitialized(null));
        }

        [Fact]
        public void ProjectsModule_RegistersTheProjectShellsServices()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IRegionManager>(new RegionManager());

            new ProjectsModule().RegisterTypes(new UnityContainerExtension(container));

            Assert.IsType<PricingEngineFactory>(container.Resolve<IPricingEngineFactory>());
        }
    }
}
