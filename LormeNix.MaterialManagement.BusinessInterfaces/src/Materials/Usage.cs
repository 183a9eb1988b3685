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
        // The materials API (part 159) asks for a length cost with no usage given.
        NotSpecified = None,
        // The pre-cut usage the materials data provider (part 019) shows, as the stock length usages have it.
        Precut = 0x1,
    }
}
