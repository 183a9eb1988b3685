/*
 * Wraps an entity Guid together with a block Guid. Equality, hashing and ordering use only the
 * entity Guid, so keys that differ only in their block Guid are equal and sort together. IsValid
 * checks the block Guid while IsEmpty checks the entity Guid, so a key made with the one-argument
 * constructor is never valid. The shared Empty instance is built once by the static constructor
 * and has both Guids empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class AccumulationSchemeKey : IComparable<AccumulationSchemeKey>
    {
        private readonly Guid _blockKey;
        private readonly Guid _entityId;
        private static readonly AccumulationSchemeKey _empty;
        public Guid BlockKey => _blockKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _blockKey != Guid.Empty;
        public bool IsEmpty => _entityId == Guid.Empty;

        public AccumulationSchemeKey(Guid blockKey, Guid entityId)
        {
            _blockKey = blockKey;
            _entityId = entityId;
        }

        public AccumulationSchemeKey(Guid entityId) : this(Guid.Empty, entityId) { }

        private AccumulationSchemeKey() : this(Guid.Empty) { }

        public static bool operator ==(AccumulationSchemeKey k1, AccumulationSchemeKey k2)
        {
            // The object casts keep this operator from calling itself. Null equals only null, and
            // a non-null left side leaves the decision to Equals.
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(AccumulationSchemeKey k1, AccumulationSchemeKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is AccumulationSchemeKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(AccumulationSchemeKey other)
        {
            return _entityId.CompareTo(other._entityId);
        }

        public static AccumulationSchemeKey Empty => _empty;

        static AccumulationSchemeKey()
        {
            _empty = new AccumulationSchemeKey();
        }
    }
}
