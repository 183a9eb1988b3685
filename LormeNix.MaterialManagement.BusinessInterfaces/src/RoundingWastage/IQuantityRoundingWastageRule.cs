namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A rounding and wastage rule for quantities.
    /// </summary>
    public interface IQuantityRoundingWastageRule : IRoundingWastageRule
    {
    }
}
