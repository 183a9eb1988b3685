/*
 * Stores one tax line computed for an order transaction: the type name, authority, rate, amount
 * and effective date. The key combines an identity number with the transaction's key, and the
 * database fills in the creation time. RecordVersion serves as the concurrency token.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TransactionTaxDetails")]
    public class TransactionTaxModel : ITransactionTax
    {
        [Column("TransactionTaxDetailsId")]
        public Guid Id { get; set; }

        /// <summary>
        /// This column and TransactionDbId below together form the composite key, in the order
        /// given. The database assigns this column's value.
        /// </summary>
        [Column("TransactionTaxDetails_Id", Order = 1), Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long? DatabaseId { get; set; }

        [Key]
        [Column("Transactions_Id", Order = 2), ForeignKey("OrderTransaction")]
        public long TransactionDbId { get; set; }

        [Column("EffectiveDate")]
        public DateTime EffectiveDate { get; set; }

        [Column("TypeName")]
        public string TypeName { get; set; }

        [Column("RatePercent")]
        public decimal RatePercent { get; set; }

        [Column("Amount")]
        public decimal TaxAmount { get; set; }

        [Column("TaxingAuthority")]
        public string TaxingAuthority { get; set; }

        /// <summary>
        /// Marked as store-generated, so the database supplies the value and it is read back after
        /// the row is inserted.
        /// </summary>
        [Column("CreatedDate"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public DateTime CreatedDate { get; private set; }

        /// <summary>
        /// The getter always returns the current local time and the setter discards what it
        /// receives, so whatever is read at save time is what gets written.
        /// </summary>
        [Column("LastUpdated")]
        public DateTime? LastUpdated { get => DateTime.Now; private set => _ = value; }

        /// <summary>
        /// As a Timestamp, this is checked on update and delete, so a row changed elsewhere since
        /// it was loaded makes the save fail with a concurrency error.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public byte[] RecordVersion { get; private set; }

        // Background data
        [NotMapped]
        public Guid TransactionId { get; set; }

        public OrderTransactionModel OrderTransaction { get; set; }
    }
}
