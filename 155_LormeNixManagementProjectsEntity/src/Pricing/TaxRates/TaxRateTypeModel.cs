/*
 * Defines a named tax rate from a taxing authority, with an option stored as a short and a history
 * of dated rates. CurrentEffectiveDate picks the rate in force today, and group models sum that
 * rate when a group is simple.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TaxRateTypes")]
    public class TaxRateTypeModel : ITaxRateType
    {
        [Column("TaxRateTypesId"), Key]
        public Guid Id { get; private set; }

        [Column("BlocksId")]
        public Guid ConfigurationBlockId { get; set; }

        [Column("IsActive")]
        public bool IsActive { get; set; }

        [Column("TypeName")]
        public string Name { get; set; }

        [Column("TaxingAuthority")]
        public string TaxingAuthority { get; set; }

        /// <summary>
        /// The raw column behind TaxRateOptions. The property below casts to and from this value.
        /// </summary>
        [Column("TaxRateOptions")]
        public short TaxRateOptionsByte { get; private set; }

        [NotMapped]
        public IConfigurationBlock ConfigurationBlock { get; private set; }

        [NotMapped]
        public TaxRateOptions TaxRateOptions
        {
            // The cast does no range check, so a stored number with no matching enum member comes
            // back as that bare value.
            get { return (TaxRateOptions)this.TaxRateOptionsByte; }
            set { this.TaxRateOptionsByte = (short)value; }
        }

        [InverseProperty("TaxRateType")]
        protected virtual ICollection<TaxRateTypeEffectiveDatesModel> EffectiveDates { get; private set; }

        /// <summary>
        /// Sorts ascending, drops dates after today and takes the last, which is the latest date on
        /// or before today. With entries for last month and next month, it returns last month's. It
        /// returns null when none qualify, and on equal dates the stable sort makes the
        /// later-listed entry win.
        /// </summary>
        public ITaxRateTypeEffectiveDate CurrentEffectiveDate => this.EffectiveDates
                                                                     .OrderBy(x => x.EffectiveDate)
                                                                     .Where(x => x.EffectiveDate <= DateTime.Today)
                                                                     .LastOrDefault();
    }
}
