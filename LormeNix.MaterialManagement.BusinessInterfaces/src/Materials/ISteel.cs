namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A steel member material.
    /// </summary>
    public interface ISteel : IMaterial
    {
    }
}
