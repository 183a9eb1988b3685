/*
 * Defines a rule that says which inventory material accumulates, and how it survives
 * serialization. A rule keeps both a material object and its ID. When it is written out, the
 * material object is dropped unless it is user-defined, so only the ID is stored. After reading,
 * the Material getter looks the material up again by ID on first access. OnDeserialization
 * upgrades older streams that stored the material object but no usable ID. NewInstance turns a
 * suite rule handle into the matching subclass.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
using System;
using Daldaren.Interfaces;
using MP = LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    public class AccumulationRule : IPersist, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Held from the deserialization constructor until OnDeserialization, which reads the old
        /// material entry from it, then cleared.
        /// </summary>
        [NonSerialized] private SerializationInfo info;
        /// <summary>
        /// MaterialAlwaysStored is 0 and Current is 1; any stored value below Current marks a
        /// stream that needs its material ID recovered.
        /// </summary>
        private enum SerializedVersion {
            MaterialAlwaysStored,
            Current
        }

        public AccumulationRule(Guid id, String name, AccumulationRuleType ruletype, IInventoryMaterial material)
        {
            _id = id;
            _name = name;
            _ruleType = ruletype;
            _material = material;
            _materialID = material.ID;
            _serializedVersion = (int)AccumulationRule.SerializedVersion.Current;
        }
        public AccumulationRule(Guid id, String name, AccumulationRuleType ruletype, LormeNix.Utilities.IFacilityAccessor facc, IInventoryMaterial material)
        {
            _id = Guid.NewGuid();
            _name = name;
            _ruleType = ruletype;
            _material = material;
            _materialID = material.ID;
            _serializedVersion = (int)AccumulationRule.SerializedVersion.Current;
        }

        public Guid Id { get { return _id; } }
        public String Name { get { return _name; } }
        public AccumulationRuleType RuleType { get { return _ruleType; } }
        /// <summary>
        /// Reloads the material by _materialID when serialization dropped it; the lookup result is
        /// cached for later calls.
        /// </summary>
        public IInventoryMaterial Material { get { if (_material == null) { _material = SuiteHelpers.Materials.GetInventoryMaterial(_materialID); } return _material; } }

        /// <summary>
        /// The base rule ignores length and matches on material ID alone.
        /// </summary>
        public virtual Boolean MaterialAccumulates(Guid materialId, Single length)
        {
            return materialId == Material.ID;
        }

        /// <summary>
        /// Compares rule type, name and material ID but not Id, so two rules with different Ids can
        /// still count as the same. Reading Material may trigger the lazy lookup on either rule.
        /// </summary>
        public virtual Boolean SameContents(AccumulationRule other)
        {
            if (this == other) return true;
            if (other == null) return false;

            if (this.RuleType != other.RuleType) return false;
            if (this.Name != other.Name) return false;
            if (this.Material.ID != other.Material.ID) return false;
            
            return true;
        }

        private readonly Guid _id;
        private readonly String _name;
        private readonly AccumulationRuleType _ruleType;
        private IInventoryMaterial _material;
        private Guid _materialID;
        private int _serializedVersion;

        /// <summary>
        /// Chooses the subclass from the runtime type of the handle and returns null for any other
        /// handle type.
        /// </summary>
        public static AccumulationRule NewInstance(MP.AccumulationRuleHandle suiteRule, LormeNix.Utilities.IFacilityAccessor facc, IInventoryMaterial material)
        {
            AccumulationRule result = null;

            if (suiteRule is MP.RangeRuleHandle)
                result = new RangeAccumulationRule((MP.RangeRuleHandle)suiteRule, facc, material);
            else if (suiteRule is MP.RandomLengthRuleHandle)
                result = new RandomLengthAccumulationRule((MP.RandomLengthRuleHandle)suiteRule, facc, material);
            else if (suiteRule is MP.TotalLinearFootageRuleHandle)
                result = new TotalLinearFootageAccumulationRule((MP.TotalLinearFootageRuleHandle)suiteRule, facc, material);
            else if (suiteRule is MP.StockLengthOptimizationRuleHandle)
                result = new StockLengthOptimizationAccumulationRule((MP.StockLengthOptimizationRuleHandle)suiteRule, facc, material);

            return result;
        }

        #region ISerializable Members
        protected AccumulationRule(SerializationInfo info, StreamingContext context)
        {
            // Kept so OnDeserialization, which runs after the whole object graph is read, can
            // still look up the stored material entry.
            this.info = info;
            SerializeHelper.DataIn(this, info, context);
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var safeMaterial = _material;

            // For an inventory material, only _materialID is written, and the getter reloads it
            // later. If DataOut throws, _material stays null, but the getter still recovers it by
            // ID.
            if (!(_material is IInventoryUserDefinedMaterial)) _material = null; // don't store the material
            SerializeHelper.DataOut(this, info, context);
            // Restores the live object so serializing it leaves it unchanged.
            _material = safeMaterial;
        }
        public void OnDeserialization(Object sender)
        {
            // The key follows the helper's "Class+field" naming for the stored _material field. A
            // null material leaves the version unchanged.
            if (_serializedVersion < (int)AccumulationRule.SerializedVersion.Current && 
                info.TryGetValue<IInventoryMaterial>("AccumulationRule+_material", out IInventoryMaterial mat) &&
                mat != null)
            {
                _materialID = mat.ID;
                _serializedVersion = (int)AccumulationRule.SerializedVersion.Current;
            }

            // Drops the serialization data once it is no longer needed.
            info = null;
        }

        #endregion
    }
}
