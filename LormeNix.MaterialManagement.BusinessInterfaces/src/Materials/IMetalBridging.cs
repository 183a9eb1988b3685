namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A metal bridging between joists.
    /// </summary>
    public interface IMetalBridging : IProprietaryMaterial
    {
    }
}
