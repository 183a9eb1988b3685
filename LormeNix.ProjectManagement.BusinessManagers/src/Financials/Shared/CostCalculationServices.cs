using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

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
        /// <summary>
        /// A new delivery cost calculation of its own for the structure, starting from the
        /// transaction's settings.
        /// </summary>
        DeliveryCostCalculation Create(Structure structure, OrderTransaction orderTransaction);
    }

    public class DeliveryCostCalculationFactory : IDeliveryCostCalculationFactory
    {
        public DeliveryCostCalculation Create(Structure structure, OrderTransaction orderTransaction)
        {
            var calculation = new DeliveryCostCalculation
            {
                OrderTransactionsId = orderTransaction.Id,
                OrderTransactionsDbId = orderTransaction.DatabaseId ?? 0L,
                StructuresId = structure.Id,
                StructuresDbId = structure.DatabaseId
            };

            DeliveryCostCalculation transactionCalculation = orderTransaction.DeliveryCostCalculation;
            if (transactionCalculation != null)
            {
                calculation.DeliveryCostMethod = transactionCalculation.DeliveryCostMethod;
                calculation.DistributionLevel = transactionCalculation.DistributionLevel;
                calculation.FixedCost = transactionCalculation.FixedCost;
                calculation.DropCharge = transactionCalculation.DropCharge;
                calculation.CostPerDistance = transactionCalculation.CostPerDistance;
                calculation.DistanceToSite = transactionCalculation.DistanceToSite;
                calculation.DeliveryCostToArea = transactionCalculation.DeliveryCostToArea;
                calculation.IsTaxOnDelivery = transactionCalculation.IsTaxOnDelivery;
                calculation.HideDelivery = transactionCalculation.HideDelivery;
            }

            return calculation;
        }
    }

    public interface IDeliveryCostCalculatorFactory
    {
        /// <summary>
        /// The delivery cost calculator of the order transaction.
        /// </summary>
        IDeliveryCostCalculator Create(OrderTransaction orderTransaction);
    }

    public class DeliveryCostCalculatorFactory : IDeliveryCostCalculatorFactory
    {
        public IDeliveryCostCalculator Create(OrderTransaction orderTransaction)
        {
            return new DeliveryCostCalculator(orderTransaction);
        }
    }
}
