/*
 * Holds the pricing settings row for one order transaction: a default markup percent and the
 * margin calculation method. The method is stored as a byte and exposed as an enum through a
 * wrapper property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing
{
    [Table( "BusinessMgmt.TransactionSettings")]
    public class TransactionPriceSettingsModel : ITransactionPricingSetting
    {
        [Column("TransactionSettings_Id"), Key]
        public long TransactionSettingsId { get; private set; }

        [Column("Transactions_Id"), ForeignKey("OrderTransaction")]
        public long TransactionsId { get; private set; }

        [Column("DefaultMarkupPercent")]
        public decimal DefaultMarkupPercent { get; set; }

        /// <summary>
        /// Not mapped. It wraps CalculateMarginPercentMethodByte, which holds the real column
        /// value.
        /// </summary>
        [NotMapped]
        public CalculateMarginPercentMethod CalculateMarginPercentMethod
        {
            get { return (CalculateMarginPercentMethod)this.CalculateMarginPercentMethodByte; }
            // The narrowing cast is unchecked, so enum values above 255 would wrap, and only
            // values from 0 to 255 survive a round trip.
            set { this.CalculateMarginPercentMethodByte = (byte)value; }
        }

        /// <summary>
        /// Its private setter means that only the enum property or the mapper can change it.
        /// </summary>
        [Column("CalculateMarginPercentMethod")]
        public byte CalculateMarginPercentMethodByte { get; private set; }
        public OrderTransactionModel OrderTransaction { get; private set; }
    }
}
