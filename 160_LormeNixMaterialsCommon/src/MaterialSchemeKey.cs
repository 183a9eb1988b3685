/*
 * Identifies a material scheme by its entity Guid and carries the block Guid and SchemeType it
 * belongs to. Equality, hashing and ordering use only the entity Guid; IsValid looks only at the
 * block Guid, and IsEmpty looks only at the entity Guid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class MaterialSchemeKey : IComparable<MaterialSchemeKey>
    {
        private readonly Guid _blockKey;
        private readonly SchemeType _schemeType;
        private readonly Guid _entityId;

        public Guid         BlockKey { get { return _blockKey; } }
        public SchemeType   SchemeType { get { return _schemeType; } }
        public Guid         EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Independent of IsEmpty: new MaterialSchemeKey(block, type, Guid.Empty) with a
            // non-empty block is valid, yet it equals Empty because both entity Guids are empty.
            get { return (_blockKey != Guid.Empty); }
        }

        public bool IsEmpty  { get { return (_entityId == Guid.Empty); } }

        public MaterialSchemeKey(Guid blockKey, SchemeType schemeType, Guid entityId)
        {
            _blockKey = blockKey;
            _schemeType = schemeType;
            _entityId = entityId;
        }

        /// <summary>
        /// Defaults the scheme type to SchemeType.LengthWastage and the block to Guid.Empty, so the
        /// result is not valid; the shared Empty instance is built this way too.
        /// </summary>
        public MaterialSchemeKey(Guid entityId) : this(Guid.Empty, SchemeType.LengthWastage, entityId)
        {
        }

        private MaterialSchemeKey() : this(Guid.Empty)
        {
        }

        #region IComparable<MaterialSchemeKey>  Members

        /// <summary>
        /// Sorts by entity Guid only, so two schemes of different types with the same entity Guid
        /// compare as 0.
        /// </summary>
        public int CompareTo(MaterialSchemeKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }

        #endregion

        #region Equality Support

        public static bool operator ==(MaterialSchemeKey k1, MaterialSchemeKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(MaterialSchemeKey k1, MaterialSchemeKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            MaterialSchemeKey key = obj as MaterialSchemeKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly MaterialSchemeKey _empty = new MaterialSchemeKey();
        public static MaterialSchemeKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
