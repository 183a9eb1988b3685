namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a density.
    /// </summary>
    public interface IHasDensity
    {
        float Density { get; }
    }
}
