/*
 * Holds a precomputed set of cost, discount, markup, margin, unit price, work unit, tax and total
 * amounts for one priced object, all as decimals, without calculating any of them. The full
 * constructor fills almost every value, and the parameterless one leaves everything at zero. Most
 * fields are readonly, so after construction only delivery cost, unit selling price, contract
 * price, tax, payment terms, pretax subtotal and total price can change. Several amounts come in
 * pairs with a NotDistributed twin stored separately, and nothing here keeps the two sides of a
 * pair consistent.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class PricingData
    {
        #region Variables
        /// <summary>
        /// Readonly fields can only be set by the full constructor, so an object made with the
        /// empty constructor keeps them at 0 for good.
        /// </summary>
        private readonly decimal _materialCost;
        private readonly decimal _laborCost;
        /// <summary>
        /// Not readonly because DeliveryCost has a setter. Changing it leaves
        /// DeliveryCostNotDistributed as constructed, and the same applies to UnitSellingPrice and
        /// its twin.
        /// </summary>
        private decimal _deliveryCost;
        private readonly decimal _deliveryCostNotDistributed;
        private readonly decimal _discountPercent;
        private readonly decimal _discountAmount;
        private readonly decimal _discountAmountNotDistributed;
        private readonly decimal _markupPercent;
        private readonly decimal _markupAmount;
        private readonly decimal _markupAmountNotDistributed;
        private readonly decimal _marginPercent;
        private readonly decimal _marginAmount;
        private readonly decimal _marginAmountNotDistributed;
        private readonly decimal _unitGrossPrice;
        private decimal _unitSellingPrice;
        private readonly decimal _unitSellingPriceNotDistributed;
        private readonly decimal _workUnit;
        private readonly decimal _markupAmountPerWorkUnit;
        private readonly decimal _workUnitsToGetMarkup;
        /// <summary>
        /// Declared after workUnitsToGetMarkup, but its constructor parameter sits near the end,
        /// after lockedUnitPriceAdjustmentNotDistributed.
        /// </summary>
        private readonly decimal _workUnitMarkupAmount;
        private readonly decimal _costAmountToBaseMarkupOn;
        private readonly decimal _costAmountToBaseMarginOn;
        private decimal _taxAmount;
        private readonly decimal _unitPriceAdjustment;
        private readonly decimal _unitPriceAdjustmentNotDistributed;
        private readonly decimal _lockedUnitSellingPrice;
        private readonly decimal _lockedUnitSellingPriceNotDistributed;
        private readonly decimal _lockedUnitPriceAdjustment;
        private readonly decimal _lockedUnitPriceAdjustmentNotDistributed;
        private decimal _contractPrice;
        /// <summary>
        /// PaymentTerms is not a constructor argument, so it is null until the setter is used.
        /// </summary>
        private string _paymentTerms;
        private decimal _pretaxSubtotal;
        private decimal _totalPrice;
        #endregion
                
        #region Constructors
        /// <summary>
        /// The 32 decimal arguments are positional and all of the same type, so a misordered call
        /// still compiles and stores values in the wrong fields. The parameters mostly follow the
        /// field order. The exceptions are workUnitMarkupAmount, which moves after the locked
        /// adjustment values, and contractPrice, pretaxSubtotal and totalPrice, which come last.
        /// </summary>
        public PricingData(decimal materialCost, decimal laborCost, decimal deliveryCost, decimal deliveryCostNotDistributed, 
                            decimal discountPercent, decimal discountAmount, decimal discountAmountNotDistributed, 
                            decimal markupPercent, decimal markupAmount, decimal markupAmountNotDistributed, 
                            decimal marginPercent, decimal marginAmount, decimal marginAmountNotDistributed, 
                            decimal unitGrossPrice, decimal unitSellingPrice, decimal unitSellingPriceNotDistributed,
                            decimal workUnit, decimal markupAmountPerWorkUnit, decimal workUnitsToGetMarkup, decimal costAmountToBaseMarkupOn, 
                            decimal costAmountToBaseMarginOn, decimal taxAmount, decimal unitPriceAdjustment, 
                            decimal unitPriceAdjustmentNotDistributed, decimal lockedUnitSellingPrice, decimal lockedUnitSellingPriceNotDistributed, 
                            decimal lockedUnitPriceAdjustment, decimal lockedUnitPriceAdjustmentNotDistributed, decimal workUnitMarkupAmount,
                            decimal contractPrice, decimal pretaxSubtotal, decimal totalPrice)
        {
            _materialCost = materialCost;
            _laborCost = laborCost;
            _deliveryCost = deliveryCost;
            _deliveryCostNotDistributed = deliveryCostNotDistributed;
            _discountPercent = discountPercent;
            _discountAmount = discountAmount;
            _discountAmountNotDistributed = discountAmountNotDistributed;
            _markupPercent = markupPercent;
            _markupAmount = markupAmount;
            _markupAmountNotDistributed = markupAmountNotDistributed;
            _marginPercent = marginPercent;
            _marginAmount = marginAmount;
            _marginAmountNotDistributed = marginAmountNotDistributed;
            _unitGrossPrice = unitGrossPrice;
            _unitSellingPrice = unitSellingPrice;
            _unitSellingPriceNotDistributed = unitSellingPriceNotDistributed;
            _workUnit = workUnit;
            _markupAmountPerWorkUnit = markupAmountPerWorkUnit;
            _workUnitsToGetMarkup = workUnitsToGetMarkup;
            _workUnitMarkupAmount = workUnitMarkupAmount;
            _costAmountToBaseMarkupOn = costAmountToBaseMarkupOn;
            _costAmountToBaseMarginOn = costAmountToBaseMarginOn;
            _taxAmount = taxAmount;
            _unitPriceAdjustment = unitPriceAdjustment;
            _unitPriceAdjustmentNotDistributed = unitPriceAdjustmentNotDistributed;
            _lockedUnitSellingPrice = lockedUnitSellingPrice;
            _lockedUnitSellingPriceNotDistributed = lockedUnitSellingPriceNotDistributed;
            _lockedUnitPriceAdjustment = lockedUnitPriceAdjustment;
            _lockedUnitPriceAdjustmentNotDistributed = lockedUnitPriceAdjustmentNotDistributed;
            _contractPrice = contractPrice;
            _pretaxSubtotal = pretaxSubtotal;
            _totalPrice = totalPrice;
        }

        /// <summary>
        /// Leaves every decimal at 0 and PaymentTerms null, and because most fields are readonly,
        /// only the seven settable properties can adjust the result. For example, setting
        /// TotalPrice to 100 on such an object still leaves MaterialCost, MarkupAmount and every
        /// NotDistributed value at 0.
        /// </summary>
        public PricingData()
        {
        }

        #endregion Constructors

        #region Properties
        public decimal MaterialCost
        {
            get { return _materialCost; }
        }

        public decimal LaborCost
        {
            get { return _laborCost; }
        }

        /// <summary>
        /// MaterialAdderCost has no backing field and always returns 0, whichever constructor was
        /// used.
        /// </summary>
        public decimal MaterialAdderCost
        {
            get { return 0; }
        }
        public decimal DeliveryCost
        {
            get { return _deliveryCost; }
            // Setting DeliveryCost does not touch DeliveryCostNotDistributed, TotalPrice or any
            // other amount, so callers must update related totals themselves.
            set { _deliveryCost = value; }
        }
        public decimal DeliveryCostNotDistributed
        {
            get { return _deliveryCostNotDistributed; }
        }

        public decimal DiscountPercent
        {
            get { return _discountPercent; }
        }

        public decimal DiscountAmount
        {
            get { return _discountAmount; }
        }

        public decimal DiscountAmountNotDistributed
        {
            get { return _discountAmountNotDistributed; }
        }

        /// <summary>
        /// The three discount allowance properties also return a constant 0. They are separate from
        /// DiscountPercent and DiscountAmount, which do carry constructor values.
        /// </summary>
        public decimal DiscountAllowancePercent
        {
            get { return 0; }
        }

        public decimal DiscountAllowanceAmount
        {
            get { return 0; }
        }

        public decimal DiscountAllowanceAmountNotDistributed
        {
            get { return 0; }
        }

        public decimal MarkupPercent
        {
            get { return _markupPercent; }
        }

        public decimal MarkupAmount
        {
            get { return _markupAmount; }
        }
        public decimal MarkupAmountNotDistributed
        {
            get { return _markupAmountNotDistributed; }
        }

        public decimal MarginPercent
        {
            get { return _marginPercent; }
        }

        public decimal MarginAmount
        {
            get { return _marginAmount; }
        }
        public decimal MarginAmountNotDistributed
        {
            get { return _marginAmountNotDistributed; }
        }

        public decimal UnitGrossPrice
        {
            get { return _unitGrossPrice; }
        }

        public decimal UnitSellingPrice
        {
            get { return _unitSellingPrice; }
            // Changing UnitSellingPrice leaves LockedUnitSellingPrice,
            // UnitSellingPriceNotDistributed and ContractPrice as they were.
            set { _unitSellingPrice = value; }
        }
        public decimal UnitSellingPriceNotDistributed
        {
            get { return _unitSellingPriceNotDistributed; }
        }
        public decimal ContractPrice
        {
            get { return _contractPrice; }
            set { _contractPrice = value; }
        }
        /// <summary>
        /// The work unit values, the markup per work unit and the cost bases for markup and margin
        /// are stored as given; no markup or margin is recomputed from them.
        /// </summary>
        public decimal WorkUnit
        {
            get { return _workUnit; }
        }

        public decimal MarkupAmountPerWorkUnit
        {
            get { return _markupAmountPerWorkUnit; }
        }

        public decimal WorkUnitsToGetMarkup
        {
            get { return _workUnitsToGetMarkup; }
        }

        public decimal WorkUnitMarkupAmount
        {
            get { return _workUnitMarkupAmount; }
        }
        public decimal CostAmountToBaseMarkupOn
        {
            get { return _costAmountToBaseMarkupOn; }
        }
        public decimal CostAmountToBaseMarginOn
        {
            get { return _costAmountToBaseMarginOn; }
        }

        public decimal TaxAmount
        {
            get { return _taxAmount; }
            // TaxAmount can be replaced after construction, but nothing here adds it into
            // TotalPrice or PretaxSubtotal.
            set { _taxAmount = value; }
        }

        public decimal UnitPriceAdjustment
        {
            get { return _unitPriceAdjustment; }
        }
        public decimal UnitPriceAdjustmentNotDistributed
        {
            get { return _unitPriceAdjustmentNotDistributed; }
        }
        /// <summary>
        /// The locked selling price and locked adjustment values, with their NotDistributed twins,
        /// are readonly and independent of the settable UnitSellingPrice.
        /// </summary>
        public decimal LockedUnitSellingPrice
        {
            get { return _lockedUnitSellingPrice; }
        }

        public decimal LockedUnitSellingPriceNotDistributed
        {
            get { return _lockedUnitSellingPriceNotDistributed; }
        }

        public decimal LockedUnitPriceAdjustment
        {
            get { return _lockedUnitPriceAdjustment; }
        }

        public decimal LockedUnitPriceAdjustmentNotDistributed
        {
            get { return _lockedUnitPriceAdjustmentNotDistributed; }
        }

        public string PaymentTerms
        {
            get { return _paymentTerms; }
            set { _paymentTerms = value; }
        }
        /// <summary>
        /// PretaxSubtotal and TotalPrice are stored independently; this class never checks that the
        /// total equals the subtotal plus TaxAmount.
        /// </summary>
        public decimal PretaxSubtotal
        {
            get { return _pretaxSubtotal; }
            set { _pretaxSubtotal = value; }
        }
        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set { _totalPrice = value; }
        }
        #endregion Properties
    }
}
