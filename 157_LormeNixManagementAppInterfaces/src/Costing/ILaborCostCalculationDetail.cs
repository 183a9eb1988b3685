/*
 * Describes one line of a labor cost calculation, returned alongside the total from GetLaborCost.
 */
namespace LormeNix.ManagementApp.Interfaces.Costing
{
    public interface ILaborCostCalculationDetail
    {
        string LaborCostCategoryName { get; }
        string Description { get; }
        string CostDefinition { get; }
        string LaborType { get; }
        string WorkType { get; }
        decimal UnitCost { get; }
        decimal WorkUnits { get; }
        string CalculationType { get; }
    }
}
