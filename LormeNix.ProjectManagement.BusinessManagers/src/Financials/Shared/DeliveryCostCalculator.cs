using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// Works out and spreads the delivery cost of one order transaction. The suite's own
    /// calculator is missing; this is the plainest form its callers and the delivery cost
    /// calculation's settings imply: a calculation's cost is by its method (nothing, its fixed cost,
    /// distance to site by cost per distance, or the cost to the job site's delivery area), plus
    /// the drop charge; a structure with a calculation of its own takes that cost, the others share
    /// the transaction's in proportion to their prices; at item level each structure's cost is
    /// spread over its items the same way. A calculation the user changed by hand keeps its cost.
    /// </summary>
    public class DeliveryCostCalculator : IDeliveryCostCalculator
    {
        private readonly OrderTransaction _orderTransaction;

        public DeliveryCostCalculator(OrderTransaction orderTransaction)
        {
            _orderTransaction = orderTransaction ?? throw new ArgumentNullException(nameof(orderTransaction));
        }

        public void CalculateDeliveryCost()
        {
            var structures = _orderTransaction.Structures.Where(s => s.Pricing != null).ToList();
            foreach (Structure structure in structures.Where(s => s.DeliveryCostCalculation != null))
            {
                DeliveryCostCalculation calculation = structure.DeliveryCostCalculation;
                decimal? cost = GetCost(calculation);
                if (!calculation.IsManuallyChanged && cost.HasValue)
                {
                    SetDeliveryCost(structure.Pricing, cost.Value);
                    structure.Pricing.DeliveryCostNotDistributed = 0m;
                }
            }

            DeliveryCostCalculation transactionCalculation = _orderTransaction.DeliveryCostCalculation;
            var sharing = structures.Where(s => s.DeliveryCostCalculation == null).ToList();
            if (transactionCalculation != null && !transactionCalculation.IsManuallyChanged)
            {
                decimal? cost = GetCost(transactionCalculation);
                if (cost.HasValue)
                {
                    if (transactionCalculation.DistributionLevel == DistributionLevel.None || sharing.Count == 0)
                    {
                        foreach (Structure structure in sharing)
                        {
                            SetDeliveryCost(structure.Pricing, 0m);
                        }

                        if (_orderTransaction.Pricing != null)
                        {
                            _orderTransaction.Pricing.DeliveryCostNotDistributed = cost.Value;
                        }
                    }
                    else
                    {
                        if (_orderTransaction.Pricing != null)
                        {
                            _orderTransaction.Pricing.DeliveryCostNotDistributed = 0m;
                        }

                        Spread(cost.Value, sharing.Select(s => new KeyValuePair<Pricing, decimal>(s.Pricing, 1m)).ToList());
                    }
                }
            }

            foreach (Structure structure in structures)
            {
                DistributionLevel level = (structure.DeliveryCostCalculation ?? transactionCalculation)?.DistributionLevel ?? DistributionLevel.Structure;
                if (level == DistributionLevel.Item)
                {
                    var items = structure.Items.Concat(structure.Sets.SelectMany(s => s.Items))
                        .Where(i => i?.Pricing != null)
                        .GroupBy(i => i.Id).Select(g => g.First())
                        .Select(i => new KeyValuePair<Pricing, decimal>(i.Pricing, i.TotalQuantity > 0f ? (decimal)i.TotalQuantity : 1m))
                        .ToList();
                    Spread(structure.Pricing.DeliveryCost, items);
                }
            }

            SumToTransaction();
        }

        /// <summary>
        /// Each calculation of the transaction (its own and its structures') not changed by hand
        /// takes the cost to the job site's delivery area from the shipping facility's area costs
        /// (the facility's default area cost, else its single cost to area, where the site's area
        /// is not listed); the area methods price with it.
        /// </summary>
        public void SetCostToArea()
        {
            var facilities = new Dictionary<Guid, Facility>();
            SetCostToArea(_orderTransaction.DeliveryCostCalculation, _orderTransaction.JobSiteInfo, _orderTransaction.ShippingFacilityId, facilities);
            foreach (Structure structure in _orderTransaction.Structures.Where(s => s.DeliveryCostCalculation != null))
            {
                SetCostToArea(structure.DeliveryCostCalculation, (IJobSiteInfo)structure.JobSiteInfo ?? _orderTransaction.JobSiteInfo, structure.ShippingFacilityId != Guid.Empty ? structure.ShippingFacilityId : _orderTransaction.ShippingFacilityId, facilities);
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
            if (entity is Structure structure)
            {
                if (structure.Pricing != null)
                {
                    SetDeliveryCost(structure.Pricing, totalDeliveryCost);
                    structure.Pricing.DeliveryCostNotDistributed = 0m;
                }

                SumToTransaction();
            }
            else if (entity?.Pricing is Pricing pricing)
            {
                SetDeliveryCost(pricing, totalDeliveryCost);
                pricing.DeliveryCostNotDistributed = 0m;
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

        /// <summary>
        /// A calculation's cost by its method; null for a method this calculator does not work out
        /// (the cost then stays as it is).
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
        private static void Spread(decimal cost, IList<KeyValuePair<Pricing, decimal>> pricings)
        {
            if (pricings.Count == 0)
            {
                return;
            }

            decimal prices = pricings.Sum(p => p.Key.GetContractPrice(p.Value));
            decimal quantities = pricings.Sum(p => p.Value);
            foreach (KeyValuePair<Pricing, decimal> pair in pricings)
            {
                decimal share = prices != 0m ? pair.Key.GetContractPrice(pair.Value) / prices : pair.Value / quantities;
                pair.Key.DeliveryCost = cost * share / pair.Value;
                pair.Key.DeliveryCostNotDistributed = 0m;
            }
        }

        private void SumToTransaction()
        {
            if (_orderTransaction.Pricing == null)
            {
                return;
            }

            _orderTransaction.Pricing.DeliveryCost = _orderTransaction.Structures
                .Where(s => s.Pricing != null)
                .Sum(s => s.Pricing.DeliveryCost + s.Pricing.DeliveryCostNotDistributed);
        }

        private static void SetCostToArea(DeliveryCostCalculation calculation, IJobSiteInfo jobSiteInfo, Guid facilityId, IDictionary<Guid, Facility> facilities)
        {
            if (calculation == null || calculation.IsManuallyChanged || facilityId == Guid.Empty)
            {
                return;
            }

            if (!facilities.TryGetValue(facilityId, out Facility facility))
            {
                facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
                facilities[facilityId] = facility;
            }

            if (facility == null)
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
