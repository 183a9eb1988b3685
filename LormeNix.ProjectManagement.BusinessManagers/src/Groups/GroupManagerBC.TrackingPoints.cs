using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    public partial interface IGroupManagerBC
    {
        void CreateGroupItemTrackingPointRelationship(Item item, Group group, Facility facility, TrackingPointMessenger trackingPointMessenger, List<HistoryRecord> itemsHistory,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder, IEnumerable<TrackingPoint> groupTrackingPoints,
            IEnumerable<TrackingPoint> itemTrackingPoints, IEnumerable<TrackingPointDefinition> trackingPointDefinitions, IPropertyAuditContext propertyAuditContext,
            bool isAutoGrouping);
    }

    public partial class GroupManagerBC
    {
        /// <summary>
        /// Links the item's tracking points to the group's: each stored tracking point of the item
        /// becomes a child of the group's stored tracking point of the same definition (through the
        /// tracking point manager's parent details). The group's and the item's tracking points are
        /// those given, else those they hold; where definitions are given, only theirs are linked.
        /// Then the item's tracking points that depend on the linked ones are moved to their dates.
        /// </summary>
        public void CreateGroupItemTrackingPointRelationship(Item item, Group group, Facility facility, TrackingPointMessenger trackingPointMessenger, List<HistoryRecord> itemsHistory,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder, IEnumerable<TrackingPoint> groupTrackingPoints,
            IEnumerable<TrackingPoint> itemTrackingPoints, IEnumerable<TrackingPointDefinition> trackingPointDefinitions, IPropertyAuditContext propertyAuditContext,
            bool isAutoGrouping)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            HashSet<Guid> definitionIds = trackingPointDefinitions == null ? null : new HashSet<Guid>(trackingPointDefinitions.Select(definition => definition.Id));
            List<TrackingPoint> groupPoints = (groupTrackingPoints ?? group.TrackingPoints).Where(tp => tp.DatabaseId.HasValue).ToList();
            List<TrackingPoint> itemPoints = (itemTrackingPoints ?? item.TrackingPoints).Where(tp => tp.DatabaseId.HasValue).ToList();
            var trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            bool linked = false;
            foreach (TrackingPoint groupPoint in groupPoints.Where(tp => definitionIds == null || definitionIds.Contains(tp.TrackingPointDefinitionId)))
            {
                foreach (TrackingPoint itemPoint in itemPoints.Where(tp => tp.TrackingPointDefinitionId == groupPoint.TrackingPointDefinitionId))
                {
                    long parentDbId = groupPoint.DatabaseId.Value;
                    if (itemPoint.ParentTrackingPointDetailIds.Contains(parentDbId))
                    {
                        continue;
                    }

                    trackingPointManagerBC.CreateParentTrackingPointDetails(itemPoint.DatabaseId.Value, parentDbId);
                    itemPoint.ParentTrackingPointDetailIds.Add(parentDbId);
                    linked = true;
                }
            }

            if (linked)
            {
                trackingPointManagerBC.SetDependentTrackingPoints(item, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
            }
        }
    }
}
