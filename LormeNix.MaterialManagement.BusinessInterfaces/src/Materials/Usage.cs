namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// How a stock length is used; the bits are those of the catalogue's StockLengthUsageTypes, which
    /// a part code's stock length converts from.
    /// </summary>
    [System.Flags]
    public enum Usage
    {
        None = 0x0,
        Regular = 0x2,
        TurboWeb = 0x4,
        // The pre-cut usage the materials data provider (part 019) shows, as the stock length usages have it.
        Precut = 0x1,
        /// <summary>
        /// The costing bits of a stock length's usage, which order equal lengths: exact first,
        /// then over and random together, then over alone (part 079's CostsAPI).
        /// </summary>
        CostingExact = 0x8,
        CostingOver = 0x10,
        CostingRandom = 0x20,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        PrimaryUse = 0x40,
        SecondaryUse = 0x80,
    }
}
