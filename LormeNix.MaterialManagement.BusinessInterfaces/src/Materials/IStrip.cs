namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A strip or strap bracing.
    /// </summary>
    public interface IStrip : IProprietaryMaterial
    {
    }
}
