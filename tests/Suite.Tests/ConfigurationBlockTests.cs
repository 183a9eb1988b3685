using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;
using Xunit;

namespace Suite.Tests
{
    // Parts 229 (LormeNix.Common.ConfigurationBlockComponent) and 269 (the material management
    // block elements): blocks per organization, found up the organization tree, their settings file
    // and their controller. No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, which fails on a closed loopback port.
    public sealed class ConfigurationBlockTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        // As the suite's initializers join the non-entity controllers of a part.
        static ConfigurationBlockTests()
        {
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ConfigurationBlocksNonEntityBCFactory() });
        }

        private static INonEntityBC Controller()
        {
            return (INonEntityBC)NonEntityBCMapper.Instance.GetNonEntityBC(DataContextBuilder.Create(Unreachable), nameof(ConfigurationBlockBC));
        }

        private sealed class Tree
        {
            public readonly Organization Company = new Organization(Guid.NewGuid(), "North") { IsOperatingCompany = true };
            public readonly Organization Plant = new Organization(Guid.NewGuid(), "Mill") { IsFacility = true };

            // As the organization manager links a loaded child under its parent.
            public Tree()
            {
                Plant.Parent = Company;
                Company.ChildOrganizations.Add(Plant);
            }

            public ConfigurationBlock Add(Organization owner, Guid blockTypeId)
            {
                var block = new ConfigurationBlock(blockTypeId, owner.Id) { Organization = owner };
                owner.Blocks.Add(block);
                return block;
            }
        }

        private static IList<BrokenRule> Delete(ConfigurationBlock block)
        {
            return (IList<BrokenRule>)Controller().ExecuteNonEntityBCMethod(ConfigurationBlockBC.CustomFunction.Delete, block);
        }

        private static void AssertStopsAtTheServer(Action job)
        {
            Assert.IsAssignableFrom<SqlException>(Assert.Throws<DatabaseNotFoundException>(job).InnerException);
        }

        [Fact]
        public void APlantWithoutABlockFindsItOnItsParentCompany()
        {
            var tree = new Tree();
            var costing = tree.Add(tree.Company, ConfigurationBlockTypeIds.Costing);
            var numbering = tree.Add(tree.Plant, ConfigurationBlockTypeIds.Numbering);

            Assert.Same(costing, ConfigurationBlockManagerBC.GetNearestConfigurationBlock(tree.Plant, ConfigurationBlockTypeIds.Costing));
            Assert.Same(numbering, ConfigurationBlockManagerBC.GetNearestConfigurationBlock(tree.Plant, ConfigurationBlockTypeIds.Numbering));
            Assert.Null(ConfigurationBlockManagerBC.GetNearestConfigurationBlock(tree.Plant, ConfigurationBlockTypeIds.Companies));
            Assert.Throws<ArgumentNullException>(() => ConfigurationBlockManagerBC.GetNearestConfigurationBlock(null, ConfigurationBlockTypeIds.Costing));
        }

        [Fact]
        public void TheSettingsFileGivesTheBlockOfAnElementClassAndItsElements()
        {
            var tree = new Tree();
            var costing = tree.Add(tree.Company, ConfigurationBlockTypeIds.Costing);

            Assert.Same(costing, ConfigurationBlockManagerBC.GetInOrganizationByType<MaterialCostCategoryConfigurationBlockElement>(tree.Company));
            Assert.Null(ConfigurationBlockManagerBC.GetInOrganizationByType<MaterialCostCategoryConfigurationBlockElement>(tree.Plant));

            var blocks = ConfigurationBlockBC.GetSystemAvailableBlocks();
            Assert.Equal(new[] { ConfigurationBlockTypeIds.Companies, ConfigurationBlockTypeIds.Costing, ConfigurationBlockTypeIds.Numbering }, blocks.Select(b => b.GroupId));
            var created = ConfigurationBlockManagerBC.Create(tree.Plant, blocks.Single(b => b.Name == "Costing"));
            Assert.Equal(ConfigurationBlockTypeIds.Costing, created.BlockTypeId);
            Assert.Same(tree.Plant, created.Organization);
            Assert.Equal(new[] { typeof(MaterialCategoryConfigurationBlockElement), typeof(MaterialCostCategoryConfigurationBlockElement), typeof(ApplicationCategoryConfigurationBlockElement), typeof(LormeNix.Common.ConfigurationBlocks.Elements.RateTypeConfigurationBlockElement) },
                created.Elements.Select(e => e.GetType()));
        }

        [Fact]
        public void DeletingAnOperatingCompanysBlockIsRefused()
        {
            var tree = new Tree();
            var costing = tree.Add(tree.Company, ConfigurationBlockTypeIds.Costing);

            var refusal = Assert.Single(Delete(costing));
            Assert.Equal("ConfigurationBlock_NotAllowDeleteMsg", refusal.MessageOrMessageID);
            var check = (IList<BrokenRule>)Controller().ExecuteNonEntityBCMethod(ConfigurationBlockBC.CustomFunction.ValidateForDatabaseDelete, costing);
            Assert.Equal("ConfigurationBlock_NotAllowDeleteMsg", Assert.Single(check).MessageOrMessageID);
            Assert.Throws<ArgumentException>(() => Controller().ExecuteNonEntityBCMethod(ConfigurationBlockBC.CustomFunction.Delete, costing.Id));
        }

        [Fact]
        public void InsertingABlockRunsToTheServerAtItsInsert()
        {
            var tree = new Tree();
            var parent = tree.Add(tree.Company, ConfigurationBlockTypeIds.Costing);
            var block = new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, tree.Plant.Id) { Organization = tree.Plant };

            AssertStopsAtTheServer(() => Controller().ExecuteNonEntityBCMethod(ConfigurationBlockBC.CustomFunction.Insert, block, parent));
        }

        [Fact]
        public void APlantsBlockIsDeletedElementByElementAndThenTheBlockRow()
        {
            var tree = new Tree();

            // Only the application categories keep rows of their own: their delete procedure is
            // the first server call, and it throws.
            AssertStopsAtTheServer(() => Delete(tree.Add(tree.Plant, ConfigurationBlockTypeIds.Costing)));

            // A block without elements goes straight to its row, whose failure comes back as a rule.
            var failure = Assert.Single(Delete(tree.Add(tree.Plant, ConfigurationBlockTypeIds.Numbering)));
            Assert.IsType<DatabaseNotFoundException>(failure.Exception);

            // A block that belongs to no organization is left alone.
            Assert.Empty(Delete(new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, tree.Plant.Id)));
        }

        [Fact]
        public void MovingBlocksToTheOperatingCompanyReportsAServerFailureAsARule()
        {
            var rules = (IList<BrokenRule>)Controller().ExecuteNonEntityBCMethod(ConfigurationBlockBC.CustomFunction.MoveConfigBlocksToOC, Guid.NewGuid(), Guid.NewGuid());

            Assert.Equal(LormeNix.Infrastructure.Resources.Resource.LormeNixDB_NotFound, Assert.Single(rules).MessageOrMessageID);
        }
    }
}
