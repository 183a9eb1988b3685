/*
 * Identifies a material by its entity Guid and records the category Guid it belongs to. Equality,
 * hashing and ordering use only the entity Guid, while IsValid checks only the category Guid, so a
 * key with a category but no entity id is valid and still equals Empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class MaterialKey : IComparable<MaterialKey>, IEquatable<MaterialKey>, ICloneable
    {
        private readonly Guid _matCatKey;
        private readonly Guid _entityId;

        public Guid MaterialCategoryKey { get { return _matCatKey; } }
        public Guid EntityID { get { return _entityId; } }

        public bool IsValid
        {
            get { return (_matCatKey != Guid.Empty); }
        }

        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        /// <summary>
        /// The argument order differs from the constructor, which takes the category Guid first;
        /// here matCatKey comes last.
        /// </summary>
        public static MaterialKey Create(int id, Guid entityId, Guid matCatKey)
        {
            return new MaterialKey(matCatKey, entityId);
        }

        /// <summary>
        /// Returns null when entityId has no value. Otherwise id and matCatKey must both have
        /// values, since reading Value on an empty Nullable throws InvalidOperationException.
        /// </summary>
        public static MaterialKey Create(int? id, Guid? entityId, Guid? matCatKey)
        {
            if (!entityId.HasValue)
            {
                return null;
            }

            return Create(id.Value, entityId.Value, matCatKey.Value);
        }

        public MaterialKey(Guid matCatKey, Guid entityId)
        {
            _matCatKey = matCatKey;
            _entityId = entityId;
        }

        public MaterialKey(Guid entityId) : this(Guid.Empty, entityId)
        {
        }

        private MaterialKey() : this(Guid.Empty)
        {
        }

        #region IComparable<MaterialKey>  Members

        public int CompareTo(MaterialKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }
        #endregion

        #region Equality Support

        public static bool operator ==(MaterialKey k1, MaterialKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);

            return k1.Equals(k2);
        }

        public static bool operator !=(MaterialKey k1, MaterialKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        /// <summary>
        /// The key != null check runs through the overloaded operator and ends in Equals(null),
        /// which returns false, so it acts as a plain null test.
        /// </summary>
        public bool Equals(MaterialKey key)
        {
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MaterialKey);
        }

        #endregion Equality Support

        #region static methods

        private static readonly MaterialKey _empty = new MaterialKey();
        public static MaterialKey Empty { get { return _empty; } }

        #endregion static methods

        /// <summary>
        /// Returns this same instance rather than a copy; all fields are readonly, so no caller can
        /// change the state that a clone would share.
        /// </summary>
        object ICloneable.Clone() { return this; }
    }
}
