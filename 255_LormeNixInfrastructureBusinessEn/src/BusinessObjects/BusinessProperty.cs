/*
 * Metadata for one property of a business object: its id, owning object id, CLR type, member name,
 * optional display name and format, role flags, and dependent properties. The role flags
 * (identifier, description, owner type, facility id, dynamic id) are what BusinessObject's role
 * lookups search for. The constructor sets each flag independently and does not stop one property
 * from carrying several. All values are fixed once the constructor has checked the required ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Infrastructure.BusinessEntities.BusinessObjects
{
    [Serializable]
    public class BusinessProperty
    {
        #region Fields

        private readonly Guid _id;

        private readonly Guid _businessObjectId;

        private readonly Type _propertyType;

        private readonly string _name;

        private readonly string _propertyName;

        private readonly bool _isIdentifier;

        private readonly bool _isDescription;

        private readonly bool _isOwnerType;

        private readonly bool _isFacilityId;

        private readonly bool _isUserConfigurable;

        private readonly bool _isDynamicId;

        private readonly string _format;

        private readonly IEnumerable<BusinessProperty> _dependantProperties;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the two ids, propertyType and propertyName are required; every flag defaults to
        /// false except isUserConfigurable, which defaults to true, so a property is
        /// user-configurable unless a caller passes false.
        /// </summary>
        public BusinessProperty(Guid businessPropertyId, Guid businessObjectId, Type propertyType, string propertyName, string name = null, 
            bool isDescription = false, bool isOwnerType = false, bool isIdentifier = false, bool isFacilityId = false, bool isUserConfigurable = true,
            bool isDynamicId = false, string format = null, IEnumerable<BusinessProperty> dependantProperties = null)
        {
            if (businessPropertyId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("businessPropertyId");
            }
            if (businessObjectId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("businessObjectId");
            }
            if (propertyType == null)
            {
                throw new ArgumentNullException("propertyType");
            }
            // Here whitespace also counts as missing: a name such as "  " throws
            // ArgumentNullOrWhiteSpaceException, while the display name may be null or blank.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullOrWhiteSpaceException("propertyName");
            }

            // Nothing here checks that this owner id matches the Id of the BusinessObject that
            // lists the property; callers must keep the two in step.
            _businessObjectId = businessObjectId;
            _id = businessPropertyId;
            _propertyType = propertyType;
            _name = name;
            _propertyName = propertyName;
            _isDescription = isDescription;
            _isOwnerType = isOwnerType;
            _isIdentifier = isIdentifier;
            _isFacilityId = isFacilityId;
            _isUserConfigurable = isUserConfigurable;
            _isDynamicId = isDynamicId;
            _format = format;
            // A null argument becomes an empty sequence, so DependantProperties can be enumerated
            // without a null check.
            _dependantProperties = dependantProperties ?? Enumerable.Empty<BusinessProperty>();
        }

        #endregion

        #region Properties

        public Guid Id
        {
            get { return _id; }
        }

        public Guid BusinessObjectId
        {
            get { return _businessObjectId; }
        }

        public IEnumerable<BusinessProperty> DependantProperties 
        {
            get { return _dependantProperties; }
        }

        public bool IsIdentifier
        {
            get { return _isIdentifier; }
        }

        public bool IsDescription
        {
            get { return _isDescription; }
        }

        public bool IsOwnerType
        {
            get { return _isOwnerType; }
        }

        public bool IsFacilityId
        {
            get { return _isFacilityId; }
        }

        public bool IsUserConfigurable
        {
            get { return _isUserConfigurable; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public Type PropertyType
        {
            get { return _propertyType; }
        }

        public bool IsDynamicId
        {
            get { return _isDynamicId; }
        }

        public string Format
        {
            get { return _format; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Provides representation for UI
        /// </summary>
        public override string ToString()
        {
            // PropertyName is never null or blank after construction, whereas Name may be null.
            return PropertyName;
        }

        #endregion
    }
}
