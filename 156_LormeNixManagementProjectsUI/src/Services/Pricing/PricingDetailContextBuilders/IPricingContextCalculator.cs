/*
 * Computes pricing for a set of detail contexts that belong to one priceable item in a structure,
 * with the pricing engine passed in on each call.
 */
namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.UI.Shell.PricingDetails;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using System.Collections.Generic;

    internal interface IPricingContextCalculator
    {
        void CalculatePricingForContext(IPricingEngine pricingEngine, StructureModel structure, IPriceableItem item, IEnumerable<PricingDetailContext> contextModels);
    }
}
