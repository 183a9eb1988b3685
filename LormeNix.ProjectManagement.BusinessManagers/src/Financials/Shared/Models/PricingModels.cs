namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models
{
    /// <summary>
    /// The pricing the pricing engine gives a priced entity (an item, a structure, a transaction);
    /// the pricing details tables show one row of it each.
    /// </summary>
    public class PricingModel
    {
    }

    /// <summary>
    /// The delivery part of a priced structure's pricing (the pricing details table shows it
    /// beside the structure's own pricing).
    /// </summary>
    public class PricingDeliveryModel : PricingModel
    {
    }

    /// <summary>
    /// The cost of a pricing row, split into its material, labor, overhead and markup parts, as
    /// the pricing details tables edit it.
    /// </summary>
    public class PricingCostModel
    {
    }

    /// <summary>
    /// A row of the pricing details table: the pricing of an item or a structure of a structure,
    /// with its measures.
    /// </summary>
    public class PricingDetailsTablePricingModel
    {
    }

    /// <summary>
    /// The pricing of a structure whose contents are purged (the pricing details table shows its
    /// stored pricing).
    /// </summary>
    public class PurgedStructurePricingWrapper
    {
    }
}
