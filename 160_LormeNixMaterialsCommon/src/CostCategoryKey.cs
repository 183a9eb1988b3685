/*
 * Combines a block Guid with an entity Guid, and equality, hashing and ordering use the entity
 * Guid only. IsValid requires both Guids to be non-empty, so a key from the one-argument
 * constructor, whose block Guid is empty, is never valid. EffectiveDateKey takes its validity from
 * the CostCategoryKey it holds. Empty is a shared instance with both Guids empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class CostCategoryKey : IComparable<CostCategoryKey>
    {
        private readonly Guid _blockKey;
        private readonly Guid _entityId;
        private static readonly CostCategoryKey _empty;
        public Guid BlockKey => _blockKey;
        public Guid EntityID => _entityId;
        /// <summary>
        /// For example, a key built with a real block Guid and Guid.Empty as the entity is not
        /// valid, and its IsEmpty is true.
        /// </summary>
        public bool IsValid => _entityId != Guid.Empty && _blockKey != Guid.Empty;
        public bool IsEmpty => _entityId == Guid.Empty;

        public CostCategoryKey(Guid blockKey, Guid entityId)
        {
            _blockKey = blockKey;
            _entityId = entityId;
        }

        public CostCategoryKey(Guid entityId) : this(Guid.Empty, entityId) { }

        private CostCategoryKey() : this(Guid.Empty) { }

        public static bool operator ==(CostCategoryKey k1, CostCategoryKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(CostCategoryKey k1, CostCategoryKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is CostCategoryKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(CostCategoryKey other)
        {
            return _entityId.CompareTo(other._entityId);
        }

        public static CostCategoryKey Empty => _empty;

        static CostCategoryKey()
        {
            _empty = new CostCategoryKey();
        }
    }
}
