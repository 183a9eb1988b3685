namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material of C section.
    /// </summary>
    public interface IUserdefinedCShape : IUserdefinedMaterial
    {
    }
}
