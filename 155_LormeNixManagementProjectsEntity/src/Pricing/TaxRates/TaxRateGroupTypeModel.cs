/*
 * Places one tax rate type in a group with the settings that apply there: list position, tier and
 * tax-on-tax flags, an optional taxable range and an additional amount. TaxRateGroupModel reads
 * these to decide whether a group is a simple percentage, and it reaches the rate through the
 * TaxRateType navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TaxRateGroupTypes")]
    public class TaxRateGroupTypeModel : ITaxRateGroupType
    {
        [Column("TaxRateGroupTypesId"), Key]
        public Guid Id { get; private set; }

        [Column("TaxRateGroupsId"), ForeignKey("TaxRateGroup")]
        public Guid TaxRateGroupId { get; private set; }

        [Column("TaxRateTypesId"), ForeignKey("TaxRateType")]
        public Guid TaxRateTypeId { get; private set; }

        [Column("ListOrder")]
        public int SequenceOrder { get; set; }

        /// <summary>
        /// True only when both bounds are set and the upper one is non-zero. So 0 to 1000 counts as
        /// a range, 0 to 0 does not, and a missing bound never does.
        /// </summary>
        [NotMapped]
        public bool IsRequiresFromToRange => FromTaxableAmount.HasValue && ToTaxableAmount.HasValue
                                                                        && ToTaxableAmount != decimal.Zero;

        [Column("IsTieredTax")]
        public bool IsTieredTax { get; set; }

        [Column("IsTaxOnTax")]
        public bool IsTaxOnTax { get; set; }

        [Column("FromTaxableAmount")]
        public decimal? FromTaxableAmount { get; set; }

        [Column("ToTaxableAmount")]
        public decimal? ToTaxableAmount { get; set; }

        /// <summary>
        /// A null value is treated as zero by the simplicity check in TaxRateGroupModel.
        /// </summary>
        [Column("AdditionalTaxAmount")]
        public decimal? AdditionalTaxAmount { get; set; }

        public TaxRateGroupModel TaxRateGroup { get; private set; }
        public virtual TaxRateTypeModel TaxRateType { get; private set; }

        /// <summary>
        /// Exposes the concrete type navigation through the interface, which is how the group
        /// reaches CurrentEffectiveDate.
        /// </summary>
        ITaxRateType ITaxRateGroupType.TaxRateType => TaxRateType;
    }
}
