using System;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    public partial interface IPricingEngine
    {
        /// <summary>
        /// Gives a system managed invoice group the pricing that the imported group carries.
        /// </summary>
        Pricing CreateSystemManagedPricingForGroup(Group group, ImportExportGroup data);
    }

    /// <summary>
    /// The pricing of an invoice group imported with its prices (the management import job API,
    /// part 153, makes a system managed invoice group from an import file's group).
    /// </summary>
    public partial class PricingEngine
    {
        /// <summary>
        /// A new invoice group pricing of the group in place of any it had, with the costs, markup,
        /// discount, delivery cost and prices of the imported group's pricing details (none given:
        /// the new pricing as the engine makes it). Only invoice groups hold a pricing.
        /// </summary>
        public Pricing CreateSystemManagedPricingForGroup(Group group, ImportExportGroup data)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            var invoiceGroup = group as InvoiceGroup;
            if (invoiceGroup == null)
            {
                throw new ArgumentException("Only an invoice group holds a system managed pricing.", nameof(group));
            }

            Pricing pricing = CreatePricing(invoiceGroup.Id, PricingOwnerType.InvoiceGroup, invoiceGroup.DatabaseId ?? 0L);
            ImportExportPricingDetails details = data.PricingDetails;
            if (details != null)
            {
                pricing.MaterialCost = details.MaterialCost;
                pricing.LaborCost = details.LaborCost;
                pricing.WorkUnitsToGetMarkup = details.WorkUnitsToGetMarkup;
                pricing.MarkupPercent = details.MarkupPercent;
                pricing.MarkupAmountPerWorkUnit = details.MarkupAmountPerWorkUnit;
                pricing.DiscountPercent = details.DiscountPercent;
                pricing.DeliveryCost = details.DeliveryCost;
                pricing.LockedUnitSellingPrice = details.LockedUnitSellingPrice;
                // The imported selling price stands as given (the system manages the group).
                pricing.UnitSellingPrice = details.UnitSellingPrice;
            }

            invoiceGroup.GetPricings().Clear();
            invoiceGroup.GetPricings().Add(pricing);
            return pricing;
        }
    }
}
