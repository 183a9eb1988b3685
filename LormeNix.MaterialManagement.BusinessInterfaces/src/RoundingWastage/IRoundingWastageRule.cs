namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A rule of a rounding and wastage scheme.
    /// </summary>
    public interface IRoundingWastageRule
    {
    }
}
