using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking points the dashboard's grid gadgets (part 144) add to a result row's entity when
    /// the facility tracks more than the entity has.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>
        /// Gives the entity a tracking point for each definition the facility tracks (switched on)
        /// at the entity's level that it has none of yet, and stores them with their owner: the
        /// transaction given (the one holding the entity), else the entity itself where it is a
        /// project's group. The broken rules of that store; none where nothing was missing.
        /// </summary>
        public List<BrokenRule> CreateMissingTrackingPoints(ITrackableEntity trackableEntity, Facility facility, OrderTransaction orderTransaction,
            IEnumerable<HistoryRecord> historyRecords = null)
        {
            if (trackableEntity == null)
            {
                throw new ArgumentNullException(nameof(trackableEntity));
            }

            if (facility == null)
            {
                throw new ArgumentNullException(nameof(facility));
            }

            var present = new HashSet<Guid>(trackableEntity.TrackingPoints.Select(tp => tp.TrackingPointDefinitionId));
            List<TrackingPointDefinition> missing = GetActiveTrackingPointDefinitionsForLevel(trackableEntity.BusinessObjectType, facility)
                .Where(definition => !present.Contains(definition.Id))
                .ToList();
            if (missing.Count == 0)
            {
                return new List<BrokenRule>();
            }

            foreach (TrackingPointDefinition definition in missing)
            {
                trackableEntity.TrackingPoints.Add(new TrackingPoint(definition, trackableEntity, facility));
            }

            IEnumerable<HistoryRecord> records = historyRecords ?? Enumerable.Empty<HistoryRecord>();
            if (orderTransaction != null)
            {
                return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                    .Update(orderTransaction, records, out bool _, true);
            }

            switch (trackableEntity)
            {
                case Group group:
                    return ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().Update(group, records);
                default:
                    throw new ArgumentException("No transaction was given to store the tracking points of a " + trackableEntity.BusinessObjectType + " with.", nameof(orderTransaction));
            }
        }
    }
}
