/*
 * Holds the money amounts that every invoicing row persists and derives the amount still owed from
 * them. A subclass supplies the table and keys, and the caller passes in the contract price, which
 * is not stored here, whenever the balance must be recomputed.
 */
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
    public abstract class BaseInvoicingModel : ObservableObject
    {
        [Column("PaidAmount")]
        public decimal PaidAmount { get; set; }

        [Column("DepositAmount")]
        public decimal DepositAmount { get; set; }

        [Column("BackChargeAmount")]
        public decimal BackChargeAmount { get; set; }

        [Column("NetDueAmount")]
        public decimal NetDueAmount { get; set; }

        [Column("TaxAmount")]
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// The result is price plus tax minus paid, deposit and back charge. For example, 1000 + 80
        /// − 300 − 200 − 50 gives 530. It goes negative when credits exceed price plus tax. The
        /// other amounts are plain auto-properties that raise no notification, so call this after
        /// changing any of them.
        /// </summary>
        public void UpdateNetDueAmount(decimal totalContractPriceWithDelivery)
        {
            NetDueAmount = totalContractPriceWithDelivery +
                           TaxAmount -
                           PaidAmount -
                           DepositAmount -
                           BackChargeAmount;

            // Only NetDueAmount is announced, because it is the one value this method changes.
            OnPropertyChanged(nameof(NetDueAmount));
        }
    }
}
