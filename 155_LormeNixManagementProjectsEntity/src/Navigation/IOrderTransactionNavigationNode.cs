using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
    /// <summary>
    /// Defines the navigation node for an Order Transaction
    /// </summary>
    public interface IOrderTransactionNavigationNode : IChildNavigationNode<ProjectModel>, INavigationNode, IParentNavigationNode<StructureModel>, IGenericSourceFileAttachable, IAuditableEntity
    {
        /// <summary>
        /// Parent natural Identifier
        /// </summary>
        Guid ParentId { get; }

        /// <summary>
        /// Database Identifier
        /// </summary>
        new long DatabaseId { get; set; }

        /// <summary>
        /// True if this order transaction is a quote but no longer considered relative
        /// </summary>
        bool IsHistory { get; }

        /// <summary>
        /// The current order status for the OrderTransaction
        /// </summary>
        Guid StatusId { get; set; }

        /// <summary>
        /// Returns true if the Order Transaction is locally archived
        /// </summary>
        bool IsArchived { get; set; }

        /// <summary>
        /// Returns true if the Order Transaction's data has been purged
        /// </summary>
        bool IsPurged { get; set; }
    }

    /// <summary>
    /// Parent object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IParentNavigationNode<T> : INavigationNode
    {
        /// <summary>
        /// Children of this node
        /// </summary>
        IEnumerable<T> Children { get; }
    }

    /// <summary>
    /// Defines the navigation node for a Project
    /// </summary>
    public interface IProjectNavigationNode : IParentNavigationNode<OrderTransactionModel>, INavigationNode, IGenericSourceFileAttachable
    {
        /// <summary>
        /// Navigation Includes inactive items
        /// </summary>
        Guid CategoryId { get; set; }

        /// <summary>
        /// Carries a Guid reference of the Project Facility
        /// </summary>
        Guid FacilityId { get; set; }

        /// <summary>
        /// Queried access to Children
        /// </summary>
        IEnumerable<OrderTransactionModel> FilteredChildren { get; }

        /// <summary>
        /// Navigation Includes inactive items
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// The ascending or descending setting of this project for Structures
        /// </summary>
        Common.BusinessEntities.SortType SortType { get; }

        /// <summary>
        /// Represents the Facility relationship
        /// </summary>
        Facility.FacilityModel Facility { get; }
    }

    /// <summary>
    /// Defines the navigation node for a Structure
    /// </summary>
    public interface IStructureNavigationNode : IChildNavigationNode<IOrderTransactionNavigationNode>, INavigationNode, IGenericSourceFileAttachable
    {
        /// <summary>
        /// Name of an optional structure
        /// If the structure name does not exist, and is blank, then it is a tracing transaction
        /// </summary>
        string StructureName { get; }

        /// <summary>
        /// The parent order transaction object
        /// </summary>
        OrderTransactionModel OrderTransaction { get; set; }

        /// <summary>
        /// Returns true if the Order Transaction is locally archived
        /// </summary>
        bool IsArchived { get; set; }
    }
}
