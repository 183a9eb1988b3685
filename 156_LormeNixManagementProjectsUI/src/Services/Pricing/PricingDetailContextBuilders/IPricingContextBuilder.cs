namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Items;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
    using LormeNix.Management.Projects.UI.Shell.PricingDetails;

    /// <summary>
    /// Builds pricing detail contexts step by step, with GetContext returning the result.
    /// </summary>
    internal interface IPricingContextBuilder
    {
        /// <summary>
        /// Builds the labor pricing context.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="item">The item.</param>
        /// <param name="breakdown">The breakdown.</param>
        /// <returns>PricingDetailContext.</returns>
        PricingDetailContext BuildLaborContext(StructureModel structure, IPricingContextProvider item, ItemCostBreakdownModel breakdown = null);

        /// <summary>
        /// Builds the make up material pricing context.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="item">The item.</param>
        /// <returns>PricingDetailContext.</returns>
        PricingDetailContext BuildComponentCompositeMaterialContext(StructureModel structure, ItemModel item);

        /// <summary>
        /// Builds the ancillary material pricing context.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="item">The item.</param>
        /// <param name="piece">The piece.</param>
        /// <returns>PricingDetailContext.</returns>
        PricingDetailContext BuildAncillaryMaterialContext(StructureModel structure, IPricingContextProvider item, PieceModel piece);

        /// <summary>
        /// Builds the delivery pricing context.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="item">The item.</param>
        /// <returns>PricingDetailContext.</returns>
        PricingDetailContext BuildDeliveryContext(StructureModel structure, IPricingContextProvider item);

        /// <summary>
        /// Builds the service pricing context.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="service">The service.</param>
        /// <returns>PricingDetailContext.</returns>
        PricingDetailContext BuildServiceContext(StructureModel structure, TransactionServiceModel service);

        /// <summary>
        /// Returns the context assembled by the previous Build call.
        /// </summary>
        PricingDetailContext GetContext();
    }
}
