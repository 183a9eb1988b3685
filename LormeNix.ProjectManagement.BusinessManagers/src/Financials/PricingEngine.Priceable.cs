using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// The pricing of a transaction known only by its priceable interfaces, as the simple projects
    /// shell (part 156) prices the management models (part 155) that implement them.
    /// </summary>
    public partial interface IPricingEngine
    {
        /// <summary>
        /// Sets one pricing field over several entities of the transaction (the items under them),
        /// the value first rounded to the nearest rounding amount (none for null); no entities
        /// stands for the whole transaction.
        /// </summary>
        void SetPrice(PricingFields field, IPriceableTransaction transaction, IEnumerable<IPriceableEntity> priceableEntities, decimal value, decimal? nearestRoundingAmount = null);

        /// <summary>The transaction's own margin and its invoicing's net due, from its summed pricing.</summary>
        void CalculateOTFields(IPriceableTransaction transaction);

        /// <summary>The contract price of the given quantity with the delivery cost.</summary>
        decimal CalculateContractPriceWithDelivery(IPricingRecord pricing, decimal quantity = 1);

        /// <summary>The delivery cost of an item, shared over the quantity given.</summary>
        decimal CalculateItemDeliveryCost(IPriceableItem item, IPriceableTransaction transaction, int quantity);

        /// <summary>
        /// The tax of an item's contract price (with the delivery cost given, where the transaction
        /// taxes delivery) at the rate of the transaction's tax rate group.
        /// </summary>
        decimal CalculateItemTaxAmount(IPriceableItem item, IPriceableTransaction transaction, decimal deliveryCost);

        /// <summary>
        /// A pricing field's value worked out from summed amounts (a pricing table's total row):
        /// percents from the totals, not summed.
        /// </summary>
        decimal CalculateField(PricingFields field, decimal materialCost, decimal laborCost, decimal deliveryCost, decimal overhead, decimal markup, decimal discount,
            decimal contractPrice, decimal totalPrice, CalculateMarginPercentMethod method, decimal workUnitAmount);
    }

    public partial class PricingEngine
    {
        private readonly IPriceableTransaction _priceableTransaction;

        /// <summary>
        /// An engine of a transaction known by its priceable interface (an order transaction
        /// business entity is priced as such).
        /// </summary>
        public PricingEngine(IPriceableTransaction transaction)
            : this(transaction as OrderTransaction)
        {
            _priceableTransaction = transaction;
        }

        private IPriceableTransaction PricedTransaction => _priceableTransaction ?? _orderTransaction;

        /// <summary>
        /// A business order transaction is priced by the engine's own rules; for another the items
        /// under the entities are priced as <see cref="SetPrice(PricingFields, OrderTransaction, IEnumerable{IPriceableEntity}, decimal, decimal?)"/>
        /// does (a price spread over them in proportion to their prices, a percent applied to each),
        /// then the structures and the transaction summed from them.
        /// </summary>
        public void SetPrice(PricingFields field, IPriceableTransaction transaction, IEnumerable<IPriceableEntity> priceableEntities, decimal value, decimal? nearestRoundingAmount = null)
        {
            if (transaction is OrderTransaction orderTransaction)
            {
                SetPrice(field, orderTransaction, priceableEntities, value, nearestRoundingAmount);
                return;
            }

            RoundPricingValue(ref value, nearestRoundingAmount.GetValueOrDefault());
            IPriceableTransaction priced = transaction ?? PricedTransaction;
            var entities = priceableEntities?.Where(e => e != null).ToList() ?? new List<IPriceableEntity>();
            if (entities.Count == 0 && priced != null)
            {
                entities.Add(priced);
            }

            var items = entities.SelectMany(PriceableItemsUnder).GroupBy(i => i.Id).Select(g => g.First()).ToList();
            if (items.Count == 0)
            {
                // An entity with nothing under it holds its own price.
                foreach (IPriceableEntity entity in entities)
                {
                    if (entity.Pricing is IEditablePricingRecord own)
                    {
                        PriceableApplyField(own, field, value, 1m);
                    }
                }
            }
            else
            {
                PriceableApplyToGroup(items, field, value);
            }

            if (ShouldSumPricingToOT)
            {
                PriceableSumTransaction(priced);
            }
        }

        public void CalculateOTFields(IPriceableTransaction transaction)
        {
            if (transaction is OrderTransaction orderTransaction)
            {
                CalculateOTFields(orderTransaction);
                return;
            }

            if (!(transaction?.Pricing is IEditablePricingRecord pricing))
            {
                return;
            }

            PriceableUpdateMargin(pricing);
            transaction.Invoicing?.UpdateNetDueAmount(CalculateContractPriceWithDelivery(transaction.Pricing));
        }

        /// <summary>
        /// The contract price of the quantity plus its delivery, rounded to cents.
        /// </summary>
        public decimal CalculateContractPriceWithDelivery(IPricingRecord pricing, decimal quantity = 1)
        {
            if (pricing is Pricing businessPricing)
            {
                return CalculateContractPriceWithDelivery(businessPricing, quantity);
            }

            if (pricing == null)
            {
                return 0m;
            }

            return RoundCurrency(pricing.GetContractPrice(quantity) + pricing.DeliveryCost * quantity + pricing.DeliveryCostNotDistributed);
        }

        /// <summary>
        /// The item's whole delivery cost (unit delivery by its quantity, plus what was not spread)
        /// shared over the quantity given.
        /// </summary>
        public decimal CalculateItemDeliveryCost(IPriceableItem item, IPriceableTransaction transaction, int quantity)
        {
            IPricingRecord pricing = item?.Pricing;
            if (pricing == null || quantity == 0)
            {
                return 0m;
            }

            decimal total = pricing.DeliveryCost * (decimal)item.TotalQuantity + pricing.DeliveryCostNotDistributed;
            return RoundCurrency(total / quantity);
        }

        /// <summary>
        /// The item's contract price of its quantity, with the delivery cost given where the
        /// transaction's delivery calculation taxes delivery, at the single rate percent of the
        /// transaction's tax rate group, rounded to cents; no tax rate group gives no tax.
        /// </summary>
        public decimal CalculateItemTaxAmount(IPriceableItem item, IPriceableTransaction transaction, decimal deliveryCost)
        {
            if (item?.Pricing == null)
            {
                return 0m;
            }

            decimal ratePercent = PriceableTaxRatePercent(transaction ?? PricedTransaction);
            if (ratePercent == 0m)
            {
                return 0m;
            }

            bool taxOnDelivery = (transaction ?? PricedTransaction)?.DeliveryCostCalculation?.IsTaxOnDelivery ?? false;
            decimal taxable = item.Pricing.GetContractPrice((decimal)item.TotalQuantity) + (taxOnDelivery ? deliveryCost : 0m);
            return RoundCurrency(taxable * ratePercent / 100m);
        }

        /// <summary>
        /// The field from the summed amounts: the unit cost is material, labor and overhead; the
        /// gross price that cost with the markup. Markup percent is of the cost, discount percent of
        /// the gross price, margin the contract price less the cost, its percent of the selling
        /// (contract) price or, by the gross price method, of the gross price; markup per work unit
        /// the markup over the work units. A field that is no such value gives the contract price.
        /// </summary>
        public decimal CalculateField(PricingFields field, decimal materialCost, decimal laborCost, decimal deliveryCost, decimal overhead, decimal markup, decimal discount,
            decimal contractPrice, decimal totalPrice, CalculateMarginPercentMethod method, decimal workUnitAmount)
        {
            decimal cost = materialCost + laborCost + overhead;
            decimal grossPrice = cost + markup;
            switch (field)
            {
                case PricingFields.LaborCost:
                    return laborCost;
                case PricingFields.FreightCost:
                    return deliveryCost;
                case PricingFields.Markup:
                    return markup;
                case PricingFields.MarkupPercent:
                    return cost == 0m ? 0m : RoundCurrency(markup / cost * 100m);
                case PricingFields.DiscountPercent:
                    return grossPrice == 0m ? 0m : RoundCurrency(discount / grossPrice * 100m);
                case PricingFields.Margin:
                    return contractPrice - cost;
                case PricingFields.MarginPercent:
                    decimal basePrice = method == CalculateMarginPercentMethod.GrossPrice ? grossPrice : contractPrice;
                    return basePrice == 0m ? 0m : RoundCurrency((contractPrice - cost) / basePrice * 100m);
                case PricingFields.MarkupAmountPerWorkUnit:
                    return workUnitAmount == 0m ? 0m : RoundCurrency(markup / workUnitAmount);
                case PricingFields.PriceWithDeliveryCharge:
                    return contractPrice + deliveryCost;
                case PricingFields.PriceWithTaxAndDeliveryPerItem:
                case PricingFields.TotalPrice:
                    return totalPrice;
                default:
                    return contractPrice;
            }
        }

        /// <summary>
        /// The items under a priceable entity: an item itself, a set's items and its sub-sets',
        /// a structure's items and its sets', a transaction's structures'.
        /// </summary>
        private static IEnumerable<IPriceableItem> PriceableItemsUnder(IPriceableEntity entity)
        {
            switch (entity)
            {
                case IPriceableItem item:
                    return new[] { item };
                case IPriceableSet set:
                    return (set.Items ?? Enumerable.Empty<IPriceableItem>()).Where(i => i != null)
                        .Concat((set.SubSets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null).SelectMany(PriceableItemsUnder));
                case IPriceableStructure structure:
                    return (structure.Items ?? Enumerable.Empty<IPriceableItem>()).Where(i => i != null)
                        .Concat((structure.Sets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null).SelectMany(PriceableItemsUnder));
                case IPriceableTransaction transaction:
                    return (transaction.Structures ?? Enumerable.Empty<IPriceableStructure>()).Where(s => s != null).SelectMany(PriceableItemsUnder);
                default:
                    return Enumerable.Empty<IPriceableItem>();
            }
        }

        private static decimal PriceableQuantity(IPriceableItem item)
        {
            return (decimal)item.TotalQuantity;
        }

        /// <summary>
        /// A field set over a group of items as <see cref="ApplyToGroup"/> does: percents and
        /// markups per work unit apply to each; a price (its whole for the group) is spread in
        /// proportion to the items' contract prices (by quantity where all are nothing).
        /// </summary>
        private static void PriceableApplyToGroup(IList<IPriceableItem> items, PricingFields field, decimal value)
        {
            var priced = items.Where(i => i.Pricing is IEditablePricingRecord).ToList();
            if (priced.Count == 1)
            {
                PriceableApplyField((IEditablePricingRecord)priced[0].Pricing, field, value, PriceableQuantity(priced[0]));
                return;
            }

            switch (field)
            {
                case PricingFields.MarkupPercent:
                case PricingFields.DiscountPercent:
                case PricingFields.MarginPercent:
                case PricingFields.MarkupAmountPerWorkUnit:
                    foreach (IPriceableItem item in priced)
                    {
                        PriceableApplyField((IEditablePricingRecord)item.Pricing, field, value, PriceableQuantity(item));
                    }

                    return;
            }

            decimal? total = PriceableTargetTotal(field, value, priced);
            if (!total.HasValue)
            {
                foreach (IPriceableItem item in priced)
                {
                    PriceableReprice((IEditablePricingRecord)item.Pricing);
                }

                return;
            }

            decimal current = priced.Sum(i => i.Pricing.GetContractPrice(PriceableQuantity(i)));
            decimal quantities = priced.Sum(PriceableQuantity);
            foreach (IPriceableItem item in priced)
            {
                decimal quantity = PriceableQuantity(item);
                if (quantity == 0m)
                {
                    continue;
                }

                decimal share = current != 0m ? item.Pricing.GetContractPrice(quantity) / current : (quantities == 0m ? 0m : quantity / quantities);
                PriceableSetUnitSellingPrice((IEditablePricingRecord)item.Pricing, total.Value * share / quantity);
            }
        }

        /// <summary>
        /// The whole price a price field sets over the items (null for a field that is no price, or
        /// one by a measurement the interfaces do not give).
        /// </summary>
        private static decimal? PriceableTargetTotal(PricingFields field, decimal value, IList<IPriceableItem> items)
        {
            switch (field)
            {
                case PricingFields.All:
                case PricingFields.ContractPrice:
                case PricingFields.TotalContractPrice:
                case PricingFields.TotalPrice:
                case PricingFields.TotalQuotePrice:
                case PricingFields.SalesPriceTotal:
                case PricingFields.ConsumerExtendedPrice:
                case PricingFields.Price:
                case PricingFields.UnitPrice:
                case PricingFields.ProductPrice:
                case PricingFields.MarkupPricePerUnit:
                case PricingFields.ItemPricing:
                    return value;
                case PricingFields.Margin:
                    return items.Sum(i => (i.Pricing.MaterialCost + i.Pricing.LaborCost) * PriceableQuantity(i)) + value;
                case PricingFields.PriceWithDeliveryCharge:
                    return value - items.Sum(i => i.Pricing.DeliveryCost * PriceableQuantity(i) + i.Pricing.DeliveryCostNotDistributed);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A field set on one editable pricing record of the given quantity, as
        /// <see cref="ApplyField"/> does for a business pricing.
        /// </summary>
        private static void PriceableApplyField(IEditablePricingRecord pricing, PricingFields field, decimal value, decimal quantity)
        {
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            switch (field)
            {
                case PricingFields.LaborCost:
                    pricing.LaborCost = value;
                    PriceableReprice(pricing);
                    return;
                case PricingFields.FreightCost:
                    pricing.DeliveryCost = value;
                    return;
                case PricingFields.MarkupPercent:
                    pricing.MarkupPercent = value;
                    PriceableReprice(pricing);
                    return;
                case PricingFields.Markup:
                    pricing.MarkupPercent = cost == 0m ? 0m : value / cost * 100m;
                    PriceableReprice(pricing);
                    return;
                case PricingFields.MarkupAmountPerWorkUnit:
                    pricing.MarkupAmountPerWorkUnit = value;
                    PriceableReprice(pricing);
                    return;
                case PricingFields.DiscountPercent:
                    pricing.DiscountPercent = value;
                    PriceableReprice(pricing);
                    return;
                case PricingFields.MarginPercent:
                    if (value < 100m)
                    {
                        PriceableSetUnitSellingPrice(pricing, cost / (1m - value / 100m));
                    }

                    return;
                case PricingFields.Margin:
                    PriceableSetUnitSellingPrice(pricing, cost + value);
                    return;
                case PricingFields.Price:
                case PricingFields.UnitPrice:
                case PricingFields.ProductPrice:
                case PricingFields.MarkupPricePerUnit:
                    PriceableSetUnitSellingPrice(pricing, value);
                    return;
                case PricingFields.PriceWithDeliveryCharge:
                    if (quantity != 0m)
                    {
                        PriceableSetUnitSellingPrice(pricing, (value - (pricing.DeliveryCost * quantity + pricing.DeliveryCostNotDistributed)) / quantity);
                    }

                    return;
            }

            decimal? total = PriceableTargetTotal(field, value, new List<IPriceableItem>());
            if (total.HasValue && quantity != 0m)
            {
                PriceableSetUnitSellingPrice(pricing, total.Value / quantity);
            }
            else
            {
                PriceableReprice(pricing);
            }
        }

        /// <summary>
        /// The transaction's structures (their sets first) and the transaction summed from what is
        /// under them, as <see cref="SumPricingToOT(OrderTransaction)"/> does; a price-locked
        /// structure or transaction keeps its selling price.
        /// </summary>
        private void PriceableSumTransaction(IPriceableTransaction transaction)
        {
            if (transaction == null)
            {
                return;
            }

            if (transaction is OrderTransaction orderTransaction)
            {
                SumPricingToOT(orderTransaction);
                return;
            }

            var structures = (transaction.Structures ?? Enumerable.Empty<IPriceableStructure>()).Where(s => s != null).ToList();
            foreach (IPriceableStructure structure in structures)
            {
                var children = new List<KeyValuePair<IPricingRecord, decimal>>();
                foreach (IPriceableSet set in (structure.Sets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null))
                {
                    PriceableSumSet(set);
                    if (set.Pricing != null)
                    {
                        children.Add(new KeyValuePair<IPricingRecord, decimal>(set.Pricing, 1m));
                    }
                }

                children.AddRange((structure.Items ?? Enumerable.Empty<IPriceableItem>())
                    .Where(i => i?.Pricing != null)
                    .Select(i => new KeyValuePair<IPricingRecord, decimal>(i.Pricing, PriceableQuantity(i))));
                if (structure.Pricing is IEditablePricingRecord structurePricing)
                {
                    PriceableSumInto(structurePricing, children, structure.IsPriceLocked);
                }
            }

            if (transaction.Pricing is IEditablePricingRecord transactionPricing)
            {
                var structurePricings = structures.Where(s => s.Pricing != null).ToList();
                PriceableSumInto(transactionPricing, structurePricings.Select(s => new KeyValuePair<IPricingRecord, decimal>(s.Pricing, 1m)).ToList(), transaction.IsPriceLocked);
                if (structurePricings.Count > 0)
                {
                    transactionPricing.DeliveryCost = structurePricings.Sum(s => s.Pricing.DeliveryCost + s.Pricing.DeliveryCostNotDistributed);
                }
            }

            CalculateOTFields(transaction);
        }

        private static void PriceableSumSet(IPriceableSet set)
        {
            var children = new List<KeyValuePair<IPricingRecord, decimal>>();
            foreach (IPriceableSet subSet in (set.SubSets ?? Enumerable.Empty<IPriceableSet>()).Where(s => s != null))
            {
                PriceableSumSet(subSet);
                if (subSet.Pricing != null)
                {
                    children.Add(new KeyValuePair<IPricingRecord, decimal>(subSet.Pricing, 1m));
                }
            }

            children.AddRange((set.Items ?? Enumerable.Empty<IPriceableItem>())
                .Where(i => i?.Pricing != null)
                .Select(i => new KeyValuePair<IPricingRecord, decimal>(i.Pricing, PriceableQuantity(i))));
            if (set.Pricing is IEditablePricingRecord setPricing)
            {
                PriceableSumInto(setPricing, children, false);
            }
        }

        /// <summary>
        /// A parent's pricing as the sum of its children's, each by its quantity, as
        /// <see cref="SumInto"/> does; a parent with no children keeps what it holds.
        /// </summary>
        private static void PriceableSumInto(IEditablePricingRecord parent, IList<KeyValuePair<IPricingRecord, decimal>> children, bool keepSellingPrice)
        {
            if (children.Count == 0)
            {
                return;
            }

            decimal lockedPrice = parent.UnitSellingPrice;
            parent.MaterialCost = children.Sum(c => c.Key.MaterialCost * c.Value);
            parent.LaborCost = children.Sum(c => c.Key.LaborCost * c.Value);
            parent.PlateCost = children.Sum(c => c.Key.PlateCost * c.Value);
            parent.LumberCost = children.Sum(c => c.Key.LumberCost * c.Value);
            parent.WorkUnit = children.Sum(c => c.Key.WorkUnit * c.Value);
            parent.Markup = children.Sum(c => c.Key.Markup * c.Value + c.Key.MarkupAmountNotDistributed);
            parent.MarkupAmountBasedOnWorkUnits = children.Sum(c => c.Key.MarkupAmountBasedOnWorkUnits * c.Value);
            parent.UnitGrossPrice = children.Sum(c => c.Key.UnitGrossPrice * c.Value);
            parent.Discount = children.Sum(c => c.Key.Discount * c.Value + c.Key.DiscountAmountNotDistributed);
            decimal adjustment = children.Sum(c => c.Key is IEditablePricingRecord editable ? editable.UnitPriceAdjustment * c.Value + editable.UnitPriceAdjustmentNotDistributed : 0m);
            decimal sellingPrice = children.Sum(c => c.Key.GetContractPrice(c.Value));
            decimal cost = parent.MaterialCost + parent.LaborCost;
            parent.CostAmountToBaseMarkupOn = cost;
            parent.CostAmountToBaseMarginOn = cost;
            parent.MarkupPercent = cost == 0m ? 0m : parent.Markup / cost * 100m;
            parent.DiscountPercent = parent.UnitGrossPrice == 0m ? 0m : parent.Discount / parent.UnitGrossPrice * 100m;
            if (keepSellingPrice)
            {
                if (parent.LockedUnitSellingPrice == 0m)
                {
                    parent.LockedUnitSellingPrice = lockedPrice;
                }

                parent.UnitPriceAdjustment = adjustment + parent.LockedUnitSellingPrice - sellingPrice;
                parent.UnitSellingPrice = parent.LockedUnitSellingPrice;
            }
            else
            {
                parent.LockedUnitSellingPrice = 0m;
                parent.UnitPriceAdjustment = adjustment;
                parent.UnitSellingPrice = sellingPrice;
            }

            PriceableUpdateMargin(parent);
        }

        /// <summary>As <see cref="Reprice"/>, on an editable pricing record.</summary>
        private static void PriceableReprice(IEditablePricingRecord pricing)
        {
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            pricing.CostAmountToBaseMarkupOn = cost;
            pricing.CostAmountToBaseMarginOn = cost;
            pricing.Markup = cost * pricing.MarkupPercent / 100m;
            pricing.MarkupAmountBasedOnWorkUnits = pricing.MarkupAmountPerWorkUnit * pricing.WorkUnit;
            pricing.UnitGrossPrice = cost + pricing.Markup + pricing.MarkupAmountBasedOnWorkUnits;
            pricing.Discount = pricing.UnitGrossPrice * pricing.DiscountPercent / 100m;
            pricing.UnitSellingPrice = pricing.UnitGrossPrice - pricing.Discount + pricing.UnitPriceAdjustment;
            PriceableUpdateMargin(pricing);
        }

        /// <summary>As <see cref="SetUnitSellingPrice"/>, on an editable pricing record.</summary>
        private static void PriceableSetUnitSellingPrice(IEditablePricingRecord pricing, decimal unitSellingPrice)
        {
            pricing.UnitPriceAdjustment = 0m;
            PriceableReprice(pricing);
            pricing.UnitPriceAdjustment = unitSellingPrice - pricing.UnitSellingPrice;
            pricing.UnitSellingPrice = unitSellingPrice;
            PriceableUpdateMargin(pricing);
        }

        private static void PriceableUpdateMargin(IEditablePricingRecord pricing)
        {
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            pricing.Margin = pricing.UnitSellingPrice - cost;
            pricing.MarginPercent = pricing.UnitSellingPrice == 0m ? 0m : pricing.Margin / pricing.UnitSellingPrice * 100m;
        }

        /// <summary>
        /// The single rate percent of the transaction's tax rate group: a management model's group
        /// as it holds it (its rate filled in, or worked out), a business transaction's read by its
        /// id; 0 with no group or no single rate.
        /// </summary>
        private static decimal PriceableTaxRatePercent(IPriceableTransaction transaction)
        {
            if (transaction is LormeNix.Management.Projects.EntityFramework.Models.OrderTransactionModel model)
            {
                LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates.TaxRateGroupModel group = model.TaxRateGroup;
                return group == null ? 0m : group.RatePercent ?? new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(group) ?? 0m;
            }

            if (transaction?.TaxRateGroupId == null)
            {
                return 0m;
            }

            TaxRateGroup taxRateGroup = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>().Get(transaction.TaxRateGroupId.Value);
            return new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
        }
    }

    public partial interface IPricingEngineFactory
    {
        /// <summary>
        /// The pricing engine that prices a transaction known by its priceable interface (the
        /// management models of part 155).
        /// </summary>
        IPricingEngine CreatePricingEngine(IPriceableTransaction transaction);
    }

    public partial class PricingEngineFactory
    {
        public IPricingEngine CreatePricingEngine(IPriceableTransaction transaction)
        {
            return new PricingEngine(transaction);
        }
    }
}
