using System;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Consolidated material line with quantity, length, price and cost totals.
    /// </summary>
    public interface IConsolidationGroup : IShoppingCartItem
    {
        string PartCode { get; }
        float Quantity { get; }
        float ActualLength { get; }
        float TotalPrice { get; }
        float TotalCost { get; }
        Guid MaterialID { get; }
        Guid ApplicationCategoryID { get; }

        /// <summary>
        /// The line's note (part 185's extraction hands it on; part 182's import copies it onto
        /// the item when notes are imported).
        /// </summary>
        string Note { get; }
    }
}
