/*
 * Holds a flat set of cost values. There are three Calc switches and per-foot and per-unit rates.
 * There are percentages for lumber, plates, overhead, profit and markup, and stored amounts for
 * overhead, labor, profit, markup, tax and total cost. There are also a sheathing wastage value
 * and two multipliers. Every member is a bool or a float, so copies share no references. The
 * constructor calls Initialize, which zeroes everything; Clone makes an independent copy, and Copy
 * overwrites an existing object in place. Initialize and Copy each name all 26 properties, so a
 * new field must be added to both, or a reset or copy will leave it stale.
 */
using System;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// Used as the nested MiscCost of UnitCostInformation, which duplicates it through Clone and
    /// overwrites it in place through Copy.
    /// </summary>
    [Serializable]
    public class MiscCost : ICloneable
    {
        #region Constructors

        public MiscCost()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Initializes an object to default values, or resets values to default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Resets the switches to false and every float to 0.0, including the two multipliers.
            // Calling this on an existing object discards all stored rates and amounts.
            CalcVarOverhead = false;
            CalcFixOverhead = false;
            CalcShopLaborCost = false;
            CostPerFoot = 0.0f;
            MinVarCost = 0.0f;
            CostPerUnit = 0.0f;
            ShopEfficiency = 0.0f;
            PercentLumber = 0.0f;
            PercentPlates = 0.0f;
            PercentOverhead = 0.0f;
            PercentProfit = 0.0f;
            PercentMarkup = 0.0f;
            VarOverhead = 0.0f;
            FixOverhead = 0.0f;
            ShopLaborCost = 0.0f;
            LaborLumber = 0.0f;
            LaborPlates = 0.0f;
            Overhead = 0.0f;
            Profit = 0.0f;
            Markup = 0.0f;
            TaxFactor = 0.0f;
            Tax = 0.0f;
            TotalCost = 0.0f;
            SheathingWastage = 0.0f;
            MatCostMult = 0.0f;
            LaborUnitMult = 0.0f;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // Every field is a bool or a float, so the member-wise copy already shares nothing
            // with the original. Unlike DeliveryCost and UnitCostInformation, no further deep
            // copying is needed.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(MiscCost from)
        {
            // A null source or the object itself leaves all values unchanged. With only value-type
            // fields, copying onto itself would be harmless anyway.
            if ((from == null) || (this == from))
            {
                return;
            }

            // Copies the switches first, then the rate and percentage inputs. Each assignment is
            // independent of the others, so their order does not affect the result.
            CalcVarOverhead = from.CalcVarOverhead;
            CalcFixOverhead = from.CalcFixOverhead;
            CalcShopLaborCost = from.CalcShopLaborCost;
            CostPerFoot = from.CostPerFoot;
            MinVarCost = from.MinVarCost;
            CostPerUnit = from.CostPerUnit;
            ShopEfficiency = from.ShopEfficiency;
            PercentLumber = from.PercentLumber;
            PercentPlates = from.PercentPlates;
            PercentOverhead = from.PercentOverhead;
            PercentProfit = from.PercentProfit;
            PercentMarkup = from.PercentMarkup;
            // The eleven values from VarOverhead through TotalCost are plain stored numbers.
            // Nothing in this class derives them from the percentages above, so Copy carries them
            // over exactly as they are.
            VarOverhead = from.VarOverhead;
            FixOverhead = from.FixOverhead;
            ShopLaborCost = from.ShopLaborCost;
            LaborLumber = from.LaborLumber;
            LaborPlates = from.LaborPlates;
            Overhead = from.Overhead;
            Profit = from.Profit;
            Markup = from.Markup;
            TaxFactor = from.TaxFactor;
            Tax = from.Tax;
            TotalCost = from.TotalCost;
            // Sheathing wastage and the two multipliers are copied last, matching their separate
            // group among the fields.
            SheathingWastage = from.SheathingWastage;
            MatCostMult = from.MatCostMult;
            LaborUnitMult = from.LaborUnitMult;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Each property is a plain get and set over its backing field with no validation, so
        /// negative or out-of-range percentages and rates are stored unchanged.
        /// </summary>
        public bool CalcVarOverhead
        {
            get { return _calcVarOverhead; }
            set { _calcVarOverhead = value; }
        }
        public bool CalcFixOverhead
        {
            get { return _calcFixOverhead; }
            set { _calcFixOverhead = value; }
        }
        public bool CalcShopLaborCost
        {
            get { return _calcShopLaborCost; }
            set { _calcShopLaborCost = value; }
        }
        public float CostPerFoot
        {
            get { return _costPerFoot; }
            set { _costPerFoot = value; }
        }
        public float MinVarCost
        {
            get { return _minVarCost; }
            set { _minVarCost = value; }
        }
        public float CostPerUnit
        {
            get { return _costPerUnit; }
            set { _costPerUnit = value; }
        }
        public float ShopEfficiency
        {
            get { return _shopEfficiency; }
            set { _shopEfficiency = value; }
        }
        public float PercentLumber
        {
            get { return _percentLumber; }
            set { _percentLumber = value; }
        }
        public float PercentPlates
        {
            get { return _percentPlates; }
            set { _percentPlates = value; }
        }
        public float PercentOverhead
        {
            get { return _percentOverhead; }
            set { _percentOverhead = value; }
        }
        public float PercentProfit
        {
            get { return _percentProfit; }
            set { _percentProfit = value; }
        }
        public float PercentMarkup
        {
            get { return _percentMarkup; }
            set { _percentMarkup = value; }
        }       
        public float VarOverhead
        {
            get { return _varOverhead; }
            set { _varOverhead = value; }
        }
        public float FixOverhead
        {
            get { return _fixOverhead; }
            set { _fixOverhead = value; }
        }
        public float ShopLaborCost
        {
            get { return _shopLaborCost; }
            set { _shopLaborCost = value; }
        }
        public float LaborLumber
        {
            get { return _laborLumber; }
            set { _laborLumber = value; }
        }
        public float LaborPlates
        {
            get { return _laborPlates; }
            set { _laborPlates = value; }
        }
        public float Overhead
        {
            get { return _overhead; }
            set { _overhead = value; }
        }
        public float Profit
        {
            get { return _profit; }
            set { _profit = value; }
        }
        public float Markup
        {
            get { return _markup; }
            set { _markup = value; }
        }
        public float TaxFactor
        {
            get { return _taxFactor; }
            set { _taxFactor = value; }
        }
        public float Tax
        {
            get { return _tax; }
            set { _tax = value; }
        }
        public float TotalCost
        {
            get { return _totalCost; }
            set { _totalCost = value; }
        }
        public float SheathingWastage
        {
            get { return _sheathingWastage; }
            set { _sheathingWastage = value; }
        }
        public float MatCostMult
        {
            get { return _matCostMult; }
            set { _matCostMult = value; }
        }
        public float LaborUnitMult
        {
            get { return _laborUnitMult; }
            set { _laborUnitMult = value; }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Switches and rate or percentage inputs; the two blocks below hold the stored amounts and
        /// then the wastage and multipliers, in the same order as Copy.
        /// </summary>
        private bool _calcVarOverhead;
        private bool _calcFixOverhead;
        private bool _calcShopLaborCost;
        private float _costPerFoot;
        private float _minVarCost;
        private float _costPerUnit;
        private float _shopEfficiency;
        private float _percentLumber;
        private float _percentPlates;
        private float _percentOverhead;
        private float _percentProfit;
        private float _percentMarkup;

        private float _varOverhead;
        private float _fixOverhead;
        private float _shopLaborCost;
        private float _laborLumber;
        private float _laborPlates;
        private float _overhead;
        private float _profit;
        private float _markup;
        private float _taxFactor;
        private float _tax;
        private float _totalCost;

        private float _sheathingWastage;
        private float _matCostMult;
        private float _laborUnitMult;
        #endregion
    }
}
