/*
 * Persists invoicing amounts for one transaction group. The group's key is stored in
 * TransactionGroupDbId and exposed through the invoicing interface as OwnerDbId, while ParentId is
 * read through the loaded TransactionGroup navigation. The Guid Id is a separate column from the
 * numeric DatabaseId key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
    [Table( "BusinessMgmt.TransactionGroupInvoicing")]
    public class GroupInvoicingModel : BaseInvoicingModel, IInvoicing
    {
        [Column("TransactionGroupInvoicingId")]
        public Guid Id { get; private set; }

        /// <summary>
        /// The numeric row key is nullable, and it is distinct from the Guid Id above.
        /// </summary>
        [Key]
        [Column("TransactionGroupInvoicing_Id")]
        public long? DatabaseId { get; private set; }

        #region Interface members and Access

        [Column("TransactionGroups_Id"), ForeignKey("TransactionGroup")]
        public long TransactionGroupDbId { get; private set; }

        /// <summary>
        /// Reads through the navigation, so TransactionGroup must be loaded or this throws.
        /// </summary>
        [NotMapped]
        public Guid ParentId { get { return this.TransactionGroup.Id; } }

        /// <summary>
        /// This is an alias for TransactionGroupDbId. Setting null throws InvalidOperationException
        /// from Nullable.Value, because the underlying foreign key is not nullable.
        /// </summary>
        [NotMapped]
        public long? OwnerDbId { get => this.TransactionGroupDbId; set => this.TransactionGroupDbId = value.Value; }

        public TransactionGroupModel TransactionGroup { get; internal set; }
        #endregion
    }
}
