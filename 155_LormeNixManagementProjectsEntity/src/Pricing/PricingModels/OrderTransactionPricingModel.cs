/*
 * Attaches a pricing record to an order transaction through the base class's OwnerDbId foreign
 * key. Parent identifiers are read through the loaded OrderTransaction navigation, OwnerType tags
 * the record, and Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class OrderTransactionPricingModel : BaseModels.BasePricingModel, IPricingRecord
    {
        /// <summary>
        /// NotMapped keeps these navigation-derived values out of the table, and reading them needs
        /// OrderTransaction loaded.
        /// </summary>
        [NotMapped]
        public Guid ParentId { get { return this.OrderTransaction.Id; } }

        [NotMapped]
        public long ParentDbId { get { return this.OrderTransaction.DatabaseId; } }

        [ForeignKey("OwnerDbId")]
        public OrderTransactionModel OrderTransaction { get; internal set; }

        #region Pricing

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.OrderTransaction;

        #endregion Pricing

        /// <summary>
        /// MemberwiseClone leaves the copy sharing the original's OrderTransaction reference.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
