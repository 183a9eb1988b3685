/*
 * Read-only labor line for reporting, keyed by a long item id held in the IntData base:
 * calculation and cost category names, attribute unit, calculation factor, work units, labor rate,
 * unit cost, labor type, work type and a byte computation type. All values are stored as passed;
 * no cost is computed from rate, units or factor here.
 */
using System;
using LormeNix.Reporting;

namespace LormeNix.Management.Reporting.Entities
{
    public class LaborDetailsData : IntData
    {
        private string _laborCalculationName;
        private string _laborCostCategoryName;
        private decimal _laborAttributeUnit;
        private decimal _laborCalculationFactor;
        private decimal _workUnits;
        private decimal _laborRate;
        private decimal _unitCost;
        private string _laborType;
        private string _laborWorkType;
        /// <summary>
        /// Kept as a raw Byte, so any value from 0 to 255 is accepted and its meaning is left to
        /// the code that reads it.
        /// </summary>
        private Byte _computationType;

        /// <summary>
        /// Labor type is assigned before rate and cost, out of parameter order; this does not
        /// matter since each field is set independently.
        /// </summary>
        public LaborDetailsData(long itemsId, string laborCalculationName, string laborCostCategoryName, decimal laborAttributeUnit, decimal laborCalculationFactor,
            decimal workUnits, decimal laborRate, decimal unitCost, string laborType, string laborWorkType, Byte computationType):
            base(itemsId)
        {
            _laborCalculationName = laborCalculationName;
            _laborCostCategoryName = laborCostCategoryName;
            _laborAttributeUnit = laborAttributeUnit;
            _laborCalculationFactor = laborCalculationFactor;
            _workUnits = workUnits;
            _laborType = laborType;
            _laborRate = laborRate;
            _unitCost = unitCost;
            _laborWorkType = laborWorkType;
            _computationType = computationType;
        }  

        public string LaborCalculationName
        {
            get { return _laborCalculationName; }
        }

        public string LaborCostCategoryName
        {
            get { return _laborCostCategoryName; }
        }

        public decimal LaborAttributeUnit
        {
            get { return _laborAttributeUnit; }
        }

        public decimal LaborCalculationFactor
        {
            get { return _laborCalculationFactor; }
        }

        public decimal WorkUnits
        {
            get { return _workUnits; }
        }

        public string LaborType
        {
            get { return _laborType; }
        }
        public decimal LaborRate
        {
            get { return _laborRate; }
        }

        public decimal UnitCost
        {
            get { return _unitCost; }
        }

        public string LaborWorkType
        {
            get { return _laborWorkType; }
        }
        
        public Byte ComputationType
        {
            get { return _computationType; }
        }
    }
}
