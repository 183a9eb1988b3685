namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The kind of a rounding and wastage scheme; the values are those of the catalogue's SchemeType
    /// (length wastage, quantity wastage, cost wastage).
    /// </summary>
    public enum MaterialSchemeType
    {
        RoundingAndWastageLengthBased,
        RoundingAndWastageQuantityBased,
        CostConsumption,
    }
}
