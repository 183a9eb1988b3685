/*
 * Links an item to a transaction group with a quantity, as a row of a join table. The two foreign
 * keys, Owner_Id for the item and TransactionGroups_Id for the group, back the Item and
 * TransactionGroup navigations. The interface members ContainerId, ParentId and ItemId are read
 * through those navigations, so they need the related entities loaded. Quantity and the keys can
 * only be set from inside the class or by the mapper.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing
{
    [Table( "BusinessMgmt.TransactionGroupItems")]
    public class TransactionGroupItemModel : IPriceableGroupItem
    {
        [Column("TransactionGroupItemsId")]
        public Guid EntityId { get; private set; }

        [Column("TransactionGroupItems_Id"), Key]
        public long EntityDbId { get; private set; }

        /// <summary>
        /// The item this row belongs to is stored under the Owner_Id column, which is the foreign
        /// key for the Item navigation.
        /// </summary>
        [Column("Owner_Id"), ForeignKey("Item")]
        public long ContainerDbId { get; private set; }

        [Column("TransactionGroups_Id"), ForeignKey("TransactionGroup")]
        public long TransactionGroupId { get; private set; }

        [Column("Quantity")]
        public int Quantity { get; private set; }

        [Column("PricingIncludeNotDistributed")]
        public bool PricingIncludeNotDistributed { get; set; }

        #region Interface Members

        /// <summary>
        /// ContainerId and ParentId below both return the group's Id, so the group is the container
        /// and parent for this item row.
        /// </summary>
        [NotMapped]
        public Guid ContainerId { get { return this.TransactionGroup.Id; } }

        public Guid ParentId { get { return this.TransactionGroup.Id; } }

        /// <summary>
        /// Returns the linked item's Id and throws if Item is not loaded.
        /// </summary>
        [NotMapped]
        public Guid ItemId { get { return this.Item.Id; } }

        #endregion Interface Members

        public ItemModel Item { get; private set; }
        public TransactionGroupModel TransactionGroup { get; private set; }
    }
}
