/*
 * Identifies an entity by Guid within the scope of a MaterialKey. Equality, hashing and ordering
 * depend only on the entity Guid, so the MaterialKey never affects lookup or sort position. Unlike
 * several of the other keys, this type has no IsEmpty. Its IsValid needs both a non-empty entity
 * Guid and a valid MaterialKey. The one-argument constructor fills in MaterialKey.Empty, and the
 * static Empty instance has an empty entity Guid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class CompositeConfigurationKey : IComparable<CompositeConfigurationKey>
    {
        private readonly MaterialKey _materialKey;
        private readonly Guid _entityId;
        private static readonly CompositeConfigurationKey _empty;
        public MaterialKey MaterialKey => _materialKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _entityId != Guid.Empty && _materialKey.IsValid;

        public CompositeConfigurationKey(MaterialKey materialKey, Guid entityId)
        {
            _materialKey = materialKey;
            _entityId = entityId;
        }

        public CompositeConfigurationKey(Guid entityId) : this(MaterialKey.Empty, entityId) { }

        private CompositeConfigurationKey() : this(Guid.Empty) { }

        /// <summary>
        /// Casting to object skips this overload. Null equals only null; otherwise Equals decides
        /// by entity Guid.
        /// </summary>
        public static bool operator ==(CompositeConfigurationKey k1, CompositeConfigurationKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(CompositeConfigurationKey k1, CompositeConfigurationKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is CompositeConfigurationKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(CompositeConfigurationKey other)
        {
            return _entityId.CompareTo(other._entityId);
        }

        public static CompositeConfigurationKey Empty => _empty;

        static CompositeConfigurationKey()
        {
            _empty = new CompositeConfigurationKey();
        }
    }
}
