using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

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
    }
}
