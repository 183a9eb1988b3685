/*
 * Represents one group within an order transaction and implements the priceable invoice group
 * interface. It gathers pricing, invoicing, structure info, items and packages through inverse
 * collections. Where the interface exposes a single record, it takes the first element of the
 * matching collection or null. The system manage level is stored as a byte and exposed as an enum
 * through a pass-through property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
   /// <summary>
   /// EntityFramework implementation of IPriceableInvoiceGroup.
   /// </summary>
   [Table("BusinessMgmt.TransactionGroups")]

   public class TransactionGroupModel : IPriceableInvoiceGroup, IParentId
   {
      /// <summary>
      /// Gets the sequential database id.
      /// Database generated.
      /// </summary>
      [Column("TransactionGroupsId")]
      public Guid Id { get; internal set; }

   /// <summary>
   /// The nullable long key sits alongside the Guid Id; the long is the primary key.
   /// </summary>
   [Key]
      [Column("TransactionGroups_Id")]
      public long? DatabaseId { get; internal set; }

      /// <summary>
      /// Foreign key to the owning order transaction; ParentId reads that transaction's Id.
      /// </summary>
      [Column("Transactions_Id")]
      [ForeignKey("OrderTransaction")]
      public long TransactionId { get; private set; }

      [Column("SystemManaged")]
      public byte SystemManageLevelByte { get; private set; }
      /// <summary>
      /// Holds no state of its own: the getter casts the stored byte, and the setter writes the
      /// cast value straight back to the byte column.
      /// </summary>
      [NotMapped]
      public GroupManageLevel SystemManageLevel
      {
         get { return (GroupManageLevel)SystemManageLevelByte; }
         set { SystemManageLevelByte = (byte)value; }
      }
      /// <summary>
      /// Compares the underlying numeric values, so Assembly and any level numerically above it
      /// count as system managed.
      /// </summary>
      [NotMapped] public bool IsSystemManaged => (int)SystemManageLevel >= (int)GroupManageLevel.Assembly;
      /// <summary>
      /// Returns null for an empty collection; otherwise it returns the first record in enumeration
      /// order, which nothing here sorts.
      /// </summary>
      [NotMapped]
      public IPricingRecord Pricing => !Pricings.Any() ? null : Pricings.First();


      /// <summary>
      /// Gets the parent item id that this object is contained within.
      /// </summary>
      [NotMapped] public Guid ParentId => OrderTransaction.Id;

      /// <summary>
      /// Gets the transaction object which identifies the parent to this object.
      /// </summary>
      public OrderTransactionModel OrderTransaction { get; private set; }

      /// <summary>
      /// Foreign key relationship with InvoiceGroupPricing records.
      /// </summary>

      [InverseProperty("TransactionGroup")]
      internal ICollection<InvoiceGroupPricingModel> Pricings { get; } = new List<InvoiceGroupPricingModel>();

      /// <summary>
      /// Copies the items into a new list and lazily appends the packages, so items always come
      /// before packages. For example, 3 items and 2 packages yield 5 members, with the packages
      /// enumerated only when the consumer reaches them.
      /// </summary>
      IEnumerable<IPriceableGroupMember> IPriceableInvoiceGroup.GroupItems => new List<IPriceableGroupMember>(GroupItems).Concat(GroupPackages);

      [InverseProperty("TransactionGroup")]
      internal ICollection<GroupInvoicingModel> Invoicings { get; } = new List<GroupInvoicingModel>();
      [InverseProperty("TransactionGroup")]
      internal ICollection<GroupStructureInfoModel> StructureGroupInfos { get; } = new List<GroupStructureInfoModel>();

      /// <summary>
      /// Returns the first invoicing record, or null when there is none.
      /// </summary>
      public IInvoicing Invoicing => Invoicings.FirstOrDefault();

      [InverseProperty("TransactionGroup")]
      internal ICollection<TransactionGroupItemModel> GroupItems { get; } = new List<TransactionGroupItemModel>();
      [InverseProperty("TransactionGroup")]
      internal ICollection<TransactionGroupPackageModel> GroupPackages { get; } = new List<TransactionGroupPackageModel>();

      /// <summary>
      /// Returns the first structure info row, or null when the group has none.
      /// </summary>
      public IGroupStructureInfo GetSystemStructureInfo()
      {
         return StructureGroupInfos.FirstOrDefault();
      }


   }
}
