namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A wood shear wall.
    /// </summary>
    public interface IShearWallWood : IProprietaryMaterial
    {
    }
}
