using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    /// <summary>
    /// The view model of the tracking tab: the tracking points of the trackable entity.
    /// </summary>
    public class TrackingTabViewModel : EmptyViewModel
    {
        private ITrackableEntity _trackableEntity;
        private bool _displayRestrictorColumn;
        private bool _displayResubmittalColumn;

        /// <summary>
        /// The entity whose tracking points the tab shows; the tab keys its saved grid layout by
        /// this entity's business object type.
        /// </summary>
        public ITrackableEntity TrackableEntity
        {
            get { return _trackableEntity; }
            set
            {
                if (!ReferenceEquals(_trackableEntity, value))
                {
                    _trackableEntity = value;
                    OnPropertyChanged(nameof(TrackableEntity));
                }
            }
        }

        /// <summary>
        /// Whether the grid shows the restrictor column; the tab adds or removes the column when
        /// this changes.
        /// </summary>
        public bool DisplayRestrictorColumn
        {
            get { return _displayRestrictorColumn; }
            set
            {
                if (_displayRestrictorColumn != value)
                {
                    _displayRestrictorColumn = value;
                    OnPropertyChanged(nameof(DisplayRestrictorColumn));
                }
            }
        }

        /// <summary>
        /// Whether the grid shows the resubmittal column; the tab adds or removes the column when
        /// this changes.
        /// </summary>
        public bool DisplayResubmittalColumn
        {
            get { return _displayResubmittalColumn; }
            set
            {
                if (_displayResubmittalColumn != value)
                {
                    _displayResubmittalColumn = value;
                    OnPropertyChanged(nameof(DisplayResubmittalColumn));
                }
            }
        }

        private readonly List<TrackingPoint> _watchedTrackingPoints = new List<TrackingPoint>();

        /// <summary>
        /// Watches the dates of the entity's tracking points while the tab is shown: a new date of
        /// an entity whose scheduling units are on a trip is told to the user as a conflict in the
        /// trip (the tab calls this each time it is loaded; watching starts again, never twice).
        /// </summary>
        public void AddCheckForTripConflictOnDateChangeEvent()
        {
            StopEndPoint();
            if (TrackableEntity?.TrackingPoints == null)
            {
                return;
            }

            foreach (TrackingPoint trackingPoint in TrackableEntity.TrackingPoints)
            {
                trackingPoint.PropertyChanged += TrackingPoint_PropertyChanged;
                _watchedTrackingPoints.Add(trackingPoint);
            }
        }

        /// <summary>
        /// Stops watching the tracking points' dates (the tab calls this when it is unloaded).
        /// </summary>
        public void StopEndPoint()
        {
            foreach (TrackingPoint trackingPoint in _watchedTrackingPoints)
            {
                trackingPoint.PropertyChanged -= TrackingPoint_PropertyChanged;
            }

            _watchedTrackingPoints.Clear();
        }

        private void TrackingPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var trackingPoint = sender as TrackingPoint;
            if (e.PropertyName != nameof(TrackingPoint.TrackingPointDate) || trackingPoint?.TrackingPointDate == null || TrackableEntity?.SchedulingUnitsCollection == null)
            {
                return;
            }

            List<long> schedulingUnitIds = TrackableEntity.SchedulingUnitsCollection
                .Where(schedulingUnit => schedulingUnit.DatabaseId.HasValue)
                .Select(schedulingUnit => schedulingUnit.DatabaseId.Value)
                .ToList();
            if (!schedulingUnitIds.Any())
            {
                return;
            }

            var scheduledEntityManagerBC = ManagerBCMapper.Instance.GetManagerBC<ScheduledEntityManagerBC, ScheduledEntity>();
            if (scheduledEntityManagerBC.EntitiesAreOnTrips(schedulingUnitIds))
            {
                MessageBoxEx.ShowInformationMessage(string.Format(Resource.NewDateCausesConflictInTrip, trackingPoint.TrackingPointDate.Value.ToLocalTime().ToShortDateString()));
            }
        }
    }
}
