namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The costing services the dashboard (part 028) registers in its container for the gadgets it
    /// hosts: the substitutor of material costs and the factories of delivery cost calculations and
    /// calculators. Their members come with the parts that call them (156, 182).
    /// </summary>
    public interface IMaterialCostSubstitutor
    {
    }

    public class MaterialCostSubstitutor : IMaterialCostSubstitutor
    {
    }

    public interface IDeliveryCostCalculationFactory
    {
    }

    public class DeliveryCostCalculationFactory : IDeliveryCostCalculationFactory
    {
    }

    public interface IDeliveryCostCalculatorFactory
    {
    }

    public class DeliveryCostCalculatorFactory : IDeliveryCostCalculatorFactory
    {
    }
}
