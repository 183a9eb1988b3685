namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A holdown.
    /// </summary>
    public interface IHoldown : IProprietaryMaterial
    {
    }
}
