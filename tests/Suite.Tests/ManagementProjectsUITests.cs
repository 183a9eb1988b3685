using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.UI;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.Pricing;
using LormeNix.Management.Projects.UI.Shell;
using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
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

        // The price lock cell of the pricing details grid hands the structures under it to the
        // change handler, and shows them locked when any of them is (PricingDetailsView).
        [Fact]
        public void PriceLockClick_GivesTheStructuresUnderTheCellOneLock()
        {
            var handler = new PricingDetailChangeHandler(null, null, null);
            var transaction = new OrderTransactionModel();
            var locked = new StructureModel { IsPriceLocked = true };
            var unlocked = new StructureModel();
            transaction.Structures.Add(locked);
            transaction.Structures.Add(unlocked);
            var ids = transaction.Structures.Select(s => s.Id).ToList();

            // A mixed cell shows locked: the click unlocks both.
            handler.HandleLockChanged(transaction, ids);
            Assert.False(locked.IsPriceLocked);
            Assert.False(unlocked.IsPriceLocked);
            Assert.False(transaction.IsPriceLocked);

            // An unlocked cell: the click locks both, and with them the transaction.
            handler.HandleLockChanged(transaction, ids);
            Assert.True(locked.IsPriceLocked);
            Assert.True(unlocked.IsPriceLocked);
            Assert.True(transaction.IsPriceLocked);
        }

        // A project whose transaction has no structure yet leaves the transaction selected.
        [Fact]
        public void TransactionWithoutStructures_IsNotRestricted()
        {
            var selection = new NavigationSelectionService(null, null, new NoUnitOfWorkFactory());
            var project = new ProjectModel();
            var transaction = new OrderTransactionModel();
            project.OrderTransactions.Add(transaction);
            selection.SelectedNavigationNode = project;
            Assert.Same(transaction, selection.SelectedNavigationNode);

            Assert.False(new SaveAndLoadService(selection, null).IsRestricted);
        }

        // An empty group as production reports it: no volume and no pieces yet.
        [Fact]
        public void EmptyGroupProduction_GivesZeroPercentages()
        {
            var group = new ProductionGroupDisplayModel(new ProductionGroupModel()) { GroupProductionInfo = new GroupProductionInfo() };

            Assert.Equal(0F, group.BuiltPercentage);
            Assert.Equal(0F, group.CutPercentage);
        }

        private sealed class NoUnitOfWorkFactory : IUnitOfWorkFactory
        {
            public TUnitOfWork Create<TUnitOfWork>() => default(TUnitOfWork);
        }
    }
}
