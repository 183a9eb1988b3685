using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point writes of the scheduling screens (part 183): a tracking point edited in
    /// a calendar's attributes stored (with the calendars' scheduled entries following it where
    /// asked), a completion stored straight away, the tracking points of a new group, and the
    /// history of tracking points the scheduling moved.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>
        /// Stores the tracking point as it stands. With <paramref name="processScheduling"/> the
        /// tracking point controller stores it and the calendars' scheduled entries that it
        /// triggers follow (but those of the calendar to exclude; on the work station given, where
        /// one is); else it is stored alone. Its history is written where a property's audit
        /// context is given or the other entities are audited too; with
        /// <paramref name="updateDependentTrackingPoints"/> a dated tracking point moves the
        /// owner's tracking points that depend on it. False when it is not stored (not stored
        /// before, or another user changed it meanwhile).
        /// </summary>
        public bool UpdateTrackingPoint(TrackingPointMessenger trackingPointMessenger, TrackingPoint trackingPoint, ITrackableEntity trackableEntity,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder, IPropertyAuditContext propertyAuditContext,
            bool auditOtherEntitiesToo, bool silent, Guid? calendarIdToExclude, Guid? workStationId, bool processScheduling, bool updateDependentTrackingPoints,
            bool useMessagingService)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (!trackingPoint.DatabaseId.HasValue)
            {
                return false;
            }

            bool stored = processScheduling
                ? StoreWithScheduling(trackingPoint, calendarIdToExclude, workStationId)
                : SaveTrackingPoints(new[] { trackingPoint });
            if (!stored)
            {
                return false;
            }

            if (propertyAuditContext != null || auditOtherEntitiesToo)
            {
                CreateAuditHistory(new[] { trackingPoint });
            }

            if (updateDependentTrackingPoints && trackableEntity != null && trackingPoint.TrackingPointDate.HasValue)
            {
                SetDependentTrackingPoints(trackableEntity, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
            }

            return true;
        }

        /// <summary>
        /// Stores the tracking point's completion straight away (a completed one with no date is
        /// dated now), through the tracking point controller, so that the calendars' scheduled
        /// entries it completes follow. False when it is not stored.
        /// </summary>
        public bool UpdateForCompletion(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (!trackingPoint.DatabaseId.HasValue)
            {
                return false;
            }

            if (trackingPoint.IsCompleted && !trackingPoint.TrackingPointDate.HasValue)
            {
                trackingPoint.TrackingPointDate = DateTime.Now;
            }

            return StoreWithScheduling(trackingPoint, null, null);
        }

        /// <summary>
        /// Gives the new entity a tracking point for each definition (those given, else the ones
        /// the facility tracks at the entity's level) it has none of yet; they are stored with
        /// their owner. A new tracking point whose definition depends on a dated tracking point of
        /// the entity or of the transaction holding it takes that date moved on by its offset
        /// days. A history record is added for each where a list is given. Gives the tracking
        /// points created.
        /// </summary>
        public List<TrackingPoint> CreateTrackingPoints(ITrackableEntity trackableEntity, Facility facility, OrderTransaction orderTransaction,
            List<HistoryRecord> historyRecords, IEnumerable<TrackingPointDefinition> trackingPointDefinitions)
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
            List<TrackingPointDefinition> missing = (trackingPointDefinitions ?? GetActiveTrackingPointDefinitionsForLevel(trackableEntity.BusinessObjectType, facility))
                .Where(definition => definition != null && present.Add(definition.Id))
                .ToList();

            List<TrackingPoint> datedSources = trackableEntity.TrackingPoints
                .Concat(orderTransaction?.TrackingPoints ?? Enumerable.Empty<TrackingPoint>())
                .Where(tp => tp.TrackingPointDate.HasValue)
                .ToList();
            var created = new List<TrackingPoint>();
            foreach (TrackingPointDefinition definition in missing)
            {
                var trackingPoint = new TrackingPoint(definition, trackableEntity, facility);
                var independentIds = new HashSet<Guid>((definition.IndependentTrackingPointDefinitions ?? Enumerable.Empty<TrackingPointDefinition>()).Select(independent => independent.Id));
                TrackingPoint independentPoint = datedSources.FirstOrDefault(tp => independentIds.Contains(tp.TrackingPointDefinitionId));
                if (independentPoint != null)
                {
                    trackingPoint.TrackingPointDate = OffsetDate(independentPoint.TrackingPointDate.Value, definition.OffsetDays ?? 0, facility.Id, null);
                }

                trackableEntity.TrackingPoints.Add(trackingPoint);
                created.Add(trackingPoint);
                historyRecords?.Add(new HistoryRecord
                {
                    OwnerType = (byte)trackableEntity.BusinessObjectType,
                    FacilityId = facility.Id,
                    Description = definition.Name,
                    EventTime = DateTime.Now,
                    OldValue = string.Empty,
                    NewValue = trackingPoint.TrackingPointDate.HasValue ? trackingPoint.TrackingPointDate.Value.ToString("g", CultureInfo.CurrentCulture) : string.Empty,
                    UserName = Environment.UserName
                });
            }

            return created;
        }

        /// <summary>
        /// Writes the history of the stored tracking points (as the tracking point controller
        /// records them); false where it could not.
        /// </summary>
        public bool CreateAuditHistory(IEnumerable<TrackingPoint> trackingPoints)
        {
            List<TrackingPoint> stored = (trackingPoints ?? Enumerable.Empty<TrackingPoint>()).Where(tp => tp != null && tp.DatabaseId.HasValue).Distinct().ToList();
            if (stored.Count == 0)
            {
                return true;
            }

            List<BrokenRule> brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<List<BrokenRule>, TrackingPoint>(
                TrackingPointBC.CustomFunction.CreateAuditHistoryForTrackingPoints, stored);
            return brokenRules == null || !brokenRules.Any();
        }

        /// <summary>
        /// Stores the tracking point through the tracking point controller, which then has the
        /// scheduled entries it triggers follow it (every calendar but the one excluded, on the
        /// work station given or their own).
        /// </summary>
        private bool StoreWithScheduling(TrackingPoint trackingPoint, Guid? calendarIdToExclude, Guid? workStationId)
        {
            IList<BrokenRule> brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, TrackingPoint>(
                TrackingPointBC.CustomFunction.UpdateTrackingPoint, new[] { trackingPoint }, calendarIdToExclude,
                new[] { workStationId }, new[] { Guid.Empty });
            return brokenRules == null || !brokenRules.Any();
        }
    }
}
