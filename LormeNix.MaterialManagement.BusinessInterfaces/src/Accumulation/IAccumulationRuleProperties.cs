namespace LormeNix.MaterialManagement.BusinessInterfaces.Accumulation
{
    /// <summary>
    /// The settings of one accumulation rule (range, random length, or none for the preconfigured
    /// rules).
    /// </summary>
    public interface IAccumulationRuleProperties
    {
    }
}
