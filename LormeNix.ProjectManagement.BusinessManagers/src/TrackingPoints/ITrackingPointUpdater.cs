using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using System;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Applies a user's or a job's change to one tracking point of a tracked entity (its date,
    /// completion, assignee, text or selection), as the projects screens (part 182), the scheduling
    /// screens (part 183) and the management integration (part 153) hand it their changes; the
    /// resolver names the values the change refers to. The flags after the date are passed through
    /// as the callers give them.
    /// </summary>
    public interface ITrackingPointUpdater
    {
        IEnumerable<TrackingPoint> SetTrackingPointDate(TrackingPointDefinition definition, TrackingPoint trackingPoint, ITrackableEntity trackableEntity,
            ITrackingPointAssociateNameResolver associateNameResolver, DateTime? trackingPointDate, bool processDependentTrackingPoints, Guid? personnelId,
            bool auditOtherEntitiesToo = true, bool silent = false, bool inactive = false, bool resubmitting = false);

        void SetTrackingPointCompletion(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            bool isCompleted, bool hasTrackingPointDate);

        void SetTrackingPointUser(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? personnelId);

        void SetTrackingPointTextEntry(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, string textEntry);

        void SetTrackingPointSelection(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? selectionListId);

        void UpdateTrackingPoint(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            IPropertyAuditContext propertyAuditContext, bool auditOtherEntitiesToo, bool silent, bool processDependentTrackingPoints, bool inactive = false, bool resubmitting = false);

        // The forms of the management integration (part 153): the caller has written the change's history
        // itself (historyUpdated), the completion names who completed it, and trigger runs get the
        // reporting API they print through.
        void SetTrackingPointCompletion(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver,
            bool isCompleted, bool hasTrackingPointDate = false, bool historyUpdated = false, Guid? personnelId = null);

        void SetTrackingPointUser(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? personnelId,
            bool historyUpdated, bool silent = false);

        void SetTrackingPointTextEntry(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, string textEntry,
            bool historyUpdated);

        void SetTrackingPointSelection(TrackingPoint trackingPoint, ITrackableEntity trackableEntity, ITrackingPointAssociateNameResolver associateNameResolver, Guid? selectionListId,
            bool historyUpdated);

        void SetReportingHeadlessProcessingApi(LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi reportingHeadlessProcessingApi);
    }
}
