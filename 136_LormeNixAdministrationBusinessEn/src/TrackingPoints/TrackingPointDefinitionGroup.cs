/*
 * A cacheable, serializable node in a tree of tracking point groups. Each group has a name,
 * description, business object type, order byte and predefined flag, plus an optional parent
 * referenced both by ParentId and by the Parent object. Assigning Parent keeps ParentId in step,
 * but assigning ParentId does not update Parent. Child groups and member definitions live in
 * readonly collections, exposed through SubGroups and TrackingPointDefinitions for in-place
 * editing. Member definitions are held in an OrderedEntityCollection; TrackingPointDefinition
 * implements IOrderable through ItemOrder.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// Hierarchical collection of tracking point definitions and groupings.
    /// </summary>
    [Serializable]
    [ReferencesEntityCache(typeof(Facility))]
    public class TrackingPointDefinitionGroup : CacheableEntity, ITrackingDefinition
    {
        #region Private Fields

        private string _name;
        private string _description;
        private BusinessObjectType _businessObjectType;
        private byte _listOrder;
        private bool _isPreDefined;
        private Guid? _parentId;
        /// <summary>
        /// The attribute ties this object to the _parentId field, with an extra true flag whose
        /// effect depends on the entity infrastructure.
        /// </summary>
        [Associate("_parentId", true)]
        private TrackingPointDefinitionGroup _parent;
        private readonly EntityCollection<TrackingPointDefinitionGroup> _children = new EntityCollection<TrackingPointDefinitionGroup>();
        private readonly OrderedEntityCollection<TrackingPointDefinition> _trackingPointDefinitions = new OrderedEntityCollection<TrackingPointDefinition>();

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TrackingPointDefinitionGroup class.
        /// </summary>
        public TrackingPointDefinitionGroup()
        {
        }

        /// <summary>
        /// Stores arguments as given. Only parentId is set, so Parent stays null until it is
        /// assigned or filled in elsewhere.
        /// </summary>
        public TrackingPointDefinitionGroup(Guid id, string name, string description, BusinessObjectType businessObjectType, byte listOrder,
            bool isPreDefined, Guid? parentId, SqlBinary timeStamp)
            : base(id)
        {
            _name = name;
            _description = description;
            _businessObjectType = businessObjectType;
            _listOrder = listOrder;
            _isPreDefined = isPreDefined;
            _parentId = parentId;
            this.TimeStamp = timeStamp;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get { return _name; }
            set { SetString(ref _name, value, true, "Name"); }
        }

        public string Description
        {
            get { return _description; }
            set { SetString(ref _description, value, true, "Description"); }
        }

        public BusinessObjectType BusinessObjectType
        {
            get { return _businessObjectType; }
            set { Set(ref _businessObjectType, value, "BusinessObjectType"); }
        }

        public byte ListOrder
        {
            get { return _listOrder; }
            set { Set(ref _listOrder, value, "ListOrder"); }
        }

        public bool IsPreDefined
        {
            get { return _isPreDefined; }
            set { Set(ref _isPreDefined, value, "IsPreDefined"); }
        }

        public Guid? ParentId
        {
            get { return _parentId; }
            // Changing the id alone leaves Parent unchanged, so the two can refer to different
            // groups.
            set { Set(ref _parentId, value, "ParentId"); }
        }

        public TrackingPointDefinitionGroup Parent
        {
            get { return _parent; }
            set
            {
                // ParentId is updated only when Set returns true for the parent object.
                if (Set(ref _parent, value, "Parent"))
                {
                    if (value != null)
                    {
                        // Unlike TrackingPointDefinition.TransactionStatus, an empty id is not
                        // treated as null here. A parent whose Id is Guid.Empty sets ParentId to
                        // Guid.Empty, not to null.
                        ParentId = value.Id;
                        return;
                    }
                    ParentId = null;
                }
            }
        }

        /// <summary>
        /// Returns the readonly _children collection. The name differs from the field, but both
        /// refer to the same instance.
        /// </summary>
        public EntityCollection<TrackingPointDefinitionGroup> SubGroups
        {
            get { return _children; }
        }

        public OrderedEntityCollection<TrackingPointDefinition> TrackingPointDefinitions
        {
            get { return _trackingPointDefinitions; }
        }

        #endregion Properties

        public override string ToString()
        {
            // Returns the group name, which is null until Name or the full constructor sets it.
            return _name;
        }
    }
}
