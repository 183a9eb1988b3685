/*
 * Attaches a pricing record to a transaction group. The base class's OwnerDbId property is the
 * foreign key for the TransactionGroup navigation, and the parent accessors and OwnerType let
 * callers treat it like any other pricing record. Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.Invoicing;
using LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Groups;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class InvoiceGroupPricingModel : BasePricingModel, IPricingRecord
    {
        public Guid ParentId { get { return this.TransactionGroup.Id; } }

        /// <summary>
        /// The group's DatabaseId is nullable, so this throws InvalidOperationException when the
        /// group is loaded but not yet given a key.
        /// </summary>
        public long ParentDbId { get { return this.TransactionGroup.DatabaseId.Value; } }

        /// <summary>
        /// This names the base class's OwnerDbId property as the foreign key, so the group's key is
        /// stored in that shared column.
        /// </summary>
        [ForeignKey("OwnerDbId")]
        public TransactionGroupModel TransactionGroup { get; private set; }

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.InvoiceGroup;

        /// <summary>
        /// MemberwiseClone copies fields one level deep, so the copy shares the same
        /// TransactionGroup instance as the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
