/*
 * Attaches a pricing record to a transaction service through the base class's OwnerDbId foreign
 * key. ParentId and ParentDbId read the loaded Service navigation, OwnerType reports
 * TransactionService, and Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class ServiceItemPricingModel : BaseModels.BasePricingModel, IPricingRecord
    {
        // This is the base relationship to items.
        public Guid ParentId { get { return this.Service.Id; } }

        /// <summary>
        /// The service's DatabaseId is nullable, so this throws InvalidOperationException when the
        /// service has no key yet.
        /// </summary>
        public long ParentDbId { get { return this.Service.DatabaseId.Value; } }

        /// <summary>
        /// OwnerDbId is the foreign key here as well, so the owner type decides which table the
        /// stored key refers to.
        /// </summary>
        [ForeignKey("OwnerDbId")]
        public global::LormeNix.Management.Projects.EntityFramework.Models.Items.TransactionServiceModel Service { get; internal set; }

        #region Pricing

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.TransactionService;

        #endregion

        /// <summary>
        /// The copy shares the Service reference with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
