namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A nail plate.
    /// </summary>
    public interface INailPlate : IProprietaryMaterial
    {
    }
}
