namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A wall bracing assembly.
    /// </summary>
    public interface IWallBracingAssembly : IMaterial
    {
    }
}
