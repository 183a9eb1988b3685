/*
 * Abstract base for a group entity that sits inside a container and carries a reference, a
 * description, a rich-text note and an order. It owns three child collections: tracking points,
 * scheduling units and user-defined values. Concrete subclasses pass their group type to the
 * constructor and expose their own items through GroupItems and BusinessObjectType. A new group
 * gets a fresh Guid and the current UTC tick count as its creation time, while the long
 * constructor rebuilds a stored group with its database id and timestamp. On copy,
 * ResolveDependencies remaps the container id through the id dictionary and deep-copies every
 * child collection, so the copy shares no children with the source.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable()]    
    public abstract class Group : CacheableEntity, ITrackableEntity, IManagementBusinessObject, IOrderable, IParentId, Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible, IReferenceable
    {
        #region fields

        /// <summary>
        /// Property name passed to SetString when Reference changes; it is internal, so the rest of
        /// this assembly can see it.
        /// </summary>
        internal static readonly string ReferencePropertyName = "Reference";

        private string      _reference;        
        private string      _description;
        private string      _note;        
        private GroupType   _groupType;

        private int         _itemOrder;

        private Guid        _containerId;
        private long        _containerDbId;

        /// <summary>
        /// Creation moment in UTC ticks; it has no public setter and is written only by the
        /// constructors and by ResolveDependencies on a copy.
        /// </summary>
        private long        _createdTime;

        #endregion

        #region constructors

        /// <summary>
        /// Generates a new Guid on every call, so each group built this way has a distinct
        /// identity.
        /// </summary>
        protected Group( GroupType groupType )
            : this( Guid.NewGuid(), groupType )
        {            
        }

        protected Group( Guid id, GroupType groupType )
            : base( id )
        {
            _groupType = groupType;
            _createdTime = DateTimeHelper.UtcNowInTicks;
        }

        /// <summary>
        /// Chains to the (id, groupType) constructor, which stamps the current time; the body then
        /// overwrites _createdTime with the stored value, so a reloaded group keeps its original
        /// creation time. The child collections start empty through their field initializers and
        /// are not filled here.
        /// </summary>
        protected Group( Guid id
            ,long databaseId
            ,Guid containerId
            ,long containerDbId
            ,GroupType groupType
            ,string reference
            ,string description
            ,string note
            ,int itemOrder
            ,long createdTime
            ,SqlBinary timestamp
            )
            : this( id, groupType )
        {
            _reference = reference;            
            _description = description;
            _note = note;
            _containerId = containerId;
            _containerDbId = containerDbId;
            _itemOrder = itemOrder;            
            _createdTime = createdTime;

            TimeStamp = timestamp;
            _databaseId = databaseId;
        }



        #endregion

        #region properties
        public string Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                SetString( ref _reference, value, true, ReferencePropertyName );
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                Set( ref _description, value, "Description" );
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                Set( ref _note, value, "Note" );
            }
        }

        /// <summary>
        /// Derived on every read by parsing the rich-text note into plain text; nothing is cached,
        /// so each access parses _note again.
        /// </summary>
        public string NoteValue
        {
            get
            {
                return Common.BusinessEntities.FilterConfiguration.FlowDocumentXmlHandler.ParsePlainTextFromRichText( _note );
            }
        }

        public GroupType GroupType
        {
            get
            {
                return _groupType;
            }
        }        

        public EntityCollection<TrackingPoint> TrackingPoints { get { return _trackingPoints; } }

        public EntityCollection<Common.BusinessEntities.UserDefinedFields.UserDefinedValue> UserDefinedValues { get { return _userDefinedValues; } }
        /// <summary>
        /// This explicit interface implementation returns the same collection instance as
        /// UserDefinedValues, so edits made through either view are shared.
        /// </summary>
        IList<Common.BusinessEntities.UserDefinedFields.UserDefinedValue> Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible.UserDefinedValues { get { return _userDefinedValues; } }

        public Guid GroupContainerId
        {
            get
            {
                return _containerId;
            }
            set
            {
                Set(ref _containerId, value, "GroupContainerId");
            }
        }

        public long GroupContainerDbId
        {
            get
            {
                return _containerDbId;
            }
            set
            {
                Set(ref _containerDbId, value, "GroupContainerDbId");
            }
        }

        public int ItemOrder
        {
            get
            {
                return _itemOrder;
            }
            set
            {
                Set(ref _itemOrder, value, "ItemOrder");
            }
        }

        public EntityCollection<SchedulingUnit> SchedulingUnitsCollection { get { return _schedulingUnitsCollection; } }

        public abstract IEntityCollection GroupItems { get; }

        /// <summary>
        /// Hides the inherited ParentId and returns the container id, so callers typed as Group see
        /// the container as the parent; callers holding a base-class reference get the base member.
        /// </summary>
        public new Guid ParentId
        {
            get { return _containerId; }
        }

        public new long ParentDbId
        {
            get { return _containerDbId; }
        }
        public long CreatedTime
        {
            get 
            { 
                return _createdTime; 
            }
        }


        #endregion

        #region methods
        public abstract BusinessObjectType BusinessObjectType { get; }

        /// <summary>
        /// Hook used by GetCopy to resolve any dependencies.
        /// </summary>
        protected override void ResolveDependencies( BaseEntity copy
                                                   , IDictionary<Guid, Guid> idDictionary 
                                                   )
        {
            base.ResolveDependencies( copy, idDictionary );
            
            Group g = (Group) copy;

            // The indexer throws if the container's id is missing from idDictionary, so the
            // container must be copied in the same pass. For example, source container A mapped to
            // A' gives the copy a GroupContainerId of A'.
            g.GroupContainerId = idDictionary[_containerId];
            // The copy keeps no database id for its container; only the remapped Guid links it.
            g.GroupContainerDbId = 0;

            // The copy counts as a new group, so it gets the current time instead of the source's
            // creation time.
            g._createdTime = DateTimeHelper.UtcNowInTicks;

            // Each child is copied with the same idDictionary and placed in a new collection, so
            // the copy and the source never share child entities; ToArray runs every copy
            // immediately rather than lazily.
            g._trackingPoints = new EntityCollection<TrackingPoint>(
                _trackingPoints.Select(tp => (TrackingPoint)tp.GetCopy(idDictionary)).ToArray());

            g._schedulingUnitsCollection = new EntityCollection<SchedulingUnit>(_schedulingUnitsCollection.Select(sch => (SchedulingUnit)sch.GetCopy(idDictionary)).ToArray());

            g._userDefinedValues = new EntityCollection<LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue>( _userDefinedValues.Select( udv => (LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue)udv.GetCopy( idDictionary )).ToArray() );
        }


        #endregion

        /// <summary>
        /// Field initializers run before any constructor body, so every constructed group starts
        /// with three empty, non-null collections.
        /// </summary>
        private EntityCollection<TrackingPoint> _trackingPoints = new EntityCollection<TrackingPoint>();
        private EntityCollection<SchedulingUnit> _schedulingUnitsCollection = new EntityCollection<SchedulingUnit>();
        private EntityCollection<Common.BusinessEntities.UserDefinedFields.UserDefinedValue> _userDefinedValues = new EntityCollection<LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue>();
    }
    
}
