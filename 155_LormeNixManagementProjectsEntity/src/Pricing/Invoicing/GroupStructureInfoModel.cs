using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
   /// <summary>
   /// Links one transaction group to one structure and carries that pairing's delivery cost.
   /// </summary>
   [Table("BusinessMgmt.TransactionGroupStructures")]
   public class GroupStructureInfoModel : IGroupStructureInfo, IParentId
   {
      /// <summary>
      /// Gets the sequential database id.
      /// Database generated.
      /// </summary>
      [Column("TransactionGroupStructuresId")]
      public Guid Id { get; private set; }

   /// <summary>
   /// Keyed on the long column; the Guid Id is a separate non-key column.
   /// </summary>
   [Key]
      [Column("TransactionGroupStructures_Id")]
      public long? DatabaseId { get; private set; }

      [Column("TransactionGroups_Id")]
      [ForeignKey("TransactionGroup")]
      public long TransactionGroupId { get; private set; }
      /// <summary>
      /// Settable within the assembly so the structure can be reassigned; the TransactionGroup link
      /// is fixed after load.
      /// </summary>
      [Column("Structures_Id")]
      [ForeignKey("Structure")]
      public long StructuresDbId { get; internal set; }

      [Column("DeliveryCost")] public decimal DeliveryCost { get; set;}

      /// <summary>
      /// Gets the parent item id that this object is contained within.
      /// </summary>
      [NotMapped] 
      public Guid ParentId => TransactionGroup.Id;

      /// <summary>
      /// Gets the transaction object which identifies the parent to this object.
      /// </summary>
      public TransactionGroupModel TransactionGroup { get; private set; }
      /// <summary>
      /// Paired with StructuresDbId; both should point to the same structure.
      /// </summary>
      public StructureModel Structure { get; internal set; }
   }
}
