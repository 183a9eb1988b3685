using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.EntityFramework.Models.BaseModels
{
    /// <summary>
    /// Generic base for rows of BusinessMgmt.StructureGroupItems. Each row links one item to one
    /// structure group of type T with a quantity.
    /// </summary>
    [Table("BusinessMgmt.StructureGroupItems")]
    public class BaseStructureGroupItemModel<T> : ObservableObject where T : BaseStructureGroupModel
    {
        #region Members

        private ItemModel _item;
        private T _structureGroup;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Item and group are required and throw ArgumentNullException when null. Each instance
        /// gets a fresh Guid and a UTC creation time. DatabaseId is left for the database to
        /// assign.
        /// </summary>
        internal BaseStructureGroupItemModel(ItemModel item, T group, Int32 quantity)
        {
            Item = item ?? throw new ArgumentNullException(nameof(item));
            StructureGroup = group ?? throw new ArgumentNullException(nameof(group));
            Id = Guid.NewGuid();
            CreatedDate = DateTime.UtcNow;
            Quantity = quantity;
        }

        /// <summary>
        /// Builds a row split from an existing one, with the same item and group but a new
        /// quantity, Id and CreatedDate. Only AssociatedGroupItemDatabaseId is carried over. A null
        /// source throws NullReferenceException before the null checks run.
        /// </summary>
        internal BaseStructureGroupItemModel(BaseStructureGroupItemModel<T> groupItemFromSplit, Int32 quantity) : this(groupItemFromSplit.Item, groupItemFromSplit.StructureGroup, quantity)
        {
            AssociatedGroupItemDatabaseId = groupItemFromSplit.AssociatedGroupItemDatabaseId;
        }
        // EF6 Constructor
        internal BaseStructureGroupItemModel() { }

        #endregion

        #region Properties

        /// <summary>
        /// Database identity column corresponding to the associated database identity of this object.
        /// </summary>
        [Column("AssociatedStructureGroupItems_Id")]
        public Int64? AssociatedGroupItemDatabaseId { get; private set; }

        /// <summary>
        /// Gets or sets the creation date time.
        /// </summary>
        [Column("CreateDate")]
        public DateTime CreatedDate { get; internal set; }

        /// <summary>
        /// Database unique identifier
        /// </summary>
        [Key]
        [Column("StructureGroupItems_Id")]
        public Int64 DatabaseId { get; private set; }

        /// <summary>
        /// Gets or sets the structure group item unique identifier.
        /// </summary>
        [Column("StructureGroupItemsId")]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets or sets the associated child item to be included in the building of this structure.
        /// </summary>
        [Required]
        public ItemModel Item
        {
            get { return _item; }
            set
            {
                // The foreign key is copied only when the item changes to a non-null value.
                // Assigning null leaves ItemDatabaseId as it was.
                if (Set(ref _item, value) && value != null) {
                    ItemDatabaseId = value.DatabaseId;
                }
            }
        }

        /// <summary>
        /// Gets the item database identifier.
        /// </summary>
        [Column("Items_Id")]
        [ForeignKey(nameof(Item))]
        public Int64 ItemDatabaseId { get; private set; }

        /// <summary>
        /// Gets or sets the order for the item to appear in the structure group list.
        /// </summary>
        [Column("ItemOrder")]
        public Int16 Order { get; set; }

        /// <summary>
        /// Gets or sets the order for the item to appear in the structure group list along with all of its child items.
        /// </summary>
        [Column("ProjectGroupItemOrder")]
        public Int16 ProjectGroupItemOrder { get; set; }

        /// <summary>
        /// Gets or sets the quantity of the associated item to be included in the building of this structure.
        /// </summary>
        [Column("Quantity")]
        public Int32 Quantity { get; internal set; }

        /// <summary>
        /// Gets or sets the record version.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public Byte[] RecordVersion { get; internal set; }

        /// <summary>
        /// Gets or sets the structure group associated with this structure item object.
        /// </summary>
        [Required]
        public T StructureGroup
        {
            get { return _structureGroup; }
            set
            {
                // Same rule as Item. The group's DatabaseId is copied at assignment time, and null
                // leaves StructureGroupDatabaseId unchanged.
                if (Set(ref _structureGroup, value) && value != null) {
                    StructureGroupDatabaseId = _structureGroup.DatabaseId;
                }
            }
        }

        /// <summary>
        /// Gets the structure group database identifier.
        /// </summary>
        [Column("StructureGroups_Id")]
        [ForeignKey(nameof(StructureGroup))]
        public Int64 StructureGroupDatabaseId { get; set; }

        #endregion
    }
}
