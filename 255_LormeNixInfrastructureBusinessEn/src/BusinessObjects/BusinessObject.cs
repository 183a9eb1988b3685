/*
 * Metadata, set once at construction, that describes one business entity type: its id, CLR type,
 * name, properties, description format, hidden related property ids and predecessor id. The
 * constructor checks the required arguments and copies the property sequence into its own list.
 * Role lookups such as IdProperty and DescriptionProperty then search that list for the
 * BusinessProperty carrying the matching flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.BusinessEntities.BusinessObjects
{
    [Serializable]
    public class BusinessObject
    {
        #region Fields

        private readonly Guid _id;

        private readonly Type _objectType;

        private readonly string _name;

        private readonly bool _isUserConfigurable;

        private readonly string _descriptionFormat;

        private readonly Guid _predecessorId;

        private readonly List<BusinessProperty> _properties = new List<BusinessProperty>();

        /// <summary>
        /// The constructor replaces this empty set with the caller's sequence as given; that
        /// argument has no null check, so HiddenRelatedPropertyIds may be null.
        /// </summary>
        private readonly IEnumerable<Guid> _hiddenRelatedPropertyIds = new HashSet<Guid>();

        #endregion

        #region Constructors

        public BusinessObject(Guid businessObjectId, Type objectType, string name, bool isUserConfigurable, IEnumerable<BusinessProperty> properties, string descriptionFormat, 
            IEnumerable<Guid> hiddenRelatedPropertyIds, Guid predecessorId)
        {
            // An empty Guid is rejected as out of range; descriptionFormat and predecessorId are
            // not checked, so a null format or a Guid.Empty predecessor is accepted.
            if(businessObjectId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("businessObjectId");
            }
            if(objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }

            _id = businessObjectId;
            _objectType = objectType;
            _name = name;
            _isUserConfigurable = isUserConfigurable;
            // AddRange copies the elements into this object's own list, so later changes to the
            // caller's collection do not show up in Properties.
            _properties.AddRange(properties);
            _descriptionFormat = descriptionFormat;
            _hiddenRelatedPropertyIds = hiddenRelatedPropertyIds;
            _predecessorId = predecessorId;
        }

        #endregion

        #region Properties
        public Guid Id
        {
            get { return _id; }
        }

        public Type ObjectType
        {
            get { return _objectType; }
        }

        public string Name
        {
            get { return _name; }
        }

        public IEnumerable<BusinessProperty> Properties
        {
            get { return _properties; }
        }

        public BusinessProperty IdProperty
        {
            // Returns the first property flagged IsIdentifier, in constructor order, or null when
            // none is flagged; the other role lookups below work the same way with their own flag.
            get { return _properties.FirstOrDefault(p => p.IsIdentifier); }
        }

        public BusinessProperty DescriptionProperty
        {
            get { return _properties.FirstOrDefault(p => p.IsDescription); }
        }

        public BusinessProperty OwnerTypeProperty
        {
            get { return _properties.FirstOrDefault(p => p.IsOwnerType); }
        }

        public BusinessProperty FacilityIdProperty
        {
            get { return _properties.FirstOrDefault(p => p.IsFacilityId); }
        }

        public BusinessProperty DynamicIdProperty
        {
            get { return _properties.FirstOrDefault(p => p.IsDynamicId); }
        }

        public bool IsUserConfigurable
        {
            get { return _isUserConfigurable; }
        }

        public string DescriptionFormat
        {
            get { return _descriptionFormat; }
        }

        public IEnumerable<Guid> HiddenRelatedPropertyIds
        {
            get { return _hiddenRelatedPropertyIds; }
        }

        public Guid PredecessorId
        {
            get { return _predecessorId; }
        }

        #endregion

        /// <summary>
        /// Provides representation for UI
        /// </summary>
        public override string ToString()
        {
            // Uses the CLR type's short name rather than the Name field; for example, an object
            // built with typeof(System.Guid) shows as Guid.
            return ObjectType.Name;
        }
    }
}
