/*
 * Holds an entity Guid plus a block Guid, and equality, hashing and ordering are driven by the
 * entity Guid alone. IsValid looks only at the block Guid and IsEmpty only at the entity Guid, so
 * a key can be valid and empty at the same time. The static constructor creates a single Empty
 * instance with both Guids empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public class ConsiderGroupKey : IComparable<ConsiderGroupKey>
    {
        private readonly Guid _blockKey;
        private readonly Guid _entityId;
        private static readonly ConsiderGroupKey _empty;
        public Guid BlockKey => _blockKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _blockKey != Guid.Empty;
        public bool IsEmpty => _entityId == Guid.Empty;

        public ConsiderGroupKey(Guid blockKey, Guid entityId)
        {
            _blockKey = blockKey;
            _entityId = entityId;
        }

        public ConsiderGroupKey(Guid entityId) : this(Guid.Empty, entityId) { }

        private ConsiderGroupKey() : this(Guid.Empty) { }

        public static bool operator ==(ConsiderGroupKey k1, ConsiderGroupKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(ConsiderGroupKey k1, ConsiderGroupKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The type is not sealed, so an instance of a derived type also matches here and
            // equals any key with the same entity Guid.
            if (obj is ConsiderGroupKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(ConsiderGroupKey other)
        {
            return _entityId.CompareTo(other._entityId);
        }

        public static ConsiderGroupKey Empty => _empty;

        static ConsiderGroupKey()
        {
            _empty = new ConsiderGroupKey();
        }
    }
}
