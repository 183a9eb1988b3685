namespace LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage
{
    /// <summary>
    /// Which length a length rule costs: none, the length used for costing, the over length or
    /// the random length; stored as a byte with each rule.
    /// </summary>
    public enum CostTypeEnum : byte
    {
        None,
        UseForCosting,
        UseOverLength,
        UseRandomLength,
        MaterialLength,
    }
}
