/*
 * Keys an entity by both a parent Guid and an entity Guid. Unlike the single-part keys, Equals and
 * CompareTo use both Guids, so the same entity under two parents gives two distinct keys.
 * GetHashCode uses only the entity Guid. This stays consistent with Equals because equal keys
 * always share that Guid. Empty has both Guids empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class DualKey : IComparable<DualKey>
    {
        private readonly Guid _parentKey;
        private readonly Guid _entityId;
        private static readonly DualKey _empty;
        public Guid ParentKey => _parentKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _parentKey != Guid.Empty;
        public bool IsEmpty => _entityId == Guid.Empty;

        public DualKey(Guid parentKey, Guid entityId)
        {
            _parentKey = parentKey;
            _entityId = entityId;
        }

        public DualKey(Guid entityId) : this(Guid.Empty, entityId) { }

        private DualKey() : this(Guid.Empty) { }

        public static bool operator ==(DualKey k1, DualKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(DualKey k1, DualKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is DualKey key)
                return _parentKey.Equals(key._parentKey) && _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(DualKey other)
        {
            // The parent Guid sorts first. Only when the parents tie does the entity Guid break
            // the tie.
            int result = _parentKey.CompareTo(other._parentKey);

            if (result != 0)
                return result;

            return _entityId.CompareTo(other._entityId);
        }

        public static DualKey Empty => _empty;

        static DualKey()
        {
            _empty = new DualKey();
        }
    }
}
