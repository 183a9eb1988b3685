namespace LormeNix.MaterialManagement.BusinessInterfaces.Enums
{
    /// <summary>
    /// The kinds of accumulation rule; the value is stored as a byte with each rule.
    /// </summary>
    public enum AccumulationRuleType : byte
    {
        Range,
        RandomLength,
        TotalLinearFootage,
        StockLengthOptimization
    }
}
