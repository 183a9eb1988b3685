namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A rounding and wastage scheme for quantities.
    /// </summary>
    public interface IQuantityRoundingWastageScheme : IRoundingWastageScheme
    {
    }
}
