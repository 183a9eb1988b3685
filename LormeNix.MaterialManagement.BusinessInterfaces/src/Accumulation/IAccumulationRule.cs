namespace LormeNix.MaterialManagement.BusinessInterfaces.Accumulation
{
    /// <summary>
    /// A rule of an accumulation scheme, seen through its settings.
    /// </summary>
    public interface IAccumulationRule
    {
        /// <summary>
        /// The settings of the rule, of the type its rule type takes.
        /// </summary>
        IAccumulationRuleProperties Properties { get; }
    }
}
