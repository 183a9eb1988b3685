namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material of rectangular section.
    /// </summary>
    public interface IUserdefinedRectangular : IUserdefinedMaterial
    {
    }
}
