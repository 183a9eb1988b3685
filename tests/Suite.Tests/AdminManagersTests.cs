using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // Issue 80: the admin screens' managers (part 135's lower parts): the order of a labour cost
    // scheme's categories, and the levels a tracking point can relate to.
    public sealed class AdminManagersTests
    {
        private static LaborCostSchemeCategory SchemeCategory(LaborCostCategory category, int order)
        {
            return new LaborCostSchemeCategory(Guid.NewGuid(), category.Id, order, SqlBinary.Null) { LaborCostCategory = category };
        }

        private static LaborCostCategory Category(LaborCostCategory usedResult = null)
        {
            var category = new LaborCostCategory(Guid.NewGuid(), "Category", null, Guid.Empty, default(LormeNix.Common.BusinessEntities.OperationsCostsManagement.CostProductCategoryEnum), false, SqlBinary.Null);
            if (usedResult != null)
            {
                category.LaborCostCalculationsCollection.Add(new LaborCostCalculation
                {
                    ComponentDataType = ComponentDataType.LaborCostCategory,
                    ComponentDataId = usedResult.Id,
                });
            }
            return category;
        }

        [Fact]
        public void ACategoryStaysBelowTheCategoryWhoseResultItUses()
        {
            LaborCostCategory framing = Category();
            LaborCostCategory handling = Category(usedResult: framing);
            LaborCostCategory other = Category();
            var first = SchemeCategory(framing, 0);
            var second = SchemeCategory(handling, 1);
            var third = SchemeCategory(other, 2);
            var list = new OrderedEntityCollection<LaborCostSchemeCategory> { first, second, third };

            Assert.False(LaborCostSchemeManagerBC.CanLaborCostCategoryMoveToNewPosition(list, second, 0));
            Assert.False(LaborCostSchemeManagerBC.CanLaborCostCategoryMoveToNewPosition(list, first, 1));
            Assert.True(LaborCostSchemeManagerBC.CanLaborCostCategoryMoveToNewPosition(list, second, 2));
            Assert.True(LaborCostSchemeManagerBC.CanLaborCostCategoryMoveToNewPosition(list, third, 1));
        }

        [Fact]
        public void AnItemsLevelsAboveRunFromTheProjectDown()
        {
            var parents = TrackingPointDefinitionManagerBC.GetValidParents(BusinessObjectType.Item).ToList();

            Assert.Equal(BusinessObjectType.Project, parents.First());
            Assert.Equal(BusinessObjectType.OrderTransaction, parents[1]);
            Assert.Contains(BusinessObjectType.StructureDeliveryGroup, parents);
            Assert.Empty(TrackingPointDefinitionManagerBC.GetValidChildren(BusinessObjectType.Item));
            Assert.Contains(BusinessObjectType.Item, TrackingPointDefinitionManagerBC.GetValidChildren(BusinessObjectType.ProjectDeliveryGroup));
            Assert.DoesNotContain(BusinessObjectType.BandingPack, TrackingPointDefinitionManagerBC.GetValidChildren(BusinessObjectType.ProjectDeliveryGroup));
        }
    }
}
