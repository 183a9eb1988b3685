/*
 * Records invoicing for an order transaction, on top of the shared invoicing base. Its owner id is
 * a nullable view over the required transaction foreign key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
   [Table("BusinessMgmt.TransactionInvoicing")]
   public class TransactionInvoicingModel : BaseInvoicingModel, IInvoicing
   {
      [Column("TransactionInvoicingId")]
      public Guid Id { get; private set; }

   [Column("TransactionInvoicing_Id")]
      [Key]
      public long? DatabaseId { get; private set; }

      [Column("Transactions_Id")]
      [ForeignKey(nameof(OrderTransaction))]
      public long TransactionDbId { get; private set; }

      [NotMapped]
      public Guid ParentId => OrderTransaction.Id;

      /// <summary>
      /// Adapts the non-nullable foreign key to a nullable owner id. The getter never returns null.
      /// Setting null throws InvalidOperationException, because of value.Value.
      /// </summary>
      [NotMapped]
      public long? OwnerDbId
      {
         get => TransactionDbId;
         set => TransactionDbId = value.Value;
      }
      public OrderTransactionModel OrderTransaction { get; private set; }

   }
}
