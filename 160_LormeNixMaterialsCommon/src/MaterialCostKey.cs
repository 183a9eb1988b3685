/*
 * Identifies one material cost entry by its entity Guid, while also carrying the effective date
 * key, material key, costing method and unit base type it belongs to. Identity, hashing and
 * ordering use only the entity Guid; the other parts feed IsValid and are exposed to callers.
 * Validity and emptiness are separate tests, so a key can be valid yet empty.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class MaterialCostKey : IComparable<MaterialCostKey>
    {
        private readonly EffectiveDateKey _effectiveDateKey;
        private readonly MaterialKey _materialKey;
        private readonly CostingMethod _costingMethod;
        private readonly CostingUnitBaseType _unitBaseType;
        private readonly Guid _entityId;

        public EffectiveDateKey EffectiveDateKey { get { return _effectiveDateKey; } }
        public MaterialKey      MaterialKey { get { return _materialKey; } }
        public CostingMethod    CostingMethod { get { return _costingMethod; } }
        public CostingUnitBaseType UnitBaseType { get { return _unitBaseType; } }
        public Guid EntityID { get { return _entityId; } }
        
        public bool IsValid
        {
            // Depends only on the two component keys, not on the entity Guid, and reads both
            // directly, so neither may be null. A key from the id-only constructor is never valid,
            // because MaterialKey.Empty has an empty category Guid.
            get { return (_effectiveDateKey.IsValid == true && _materialKey.IsValid == true); }
        }

        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        public MaterialCostKey(EffectiveDateKey effectiveDateKey, MaterialKey materialKey, CostingMethod costingMethod, CostingUnitBaseType unitBaseType, Guid entityId)
        {
            _effectiveDateKey = effectiveDateKey;
            _materialKey = materialKey;
            _costingMethod = costingMethod;
            _unitBaseType = unitBaseType;
            _entityId = entityId;
        }

        /// <summary>
        /// Fills the other parts with Empty keys, CostingMethod.Normal and
        /// CostingUnitBaseType.None; such a key still equals any full key that has the same entity
        /// Guid.
        /// </summary>
        public MaterialCostKey(Guid entityId) : this(EffectiveDateKey.Empty, MaterialKey.Empty, CostingMethod.Normal, CostingUnitBaseType.None, entityId)
        {
        }

        private MaterialCostKey() : this(Guid.Empty)
        {
        }

        #region IComparable<MaterialCostKey>  Members

        public int CompareTo(MaterialCostKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }
        #endregion

        #region Equality Support

        public static bool operator ==(MaterialCostKey k1, MaterialCostKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        public static bool operator !=(MaterialCostKey k1, MaterialCostKey k2)
        {
            return !(k1 == k2);
        }

        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            MaterialCostKey key = obj as MaterialCostKey;
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        private static readonly MaterialCostKey _empty = new MaterialCostKey();
        public static MaterialCostKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
