/*
 * Describes a referenceable entity that work assignments can point to, exposing an optional
 * database id, an associated object type and a display name.
 */
using LormeNix.Common.BusinessEntities.WorkAssignments;

namespace LormeNix.ProjectManagement.BusinessEntities
{
    public interface IWorkAssignmentAware : IReferenceable
    {
        long? DatabaseId { get; }
        WorkAssignmentAssociatedObjectType WorkAssignmentAssociatedObjectType { get; }
        string WorkAssignmentBusinessObjectName { get; }
    }
}
