namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A concrete or masonry connector.
    /// </summary>
    public interface IConcreteAndMasonry : IProprietaryMaterial
    {
    }
}
