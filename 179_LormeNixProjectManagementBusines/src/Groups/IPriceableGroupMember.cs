/*
 * A group member named by container and entity, each as a Guid and a database id; a package member
 * also names its set.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public interface IPriceableGroupMember
    {
        Guid ContainerId { get; }
        Guid EntityId { get; }
        long ContainerDbId { get; }
        long EntityDbId { get; }
    }

    public interface IPriceableGroupPackage : IPriceableGroupMember
    {
        Guid SetsId { get; }
        long SetsDbId { get; }
    }
}
