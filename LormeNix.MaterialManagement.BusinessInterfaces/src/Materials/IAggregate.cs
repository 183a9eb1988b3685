namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An aggregate of materials of a category.
    /// </summary>
    public interface IAggregate
    {
    }
}
