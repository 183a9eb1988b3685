/*
 * Entity recording one tracking point: whether and when a step defined by a tracking point
 * definition was done for a business object at a facility, with who did it, free text, a
 * selection-list choice and links to parent detail ids. Edits go through Set and OnPropertyChanged
 * so change tracking sees them; copying builds a fresh entity by running CopyContentsTo with
 * notifications muted, and change detection compares the edited fields and the parent id lists.
 * ResolveDependencies remaps the business object id for a copied graph and clears the owner and
 * parent links.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingPoints
{
    [Serializable]
    public class TrackingPoint : BaseEntity, IParentId
    {
        private bool _isCompleted;
        private DateTime? _trackingPointDate;
        private Guid? _personnelId;
        private Guid? _selectionListId;
        private string _textEntry;
        private readonly Guid _facilityId;
        private Guid _businessObjectId;
        private readonly Guid _trackingPointDefinitionId;
        private long _ownerDbId;
        private readonly BusinessObjectType _ownerType;
        /// <summary>
        /// PercentCompleted and the mute flag are not serialized, so after deserialization the
        /// percentage is null and notifications are on.
        /// </summary>
        [NonSerialized]
        private byte? _percentCompleted;
        [NonSerialized]
        private bool _ignoreChangeNotifications;
        /// <summary>
        /// Starts empty rather than null, so the count and Except checks in
        /// DetectChangesInParentIds can run on a new instance.
        /// </summary>
        private List<long> _parentTrackingPointDetailIds = new List<long>();

        public TrackingPoint() : base()
        {
        }

        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
        }

        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { _ownerDbId = value; }
        }

        /// <summary>
        /// Same value as BusinessObjectId, the tracked entity this point belongs to.
        /// </summary>
        public Guid ParentId
        {
            get { return _businessObjectId; }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                Set(ref _isCompleted, value);
            }
        }

        public DateTime? TrackingPointDate
        {
            get { return _trackingPointDate; }
            set
            {
                // Stored dates are UTC and cut to whole minutes: 14:35:47.250 local time becomes
                // the matching UTC hour with minute 35 and second 0. A null value stays null. The
                // constructor that loads stored values skips this step.
                DateTime? cleansedDate = null;
                if (value != null)
                {
                    DateTime date = value.Value.ToUniversalTime();
                    // ReSharper disable once PossibleInvalidOperationException
                    cleansedDate = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, DateTimeKind.Utc);
                }
                Set(ref _trackingPointDate, cleansedDate);
            }
        }

        public Guid? PersonnelId
        {
            get { return _personnelId; }
            set
            {
                Set(ref _personnelId, value);
            }
        }

        public Guid? SelectionListId
        {
            get { return _selectionListId; }
            set
            {
                // Guid.Empty means clear: from a value it sets null; when already null it stores
                // nothing but still raises the notification, since null differs from Guid.Empty. A
                // null value takes the else branch and is stored.
                if (_selectionListId != value)
                {
                    if ((value == Guid.Empty) && _selectionListId != null)
                    {
                        _selectionListId = null;
                    }
                    else if (value != Guid.Empty)
                    {
                        _selectionListId = value;
                    }
                    // ReSharper disable once ExplicitCallerInfoArgument
                    OnPropertyChanged("SelectionListId");
                }
            }
        }

        public string TextEntry
        {
            get { return _textEntry; }
            set
            {
                Set(ref _textEntry, value);
            }
        }

        public byte? PercentCompleted
        {
            get { return _percentCompleted; }
            set
            {
                Set(ref _percentCompleted, value);
            }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
        }

        public Guid BusinessObjectId
        {
            get { return _businessObjectId; }
            set
            {
                Set(ref _businessObjectId, value);
            }
        }

        public Guid TrackingPointDefinitionId
        {
            get { return _trackingPointDefinitionId; }
        }

        /// <summary>
        /// The setter copies the given list, so later edits to the caller's list do not reach this
        /// entity; the getter returns the live list.
        /// </summary>
        public IList<long> ParentTrackingPointDetailIds
        {
            get { return _parentTrackingPointDetailIds; }
            protected set
            {
                _parentTrackingPointDetailIds = value.ToList();
            }
        }

        /// <summary>
        /// Creates a new point for a trackable entity: ids come from the three arguments, the owner
        /// type from the entity, and all other values start unset.
        /// </summary>
        public TrackingPoint(TrackingPointDefinition trackingPointDefinition, ITrackableEntity trackableEntity,
                             Facility facility) : this()
        {
            _businessObjectId = trackableEntity.Id;
            _ownerType = trackableEntity.BusinessObjectType;
            _trackingPointDefinitionId = trackingPointDefinition.Id;
            _facilityId = facility.Id;
        }

        /// <summary>
        /// Rebuilds a point from stored values without raising notifications; the date is kept as
        /// given, and BusinessObjectId, PercentCompleted and the parent detail ids keep their
        /// defaults.
        /// </summary>
        public TrackingPoint(Guid id, bool isCompleted, DateTime? trackingPointDate, Guid? personnelId, Guid facilityId,
                             Guid trackingPointDefinitionId, long trackingPointDbId, long ownerdbId, BusinessObjectType ownerType,
                             string textEntry, Guid? selectionListId, SqlBinary timeStamp)
            : base(id)
        {
            _isCompleted = isCompleted;
            _trackingPointDate = trackingPointDate;
            _personnelId = personnelId;
            _facilityId = facilityId;
            _trackingPointDefinitionId = trackingPointDefinitionId;
            _textEntry = textEntry;
            _selectionListId = selectionListId;
            TimeStamp = timeStamp;
            _databaseId = trackingPointDbId;
            _ownerDbId = ownerdbId;
            _ownerType = ownerType;
        }

        /// <summary>
        /// The base receives only id and database id, so the copy starts with no changes recorded;
        /// the rest is filled by CopyContentsTo as a deep copy that ignores change notifications.
        /// </summary>
        protected TrackingPoint(TrackingPoint toCopy)
            : base(toCopy._id, toCopy._databaseId) //don't copy dirty, give a clean one
        {
            var context = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);

            toCopy.CopyContentsTo(context, this);
        }

        public override object Clone()
        {
            return new TrackingPoint(this);
        }

        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var copy = (TrackingPoint)target;
            // While the flag is set, the property setters below assign values without raising
            // OnPropertyChanged; it is cleared at the end, so the copy reports later edits
            // normally.
            copy._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            copy.Id = _id;
            copy.DatabaseId = _databaseId;
            copy.HasChildChanged = HasChildChanged;
            copy.TimeStamp = TimeStamp;
            copy.IsCompleted = _isCompleted;
            copy.TrackingPointDate = _trackingPointDate;
            copy.PersonnelId = _personnelId;
            copy.SelectionListId = _selectionListId;
            copy.TextEntry = _textEntry;
            copy.BusinessObjectId = _businessObjectId;
            copy.OwnerDbId = _ownerDbId;
            copy.PercentCompleted = _percentCompleted;
            // A new list, so the copy and the source can change their parent ids independently.
            copy.ParentTrackingPointDetailIds = new List<long>(_parentTrackingPointDetailIds);

            // The three readonly fields can only be assigned in a constructor, so reflection
            // writes them on the already built copy.
            Type tpType = GetType();
            tpType.GetField("_facilityId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, _facilityId);
            tpType.GetField("_trackingPointDefinitionId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, _trackingPointDefinitionId);
            tpType.GetField("_ownerType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, _ownerType);
            
            copy._ignoreChangeNotifications = false;
            return true;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (!_ignoreChangeNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Base checks win first. A target that is not a TrackingPoint counts as changed. Otherwise
        /// only id, completion, date, personnel, business object, text, selection list and parent
        /// ids are compared; PercentCompleted, owner db id, facility and definition are not.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            if (base.CheckIfHasChanges(context, target) == true)
            {
                return true;
            }

            //// Check each member to see if it has changed value
            var modifiedTP = target as TrackingPoint;

            return modifiedTP == null || ((Id != target.Id) ||
                                          _isCompleted != modifiedTP._isCompleted ||
                                          _trackingPointDate != modifiedTP._trackingPointDate ||
                                          _personnelId != modifiedTP._personnelId ||
                                          _businessObjectId != modifiedTP._businessObjectId ||
                                          _textEntry != modifiedTP._textEntry ||
                                          _selectionListId != modifiedTP._selectionListId ||
                                          DetectChangesInParentIds(modifiedTP));
        }

        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            //no children, never asked anyways because no scenario where IHasChanges will return true.
            return new LinkedCollection<ChangedEntity>();
        }

        private bool DetectChangesInParentIds(TrackingPoint modifiedTrackingpoint)
        {
            // Equal counts plus an empty Except in both directions means the lists match as sets, so order is
            // ignored. Duplicates can make lists look equal: [1,1,2] matches [1,2,2].
            return _parentTrackingPointDetailIds.Count != modifiedTrackingpoint._parentTrackingPointDetailIds.Count
                || _parentTrackingPointDetailIds.Except(modifiedTrackingpoint._parentTrackingPointDetailIds).Count() > 0
                || modifiedTrackingpoint._parentTrackingPointDetailIds.Except(_parentTrackingPointDetailIds).Count() > 0;
        }

        /// <summary>
        /// Called on a copied entity graph: the business object id is swapped for its new id from
        /// idDictionary, which must contain the old id or the indexer throws KeyNotFoundException.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            var trackingPoint = (TrackingPoint)copy;
            trackingPoint.BusinessObjectId = idDictionary[_businessObjectId];

            // force dbID to 0 so that the update stored proc can't set it to something invalid.
            trackingPoint.OwnerDbId = 0;
            trackingPoint._parentTrackingPointDetailIds = new List<long>();
        }
    }
}
