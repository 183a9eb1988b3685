namespace LormeNix.MaterialManagement.BusinessInterfaces.Accumulation
{
    /// <summary>
    /// A named set of accumulation rules.
    /// </summary>
    public interface IAccumulationScheme
    {
    }
}
