namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// How wastage is added to a length: none, a percentage, rounding up to the next length, or a
    /// fixed value.
    /// </summary>
    public enum WastageTypeEnum
    {
        None,
        Percent,
        RoundUpToNext,
        Value
    }
}
