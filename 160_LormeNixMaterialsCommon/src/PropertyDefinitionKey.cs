/*
 * Identifies a property definition by its entity Guid and carries the material category Guid and
 * property type Guid it belongs to. Equality, hashing and ordering use only the entity Guid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class PropertyDefinitionKey : IComparable<PropertyDefinitionKey>
    {
        private readonly Guid _matCatKey;
        private readonly Guid _propertyTypeId;
        private readonly Guid _entityId;

        public Guid MaterialCategoryKey { get { return _matCatKey; } }
        public Guid PropertyTypeId { get { return _propertyTypeId; } }
        public Guid EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Stricter than most of these key types: all three Guids must be non-empty, including
            // the entity Guid, so a valid key is never also empty.
            get { return (_entityId != Guid.Empty && _matCatKey != Guid.Empty && _propertyTypeId != Guid.Empty); }
        }

        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        public PropertyDefinitionKey(Guid matCatKey, Guid propertyTypeId, Guid entityId)
        {
            _matCatKey = matCatKey;
            _propertyTypeId = propertyTypeId;
            _entityId = entityId;
        }

        /// <summary>
        /// Leaves both the category and property type Guids empty, so a key made here is never
        /// valid, whatever entity Guid it is given.
        /// </summary>
        public PropertyDefinitionKey(Guid entityId) : this(Guid.Empty, Guid.Empty, entityId)
        {
        }

        private PropertyDefinitionKey() : this(Guid.Empty)
        {
        }

        #region IComparable<PropertyDefinitionKey>  Members

        public int CompareTo(PropertyDefinitionKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }
        #endregion

        #region Equality Support

        public static bool operator ==(PropertyDefinitionKey k1, PropertyDefinitionKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(PropertyDefinitionKey k1, PropertyDefinitionKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        /// <summary>
        /// Two definitions with the same entity Guid but different category or property type Guids
        /// are equal, since only the entity Guid is compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            PropertyDefinitionKey key = obj as PropertyDefinitionKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly PropertyDefinitionKey _empty = new PropertyDefinitionKey();
        public static PropertyDefinitionKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
