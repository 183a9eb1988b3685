/*
 * Attaches a pricing record to a set. The base class's OwnerDbId property is the foreign key for
 * the Set navigation, the parent accessors read through that navigation, and OwnerType identifies
 * the set owner. Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Sets;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class SetPricingModel : BaseModels.BasePricingModel, IPricingRecord
    {
        public Guid ParentId { get { return this.Set.Id; } }

        /// <summary>
        /// The set's DatabaseId is nullable, so reading this throws InvalidOperationException for a
        /// set without a key. A missing Set throws NullReferenceException.
        /// </summary>
        public long ParentDbId { get { return this.Set.DatabaseId.Value; } }

        #region Pricing

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.Set;

        /// <summary>
        /// This uses the same OwnerDbId column as the other pricing owners. OwnerType is what tells
        /// the owners apart.
        /// </summary>
        [ForeignKey("OwnerDbId")]
        public global::LormeNix.Management.Projects.EntityFramework.Models.Items.SetModel Set { get; internal set; }
        #endregion

        /// <summary>
        /// The shallow copy keeps pointing at the same Set instance.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
