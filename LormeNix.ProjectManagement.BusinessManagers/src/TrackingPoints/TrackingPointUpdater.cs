using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Applies a change to one tracking point of a tracked entity: the value is set on the
    /// tracking point the entity holds, the stored tracking point is updated (through the tracking
    /// point manager's bulk update; one not stored yet is stored with its owner), and, where asked,
    /// the tracking points that depend on it are moved to its date by their offsets.
    /// </summary>
    public class TrackingPointUpdater : ITrackingPointUpdater
    {
        private readonly TrackingPointManagerBC _trackingPointManagerBC;

        public TrackingPointUpdater()
        {
            _trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
        }

        /// <summary>
        /// Dates the tracking point (and names its user, where one is given); gives the dependent
        /// tracking points moved with it (none unless processDependentTrackingPoints).
        /// </summary>
        public IEnumerable<TrackingPoint> SetTrackingPointDate(TrackingPointDefinition definition, TrackingPoint trackingPoint, ITrackableEntity trackableEntity,
            ITrackingPointAssociateNameResolver associateNameResolver, DateTime? trackingPointDate, bool processDependentTrackingPoints, Guid? personnelId,
            bool auditOtherEntitiesToo = true, bool silent = false, bool inactive = false, bool resubmitting = false)
        {
            CheckArguments(trackingPoint, trackableEntity);
            trackingPoint.TrackingPointDate = trackingPointDate;
            if (personnelId.HasValue)
            {
                trackingPoint.PersonnelId = personnelId;
            }

            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
            if (!processDependentTrackingPoints || !trackingPointDate.HasValue)
            {
                return Enumerable.Empty<TrackingPoint>();
            }

            var moved = new List<TrackingPoint>();
            var previousDates = new Dictionary<Guid, DateTime?>();
            _trackingPointManagerBC.GetAffectedTrackingPointsForPreview(trackingPoint, trackableEntity, ref moved, ref previousDates);
            moved.RemoveAll(tp => tp.Id == trackingPoint.Id);
            _trackingPointManagerBC.SaveTrackingPoints(moved);
            return moved;
        }

        /// <summary>
        /// Completes the tracking point or takes its completion back; one completed with no date is
        /// dated now.
        /// </summary>
        public void SetTrackingPointCompletion(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            bool isCompleted, bool hasTrackingPointDate)
        {
            CheckArguments(trackingPoint, trackableEntity);
            trackingPoint.IsCompleted = isCompleted;
            if (isCompleted && !hasTrackingPointDate && !trackingPoint.TrackingPointDate.HasValue)
            {
                trackingPoint.TrackingPointDate = DateTime.Now;
            }

            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
        }

        public void SetTrackingPointUser(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? personnelId)
        {
            CheckArguments(trackingPoint, trackableEntity);
            trackingPoint.PersonnelId = personnelId;
            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
        }

        public void SetTrackingPointTextEntry(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, string textEntry)
        {
            CheckArguments(trackingPoint, trackableEntity);
            trackingPoint.TextEntry = textEntry;
            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
        }

        public void SetTrackingPointSelection(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? selectionListId)
        {
            CheckArguments(trackingPoint, trackableEntity);
            trackingPoint.SelectionListId = selectionListId ?? Guid.Empty;
            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
        }

        /// <summary>
        /// Stores the tracking point as it stands, moving its dependents where asked.
        /// </summary>
        public void UpdateTrackingPoint(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            IPropertyAuditContext propertyAuditContext, bool auditOtherEntitiesToo, bool silent, bool processDependentTrackingPoints, bool inactive = false, bool resubmitting = false)
        {
            CheckArguments(trackingPoint, trackableEntity);
            _trackingPointManagerBC.SaveTrackingPoints(new[] { trackingPoint });
            if (processDependentTrackingPoints && trackingPoint.TrackingPointDate.HasValue)
            {
                var moved = new List<TrackingPoint>();
                var previousDates = new Dictionary<Guid, DateTime?>();
                _trackingPointManagerBC.GetAffectedTrackingPointsForPreview(trackingPoint, trackableEntity, ref moved, ref previousDates);
                moved.RemoveAll(tp => tp.Id == trackingPoint.Id);
                _trackingPointManagerBC.SaveTrackingPoints(moved);
            }
        }

        private static void CheckArguments(TrackingPoint trackingPoint, ITrackableEntity trackableEntity)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (trackableEntity == null)
            {
                throw new ArgumentNullException(nameof(trackableEntity));
            }
        }

        /// <summary>
        /// The reporting API that the trigger runs of the tracking points set here print through
        /// (the management integration hands its headless one).
        /// </summary>
        public LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi ReportingHeadlessProcessingApi { get; private set; }

        public void SetReportingHeadlessProcessingApi(LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi reportingHeadlessProcessingApi)
        {
            ReportingHeadlessProcessingApi = reportingHeadlessProcessingApi;
        }

        /// <summary>
        /// Completes (or reopens) the tracking point as the plain form does; where a personnel is
        /// named, the tracking point records who completed it. The updater writes no history of
        /// its own, so one the caller has written already (historyUpdated) is not doubled.
        /// </summary>
        public void SetTrackingPointCompletion(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            bool isCompleted, bool hasTrackingPointDate = false, bool historyUpdated = false, Guid? personnelId = null)
        {
            CheckArguments(trackingPoint, trackableEntity);
            if (personnelId.HasValue)
            {
                trackingPoint.PersonnelId = personnelId;
            }

            SetTrackingPointCompletion(trackingPoint, trackableEntity, associateNameResolver, isCompleted, hasTrackingPointDate);
        }

        public void SetTrackingPointUser(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? personnelId,
            bool historyUpdated, bool silent = false)
        {
            SetTrackingPointUser(trackingPoint, trackableEntity, associateNameResolver, personnelId);
        }

        public void SetTrackingPointTextEntry(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, string textEntry,
            bool historyUpdated)
        {
            SetTrackingPointTextEntry(trackingPoint, trackableEntity, associateNameResolver, textEntry);
        }

        public void SetTrackingPointSelection(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? selectionListId,
            bool historyUpdated)
        {
            SetTrackingPointSelection(trackingPoint, trackableEntity, associateNameResolver, selectionListId);
        }
    }
}
