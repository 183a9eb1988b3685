namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A truss or rafter tiedown.
    /// </summary>
    public interface ITrussAndRafterTiedown : IProprietaryMaterial
    {
    }
}
