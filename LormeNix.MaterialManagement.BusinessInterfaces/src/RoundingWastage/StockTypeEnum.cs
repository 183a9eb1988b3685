namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// How a length rule sets the stock length: the actual length, rounded up by an increment, or
    /// rounded up to the next stock length; stored as a byte with each rule.
    /// </summary>
    public enum StockTypeEnum : byte
    {
        Actual,
        RoundUpIncrement,
        RoundUpStock,
        Percentage,
        // The stock length the materials API (part 159) accumulates a member to.
        BPStockLength,
    }
}
