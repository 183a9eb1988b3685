using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.Shell.TreeView.Builders;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the project tree.
    public partial class ProjectsUITests
    {
        // As the program's start does (the Initializers): the shared entity store and the project
        // management managers.
        static ProjectsUITests()
        {
            EntityCache.IdMapperInstance = IdMapper.Instance;
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ProjectManagementManagerBCFactory() });
        }

        private sealed class Resource : IDisposable
        {
            public int DisposeCount;

            public void Dispose()
            {
                DisposeCount++;
            }
        }

        // ProjectTreeResult threw ObjectDisposedException on a second Dispose.
        [Fact]
        public void ProjectTreeResult_SecondDisposeDoesNothing()
        {
            var resource = new Resource();
            var result = new ProjectTreeResult(new LormeNix.Common.UI.ViewModel.TreeViewModel[0], new IDisposable[] { resource });

            result.Dispose();
            result.Dispose();

            Assert.Equal(1, resource.DisposeCount);
        }

        // Deselecting a structure of a selected project whose order transaction was never selected
        // (it has no pricing) left the project checked.
        [Fact]
        public void ProjectTreeHelper_DeselectingAStructureUnchecksItsProject()
        {
            var project = new Project();
            var orderTransaction = new OrderTransaction { ProjectId = project.Id };
            var structure = new Structure(Guid.NewGuid()) { TransactionsId = orderTransaction.Id };
            var projects = EntityCacheFactory.Instance.GetCache<Project>();
            var orderTransactions = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
            projects.SetValue(project.Id, project);
            orderTransactions.SetValue(orderTransaction.Id, orderTransaction);
            try
            {
                var cloned = new List<BaseEntity> { project, orderTransaction, structure };
                var selected = new EntityCollection<BaseEntity> { project, structure };

                ProjectTreeHelper.RemoveBusinessObjectFromSelectedObjects(structure, selected, cloned);

                Assert.DoesNotContain(structure, selected);
                Assert.DoesNotContain(project, selected);
            }
            finally
            {
                ((ICache<Guid, BaseEntity>)projects).Remove(project.Id);
                ((ICache<Guid, BaseEntity>)orderTransactions).Remove(orderTransaction.Id);
            }
        }
    }
}
