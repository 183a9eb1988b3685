using System;
using System.Data.SqlTypes;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The cost of a material at one stock length (a random or over length included), costed by
    /// the stock-length method.
    /// </summary>
    [Serializable]
    public class StockLengthMaterialCost : MaterialCost
    {
        private readonly float _stockLength;
        private readonly StockLengthUsageTypes _stockLengthUsage;
        private readonly OverLengthOptions _lengthInfo;

        /// <summary>
        /// (database loading constructor)
        /// </summary>
        public StockLengthMaterialCost(Guid materialCostId, float stockLength, bool isUsedForCosting, bool isStocked,
            StockLengthUsageTypes stockLengthUsage, OverLengthOptions lengthInfo, float cost, float price, Guid materialId,
            Guid costEffectiveDateId, CostingUnitBaseType basedUnitsType, SqlBinary timestamp)
            : base(materialCostId, CostingMethods.StockLength, cost, price, isUsedForCosting, isStocked, materialId,
                costEffectiveDateId, basedUnitsType, timestamp)
        {
            _stockLength = stockLength;
            _stockLengthUsage = stockLengthUsage;
            _lengthInfo = lengthInfo;
        }

        public float StockLength => _stockLength;

        public StockLengthUsageTypes StockLengthUsage => _stockLengthUsage;

        public OverLengthOptions LengthInfo => _lengthInfo;

        /// <summary>
        /// An over length not found in inventory is taken from the next material.
        /// </summary>
        public bool IsCycleToNextMaterial => _lengthInfo.HasFlag(OverLengthOptions.CycleToNextMaterial);
    }
}
