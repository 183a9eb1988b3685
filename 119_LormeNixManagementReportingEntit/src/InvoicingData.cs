/*
 * Carries three invoice amounts, deposit, net due and back charge, as decimals that can be set
 * through the constructor or later through setters.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class InvoicingData
    {
        private decimal _depositAmount;
        private decimal _netDueAmount;
        private decimal _backChargeAmount;

        public InvoicingData(decimal depositAmount, decimal netDueAmount, decimal backChargeAmount)
        {
            _depositAmount = depositAmount;
            _netDueAmount = netDueAmount;
            _backChargeAmount = backChargeAmount;
        }

        /// <summary>
        /// Leaves all three amounts at zero for callers that fill them in afterwards; nothing
        /// derives net due from the other two.
        /// </summary>
        public InvoicingData()
        {
        }

        public decimal DepositAmount
        {
            get { return _depositAmount; }
            set { _depositAmount = value; }
        }

        public decimal NetDueAmount
        {
            get { return _netDueAmount; }
            set { _netDueAmount = value; }
        }

        public decimal BackChargeAmount
        {
            get { return _backChargeAmount; }
            set { _backChargeAmount = value; }
        }
    }
}
