/*
 * Applies edits made in the pricing detail screens: price field changes for chosen items,
 * structure lock changes, delivery cost overrides and totals, balance-sheet prices and invoicing.
 * SetWorkingTransaction passes in a transaction. CalculateDeliveryCost takes no arguments, so it
 * works on whatever state the handler already holds.
 */
namespace LormeNix.Management.Projects.UI.Services.Pricing
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
    using System;
    using System.Collections.Generic;

    public interface IPricingDetailChangeHandler
    {
        /// <summary>
        /// One call carries a single pricing field and value for a whole set of item ids. Rounding
        /// is optional, since nearestRoundingAmount is nullable.
        /// </summary>
        void HandlePricingChanged(IPricingEngine pricingEngine, StructureModel structure, IEnumerable<Guid> itemIds, PricingFields pricingField, decimal modifiedValue, decimal measurementValue, decimal? nearestRoundingAmount);

        void HandleLockChanged(OrderTransactionModel transaction, IEnumerable<Guid> structureIds);

        void SetWorkingTransaction(OrderTransactionModel transaction);

        void HandleOverrideTransactionDelivery(bool? isChecked, StructureModel structure);

        void CalculateDeliveryCost();

        void HandleTotalDeliveryChanged(StructureModel structure, decimal totalDeliveryCost);

        void HandleBalanceSheetPriceChanged(IPricingEngine pricingEngine, IPriceableTransaction orderTransaction, IPriceableStructure structure, IBalanceSheetPricingWrapper pricingWrapper, PricingFields? pricingField);

        void UpdateInvoicing(IPricingEngine pricingEngine, IPricingRecord pricing, IInvoicing invoicing, IBalanceSheetPricingWrapper pricingWrapper);
    }
}
