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
    public class StockLengthMaterialCost : MaterialCost, IStockLengthMaterialCost
    {
        private float _stockLength;
        private StockLengthUsageTypes _stockLengthUsage;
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

        /// <summary>
        /// A new cost of a material (the older materials API, part 079, makes one per stock length
        /// and then sets its length, usage and over-length option).
        /// </summary>
        public StockLengthMaterialCost(Material parentMaterial, CostEffectiveDate costEffectiveDate)
            : base(CostingMethods.StockLength, 0, 0, parentMaterial, costEffectiveDate, default(CostingUnitBaseType))
        {
        }

        public float StockLength
        {
            get { return _stockLength; }
            set { _stockLength = value; }
        }

        /// <summary>
        /// The usage bits of the stock length, as the older materials API reads and sets them.
        /// </summary>
        public Usage LengthUsage
        {
            get { return (Usage)_stockLengthUsage; }
            set { _stockLengthUsage = (StockLengthUsageTypes)value; }
        }

        public bool IsRandomLength => _lengthInfo.HasFlag(OverLengthOptions.Random);

        public bool IsOverLength => _lengthInfo.HasFlag(OverLengthOptions.OverLength);

        public OverLengthOption OverLengthOption { get; set; }

        public StockLengthUsageTypes StockLengthUsage => _stockLengthUsage;

        public OverLengthOptions LengthInfo => _lengthInfo;

        /// <summary>
        /// An over length not found in inventory is taken from the next material.
        /// </summary>
        public bool IsCycleToNextMaterial => _lengthInfo.HasFlag(OverLengthOptions.CycleToNextMaterial);
    }
}
