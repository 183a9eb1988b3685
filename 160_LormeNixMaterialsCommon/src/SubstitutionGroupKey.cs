/*
 * Identifies a substitution group by its entity Guid and carries the block Guid it belongs to.
 * Equality, hashing and ordering use only the entity Guid, while IsValid checks only the block
 * Guid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class SubstitutionGroupKey : IComparable<SubstitutionGroupKey>
    {
        private readonly Guid _blockKey;
        private readonly Guid _entityId;

        public Guid BlockKey { get { return _blockKey; } }
        public Guid EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Validity and emptiness are separate: new SubstitutionGroupKey(block, Guid.Empty)
            // with a non-empty block is valid, is empty, and equals Empty.
            get { return (_blockKey != Guid.Empty); }
        }

        public bool IsEmpty  { get { return (_entityId == Guid.Empty); } }

        public SubstitutionGroupKey(Guid blockKey, Guid entityId)
        {
            _blockKey = blockKey;
            _entityId = entityId;
        }

        /// <summary>
        /// Leaves the block Guid empty, so the key is never valid; SubstitutionOrderKey uses the
        /// shared Empty instance built this way as its default group.
        /// </summary>
        public SubstitutionGroupKey(Guid entityId) : this(Guid.Empty, entityId)
        {
        }

        private SubstitutionGroupKey() : this(Guid.Empty)
        {
        }
        #region IComparable<SubstitutionGroupKey>  Members

        /// <summary>
        /// other must not be null, because its field is read directly.
        /// </summary>
        public int CompareTo(SubstitutionGroupKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }

        #endregion

        #region Equality Support

        public static bool operator ==(SubstitutionGroupKey k1, SubstitutionGroupKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(SubstitutionGroupKey k1, SubstitutionGroupKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            SubstitutionGroupKey key = obj as SubstitutionGroupKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly SubstitutionGroupKey _empty = new SubstitutionGroupKey();
        public static SubstitutionGroupKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
