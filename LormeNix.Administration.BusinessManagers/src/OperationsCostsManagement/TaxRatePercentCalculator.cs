using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The rate percent of a tax rate group: its tax rate types' current rates and its assigned
    /// groups' percents, added in sequence order; a tax-on-tax type is charged on the amount with
    /// the taxes before it. A group whose charge depends on the taxable amount (a tiered type, a
    /// from-to range, an added fixed amount) has no single percent: null.
    /// </summary>
    public class TaxRatePercentCalculator : ITaxRatePercentCalculator
    {
        public decimal? CalculateRatePercentForTaxRateGroup(ITaxRateGroup taxRateGroup)
        {
            if (taxRateGroup == null)
            {
                return null;
            }

            var parts = taxRateGroup.TaxRateGroupTypes.Cast<ITaxRateRelationship>()
                .Concat(taxRateGroup.TaxRateGroupAssignments)
                .OrderBy(part => part.SequenceOrder);

            decimal total = 0m;
            foreach (ITaxRateRelationship part in parts)
            {
                if (part is TaxRateGroupType type)
                {
                    if (type.IsTieredTax || type.IsRequiresFromToRange || (type.AdditionalTaxAmount ?? 0m) != 0m)
                    {
                        return null;
                    }

                    decimal rate = type.TaxRateType?.CurrentEffectiveDate?.RatePercent ?? 0m;
                    total += type.IsTaxOnTax ? rate * (100m + total) / 100m : rate;
                }
                else if (part is ITaxRateGroupAssignment assignment && assignment.AssignedTaxRateGroup != null)
                {
                    decimal? assigned = CalculateRatePercentForTaxRateGroup(assignment.AssignedTaxRateGroup);
                    if (assigned == null)
                    {
                        return null;
                    }

                    total += assigned.Value;
                }
            }

            return total;
        }
    }
}
