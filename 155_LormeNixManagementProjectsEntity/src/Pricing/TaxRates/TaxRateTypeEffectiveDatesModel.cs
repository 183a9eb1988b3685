/*
 * Stores one dated rate for a tax rate type. A type keeps several of these, and TaxRateTypeModel
 * picks the latest one whose date is not after today as the current rate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TaxRateTypeEffectiveDates")]
    public class TaxRateTypeEffectiveDatesModel : ITaxRateTypeEffectiveDate
    {
        [Column("TaxRateTypeEffectiveDatesId"), Key]
        public Guid Id { get; private set; }

        [Column("TaxRateTypesId"), ForeignKey("TaxRateType")]
        public Guid TaxRateTypeId { get; set; }

        /// <summary>
        /// Compared against DateTime.Today, which is today's local midnight, so a value carrying a
        /// later time of day today counts as still in the future.
        /// </summary>
        [Column("EffectiveDate")]
        public DateTime EffectiveDate { get; set; }

        [Column("RatePercent")]
        public decimal RatePercent { get; set; }

        public TaxRateTypeModel TaxRateType { get; private set; }
    }
}
