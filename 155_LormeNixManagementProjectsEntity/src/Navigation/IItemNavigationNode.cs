using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
    /// <summary>
    /// Item node that carries its database id; ParentDbId is nullable, so an item may have no
    /// parent.
    /// </summary>
    public interface IItemNavigationNode : ICacheable, IManagementBusinessObject
    {
        /// <summary>
        /// The Database ID
        /// </summary>
        long DatabaseId { get; }

        /// <summary>
        /// A nullable parent Database ID
        /// </summary>
        long? ParentDbId { get; }
    }
}
