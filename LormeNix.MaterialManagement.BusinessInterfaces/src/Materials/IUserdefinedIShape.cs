namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material of I section.
    /// </summary>
    public interface IUserdefinedIShape : IUserdefinedMaterial
    {
    }
}
