/*
 * Models a tax rate group that combines its own rate types with those of any groups nested under
 * it through assignment rows. GetAllTaxRateTypes flattens that tree, IsSimpleTaxRate checks that
 * every collected type is a plain percentage, and GetSimpleTaxRate adds up their current rates.
 * Both collections must be loaded before either method is called, because the LINQ chain reads
 * them and each nested group's collections directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates
{
    [Table( "BusinessMgmt.TaxRateGroups")]
    public class TaxRateGroupModel : ITaxRateGroup
    {
        [Column("TaxRateGroupsId"), Key]
        public Guid Id { get; internal set; }

        // Inverse navigation property.
        [InverseProperty("TaxRateGroup")]
        internal ICollection<OrderTransactionModel> OrderTransactions { get; } = new List<OrderTransactionModel>();

        [Column("IsActive")]
        public bool IsActive { get; set; }

        [Column("IsDefault")]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Not mapped and not computed in this class, so it holds only what a caller assigns.
        /// </summary>
        [NotMapped]
        public decimal? RatePercent { get; set; }

        [NotMapped]
        IEnumerable<ITaxRateGroupAssignment> ITaxRateGroup.TaxRateGroupAssignments => TaxRateGroupAssignments;

        [NotMapped]
        IEnumerable<ITaxRateGroupType> ITaxRateGroup.TaxRateGroupTypes => TaxRateGroupTypes;

        /// <summary>
        /// Returns null when any type is not simple. Otherwise it returns the sum of the current
        /// rates, so types at 5 and 2.5 give 7.5. A group with no types passes the All check and
        /// sums to 0 rather than null.
        /// </summary>
        public decimal? GetSimpleTaxRate()
        {
            decimal? taxRate = null;
            // A type with no effective date on or before today has a null
            // CurrentEffectiveDate and adds nothing to the sum.
            if (IsSimpleTaxRate())
                taxRate = this.GetAllTaxRateTypes().Sum(x => x.TaxRateType.CurrentEffectiveDate?.RatePercent);

            return taxRate;
        }

        // Build assignment stuff
        [InverseProperty("TaxRateGroup")]
        protected virtual ICollection<TaxRateGroupTypeModel> TaxRateGroupTypes { get; set; }

        [InverseProperty("ParentTaxRateGroup")]
        protected virtual ICollection<TaxRateGroupAssignment> TaxRateGroupAssignments { get; set; }

        /// <summary>
        /// A type counts as simple only if it has no from/to range, is not tiered, does not tax
        /// other tax, has zero or null additional amount, and uses the Amount option. If any type
        /// fails, the whole group is not simple.
        /// </summary>
        private bool IsSimpleTaxRate()
        {
            return GetAllTaxRateTypes().All(x => !x.IsRequiresFromToRange && !x.IsTieredTax && !x.IsTaxOnTax &&
                                                 x.AdditionalTaxAmount.GetValueOrDefault() == decimal.Zero &&
                                                 x.TaxRateType.TaxRateOptions == TaxRateOptions.Amount);
        }

        /// <summary>
        /// TraverseDepthFirst walks the assignments through each assigned group's own assignments,
        /// and SelectMany gathers the types of every group reached. This group's direct types are
        /// appended last. The query is lazy and is re-evaluated on each enumeration.
        /// </summary>
        public IEnumerable<ITaxRateGroupType> GetAllTaxRateTypes()
        {
            return TaxRateGroupAssignments
                       .TraverseDepthFirst(x => x.AssignedTaxRateGroup.TaxRateGroupAssignments)
                       .SelectMany(x => x.AssignedTaxRateGroup.TaxRateGroupTypes)
                       .Concat(TaxRateGroupTypes);
        }
    }
}
