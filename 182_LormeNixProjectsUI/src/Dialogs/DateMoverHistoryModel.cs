using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// ViewModel class for a specific entry of the Date Mover History.
    /// Data source for trackingpoint history datagrid
    /// </summary>
    public class DateMoverHistoryModel
    {
        /// <summary>
        /// Will be null until tracking point type has been setup
        /// </summary>
        private readonly BaseEntity _trackingPointDefinition;

        private readonly TrackingPoint _trackingPoint;
        private readonly TrackingPoint _dependentTrackingPoint;
        /// <summary>
        /// TrackingPoint which changes being applied to.
        /// </summary>
        private readonly TrackingPoint _beingImpactedTrackingPoint;

        /// <summary>
        /// Only the tracking point is required; the definition, dependent and impacted tracking
        /// points may each be null and are exposed as given.
        /// </summary>
        public DateMoverHistoryModel(BaseEntity trackingPointDefinition, TrackingPoint trackingPoint,
            TrackingPoint dependentTrackingPoint, TrackingPoint beingImpactedTrackingPoint)
        {
            // The parameter name passed here is the message text, so the exception's ParamName
            // holds that sentence.
            if (trackingPoint == null)
                throw new ArgumentNullException("TrackingPoint should not be null");

            _trackingPointDefinition = trackingPointDefinition;
            _trackingPoint = trackingPoint;
            _dependentTrackingPoint = dependentTrackingPoint;
            _beingImpactedTrackingPoint = beingImpactedTrackingPoint;
        }

        public BaseEntity TrackingPointDefinition
        {
            get { return _trackingPointDefinition; }
        }

        public TrackingPoint TrackingPoint
        {
            get { return _trackingPoint; }
        }

        public TrackingPoint BeingImpactedTrackingPoint
        {
            get { return _beingImpactedTrackingPoint; }
        }

        public TrackingPoint DependentTrackingPoint
        {
            get { return _dependentTrackingPoint; }
        }
    }
}
