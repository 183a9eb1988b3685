namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// How a material cost is given: per stock length, per quantity, or as an aggregate; a set of
    /// flags with the bits of the catalogue's CostingMethod (Quantity is its Normal).
    /// </summary>
    [System.Flags]
    public enum CostingMethods
    {
        StockLength = 1,
        Quantity = 2,
        Aggregate = 4,
    }
}
