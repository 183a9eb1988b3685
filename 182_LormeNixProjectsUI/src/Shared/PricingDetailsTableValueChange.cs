/*
 * Turns a value edited in the pricing pivot table into a change of a single pricing field for a
 * set of structures and items, with all of the work done in the constructor. Per-nominal-volume,
 * per-lineal-length and per-area prices are multiplied by their measure and become a Price change.
 * A price that includes delivery has a delivery charge worked out for the selected items, which is
 * passed with the value to the tax calculator to derive a Price. In Item view a Price is then
 * scaled by the total quantity, and read-only properties expose the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// This class will wrap up some simple calculation logic for finding the Price, DeliveryPrice, PriceWithDeliveryCharge values in the pivot table that are structure ids or item ids.
    /// </summary>
    public class PricingDetailsTableValueChange
    {
        private readonly HashSet<Guid> _structureIds;
        private readonly HashSet<Guid> _itemIds;
        private readonly LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields _fieldChanged;
        private readonly string _auditProperty;
        private decimal _modifiedValue;
        /// <summary>
        /// Built with a delegate that resolves the tax rate group manager from ManagerBCMapper
        /// rather than a resolved manager.
        /// </summary>
        private readonly TransactionTaxCalculator _transactionTaxCalculator =
                new TransactionTaxCalculator(new ProjectManagement.BusinessManagers.InquiriesQuotesOrders.TaxRateProvider(
                    () => ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>()));

        /// <summary>
        /// Any other field passes through with its value unchanged. Only the per-unit and delivery
        /// branches rewrite it to Price.
        /// </summary>
        public PricingDetailsTableValueChange(OrderTransaction orderTransaction, HashSet<Guid> structureIds, HashSet<Guid> itemIds, ProjectManagement.BusinessManagers.Financials.Shared.PricingFields fieldChanged,
            string auditProperty, decimal modifiedValue, PricingCostModel pricingModel, double nominalVolume, double linealLength, double area, decimal workUnitAmount, PricingDetailsTableMode viewMode, ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IQuantifiable quantifiable, IPricingEngine pricingEngine)
        {
            this._structureIds = structureIds;
            this._itemIds = itemIds;
            this._fieldChanged = fieldChanged;
            this._auditProperty = auditProperty;

            // Price per nv adjustment
            if (fieldChanged == ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.PricePerNominalVolume)
            {
                // For example, 12.50 per nominal volume with nominalVolume 4 becomes a Price of
                // 50.
                _fieldChanged = ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.Price;
                modifiedValue = modifiedValue * (decimal)nominalVolume;
            }

            // Price per lineal length adjustment
            else if (fieldChanged == ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.PricePerLinealLength)
            {
                _fieldChanged = ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.Price;
                modifiedValue = modifiedValue * (decimal)linealLength;
            }

            // Price per area adjustment
            else if (fieldChanged == ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.PricePerArea)
            {
                _fieldChanged = ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.Price;
                modifiedValue = modifiedValue * (decimal)area;
            }
            else if (fieldChanged == ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.PriceWithDeliveryCharge)
            {
                // Keeps only the order transaction's items whose ids are in itemIds. Structure ids
                // play no part in this filter.
                var items = ManagerBCMapper.Instance
                    .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                    .GetItems(orderTransaction)
                    .Where(x => itemIds.Contains(x.Id));

                var deliveryCharge = 0m;

                // When every matched item shares one structure id, the first item's delivery cost
                // is charged once per item. For example, three items in one structure at 5 each
                // give 15.
                if (items.GroupBy(x => x.StructureId).Count() == 1)
                {
                    var item = items.First();
                    deliveryCharge = CalculateItemDeliveryCost(item, orderTransaction, pricingEngine) * items.Count();
                }
                else if (items.GroupBy(x => x.StructureId).Count() > 1)
                {
                    // When the items span several structures, each item's own delivery cost is
                    // summed.
                    foreach (var item in items)
                    {
                        deliveryCharge += CalculateItemDeliveryCost(item, orderTransaction, pricingEngine);
                    }
                }
                else
                {
                    // No item matched, so the delivery cost of the whole order is used.
                    deliveryCharge = orderTransaction.Pricing.DeliveryCost;
                }

                _fieldChanged = ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.Price;
                // The edited value goes in as the post-tax price, with the delivery charge as the
                // delivery amount. The calculator's result replaces it as the Price.
                modifiedValue = _transactionTaxCalculator.CalculatePostTaxPrice(
                    postTaxPrice: modifiedValue,
                    orderTransaction: orderTransaction,
                    deliveryPayTransferAmount: deliveryCharge);
            }



            // Runs after the conversions above, so per-unit and delivery edits are scaled as well.
            // For example, a Price of 50 with TotalQuantity 3 becomes 150.
            if (viewMode == PricingDetailsTableMode.Item && _fieldChanged == ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.Price)
            {
                modifiedValue *= Convert.ToDecimal(quantifiable.TotalQuantity);
            }

            this._modifiedValue = modifiedValue;
        }

        /// <summary>
        /// Asks the pricing engine for one item's delivery cost, split across a quantity chosen by
        /// the item's pricing level.
        /// </summary>
        private decimal CalculateItemDeliveryCost(Item item, OrderTransaction orderTransaction, IPricingEngine pricingEngine)
        {
            // At item-type pricing level the quantity is the item's total quantity cast to int,
            // which drops any fraction. Otherwise it is 1.
            var quantity = item.PricingGroupLevel == ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingLevel.ByItemType
                ? (int)item.TotalQuantity
                : 1; // Only divide across root batches.

            return pricingEngine.CalculateItemDeliveryCost(item, orderTransaction, quantity);
        }

        /// <summary>
        /// Gets the structure ids associated with this structure value change.
        /// </summary>
        public IEnumerable<Guid> StructureIds
        {
            // Returns the caller's set itself, not a copy.
            get { return _structureIds; }
        }

        /// <summary>
        /// Gets the item ids associated with this structure value change.
        /// </summary>
        public IEnumerable<Guid> ItemIds
        {
            get { return _itemIds; }
        }

        /// <summary>
        /// Gets the field that has been changed.
        /// </summary>
        public LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields FieldChanged
        {
            // Holds Price after any of the constructor's conversions, not the field the user
            // edited.
            get { return _fieldChanged; }
        }

        /// <summary>
        /// The audit property name for this type of rounding change.
        /// </summary>
        public string AuditProperty
        {
            get { return _auditProperty; }
        }

        /// <summary>
        /// The final modified value with any adjustments taken into account.
        /// </summary>
        public decimal ModifiedValue
        {
            // Holds the value after measure, tax and delivery, and quantity adjustments.
            get { return _modifiedValue; }
        }
    }
}
