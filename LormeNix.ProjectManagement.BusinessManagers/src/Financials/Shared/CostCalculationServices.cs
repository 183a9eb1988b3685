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

        /// <summary>
        /// A new delivery cost calculation of its own for a structure known by its priceable
        /// interface (a management model's, part 156), starting from the transaction's settings.
        /// </summary>
        IDeliveryCostCalculation Create(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableStructure structure,
            LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction);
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

        /// <summary>
        /// Business entities get a business calculation; a management model's structure gets the
        /// management model of a calculation (part 155), with the transaction's settings copied.
        /// </summary>
        public IDeliveryCostCalculation Create(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableStructure structure,
            LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction)
        {
            if (structure is Structure businessStructure && transaction is OrderTransaction orderTransaction)
            {
                return Create(businessStructure, orderTransaction);
            }

            if (structure == null)
            {
                throw new System.ArgumentNullException(nameof(structure));
            }

            if (transaction == null)
            {
                throw new System.ArgumentNullException(nameof(transaction));
            }

            var calculation = new LormeNix.Management.Projects.EntityFramework.Models.Pricing.DeliveryCostCalculationModel
            {
                Id = System.Guid.NewGuid(),
                OrderTransactionsId = transaction.Id,
                OrderTransactionsDbId = transaction.DatabaseId ?? 0L,
                StructuresId = structure.Id,
                StructuresDbId = structure.DatabaseId
            };

            IDeliveryCostCalculation transactionCalculation = transaction.DeliveryCostCalculation;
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

        /// <summary>
        /// The delivery cost calculator of a transaction known by its priceable interface (a
        /// management model's, part 156).
        /// </summary>
        IDeliveryCostCalculator Create(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction);
    }

    public class DeliveryCostCalculatorFactory : IDeliveryCostCalculatorFactory
    {
        public IDeliveryCostCalculator Create(OrderTransaction orderTransaction)
        {
            return new DeliveryCostCalculator(orderTransaction);
        }

        public IDeliveryCostCalculator Create(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction)
        {
            return transaction is OrderTransaction orderTransaction
                ? new DeliveryCostCalculator(orderTransaction)
                : new PriceableDeliveryCostCalculator(transaction);
        }
    }
}
