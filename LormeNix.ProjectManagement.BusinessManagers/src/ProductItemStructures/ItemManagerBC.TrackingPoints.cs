using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The tracking points and user-defined values a new item is given when it is added to a
    /// structure (the import, the materials screens, manual entries and tract quotes).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// Gives the item a tracking point of each definition the facility tracks at the item's
        /// level that the item does not hold yet. trackingPointGroupMap, where the caller read the
        /// facility's definition groups once by level, narrows the definitions to those groups';
        /// sourceItem, an item the new one was copied from, passes each matching tracking point's
        /// completion, date, personnel and entries on.
        /// </summary>
        public void SetTrackingPointsForItem(Item item, Facility facility,
            Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap = null, Item sourceItem = null)
        {
            if (item == null || facility == null)
            {
                return;
            }

            IEnumerable<TrackingPointDefinition> definitions = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>()
                .GetActiveTrackingPointDefinitionsForLevel(item.BusinessObjectType, facility);

            List<TrackingPointDefinitionGroup> groups;
            if (trackingPointGroupMap != null && trackingPointGroupMap.TryGetValue(item.BusinessObjectType, out groups) && groups != null)
            {
                var groupIds = new HashSet<Guid>(FlattenGroups(groups).Select(group => group.Id));
                definitions = definitions.Where(definition => groupIds.Contains(definition.TrackingPointDefinitionGroupId));
            }

            var heldIds = new HashSet<Guid>(item.TrackingPoints.Select(trackingPoint => trackingPoint.TrackingPointDefinitionId));
            foreach (TrackingPointDefinition definition in definitions)
            {
                if (!heldIds.Add(definition.Id))
                {
                    continue;
                }

                var trackingPoint = new TrackingPoint(definition, item, facility);
                TrackingPoint source = sourceItem?.TrackingPoints.FirstOrDefault(point => point.TrackingPointDefinitionId == definition.Id);
                if (source != null)
                {
                    trackingPoint.IsCompleted = source.IsCompleted;
                    trackingPoint.TrackingPointDate = source.TrackingPointDate;
                    trackingPoint.PersonnelId = source.PersonnelId;
                    trackingPoint.TextEntry = source.TextEntry;
                    trackingPoint.SelectionListId = source.SelectionListId;
                }

                item.TrackingPoints.Add(trackingPoint);
            }
        }

        private static IEnumerable<TrackingPointDefinitionGroup> FlattenGroups(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            foreach (TrackingPointDefinitionGroup group in groups)
            {
                yield return group;
                if (group.SubGroups == null)
                {
                    continue;
                }

                foreach (TrackingPointDefinitionGroup subGroup in FlattenGroups(group.SubGroups))
                {
                    yield return subGroup;
                }
            }
        }

        /// <summary>
        /// Gives the item (and its cached copy) a value of each user-defined field that the facility
        /// of the item's transaction configures at the item level, formula fields worked out over
        /// the item's calculators; the broken rules are those of the formulas. No transaction (or
        /// project) found: nothing is added.
        /// </summary>
        public static IList<BrokenRule> AddUserDefinedValues(Guid orderTransactionId, Item item)
        {
            if (item == null)
            {
                return new List<BrokenRule>();
            }

            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransactionId(orderTransactionId);
            Facility facility = project?.Facility;
            if (facility == null)
            {
                return new List<BrokenRule>();
            }

            Item cachedItem = EntityCacheFactory.Instance.GetCache<Item>().GetValue(item.Id);
            return ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>().AddNewUserDefinedValuesToParent(
                facility.UserDefinedFieldCollection, UserDefinedFieldLevel.Item, item, cachedItem, facility.Id, new DynamicPropertyCalculatorProvider().GetCalculators(item));
        }
    }
}
