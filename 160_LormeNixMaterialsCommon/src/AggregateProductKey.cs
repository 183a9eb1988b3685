/*
 * Pairs an entity Guid with a material category Guid. Only the entity Guid takes part in Equals,
 * GetHashCode and CompareTo, so the category is context and never makes two keys unequal. IsValid
 * requires a non-empty category, while IsEmpty looks at the entity Guid alone. Empty is a single
 * instance with both Guids empty, created by the static constructor through the private
 * constructor.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class AggregateProductKey : IComparable<AggregateProductKey>
    {
        private readonly Guid _matCatKey;
        private readonly Guid _entityId;
        private static readonly AggregateProductKey _empty;
        public Guid MaterialCategoryKey => _matCatKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _matCatKey != Guid.Empty;
        public bool IsEmpty => _entityId == Guid.Empty;

        public AggregateProductKey(Guid matCatKey, Guid entityId)
        {
            _matCatKey = matCatKey;
            _entityId = entityId;
        }

        public AggregateProductKey(Guid entityId) : this(Guid.Empty, entityId)
        {
            _entityId = entityId;
        }

        private AggregateProductKey() : this(Guid.Empty) { }

        public static bool operator ==(AggregateProductKey k1, AggregateProductKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(AggregateProductKey k1, AggregateProductKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is AggregateProductKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(AggregateProductKey other)
        {
            // Orders by entity Guid only, which matches Equals. The other key must be non-null,
            // because its field is read directly.
            return _entityId.CompareTo(other._entityId);
        }

        public static AggregateProductKey Empty => _empty;

        static AggregateProductKey()
        {
            _empty = new AggregateProductKey();
        }
    }
}
