/*
 * Attaches a pricing record to a structure through the base class's OwnerDbId foreign key. Parent
 * identifiers come from the loaded Structure navigation, and Clone makes a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.PricingModels
{
    public class StructurePricingModel : BaseModels.BasePricingModel, IPricingRecord
    {
        public Guid ParentId { get { return this.Structure.Id; } }

        /// <summary>
        /// The structure's DatabaseId is read without unwrapping, so it is not nullable. Structure
        /// must still be loaded.
        /// </summary>
        public long ParentDbId { get { return this.Structure.DatabaseId; } }

        #region Pricing

        [NotMapped]
        public PricingOwnerType OwnerType => PricingOwnerType.Structure;

        [ForeignKey("OwnerDbId")]
        public StructureModel Structure { get; internal set; }

        #endregion

        /// <summary>
        /// MemberwiseClone shares the Structure reference with the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
