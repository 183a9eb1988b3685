/*
 * Builds an accumulation rule of type StockLengthOptimization from a rule handle's Id and RuleName
 * and an inventory material, and supports binary serialization through its own constructor and
 * GetObjectData pair.
 */
namespace Daldaren.Materials {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.MaterialManagement.BusinessInterfaces.Enums;
    using LormeNix.Utilities;

    [Serializable]
    public class StockLengthOptimizationAccumulationRule : AccumulationRule, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMementoSkip {
        public StockLengthOptimizationAccumulationRule(StockLengthOptimizationRuleHandle suiteRule, IFacilityAccessor facc, IInventoryMaterial material)
            : base(suiteRule.Id, suiteRule.RuleName, AccumulationRuleType.StockLengthOptimization, material) {
        }

        /// <summary>
        /// Deserialization constructor that the serializer finds even though it is private;
        /// restoring state is left entirely to the base class.
        /// </summary>
        private StockLengthOptimizationAccumulationRule(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        }

        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // SerializeHelper.DataOut writes the state, and it has to stay compatible with the
            // base constructor's reading for a round trip to work.
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
