namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined sheet.
    /// </summary>
    public interface IUserdefinedSheet : IUserdefinedMaterial
    {
    }
}
