/*
 * An entity that carries tracking points and scheduling units as entity collections with no
 * setter, identified by a Guid and an optional database id.
 */
using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingPoints
{
    public interface ITrackableEntity: IManagementBusinessObject
    {
        EntityCollection<TrackingPoint> TrackingPoints { get; }

        Guid Id { get; }
        Nullable<Int64> DatabaseId { get; }

        EntityCollection<SchedulingUnit> SchedulingUnitsCollection { get; }
    }
}
