using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// Works out and spreads the delivery cost of a transaction known by its priceable interfaces
    /// (the management models of part 155, which the simple projects shell of part 156 prices), by
    /// the rules of <see cref="DeliveryCostCalculator"/>: a calculation's cost is by its method plus
    /// the drop charge; a structure with a calculation of its own takes that cost, the others share
    /// the transaction's in proportion to their prices; at item level a structure's cost is spread
    /// over its items the same way; a calculation the user changed by hand keeps its cost.
    /// </summary>
    public class PriceableDeliveryCostCalculator : IDeliveryCostCalculator
    {
        private readonly IPriceableTransaction _transaction;

        public PriceableDeliveryCostCalculator(IPriceableTransaction transaction)
        {
            _transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
        }

        private IList<IPriceableStructure> Structures => (_transaction.Structures ?? Enumerable.Empty<IPriceableStructure>()).Where(s => s?.Pricing is IEditablePricingRecord).ToList();

        public void CalculateDeliveryCost()
        {
            IList<IPriceableStructure> structures = Structures;
            foreach (IPriceableStructure structure in structures.Where(s => s.DeliveryCostCalculation != null))
            {
                IDeliveryCostCalculation calculation = structure.DeliveryCostCalculation;
                decimal? cost = GetCost(calculation);
                if (!calculation.IsManuallyChanged && cost.HasValue)
                {
                    IEditablePricingRecord pricing = (IEditablePricingRecord)structure.Pricing;
                    pricing.DeliveryCost = cost.Value;
                    pricing.DeliveryCostNotDistributed = 0m;
                }
            }

            IDeliveryCostCalculation transactionCalculation = _transaction.DeliveryCostCalculation;
            var sharing = structures.Where(s => s.DeliveryCostCalculation == null).ToList();
            IEditablePricingRecord transactionPricing = _transaction.Pricing as IEditablePricingRecord;
            if (transactionCalculation != null && !transactionCalculation.IsManuallyChanged)
            {
                decimal? cost = GetCost(transactionCalculation);
                if (cost.HasValue)
                {
                    if (transactionCalculation.DistributionLevel == DistributionLevel.None || sharing.Count == 0)
                    {
                        foreach (IPriceableStructure structure in sharing)
                        {
                            ((IEditablePricingRecord)structure.Pricing).DeliveryCost = 0m;
                        }

                        if (transactionPricing != null)
                        {
                            transactionPricing.DeliveryCostNotDistributed = cost.Value;
                        }
                    }
                    else
                    {
                        if (transactionPricing != null)
                        {
                            transactionPricing.DeliveryCostNotDistributed = 0m;
                        }

                        Spread(cost.Value, sharing.Select(s => new KeyValuePair<IEditablePricingRecord, decimal>((IEditablePricingRecord)s.Pricing, 1m)).ToList());
                    }
                }
            }

            foreach (IPriceableStructure structure in structures)
            {
                DistributionLevel level = (structure.DeliveryCostCalculation ?? transactionCalculation)?.DistributionLevel ?? DistributionLevel.Structure;
                if (level == DistributionLevel.Item)
                {
                    var items = ItemsOf(structure)
                        .Where(i => i.Pricing is IEditablePricingRecord)
                        .GroupBy(i => i.Id).Select(g => g.First())
                        .Select(i => new KeyValuePair<IEditablePricingRecord, decimal>((IEditablePricingRecord)i.Pricing, i.TotalQuantity > 0f ? (decimal)i.TotalQuantity : 1m))
                        .ToList();
                    Spread(structure.Pricing.DeliveryCost, items);
                }
            }

            SumToTransaction();
        }

        /// <summary>
        /// Each calculation of the transaction (its own and its structures') not changed by hand
        /// takes the cost to the job site's delivery area from the facility's area costs, as
        /// <see cref="DeliveryCostCalculator.SetCostToArea"/> does. The facility is the project's
        /// (the management transaction names no shipping facility); with none known nothing changes.
        /// </summary>
        public void SetCostToArea()
        {
            Guid facilityId = (_transaction as LormeNix.Management.Projects.EntityFramework.Models.OrderTransactionModel)?.Project?.FacilityId ?? Guid.Empty;
            if (facilityId == Guid.Empty)
            {
                return;
            }

            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
            if (facility == null)
            {
                return;
            }

            SetCostToArea(_transaction.DeliveryCostCalculation, _transaction.JobSiteInfo, facility);
            foreach (IPriceableStructure structure in (_transaction.Structures ?? Enumerable.Empty<IPriceableStructure>()).Where(s => s?.DeliveryCostCalculation != null))
            {
                SetCostToArea(structure.DeliveryCostCalculation, structure.JobSiteInfo ?? _transaction.JobSiteInfo, facility);
            }
        }

        public void SetDeliveryCost(Pricing pricing, decimal deliveryCost)
        {
            if (pricing != null)
            {
                pricing.DeliveryCost = deliveryCost;
            }
        }

        /// <summary>
        /// A structure's whole delivery cost (the transaction's the sum of its structures'), or the
        /// transaction's own.
        /// </summary>
        public void SetTotalDeliveryCost(IPriceableEntity entity, decimal totalDeliveryCost)
        {
            if (!(entity?.Pricing is IEditablePricingRecord pricing))
            {
                return;
            }

            pricing.DeliveryCost = totalDeliveryCost;
            pricing.DeliveryCostNotDistributed = 0m;
            if (entity is IPriceableStructure)
            {
                SumToTransaction();
            }
        }

        public bool IsValidDeliveryCostMethod(DeliveryCostMethod deliveryCostMethod)
        {
            switch (deliveryCostMethod)
            {
                case DeliveryCostMethod.None:
                case DeliveryCostMethod.FixedCost:
                case DeliveryCostMethod.CostPerDistance:
                case DeliveryCostMethod.CostByArea:
                case DeliveryCostMethod.DeliveryArea:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsValidDistributionLevel(DistributionLevel distributionLevel)
        {
            return distributionLevel == DistributionLevel.Structure
                || distributionLevel == DistributionLevel.Item
                || distributionLevel == DistributionLevel.None;
        }

        private static IEnumerable<IPriceableItem> ItemsOf(IPriceableStructure structure)
        {
            return (structure.Items ?? Enumerable.Empty<IPriceableItem>())
                .Concat((structure.Sets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null).SelectMany(ItemsOf))
                .Where(i => i != null);
        }

        private static IEnumerable<IPriceableItem> ItemsOf(IPriceableSet set)
        {
            return (set.Items ?? Enumerable.Empty<IPriceableItem>())
                .Concat((set.SubSets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null).SelectMany(ItemsOf))
                .Where(i => i != null);
        }

        /// <summary>
        /// A calculation's cost by its method; null for a method not worked out here (the cost then
        /// stays as it is).
        /// </summary>
        private static decimal? GetCost(IDeliveryCostCalculation calculation)
        {
            switch (calculation.DeliveryCostMethod)
            {
                case DeliveryCostMethod.None:
                case DeliveryCostMethod.Exclude:
                    return 0m;
                case DeliveryCostMethod.FixedCost:
                case DeliveryCostMethod.Fixed:
                    return calculation.FixedCost + calculation.DropCharge;
                case DeliveryCostMethod.CostPerDistance:
                    return (decimal)calculation.DistanceToSite * calculation.CostPerDistance + calculation.DropCharge;
                case DeliveryCostMethod.CostByArea:
                case DeliveryCostMethod.DeliveryArea:
                case DeliveryCostMethod.PostcodeInArea:
                    return calculation.DeliveryCostToArea + calculation.DropCharge;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A cost spread over pricings (each by its quantity) in proportion to their contract
        /// prices, by quantity where all are nothing; each pricing holds its unit share.
        /// </summary>
        private static void Spread(decimal cost, IList<KeyValuePair<IEditablePricingRecord, decimal>> pricings)
        {
            if (pricings.Count == 0)
            {
                return;
            }

            decimal prices = pricings.Sum(p => ((IPricingRecord)p.Key).GetContractPrice(p.Value));
            decimal quantities = pricings.Sum(p => p.Value);
            foreach (KeyValuePair<IEditablePricingRecord, decimal> pair in pricings)
            {
                decimal share = prices != 0m ? ((IPricingRecord)pair.Key).GetContractPrice(pair.Value) / prices : pair.Value / quantities;
                pair.Key.DeliveryCost = cost * share / pair.Value;
                pair.Key.DeliveryCostNotDistributed = 0m;
            }
        }

        private void SumToTransaction()
        {
            if (_transaction.Pricing is IEditablePricingRecord transactionPricing)
            {
                transactionPricing.DeliveryCost = Structures.Sum(s => s.Pricing.DeliveryCost + s.Pricing.DeliveryCostNotDistributed);
            }
        }

        private static void SetCostToArea(IDeliveryCostCalculation calculation, IJobSiteInfo jobSiteInfo, Facility facility)
        {
            if (calculation == null || calculation.IsManuallyChanged)
            {
                return;
            }

            Guid? areaId = jobSiteInfo?.SalesDeliveryAreaId;
            IEnumerable<DeliveryCostToArea> areaCosts = facility.DeliveryCostToAreas ?? Enumerable.Empty<DeliveryCostToArea>();
            DeliveryCostToArea areaCost = areaCosts.FirstOrDefault(a => areaId.HasValue && a.SalesDeliveryAreaId == areaId.Value)
                ?? areaCosts.FirstOrDefault(a => a.IsDefault);
            decimal? cost = areaCost?.CostToArea ?? facility.DeliveryCostToArea;
            if (cost.HasValue)
            {
                calculation.DeliveryCostToArea = cost.Value;
            }
        }
    }
}
