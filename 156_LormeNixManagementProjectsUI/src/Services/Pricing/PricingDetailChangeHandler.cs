/*
 * Handles edits made in a pricing grid for an order transaction. Typed values are turned into a
 * contract price before they reach the pricing engine, and price locks are toggled for the chosen
 * structures and the transaction. Per-structure delivery cost calculations are managed through a
 * calculator built for the current working transaction, and balance sheet amounts are copied onto
 * invoicing. SetWorkingTransaction must run before any delivery method, because those methods
 * throw while the calculator is still unset.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Projects.UI.Services.Pricing
{
    internal class PricingDetailChangeHandler : IPricingDetailChangeHandler
    {
        private readonly ITransactionTaxCalculator _transactionTaxCalculator;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IDeliveryCostCalculationFactory _deliveryCostCalculationFactory;
        /// <summary>
        /// Stays null until SetWorkingTransaction is called, and is replaced each time that method
        /// runs. All delivery cost methods here work on whichever transaction was set last.
        /// </summary>
        private IDeliveryCostCalculator? _deliveryCostCalculator;

        public PricingDetailChangeHandler(ITransactionTaxCalculator transactionTaxCalculator, IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory, IDeliveryCostCalculationFactory deliveryCostCalculationFactory)
        {
            _transactionTaxCalculator = transactionTaxCalculator;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;
            _deliveryCostCalculationFactory = deliveryCostCalculationFactory;
        }

        public void SetWorkingTransaction(OrderTransactionModel transaction)
        {
            if (transaction is null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // A new calculator is built for every call, so structures of an earlier transaction
            // are no longer reached by later delivery calls.
            _deliveryCostCalculator = _deliveryCostCalculatorFactory.Create(transaction);
        }

        public void HandlePricingChanged(IPricingEngine pricingEngine, StructureModel structure, IEnumerable<Guid> itemIds, PricingFields pricingField, decimal modifiedValue, decimal measurementValue, decimal? nearestRoundingAmount)
        {
            if (pricingEngine is null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }
            if (structure is null)
            {
                throw new ArgumentNullException(nameof(structure));
            }
            if (itemIds is null)
            {
                throw new ArgumentNullException(nameof(itemIds));
            }

            // A positive measurement means the typed value is a per-unit rate. For example, 12.50
            // with a measurement of 4 becomes a contract price of 50. Because the field is
            // switched here, the tax branch below is then skipped even if the tax-inclusive field
            // was edited. Zero or negative measurements leave the value and field unchanged.
            if (measurementValue > 0.0000m)
            {
                modifiedValue *= measurementValue;
                pricingField = PricingFields.ContractPrice;
            }

            var modifiedItems = GetModifiedItemsFromStructure(structure, itemIds);
            // A tax- and delivery-inclusive total is converted into a pre-tax contract price
            // first, so the engine is only ever handed a contract price for this field.
            if (pricingField == PricingFields.PriceWithTaxAndDeliveryPerItem)
            {
                modifiedValue = IncludeTaxInTotalPrice(pricingEngine, structure.OrderTransaction, modifiedItems, modifiedValue);
                pricingField = PricingFields.ContractPrice;
            }

            pricingEngine.SetPrice(pricingField, structure.OrderTransaction, modifiedItems, modifiedValue, nearestRoundingAmount);
        }

        public void HandleLockChanged(OrderTransactionModel transaction, IEnumerable<Guid> structureIds)
        {
            if (transaction is null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            if (structureIds is null)
            {
                throw new ArgumentNullException(nameof(structureIds));
            }

            // The listed structures all take one lock: the opposite of the one their cell shows,
            // which is locked when any of them is, so mixed selections end up matching.
            var structures = transaction.Structures.Where(x => structureIds.Contains(x.Id)).ToList();
            var isPriceLocked = !structures.Any(x => x.IsPriceLocked);
            foreach (var structure in structures)
            {
                structure.IsPriceLocked = isPriceLocked;
            }

            // The transaction counts as locked only when every one of its structures is locked. A
            // transaction with no structures counts as locked, because All is true on an empty
            // sequence.
            transaction.IsPriceLocked = transaction.Structures.All(x => x.IsPriceLocked);
        }

        public void HandleOverrideTransactionDelivery(bool? isChecked, StructureModel structure)
        {
            if (structure is null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (_deliveryCostCalculator is null)
            {
                throw new ArgumentNullException(nameof(_deliveryCostCalculator));
            }

            // A null or false value skips creating a calculation, but delivery costs are still
            // recalculated below.
            if (isChecked == true)
            {
                // The new calculation is attached to the structure before SetCostToArea is called
                // on the calculator.
                structure.AddDeliveryCostCalculation(_deliveryCostCalculationFactory.Create(structure, structure.OrderTransaction));
                _deliveryCostCalculator.SetCostToArea();
            }

            CalculateDeliveryCost();
        }

        public void CalculateDeliveryCost()
        {
            if (_deliveryCostCalculator is null)
            {
                throw new ArgumentNullException(nameof(_deliveryCostCalculator));
            }

            _deliveryCostCalculator.CalculateDeliveryCost();
        }

        public void HandleTotalDeliveryChanged(StructureModel structure, decimal totalDeliveryCost)
        {
            if (structure is null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (_deliveryCostCalculator is null)
            {
                throw new ArgumentNullException(nameof(_deliveryCostCalculator));
            }

            // The structure gets a calculation if it has none yet. Without this step, the flag on
            // the next line would be set on a null reference.
            if (structure.DeliveryCostCalculation is null)
            {
                structure.AddDeliveryCostCalculation(_deliveryCostCalculationFactory.Create(structure, structure.OrderTransaction));
                _deliveryCostCalculator.SetCostToArea();
            }

            // Setting this flag before the total is assigned records that the value was typed by
            // the user rather than calculated.
            structure.DeliveryCostCalculation.IsManuallyChanged = true;
            _deliveryCostCalculator.SetTotalDeliveryCost(structure, totalDeliveryCost);
        }

        public void HandleBalanceSheetPriceChanged(IPricingEngine pricingEngine, IPriceableTransaction orderTransaction, IPriceableStructure structure, IBalanceSheetPricingWrapper pricingWrapper, PricingFields? pricingField)
        {
            if (pricingEngine is null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }
            if (orderTransaction is null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }
            if (structure is null)
            {
                throw new ArgumentNullException(nameof(structure));
            }
            if (pricingWrapper is null)
            {
                throw new ArgumentNullException(nameof(pricingWrapper));
            }

            // A null field means nothing changed. Fields other than the two handled below return
            // without touching the engine.
            if (pricingField.HasValue)
            {
                decimal totalPrice;

                switch (pricingField.Value)
                {
                    case PricingFields.ContractPrice:
                        totalPrice = pricingWrapper.TotalContractPrice;
                        break;
                    case PricingFields.PriceWithTaxAndDeliveryPerItem:
                        totalPrice = pricingWrapper.TotalPrice;
                        break;
                    default:
                        return;
                }

                // The structure is passed as a one-element array, and no rounding amount is given,
                // unlike the call in HandlePricingChanged.
                pricingEngine.SetPrice(pricingField.Value, orderTransaction, new[] { structure }, totalPrice);
            }
        }

        public void UpdateInvoicing(IPricingEngine pricingEngine, IPricingRecord pricing, IInvoicing invoicing, IBalanceSheetPricingWrapper pricingWrapper)
        {
            if (pricingEngine is null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }
            if (pricing is null)
            {
                throw new ArgumentNullException(nameof(pricing));
            }
            if (pricingWrapper is null)
            {
                throw new ArgumentNullException(nameof(pricingWrapper));
            }

            // A null invoicing is allowed and simply skipped. The other arguments must still be
            // non-null.
            if (invoicing is not null)
            {
                invoicing.PaidAmount = pricingWrapper.PaidAmount;
                invoicing.DepositAmount = pricingWrapper.DepositAmount;
                invoicing.BackChargeAmount = pricingWrapper.BackChargeAmount;
                // The net due amount is recalculated from the contract price with delivery after
                // the paid, deposit and back-charge amounts are copied.
                invoicing.UpdateNetDueAmount(pricingEngine.CalculateContractPriceWithDelivery(pricing, 1));
            }
        }

        private IEnumerable<IPriceableItem> GetModifiedItemsFromStructure(StructureModel structure, IEnumerable<Guid> itemIds)
        {
            var modifiedItems = new List<IPriceableItem>();

            // Ordinary items come first and service items second. Ids that match neither are
            // ignored, and a repeated id does not add an item twice.
            modifiedItems.AddRange(structure.GetAllItems().Where(x => itemIds.Contains(x.Id)));
            modifiedItems.AddRange(structure.GetAllServiceItems().Where(x => itemIds.Contains(x.Id)));

            return modifiedItems;
        }

        private decimal IncludeTaxInTotalPrice(IPricingEngine pricingEngine, IPriceableTransaction transaction, IEnumerable<IPriceableItem> modifiedItems, decimal totalPrice)
        {
            decimal modifiedValue = totalPrice;

            // With no matching items, the total is returned unchanged.
            if (pricingEngine is not null && modifiedItems.Any())
            {
                var firstModifiedItem = modifiedItems.First();
                // The first item's delivery cost is used for every item. For example, a delivery
                // cost of 10 for the first item with three items gives 30. Its quantity is
                // truncated toward zero by the int cast.
                var deliveryCost = pricingEngine.CalculateItemDeliveryCost(firstModifiedItem, transaction, (int)firstModifiedItem.TotalQuantity) * modifiedItems.Count();
                modifiedValue = _transactionTaxCalculator.CalculatePostTaxPrice(totalPrice, transaction, deliveryCost);
            }
            return modifiedValue;
        }
    }
}
