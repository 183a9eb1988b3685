/*
 * Holds a customer's financial terms as read-only values: account system id, payment type and
 * term, credit limit, issue method, credit status and ratings, tax rate group, primary and
 * secondary tax ids, tax exemption and tax-on-delivery flags, markup and discount rate groups,
 * trading currency, salesperson and sales area. The only constructor sets every field, so the
 * defaults written on the field declarations are always overwritten. Its IdData identity comes
 * from the companyProfileBlockDetailsId argument.
 */
using System;
using LormeNix.Reporting;


namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes

    /// <summary>
    /// Provides financial data i.e. terms of payment of a customer
    /// </summary>
    public class FinancialData : IdData
    {
        #region Private Fields
        /// <summary>
        /// These initial values of null, zero and false never survive construction, because the
        /// constructor assigns all eighteen fields.
        /// </summary>
        private string _accountSystemID = null;
        private string _paymentType = null;
        private string _paymentTerm = null;
        /// <summary>
        /// Decimal keeps money amounts exact in base ten; no sign or range is enforced, so a
        /// negative limit is stored as given.
        /// </summary>
        private decimal _creditLimit = 0;
        private string _issueMethod = null;
        private string _creditStatus = null;
        private string _creditRating = null;
        private string _relationshipRating = null;
        private string _taxRateGroup = null;
        private string _taxID = null;
        /// <summary>
        /// The two tax flags are independent booleans; nothing here stops a record from being both
        /// tax exempt and tax on delivery.
        /// </summary>
        private bool _isTaxExempt = false;
        private bool _isTaxOnDelivery = false;
        private string _markupRateGroup = null;
        private string _discountRateGroup = null;
        private string _tradingCurrency = null;
        private string _salesPerson = null;
        private string _salesArea = null;
        private string _secondaryTaxID = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Takes nineteen positional arguments, many of them adjacent strings, so swapping two
        /// still compiles; each argument must line up with the field it is assigned to below.
        /// </summary>
        public FinancialData(Guid companyProfileBlockDetailsId, string accountSystemID, string paymentType, string paymentTerm, decimal creditLimit, string issueMethod,
            string creditStatus, string creditRating, string relationshipRating, string taxRateGroup, string taxID, bool isTaxExempt, bool isTaxOnDelivery, string markupRateGroup,
            string discountRateGroup, string tradingCurrency, string salesPerson, string salesArea, string secondaryTaxID) :
            base(companyProfileBlockDetailsId)
        {
            this._accountSystemID = accountSystemID;
            this._paymentType = paymentType;
            this._paymentTerm = paymentTerm;
            this._creditLimit = creditLimit;
            this._issueMethod = issueMethod;
            this._creditStatus = creditStatus;
            this._creditRating = creditRating;
            this._relationshipRating = relationshipRating;
            this._taxRateGroup = taxRateGroup;
            this._taxID = taxID;
            this._isTaxExempt = isTaxExempt;
            this._isTaxOnDelivery = isTaxOnDelivery;
            this._markupRateGroup = markupRateGroup;
            this._discountRateGroup = discountRateGroup;
            this._tradingCurrency = tradingCurrency;
            this._salesPerson = salesPerson;
            this._salesArea = salesArea;
            this._secondaryTaxID = secondaryTaxID;
        }
        #endregion

        #region Properties

        public string AccountSystemID
        {
            get { return this._accountSystemID; }
        }

        public string PaymentType
        {
            get { return this._paymentType; }
        }

        public string PaymentTerm
        {
            get { return this._paymentTerm; }
        }

        /// <summary>
        /// Returns the stored decimal unchanged; this class does not apply TradingCurrency to it.
        /// </summary>
        public decimal CreditLimit
        {
            get { return this._creditLimit; }
        }

        public string IssueMethod
        {
            get { return this._issueMethod; }
        }

        public string CreditStatus
        {
            get { return this._creditStatus; }
        }

        public string CreditRating
        {
            get { return this._creditRating; }
        }

        public string RelationshipRating
        {
            get { return this._relationshipRating; }
        }

        public string TaxRateGroup
        {
            get { return this._taxRateGroup; }
        }

        public string TaxID
        {
            get { return this._taxID; }
        }

        public bool IsTaxExempt
        {
            get { return this._isTaxExempt; }
        }

        public bool IsTaxOnDelivery
        {
            get { return this._isTaxOnDelivery; }
        }

        public string MarkupRateGroup
        {
            get { return this._markupRateGroup; }
        }

        public string DiscountRateGroup
        {
            get { return this._discountRateGroup; }
        }

        public string TradingCurrency
        {
            get { return this._tradingCurrency; }
        }

        public string SalesPerson
        {
            get { return this._salesPerson; }
        }

        public string SalesArea
        {
            get { return this._salesArea; }
        }

        public string SecondaryTaxID
        {
            get { return this._secondaryTaxID; }
        }
        #endregion
    }

    #endregion

}
