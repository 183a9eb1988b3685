namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// A cost wastage rule.
    /// </summary>
    public interface ICostWastageRule : IRoundingWastageRule
    {
    }
}
