/*
 * Holds the labels and figures for one labor cost calculation line as read-only data behind
 * ILaborCostCalculationDetail. The labels are text for the category, description, cost definition,
 * labor type, work type and calculation type, and the figures are a unit cost and a work-unit
 * count. The constructor fixes every value and the properties return them unchanged; no total is
 * computed here.
 */
using LormeNix.ManagementApp.Interfaces.Costing;

namespace LormeNix.Management.Integration.Costing
{
    public class LaborCostCalculationDetail : ILaborCostCalculationDetail
    {
        private readonly string _laborCostCategoryName;
        private readonly string _description;
        private readonly string _costDefinition;
        private readonly string _laborType;
        private readonly string _workType;
        private readonly decimal _unitCost;
        private readonly decimal _workUnits;
        private readonly string _calculationType;

        /// <summary>
        /// Strings are stored without null checks, so a null argument later shows up as a null
        /// property value.
        /// </summary>
        public LaborCostCalculationDetail(string laborCostCategoryName, string description, string costDefinition,
            string laborType, string workType, decimal unitCost, decimal workUnits, string calculationType)
        {
            _laborCostCategoryName = laborCostCategoryName;
            _description = description;
            _costDefinition = costDefinition;
            _laborType = laborType;
            _workType = workType;
            _unitCost = unitCost;
            _workUnits = workUnits;
            _calculationType = calculationType;
        }

        public string LaborCostCategoryName => _laborCostCategoryName;

        public string Description => _description;

        public string CostDefinition => _costDefinition;

        public string LaborType => _laborType;

        public string WorkType => _workType;

        public decimal UnitCost => _unitCost;

        public decimal WorkUnits => _workUnits;

        public string CalculationType => _calculationType;
    }
}
