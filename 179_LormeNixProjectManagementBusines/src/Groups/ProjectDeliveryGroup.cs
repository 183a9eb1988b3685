/*
 * Models a delivery group within a project: a ProjectGroup fixed to the delivery group type that
 * reads its scheduled and delivered dates from its tracking points.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable]
    public class ProjectDeliveryGroup : ProjectGroup
    {
        static readonly Guid _scheduledTrackingPointId = new Guid("B9961C8D-625F-4AB3-854F-EA137ED9759E");
        static readonly Guid _deliveredTrackingPointId = new Guid("C80D42E8-8905-4487-A344-1EF10A935A04");

        public ProjectDeliveryGroup()
            : base(GroupType.ProjectDeliveryGroup)
        {
        }

        public ProjectDeliveryGroup(Guid id)
            : base(id, GroupType.ProjectDeliveryGroup)
        {
        }

        /// <summary>
        /// Passes stored values, including the row timestamp, to the base with the group type fixed
        /// to ProjectDeliveryGroup.
        /// </summary>
        public ProjectDeliveryGroup(Guid id, long databaseId, Guid containerId, long containerDbId, string reference, string description, string note,
                                    int order, long createdTime, System.Data.SqlTypes.SqlBinary timestamp)
            : base(id, databaseId, containerId, containerDbId, GroupType.ProjectDeliveryGroup, reference, description, note, order, createdTime, timestamp)
        {            
        }

        /// <summary>
        /// Each date is null when no tracking point has the matching fixed definition id, and also
        /// when the matching point has no date; FirstOrDefault with the null-conditional operator
        /// avoids throwing for a missing point.
        /// </summary>
        public DateTime? ScheduledDate { get { return TrackingPoints.FirstOrDefault(x=>x.TrackingPointDefinitionId == _scheduledTrackingPointId)?.TrackingPointDate; } }
        public DateTime? DeliveredDate { get { return TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _deliveredTrackingPointId)?.TrackingPointDate; }}

        public override BusinessObjectType BusinessObjectType
        {
            get { return BusinessObjectType.ProjectDeliveryGroup; }
        }
    }
}
