using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    public partial interface ITrackingPointManagerBC
    {
        IEnumerable<TrackingPoint> GetTrackingPointsByConfigureTrackingPointId(List<long> ownerDbIds, BusinessObjectType ownerType, Guid configureTrackingPointId);

        IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingPointId(long ownerDbId, BusinessObjectType ownerType, Guid productionTrackingPointId);

        IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingOption(long ownerDbId, BusinessObjectType ownerType, ProductionCustomTrackingOptions customTrackingOption);

        string GetPersonnelNameById(Guid personnelId);

        TrackingPointRelationships GetParentChildRelationshipValues(Guid parentId, Guid childId);

        bool SetTrackingPointCompletion(TrackingPointMessenger trackingPointMessenger, TrackingPoint trackingPoint, TrackingPoint originalTrackingPoint,
            List<HistoryRecord> historyRecords, IReportingHeadlessProcessingApi toolInterface = null, ReportingContextBuilder reportingContextBuilder = null,
            bool updateDependentTrackingPoints = true, bool useMessagingService = true);

        bool ClearTrackingPoint(TrackingPoint trackingPoint);
    }

    /// <summary>
    /// The tracking point reads and writes of the management integration (part 153): the owners'
    /// instances of a configured or production tracking point (part 117's DAC procedures), a
    /// personnel's name, and a tracking point completed, dated or cleared without a user's screen.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>The owners' instances of the configured tracking point definition.</summary>
        public IEnumerable<TrackingPoint> GetTrackingPointsByConfigureTrackingPointId(List<long> ownerDbIds, BusinessObjectType ownerType, Guid configureTrackingPointId)
        {
            if (ownerDbIds == null || ownerDbIds.Count == 0)
            {
                return Enumerable.Empty<TrackingPoint>();
            }

            return TrackingPointDAC.GetTrackingPointsByConfigureTrackingPointId(ownerDbIds, ownerType, configureTrackingPointId);
        }

        /// <summary>The owner's tracking points that the production tracking point sets.</summary>
        public IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingPointId(long ownerDbId, BusinessObjectType ownerType, Guid productionTrackingPointId)
        {
            return TrackingPointDAC.GetTrackingPointsByProductionTrackingPoint(ownerDbId, ownerType, productionTrackingPointId);
        }

        /// <summary>The owner's tracking points that the production's custom tracking option sets.</summary>
        public IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingOption(long ownerDbId, BusinessObjectType ownerType, ProductionCustomTrackingOptions customTrackingOption)
        {
            return TrackingPointDAC.GetTrackingPointsByProductionTrackingOption(ownerDbId, ownerType, customTrackingOption);
        }

        /// <summary>The name of the personnel with this id.</summary>
        public string GetPersonnelNameById(Guid personnelId)
        {
            return TrackingPointDAC.GetPersonnelNameById(personnelId);
        }

        /// <summary>
        /// Stores the tracking point with the values of its edited copy (trackingPoint) in place of
        /// those it had (originalTrackingPoint): a history record of the change is added, and where
        /// the date moved the tracking points that depend on it move with it. False when the
        /// tracking point or a dependent could not be stored (another user changed it meanwhile).
        /// </summary>
        public bool SetTrackingPointCompletion(TrackingPointMessenger trackingPointMessenger, TrackingPoint trackingPoint, TrackingPoint originalTrackingPoint,
            List<HistoryRecord> historyRecords, IReportingHeadlessProcessingApi toolInterface = null, ReportingContextBuilder reportingContextBuilder = null,
            bool updateDependentTrackingPoints = true, bool useMessagingService = true)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (!SaveTrackingPoints(new[] { trackingPoint }))
            {
                return false;
            }

            if (historyRecords != null && HasChanged(trackingPoint, originalTrackingPoint))
            {
                historyRecords.Add(new HistoryRecord
                {
                    ChangedEntityDbId = trackingPoint.DatabaseId ?? 0,
                    OwnerType = (byte)trackingPoint.OwnerType,
                    FacilityId = trackingPoint.FacilityId,
                    Description = TrackingPointDAC.GetTrackingPointNames(new[] { trackingPoint.TrackingPointDefinitionId }).FirstOrDefault(),
                    EventTime = DateTime.Now,
                    OldValue = DescribeState(originalTrackingPoint),
                    NewValue = DescribeState(trackingPoint),
                    UserName = trackingPoint.PersonnelId.HasValue ? GetPersonnelNameById(trackingPoint.PersonnelId.Value) : Environment.UserName
                });
            }

            bool dateMoved = originalTrackingPoint == null || originalTrackingPoint.TrackingPointDate != trackingPoint.TrackingPointDate;
            if (!updateDependentTrackingPoints || !dateMoved || !trackingPoint.TrackingPointDate.HasValue)
            {
                return true;
            }

            return SaveTrackingPoints(MoveStoredDependents(trackingPoint));
        }

        /// <summary>
        /// Clears the tracking point (not completed, no date, personnel, selection or text) and
        /// stores it; false when it could not be stored.
        /// </summary>
        public bool ClearTrackingPoint(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            trackingPoint.IsCompleted = false;
            trackingPoint.TrackingPointDate = null;
            trackingPoint.PersonnelId = null;
            trackingPoint.SelectionListId = null;
            trackingPoint.TextEntry = null;
            return SaveTrackingPoints(new[] { trackingPoint });
        }

        private static bool HasChanged(TrackingPoint trackingPoint, TrackingPoint originalTrackingPoint)
        {
            return originalTrackingPoint == null
                || originalTrackingPoint.IsCompleted != trackingPoint.IsCompleted
                || originalTrackingPoint.TrackingPointDate != trackingPoint.TrackingPointDate
                || originalTrackingPoint.PersonnelId != trackingPoint.PersonnelId
                || originalTrackingPoint.SelectionListId != trackingPoint.SelectionListId
                || originalTrackingPoint.TextEntry != trackingPoint.TextEntry;
        }

        private static string DescribeState(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                return string.Empty;
            }

            string date = trackingPoint.TrackingPointDate.HasValue ? trackingPoint.TrackingPointDate.Value.ToString("g", CultureInfo.CurrentCulture) : string.Empty;
            return string.Join(" ", new[] { trackingPoint.IsCompleted.ToString(CultureInfo.CurrentCulture), date, trackingPoint.TextEntry }
                .Where(part => !string.IsNullOrEmpty(part)));
        }

        /// <summary>
        /// The stored dependents of the tracking point (and theirs in turn) moved to its date plus
        /// their offsets; completed dependents keep their dates.
        /// </summary>
        private List<TrackingPoint> MoveStoredDependents(TrackingPoint independentTrackingPoint)
        {
            var moved = new List<TrackingPoint>();
            long? structureDbId = independentTrackingPoint.OwnerType == BusinessObjectType.Structure ? independentTrackingPoint.OwnerDbId : null;
            var visited = new HashSet<Guid> { independentTrackingPoint.Id };
            var pending = new Queue<TrackingPoint>();
            pending.Enqueue(independentTrackingPoint);
            while (pending.Count > 0)
            {
                TrackingPoint independent = pending.Dequeue();
                if (!independent.DatabaseId.HasValue || !independent.TrackingPointDate.HasValue)
                {
                    continue;
                }

                foreach ((TrackingPoint dependent, int? offset, Guid? workDaySchedule, Guid? facilityId) in
                    TrackingPointDAC.GetDependentTrackingPoints(independent.DatabaseId, structureDbId, independent.FacilityId))
                {
                    if (!visited.Add(dependent.Id) || dependent.IsCompleted)
                    {
                        continue;
                    }

                    DateTime newDate = OffsetDate(independent.TrackingPointDate.Value, offset ?? 0, facilityId, workDaySchedule);
                    if (dependent.TrackingPointDate != newDate)
                    {
                        dependent.TrackingPointDate = newDate;
                        moved.Add(dependent);
                    }

                    pending.Enqueue(dependent);
                }
            }

            return moved;
        }
    }
}
