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
    }
}
