/*
 * Links a transaction group to a set and exposes the group as a priceable package. The Guid and
 * container id values are read through the navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
   [Table("BusinessMgmt.TransactionGroupSets")]
   public class TransactionGroupPackageModel : IPriceableGroupPackage
   {
      /// <summary>
      /// The Guid is the primary key here, while the long id on the next property is only a mapped
      /// column.
      /// </summary>
      [Key]
      [Column("TransactionGroupSetsId")]

      public Guid EntityId { get; private set; }
      [Column("TransactionsGroupSets_Id")]

      public long EntityDbId { get; private set; }

      [Column("Sets_Id")]
      [ForeignKey("Set")]
      public long SetsDbId { get; private set; }

      [Column("TransactionGroups_Id")]
      [ForeignKey("TransactionGroup")]
      public long ContainerDbId { get; private set; }
      /// <summary>
      /// Dereferences the navigation, so it throws NullReferenceException when TransactionGroup is
      /// not loaded. SetsId behaves the same way with Set.
      /// </summary>
      public Guid ContainerId => TransactionGroup.Id;
      public Guid SetsId => Set.Id;



      public SetModel Set { get; private set; }
      public TransactionGroupModel TransactionGroup { get; private set; }


   }
}
