using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost categories.
    /// </summary>
    public class LaborCostCategoryManagerBC : RootEntityManagerBC<LaborCostCategory, LaborCostCategoryManagerBC>
    {
        protected override bool Realize(LaborCostCategory entity)
        {
            return true;
        }

        /// <summary>
        /// Whether no other category of the category's configuration block has its name (part 083's
        /// DAC asks the database).
        /// </summary>
        public bool IsLaborCostCategoryNameUnique(LaborCostCategory category)
        {
            return ((LaborCostCategoryDAC)DAC).IsLaborCostCategoryUnique(category.Name, category.Id, category.ConfigurationBlockId);
        }
    }
}
