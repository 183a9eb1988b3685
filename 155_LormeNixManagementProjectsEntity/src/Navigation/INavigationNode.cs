using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
    /// <summary>
    /// Common contract for tree nodes, keyed both by a database id and a Guid, and typed by
    /// TreeBusinessObjectType.
    /// </summary>
    public interface INavigationNode
    {
        /// <summary>
        /// An Entity Framework Identifier
        /// </summary>
        long DatabaseId { get; }

        /// <summary>
        /// An equivalent Guid
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The name of the entity
        /// </summary>
        string Reference { get; }

        /// <summary>
        /// A type to handle changes
        /// </summary>
        TreeBusinessObjectType TreeBusinessObjectType { get; }
    }
}
