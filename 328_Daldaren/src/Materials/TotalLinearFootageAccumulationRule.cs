/*
 * Creates an accumulation rule typed TotalLinearFootage, taking its Id and RuleName from the rule
 * handle and adding the given material. It also supports binary serialization through a matching
 * constructor and GetObjectData pair.
 */
namespace Daldaren.Materials {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.Materials.Model;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Utilities;
    using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
    using LormeNix.MaterialManagement.BusinessInterfaces;

    [Serializable]
    public class TotalLinearFootageAccumulationRule : AccumulationRule, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMementoSkip {
        public TotalLinearFootageAccumulationRule(TotalLinearFootageRuleHandle suiteRule, IFacilityAccessor facc, IInventoryMaterial material)
            : base(suiteRule.Id, suiteRule.RuleName, AccumulationRuleType.TotalLinearFootage, material) {
        }

        /// <summary>
        /// Private constructor that the serializer calls when rebuilding the object; the base class
        /// reads all stored values.
        /// </summary>
        private TotalLinearFootageAccumulationRule(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        }
       
        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // SerializeHelper.DataOut writes the data, so its output has to match what the base
            // deserialization constructor expects.
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
