/*
 * Holds one tax line of an order, with tax name, rate, amount and taxing authority all fixed at
 * construction.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class TaxationData : IntData
    {
        #region Variables
        private readonly string _taxName;
        private readonly decimal _ratePercent;
        private readonly decimal _taxAmount;
        private readonly string _taxingAuthority;
        #endregion

        #region Constructors
        /// <summary>
        /// The base receives the order transaction id, not a separate tax id, so every tax line of
        /// one order carries the same base id. Amount and rate are stored independently, and the
        /// amount is never computed from the rate.
        /// </summary>
        public TaxationData(long orderTransactionId, string taxName, decimal ratePercent, decimal taxAmount, string taxingAuthority)
            : base(orderTransactionId) 
        {
            _taxName = taxName;
            _ratePercent = ratePercent;
            _taxAmount = taxAmount;
            _taxingAuthority = taxingAuthority;
        }
        #endregion Constructors

        #region Properties
        public string TaxName
        {
            get { return _taxName; }
        }

        public decimal RatePercent
        {
            get { return _ratePercent; }
        }

        public decimal TaxAmount
        {
            get { return _taxAmount; }
        }

        public string TaxingAuthority
        {
            get { return _taxingAuthority; }
        }
        #endregion Properties
    }
}
