/*
 * Identifies a truss material scheme by its entity Guid and carries the block Guid it belongs to.
 * Equality, hashing and ordering use only the entity Guid, while IsValid checks only the block
 * Guid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class TrussMaterialSchemeKey : IComparable<TrussMaterialSchemeKey>
    {
        private readonly Guid _blockKey;
        private readonly Guid _entityId;

        public Guid BlockKey { get { return _blockKey; } }
        public Guid EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Independent of IsEmpty: a key with a non-empty block Guid and an empty entity Guid
            // is valid and still equals Empty.
            get { return (_blockKey != Guid.Empty); }
        }

        public bool IsEmpty  { get { return (_entityId == Guid.Empty); } }

        public TrussMaterialSchemeKey(Guid blockKey, Guid entityId)
        {
            _blockKey = blockKey;
            _entityId = entityId;
        }

        /// <summary>
        /// Leaves the block Guid empty, so the key is never valid; the shared Empty instance is
        /// built the same way through the private constructor.
        /// </summary>
        public TrussMaterialSchemeKey(Guid entityId) : this(Guid.Empty, entityId)
        {
        }

        private TrussMaterialSchemeKey() : this(Guid.Empty)
        {
        }

        #region IComparable<TrussMaterialSchemeKey>  Members

        public int CompareTo(TrussMaterialSchemeKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }

        #endregion

        #region Equality Support

        /// <summary>
        /// The object casts compare references to null without re-entering this operator; two nulls
        /// are equal, and a null never equals a key.
        /// </summary>
        public static bool operator ==(TrussMaterialSchemeKey k1, TrussMaterialSchemeKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(TrussMaterialSchemeKey k1, TrussMaterialSchemeKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            TrussMaterialSchemeKey key = obj as TrussMaterialSchemeKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly TrussMaterialSchemeKey _empty = new TrussMaterialSchemeKey();
        public static TrussMaterialSchemeKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
