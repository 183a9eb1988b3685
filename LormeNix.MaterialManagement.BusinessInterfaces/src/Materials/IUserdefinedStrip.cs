namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined strip.
    /// </summary>
    public interface IUserdefinedStrip : IUserdefinedMaterial
    {
    }
}
