using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Management.Projects.EntityFramework.Models
{
    /// <summary>
    /// Interface to support a Database backed BO object
    /// </summary>
    public interface IBusinessObjectModel : IManagementBusinessObject, ICacheable
    {
        /// <summary>
        /// Database backed ID value
        /// </summary>
        long DatabaseId { get; }
    }
}
