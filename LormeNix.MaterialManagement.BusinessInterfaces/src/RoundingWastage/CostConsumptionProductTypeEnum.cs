namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// The product a cost wastage rule applies to; the values are those of the catalogue's
    /// CostConsumptionProductType.
    /// </summary>
    public enum CostConsumptionProductTypeEnum
    {
        Roof,
        Floor,
        Wall,
        Item,
        // No product type given (part 079's material piece).
        Undefined,
    }
}
