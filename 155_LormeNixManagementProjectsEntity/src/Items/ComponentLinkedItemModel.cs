using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   /// <summary>
   /// EntityFramework database model for linked item detail.
   /// Linked items are Assembly accessory items.
   /// </summary>
   [Table("BusinessMgmt.ComponentLinkedItems")]
   public sealed class ComponentLinkedItemModel
   {
      /// <summary>
      /// Optional link; null means no associated item.
      /// </summary>
      [Column("AssociatedItems_Id")]
      [ForeignKey(nameof(AssociatedItem))]
      public long? AssociatedItemDatabaseId { get; private set; }

      /// <summary>
      /// Navigation property.
      /// </summary>
      public ItemModel AssociatedItem { get; private set; }

      /// <summary>
      /// Navigation property, internally managed.
      /// </summary>
      public ComponentModel Component { get; internal set; }

      /// <summary>
      /// Second part of the composite key; Order = 1 follows Items_Id.
      /// </summary>
      [Column("ComponentItems_Id", Order = 1)]
      [ForeignKey(nameof(Component))]
      [Key]
      public long ComponentDatabaseId { get; private set; }
      /// <summary>
      /// The item and component pair is unique, so an accessory appears once per component.
      /// </summary>
      public ItemModel Item { get; private set; }

      /// <summary>
      /// Primary key relationship managed through Item and Component FKs.
      /// </summary>
      [Column("Items_Id", Order = 0)]
      [ForeignKey(nameof(Item))]
      [Key]
      public long ItemDatabaseId { get; private set; }
   }
}
