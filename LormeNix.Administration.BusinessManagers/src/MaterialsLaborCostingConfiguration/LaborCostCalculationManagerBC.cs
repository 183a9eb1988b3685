using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost calculations.
    /// </summary>
    public class LaborCostCalculationManagerBC : RootEntityManagerBC<LaborCostCalculation, LaborCostCalculationManagerBC>
    {
        protected override bool Realize(LaborCostCalculation entity)
        {
            return true;
        }

        /// <summary>
        /// The calculations of the category whose results the calculation can take: those before it
        /// in the category's order (all of them for no calculation), in that order.
        /// </summary>
        public ListCollectionView GetCalculationListFromLaborCostCategory(LaborCostCategory laborCostCategory, LaborCostCalculation laborCostCalculation)
        {
            return new ListCollectionView(laborCostCategory.LaborCostCalculationsCollection
                .Where(calculation => calculation != laborCostCalculation && (laborCostCalculation == null || calculation.ItemOrder < laborCostCalculation.ItemOrder))
                .OrderBy(calculation => calculation.ItemOrder).ToList());
        }
    }
}
