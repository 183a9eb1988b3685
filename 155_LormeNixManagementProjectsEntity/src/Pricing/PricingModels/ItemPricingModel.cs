/*
 * Attaches a pricing record to an item, using the base class's OwnerDbId property as the foreign
 * key for the Item navigation. ParentId and ParentDbId are read through that navigation, OwnerType
 * marks the record as item-owned, and Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Items;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class ItemPricingModel : Models.BaseModels.BasePricingModel, IPricingRecord
    {
        // This is the base relationship to items.
        public Guid ParentId { get { return this.Item.Id; } }
        /// <summary>
        /// The item's DatabaseId is used directly without unwrapping, so it is not nullable here,
        /// unlike the group and set owners. Item must still be loaded.
        /// </summary>
        public long ParentDbId { get {return this.Item.DatabaseId; } }

        /// <summary>
        /// Binds Item to the base class's OwnerDbId property, the same column that the other
        /// pricing owners use.
        /// </summary>
        [ForeignKey("OwnerDbId")]
        public ItemModel Item { get; internal set; }

        #region Pricing

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.Item;

        #endregion

        /// <summary>
        /// The shallow copy still points at the same Item as the original record.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
