namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
    /// <summary>
    /// A child object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IChildNavigationNode<T> : INavigationNode
    {
        /// <summary>
        /// The parent database identifier
        /// </summary>
        long ParentDbId { get; }
    }
}
