using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    public partial interface ITrackingPointManagerBC
    {
        void SetDependentTrackingPoints(ITrackableEntity trackableEntity, TrackingPointMessenger trackingPointMessenger, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder);

        void FindAndCompleteTrackingPointsForTransactionStatus(TrackingPointMessenger trackingPointMessenger, OrderTransaction orderTransaction, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, IPricingEngine pricingEngine);
    }

    /// <summary>
    /// The tracking point date rules: a dependent tracking point's date is its independent
    /// tracking point's date moved on by the dependent's offset days (work days where the
    /// dependency names a work day schedule), as part 117's DAC gives the dependents of an
    /// independent tracking point ([LormeNix] dependent tracking point procedures) with their
    /// offsets. Moved dates are kept in the instances the owner holds (the date mover's review
    /// can put the previous dates back) and stored through the DAC's bulk update.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>
        /// Sets the dates of the tracking points that depend on the entity's dated tracking points
        /// (and of those that depend on them in turn), and stores the ones that moved; completed
        /// tracking points keep their dates.
        /// </summary>
        public void SetDependentTrackingPoints(ITrackableEntity trackableEntity, TrackingPointMessenger trackingPointMessenger, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder)
        {
            if (trackableEntity == null)
            {
                throw new ArgumentNullException(nameof(trackableEntity));
            }

            var moved = new List<TrackingPoint>();
            var previousDates = new Dictionary<Guid, DateTime?>();
            foreach (TrackingPoint trackingPoint in trackableEntity.TrackingPoints.Where(tp => tp.TrackingPointDate.HasValue).ToList())
            {
                MoveDependents(trackingPoint, trackableEntity, false, moved, previousDates);
            }

            SaveTrackingPoints(moved);
        }

        /// <summary>
        /// Completes the transaction's tracking points that its (new) status completes, dating the
        /// undated ones now, stores them and moves the tracking points that depend on them.
        /// </summary>
        public void FindAndCompleteTrackingPointsForTransactionStatus(TrackingPointMessenger trackingPointMessenger, OrderTransaction orderTransaction, IReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder, IPricingEngine pricingEngine)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            var definitionIds = new HashSet<Guid>(TrackingPointDAC.GetTrackingPointDefsForOTStatus(orderTransaction.TransactionStatusesId));
            List<TrackingPoint> completed = orderTransaction.TrackingPoints
                .Where(trackingPoint => definitionIds.Contains(trackingPoint.TrackingPointDefinitionId) && !trackingPoint.IsCompleted)
                .ToList();
            foreach (TrackingPoint trackingPoint in completed)
            {
                trackingPoint.IsCompleted = true;
                if (!trackingPoint.TrackingPointDate.HasValue)
                {
                    trackingPoint.TrackingPointDate = DateTime.Now;
                }
            }

            SaveTrackingPoints(completed);
            if (completed.Any())
            {
                SetDependentTrackingPoints(orderTransaction, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
            }
        }

        /// <summary>
        /// When the dependent tracking point's date is set, moves the top-most independent tracking
        /// point it depends on (through the definitions' independent definitions, among the entity's
        /// tracking points) so that the dependent keeps its offset: the independent's date becomes
        /// the dependent's date less the offsets on the way. The independent's previous date goes
        /// into toPreviousDates; trackingPointToGetTrackingPointDate becomes the independent. Null
        /// when the tracking point depends on none.
        /// </summary>
        public TrackingPoint UpdateTopMostIndependentTrackingPointDateByOffsetDays(ITrackableEntity trackableEntity, TrackingPoint trackingPoint,
            ref Dictionary<Guid, DateTime?> toPreviousDates, ref TrackingPoint trackingPointToGetTrackingPointDate)
        {
            if (trackableEntity == null || trackingPoint?.TrackingPointDate == null)
            {
                return null;
            }

            var definitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
            TrackingPoint current = trackingPoint;
            TrackingPoint topMost = null;
            int offsetDays = 0;
            var visited = new HashSet<Guid> { trackingPoint.Id };
            while (true)
            {
                TrackingPointDefinition definition = definitionManagerBC.Get(current.TrackingPointDefinitionId);
                if (definition == null)
                {
                    break;
                }

                var independentIds = new HashSet<Guid>(definition.IndependentTrackingPointDefinitions.Select(independent => independent.Id));
                TrackingPoint independentPoint = trackableEntity.TrackingPoints.FirstOrDefault(tp => independentIds.Contains(tp.TrackingPointDefinitionId) && !visited.Contains(tp.Id));
                if (independentPoint == null)
                {
                    break;
                }

                offsetDays += definition.OffsetDays ?? 0;
                visited.Add(independentPoint.Id);
                topMost = independentPoint;
                current = independentPoint;
            }

            if (topMost == null)
            {
                return null;
            }

            if (!toPreviousDates.ContainsKey(topMost.Id))
            {
                toPreviousDates[topMost.Id] = topMost.TrackingPointDate;
            }

            topMost.TrackingPointDate = trackingPoint.TrackingPointDate.Value.AddDays(-offsetDays);
            trackingPointToGetTrackingPointDate = topMost;
            return topMost;
        }

        /// <summary>
        /// The tracking points that moving the tracking point's date moves (its dependents and
        /// theirs), with their new dates set for the preview; the previous dates go into
        /// toPreviousDates (the review puts them back when the user refuses).
        /// </summary>
        public void GetAffectedTrackingPointsForPreview(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ref List<TrackingPoint> affectedTrackingPoints,
            ref Dictionary<Guid, DateTime?> toPreviousDates)
        {
            if (trackingPoint == null || trackableEntity == null)
            {
                return;
            }

            if (!toPreviousDates.ContainsKey(trackingPoint.Id))
            {
                toPreviousDates[trackingPoint.Id] = trackingPoint.TrackingPointDate;
            }

            if (!affectedTrackingPoints.Any(tp => tp.Id == trackingPoint.Id))
            {
                affectedTrackingPoints.Add(trackingPoint);
            }

            MoveDependents(trackingPoint, trackableEntity, false, affectedTrackingPoints, toPreviousDates);
        }

        /// <summary>
        /// The completed tracking points that moving the independent tracking point moves (besides
        /// the selected one), with their new dates set; their previous dates go into toPreviousDates.
        /// </summary>
        public void GetAffectedTrackingPoints(TrackingPoint independentTrackingPoint, TrackingPoint selectedTrackingPoint, ITrackableEntity trackableEntity,
            ref IList<TrackingPoint> affectedTrackingPoints, ref Dictionary<Guid, DateTime?> toPreviousDates)
        {
            if (independentTrackingPoint == null || trackableEntity == null)
            {
                return;
            }

            var moved = new List<TrackingPoint>();
            MoveDependents(independentTrackingPoint, trackableEntity, true, moved, toPreviousDates);
            foreach (TrackingPoint trackingPoint in moved.Where(tp => tp.IsCompleted && tp.Id != selectedTrackingPoint?.Id))
            {
                if (!affectedTrackingPoints.Any(tp => tp.Id == trackingPoint.Id))
                {
                    affectedTrackingPoints.Add(trackingPoint);
                }
            }
        }

        /// <summary>
        /// Stores the tracking points that are stored already (new ones are stored with their
        /// owner); false when another user changed one of them meanwhile.
        /// </summary>
        public bool SaveTrackingPoints(IEnumerable<TrackingPoint> trackingPoints)
        {
            TrackingPoint[] stored = (trackingPoints ?? Enumerable.Empty<TrackingPoint>()).Where(tp => tp.DatabaseId.HasValue).Distinct().ToArray();
            if (stored.Length == 0)
            {
                return true;
            }

            return TrackingPointDAC.Update(stored, out IList<TrackingPoint> conflictingEntities) && !conflictingEntities.Any();
        }

        /// <summary>
        /// Moves the dependents of the independent tracking point (and theirs in turn) to its date
        /// plus their offsets; a completed dependent moves only when includeCompleted. Each moved
        /// one is added to moved (the entity's own instance where it holds the tracking point) and
        /// its previous date recorded once.
        /// </summary>
        private void MoveDependents(TrackingPoint independentTrackingPoint, ITrackableEntity trackableEntity, bool includeCompleted,
            ICollection<TrackingPoint> moved, IDictionary<Guid, DateTime?> previousDates)
        {
            long? structureDbId = (trackableEntity as Structure)?.DatabaseId;
            var pending = new Queue<TrackingPoint>();
            var visited = new HashSet<Guid> { independentTrackingPoint.Id };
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
                    TrackingPoint held = trackableEntity.TrackingPoints.FirstOrDefault(tp => tp.Id == dependent.Id) ?? dependent;
                    if (!visited.Add(held.Id) || (held.IsCompleted && !includeCompleted))
                    {
                        continue;
                    }

                    DateTime newDate = OffsetDate(independent.TrackingPointDate.Value, offset ?? 0, facilityId, workDaySchedule);
                    if (held.TrackingPointDate != newDate)
                    {
                        if (!previousDates.ContainsKey(held.Id))
                        {
                            previousDates[held.Id] = held.TrackingPointDate;
                        }

                        held.TrackingPointDate = newDate;
                        if (!moved.Contains(held))
                        {
                            moved.Add(held);
                        }
                    }

                    pending.Enqueue(held);
                }
            }
        }

        private static DateTime OffsetDate(DateTime date, int offsetDays, Guid? facilityId, Guid? workDayScheduleId)
        {
            if (offsetDays > 0 && workDayScheduleId.HasValue)
            {
                return DateResolutionUtilities.Instance.GetNextWorkDay(date, offsetDays, facilityId, workDayScheduleId.Value);
            }

            return date.AddDays(offsetDays);
        }
    }
}
