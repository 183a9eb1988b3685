namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A shear panel.
    /// </summary>
    public interface IShearPanel : IProprietaryMaterial
    {
    }
}
