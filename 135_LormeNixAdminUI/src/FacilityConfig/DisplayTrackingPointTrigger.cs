/*
 * Drives a cascading selection for a tracking-point trigger. Picking a level filters the supplied
 * groups by business object type, picking a group loads its sub-groups, and picking a sub-group,
 * or none, loads the tracking points. Each setter refills the next observable list and resets the
 * choices below it, so setting Level alone yields a complete selection. The lists are readonly
 * instances refilled in place, so bound views keep the same collection objects.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.Users;
using LormeNix.Foundation.Utilities.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class DisplayTrackingPointTrigger : DisplayTrigger
    {
        #region Private Fields

        private BusinessObjectType? _level;
        private TrackingPointDefinitionGroup _group;
        private TrackingPointDefinitionGroup _subGroup;
        private TrackingPointDefinition _trackingPoint;

        private readonly IEnumerable<TrackingPointDefinitionGroup> _clonedGroups = new List<TrackingPointDefinitionGroup>();
        private readonly IEnumerable<BusinessObjectType> _levels = new List<BusinessObjectType>();
        private readonly EnhancedObservableCollection<TrackingPointDefinitionGroup> _groups = new EnhancedObservableCollection<TrackingPointDefinitionGroup>();
        private readonly EnhancedObservableCollection<TrackingPointDefinitionGroup> _subGroups = new EnhancedObservableCollection<TrackingPointDefinitionGroup>();
        private readonly EnhancedObservableCollection<TrackingPointDefinition> _trackingPoints = new EnhancedObservableCollection<TrackingPointDefinition>();

        #endregion

        #region Constructors

        public DisplayTrackingPointTrigger(IEnumerable<BusinessObjectType> levels, IEnumerable<TrackingPointDefinitionGroup> clonedGroups)
        {
            _levels = levels;
            _clonedGroups = clonedGroups;

            // First throws InvalidOperationException on an empty levels list; assigning through
            // Level starts the whole cascade.
            Level = _levels.First();
        }

        public DisplayTrackingPointTrigger(IEnumerable<BusinessObjectType> levels, IEnumerable<TrackingPointDefinitionGroup> clonedGroups, BusinessObjectType level,
                TrackingPointDefinitionGroup group, TrackingPointDefinitionGroup subGroup, TrackingPointDefinition trackingPoint)
            : this(levels, clonedGroups)
        {
            // Order matters: each setter resets everything below it, so Group must follow Level,
            // SubGroup must follow Group, and TrackingPoint comes last, or later values would be
            // overwritten.
            Level = level;
            Group = group;
            SubGroup = subGroup;
            TrackingPoint = trackingPoint;
        }

        #endregion

        #region Public Properties

        public BusinessObjectType? Level
        {
            get { return _level; }
            set
            {
                // Repopulates only when Set reports a change, so reassigning the current level
                // keeps the current group and everything below it.
                if (Set(ref _level, value, () => Level))
                {
                    PopulateGroupsCollection();
                }
            }
        }

        public TrackingPointDefinitionGroup Group
        {
            get { return _group; }
            set
            {
                if (Set(ref _group, value, () => Group))
                {
                    PopulateSubGroupsCollection();
                }
            }
        }

        public TrackingPointDefinitionGroup SubGroup
        {
            get { return _subGroup; }
            set
            {
                // The null check makes a cleared sub-group still reload tracking points. After a
                // group change SubGroup is set to null, and if it was already null, Set reports no
                // change, yet the list must switch to the new group's points.
                if (Set(ref _subGroup, value, () => SubGroup) || value == null)
                {
                    PopulateTrackingPointsCollection();
                }
            }
        }

        public TrackingPointDefinition TrackingPoint
        {
            get { return _trackingPoint; }
            set
            {
                Set(ref _trackingPoint, value, () => TrackingPoint);
            }
        }

        public IEnumerable<BusinessObjectType> Levels
        {
            get { return _levels; }
        }

        public System.Collections.ObjectModel.ObservableCollection<TrackingPointDefinitionGroup> Groups
        {
            get { return _groups; }
        }

        public System.Collections.ObjectModel.ObservableCollection<TrackingPointDefinitionGroup> SubGroups
        {
            get { return _subGroups; }
        }

        public System.Collections.ObjectModel.ObservableCollection<TrackingPointDefinition> TrackingPoints
        {
            get { return _trackingPoints; }
        }

        #endregion

        #region Private Methods

        private void PopulateGroupsCollection()
        {
            if (_level.HasValue)
            {
                _groups.Reset(
                    _clonedGroups.Where(x => x.BusinessObjectType == _level.Value));
            }
            else
            {
                _groups.Clear();
            }

            // Null when no group matches; the Group setter then empties the sub-groups and,
            // through SubGroup, the tracking points.
            Group = _groups.FirstOrDefault();
        }

        private void PopulateSubGroupsCollection()
        {
            _subGroups.Clear();

            if (_group != null)
            {
                _subGroups.Reset(_group.SubGroups);
            }
            else
            {
                _subGroups.Clear();
            }

            // Always clears the sub-group so tracking points fall back to the group's own
            // definitions.
            SubGroup = null;
        }

        private void PopulateTrackingPointsCollection()
        {
            // A selected sub-group takes precedence; with none, group G shows
            // G.TrackingPointDefinitions.
            TrackingPointDefinitionGroup trackingPointGroup = _subGroup ?? _group;
            if (trackingPointGroup != null)
            {
                _trackingPoints.Reset(trackingPointGroup.TrackingPointDefinitions);
            }
            else
            {
                _trackingPoints.Clear();
            }

            // Defaults to the first point, or null when the chosen group has none.
            TrackingPoint = _trackingPoints.FirstOrDefault();
        }

        #endregion
    }
}
