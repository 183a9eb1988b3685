using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The item manager's quantities that the projects screens (part 182) show and the imports
    /// set: an item's calculated quantity from its formula and its wastage quantity from its
    /// transaction's quantity rounding and wastage scheme.
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// The item's calculated quantity: the number its formula gives with the dynamic
        /// properties of the item's materials (and those of the calculators given); without a
        /// formula, or where the formula gives no number, the quantity it has.
        /// </summary>
        public static float GetCalculatedQuantityForItem(Item item, IEnumerable<IDynamicPropertyCalculator> calculators = null)
        {
            if (item == null)
            {
                return 0f;
            }

            float currentQuantity = item is IItemDataProvider itemDataProvider ? itemDataProvider.CalculatedQuantity : item.UserQuantity;
            Formula formula = item.Formula;
            if (formula == null && item.FormulaId.HasValue)
            {
                formula = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(item.FormulaId.Value);
            }

            if (formula == null)
            {
                return currentQuantity;
            }

            Result result = formula.CalculateResult(new DynamicPropertyCalculatorProvider(calculators).GetCalculators(item));
            return result is NumberResult numberResult && !result.HasError ? (float)numberResult.Value : currentQuantity;
        }

        /// <summary>
        /// The item's wastage quantity: what the quantity rounding and wastage scheme of its
        /// transaction adds to its calculated quantity for the material and application category
        /// of its piece (a percent, a round up to the next multiple, or a fixed quantity). None
        /// where the item has no piece material, or its transaction no such scheme or rule.
        /// </summary>
        public static float GetWastageQuantityForItem(Item item)
        {
            Guid? materialId = (item as IndividualItem)?.Piece?.MaterialId;
            if (item == null || !materialId.HasValue)
            {
                return 0f;
            }

            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(item.OrderTransactionId);
            Guid? schemeId = orderTransaction?.QuantityRoundingWastageSchemeId;
            if (!schemeId.HasValue)
            {
                return 0f;
            }

            float calculatedQuantity = item is IItemDataProvider itemDataProvider ? itemDataProvider.CalculatedQuantity : item.UserQuantity;
            return MaterialApi.RoundingWastage.GetWastageQuantity(schemeId.Value, materialId.Value, item.ApplicationCategoryId ?? Guid.Empty, calculatedQuantity);
        }

        /// <summary>
        /// Works the calculated quantities of the items out again from their formulas (with the
        /// calculator given, a model's while it is imported), then their wastage quantities; an
        /// item whose calculated quantity changed is priced again on its own with the pricing
        /// engine.
        /// </summary>
        public void UpdateCalculatedQuantitiesForItems(IEnumerable<Item> items, IPricingEngine pricingEngine, IDynamicPropertyCalculator calculator = null)
        {
            if (items == null)
            {
                return;
            }

            IEnumerable<IDynamicPropertyCalculator> calculators = calculator == null ? null : new[] { calculator };
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            foreach (Item item in items.Where(candidate => candidate is IItemDataProvider).ToList())
            {
                var itemDataProvider = (IItemDataProvider)item;
                float calculatedQuantity = GetCalculatedQuantityForItem(item, calculators);
                bool changed = calculatedQuantity != itemDataProvider.CalculatedQuantity;
                itemDataProvider.CalculatedQuantity = calculatedQuantity;
                itemDataProvider.WastageQuantity = GetWastageQuantityForItem(item);

                if (changed && pricingEngine != null)
                {
                    OrderTransaction orderTransaction = orderTransactionManagerBC.Get(item.OrderTransactionId);
                    if (orderTransaction != null)
                    {
                        pricingEngine.SetPriceForItemOnlyQuantityChange(item, orderTransaction);
                    }
                }
            }
        }
    }
}
