/*
 * Identifies one entry in a substitution order by its entity Guid and carries the substitution
 * group key it belongs to. Equality, hashing and ordering use only the entity Guid; validity is
 * delegated to the group key.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class SubstitutionOrderKey : IComparable<SubstitutionOrderKey>
    {
        private readonly SubstitutionGroupKey _substitutionGroupKey;
        private readonly Guid _entityId;

        public SubstitutionGroupKey SubstitutionGroupKey { get { return _substitutionGroupKey; } }
        public Guid                 EntityID { get { return _entityId; } }

        public bool IsValid
        {
            // Reads the group key directly, so it must not be null; the result is true only when
            // the group has a non-empty block Guid, regardless of either entity Guid.
            get { return _substitutionGroupKey.IsValid; }
        }

        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        public SubstitutionOrderKey(SubstitutionGroupKey substitutionGroupKey, Guid entityId)
        {
            _substitutionGroupKey = substitutionGroupKey;
            _entityId = entityId;
        }

        /// <summary>
        /// Uses SubstitutionGroupKey.Empty as the group, so a key made here is never valid, even
        /// with a real entity Guid.
        /// </summary>
        public SubstitutionOrderKey(Guid entityId) : this(SubstitutionGroupKey.Empty, entityId)
        {
        }

        private SubstitutionOrderKey() : this(Guid.Empty)
        {
        }

        #region IComparable<SubstitutionOrderKey>  Members

        public int CompareTo(SubstitutionOrderKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }

        #endregion

        #region Equality Support

        public static bool operator ==(SubstitutionOrderKey k1, SubstitutionOrderKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(SubstitutionOrderKey k1, SubstitutionOrderKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        /// <summary>
        /// Two order keys in different groups but with the same entity Guid are equal, and they
        /// hash and sort alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            SubstitutionOrderKey key = obj as SubstitutionOrderKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly SubstitutionOrderKey _empty = new SubstitutionOrderKey();
        public static SubstitutionOrderKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
