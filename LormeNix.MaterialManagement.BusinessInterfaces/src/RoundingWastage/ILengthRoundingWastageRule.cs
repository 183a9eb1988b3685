namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A rounding and wastage rule for lengths.
    /// </summary>
    public interface ILengthRoundingWastageRule : IRoundingWastageRule
    {
        CostTypeEnum CostType { get; }
    }
}
