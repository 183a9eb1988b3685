/*
 * Holds one selectable row for a production-file-delivery tracking point: an id, the point's name,
 * and its level, group and sub-group names, all fixed at construction. Only IsSelected can change.
 * It goes through the base ObservableObject's Set helper with its property name, so bound views
 * can follow the selection.
 */
using LormeNix.Foundation.Utilities;
using System;

namespace LormeNix.Admin.UI.Dialogs
{
    public class DisplayProductionFileDeliveryTrackingPoint : ObservableObject
    {
        private readonly Guid _trackingPointDefinitionId;
        private readonly string _trackingPointName;
        private readonly string _levelName;
        private readonly string _groupName;
        private readonly string _subGroupName;
        private bool _isSelected;

        public DisplayProductionFileDeliveryTrackingPoint(
            Guid trackingPointDefinitionId,
            string trackingPointName,
            string levelName,
            string groupName,
            string subGroupName,
            bool isSelected)
        {
            _trackingPointDefinitionId = trackingPointDefinitionId;
            _trackingPointName = trackingPointName;
            _levelName = levelName;
            _groupName = groupName;
            _subGroupName = subGroupName;
            _isSelected = isSelected;
        }

        public Guid TrackingPointDefinitionId
        {
            get { return _trackingPointDefinitionId; }
        }

        public string TrackingPointName
        {
            get { return _trackingPointName; }
        }

        public string LevelName
        {
            get { return _levelName; }
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public string SubGroupName
        {
            get { return _subGroupName; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Set is given nameof(IsSelected), so the reported property name stays correct if the
            // property is renamed.
            set { Set(ref _isSelected, value, nameof(IsSelected)); }
        }
    }
}
