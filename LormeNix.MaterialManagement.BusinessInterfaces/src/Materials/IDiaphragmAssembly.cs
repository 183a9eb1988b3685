namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A diaphragm (sheathing) assembly.
    /// </summary>
    public interface IDiaphragmAssembly : IMaterial
    {
    }
}
