namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material of T section.
    /// </summary>
    public interface IUserdefinedTShape : IUserdefinedMaterial
    {
    }
}
