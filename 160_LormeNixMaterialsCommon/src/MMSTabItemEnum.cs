namespace LormeNix.Materials.Common
{
    /// <summary>
    /// Enumeration describing which MMSTabItem is being displayed.
    /// </summary>
    public enum MMSTabItemEnum
    {
        /// <summary>Accumulation Scheme TabItem is displayed</summary>
        AccumulationSchemeTabItem,
        /// <summary>Aggregate Scheme TabItem is displayed</summary>
        AggregateTabItem,
        /// <summary>Cost Consumption Scheme TabItem is displayed</summary>
        CostConsumptionTabItem,
        /// <summary>Length Rounding Wastage Scheme TabItem is displayed</summary>
        LengthRoundingWastageTabItem,
        /// <summary>Quantity Rounding Wastage Scheme TabItem is displayed</summary>
        QuantityRoundingWastageTabItem
    }
}
