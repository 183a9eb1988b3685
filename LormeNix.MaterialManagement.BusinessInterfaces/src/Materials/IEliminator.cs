namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An eliminator connector.
    /// </summary>
    public interface IEliminator : IMaterial
    {
    }
}
