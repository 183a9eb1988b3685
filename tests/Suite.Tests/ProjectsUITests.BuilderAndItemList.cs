using System;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Builders;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the builder details and the item list service, as far as a run goes without WPF.
    public partial class ProjectsUITests
    {
        // BuilderDetailsUCViewModel: a project without a builder, shown after one with a builder,
        // kept showing the previous project's builder name.
        [Fact]
        public void BuilderDetails_ProjectWithoutBuilderShowsNoBuilderName()
        {
            var builder = new CompanyProfile(Guid.NewGuid()) { Name = "Acme Homes" };
            var companies = Fake<ICompanyProfileManagerBC>.Of((name, args) =>
                name == "Get" && (Guid)args[0] == builder.Id ? builder : null);
            var viewModel = new BuilderDetailsUCViewModel(companies, null, null, null);
            viewModel.Project = new Project { BuilderId = builder.Id };
            Assert.Equal("Acme Homes", viewModel.BuilderName);

            viewModel.Project = new Project();

            Assert.True(string.IsNullOrEmpty(viewModel.BuilderName));
        }

        // StructureServiceBase: with nothing selected on an order holding one unrestricted
        // structure beside restricted ones, no container was chosen for new items, so adding was
        // refused (the container lookup as ActiveFacilityItemListService and the other structure
        // services inherit it; their public callers also touch GroupingViewModel, which holds a
        // WPF CollectionViewSource and does not load under Mono).
        [Fact]
        public void ItemContainer_IsTheOnlyUnrestrictedStructure()
        {
            var order = new OrderTransaction(Guid.NewGuid());
            var restricted = new Structure(Guid.NewGuid()) { IsRestricted = true };
            var open = new Structure(Guid.NewGuid());
            OrderTransactionBC.AddStructure(order, restricted);
            OrderTransactionBC.AddStructure(order, open);
            var controller = Fake<IProjectsController>.Of((name, args) =>
                name == "get_ClonedCurrentOrderTransaction" ? order : null);
            var service = new ActiveFacilityItemListService(null, controller, null, null);
            var lookup = typeof(StructureServiceBase).GetMethod("GetSourceItemContainer", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.Same(open, lookup.Invoke(service, null));
        }

        // TransactionService change detection: a service item whose service was changed read as
        // unchanged, so the change was not saved.
        [Fact]
        public void TransactionService_ChangedServiceIsAChange()
        {
            var service = new TransactionService(Guid.NewGuid()) { ServicesId = Guid.NewGuid() };
            var edited = (TransactionService)service.Clone();
            edited.ServicesId = Guid.NewGuid();

            Assert.True(edited.HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Shallow), service));
        }

        // Structure change detection: a restricted structure read as price locked on the other
        // side only, so its unchanged copy always counted as changed.
        [Fact]
        public void Structure_UnchangedRestrictedCopyHasNoChanges()
        {
            var structure = new Structure(Guid.NewGuid()) { IsRestricted = true };
            var copy = (Structure)structure.Clone();

            Assert.False(copy.HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Shallow), structure));
        }
    }
}
