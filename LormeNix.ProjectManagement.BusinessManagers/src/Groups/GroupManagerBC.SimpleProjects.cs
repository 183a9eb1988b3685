using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The group manager members that the production groups of the simple projects shell (part 156)
    /// call through the interface.
    /// </summary>
    public partial interface IGroupManagerBC
    {
        /// <summary>The group with this id (or, where no id is given, this database id).</summary>
        Group Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The items available to the group (key) and those assigned to it (value), without the
        /// group reference column or the parents' names.
        /// </summary>
        KeyValuePair<GroupItemModel[], GroupItemModel[]> GetAvailableAndAssignedGroupItems(Group group);

        /// <summary>
        /// Makes the group's tracking points the parents of the tracking points of the items the
        /// group items stand for (an item added to the group).
        /// </summary>
        void UpdateGroupItemTrackingPointsToParents(List<GroupItemModel> groupItems, TrackingPointMessenger trackingPointMessenger, Facility facility, Group group);
    }

    public partial class GroupManagerBC
    {
        public KeyValuePair<GroupItemModel[], GroupItemModel[]> GetAvailableAndAssignedGroupItems(Group group)
        {
            return GetAvailableAndAssignedGroupItems(group, false);
        }

        /// <summary>
        /// Each group item's item (found in the structure that holds the group) has its stored
        /// tracking points linked as children of the group's of the same definition, and its
        /// dependents moved, as <see cref="CreateGroupItemTrackingPointRelationship"/> does for one
        /// item; group items whose item the structure does not hold are skipped.
        /// </summary>
        public void UpdateGroupItemTrackingPointsToParents(List<GroupItemModel> groupItems, TrackingPointMessenger trackingPointMessenger, Facility facility, Group group)
        {
            if (groupItems == null)
            {
                throw new ArgumentNullException(nameof(groupItems));
            }

            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            Structure structure = GetStructureContainingGroup(group);
            if (structure == null)
            {
                return;
            }

            List<Item> items = structure.Items.Concat(structure.Sets.SelectMany(set => set.Items)).Where(item => item != null).ToList();
            foreach (GroupItemModel groupItem in groupItems.Where(gi => gi != null))
            {
                Item item = items.FirstOrDefault(i => i.Id == groupItem.ItemId);
                if (item != null)
                {
                    CreateGroupItemTrackingPointRelationship(item, group, facility, trackingPointMessenger, new List<HistoryRecord>(), null, null, null, null, null, null, false);
                }
            }
        }
    }
}
