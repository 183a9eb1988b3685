/*
 * Places an entity Guid under a CostCategoryKey. Equality, hashing and ordering compare the entity
 * Guid only, so the cost category is context rather than identity. IsValid is taken entirely from
 * the held CostCategoryKey, which needs both its block and entity Guids non-empty; the entity Guid
 * here does not affect validity. The one-argument constructor uses CostCategoryKey.Empty, so such
 * keys are never valid.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class EffectiveDateKey : IComparable<EffectiveDateKey>
    {
        private readonly CostCategoryKey _costCategoryKey;
        private readonly Guid _entityId;
        private static readonly EffectiveDateKey _empty;
        public CostCategoryKey CostCategoryKey => _costCategoryKey;
        public Guid EntityID => _entityId;
        public bool IsValid => _costCategoryKey.IsValid;
        public bool IsEmpty => _entityId == Guid.Empty;

        public EffectiveDateKey(CostCategoryKey costCategoryKey, Guid entityId)
        {
            _costCategoryKey = costCategoryKey;
            _entityId = entityId;
        }

        public EffectiveDateKey(Guid entityId) : this(CostCategoryKey.Empty, entityId) { }

        /// <summary>
        /// The private constructor feeds the static Empty instance, which has an empty entity Guid
        /// and an invalid cost category.
        /// </summary>
        private EffectiveDateKey() : this(Guid.Empty) { }

        public static bool operator ==(EffectiveDateKey k1, EffectiveDateKey k2)
        {
            if ((object)k1 == null) return (object)k2 == null;

            return k1.Equals(k2);
        }

        public static bool operator !=(EffectiveDateKey k1, EffectiveDateKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is EffectiveDateKey key)
                return _entityId.Equals(key._entityId);

            return false;
        }

        public int CompareTo(EffectiveDateKey other)
        {
            return _entityId.CompareTo(other._entityId);
        }

        public static EffectiveDateKey Empty => _empty;

        static EffectiveDateKey()
        {
            _empty = new EffectiveDateKey();
        }
    }
}
