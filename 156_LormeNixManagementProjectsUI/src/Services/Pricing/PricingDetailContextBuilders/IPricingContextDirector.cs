namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Items;
    using LormeNix.Management.Projects.UI.Shell.PricingDetails;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using System.Collections.Generic;

    /// <summary>
    /// Chooses which contexts to build for an item or a transaction service.
    /// </summary>
    public interface IPricingContextDirector
    {
        /// <summary>
        /// Gets the pricing context models.
        /// </summary>
        /// <param name="pricingEngine">The pricing engine.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="item">The item.</param>
        /// <returns>PricingDetailContext.</returns>
        IEnumerable<PricingDetailContext> GetPricingContextModels(IPricingEngine pricingEngine, StructureModel structure, ItemModel item);

        /// <summary>
        /// Gets the pricing context models.
        /// </summary>
        /// <param name="pricingEngine">The pricing engine.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="service">The service.</param>
        IEnumerable<PricingDetailContext> GetPricingContextModels(IPricingEngine pricingEngine, StructureModel structure, TransactionServiceModel service);
    }
}
