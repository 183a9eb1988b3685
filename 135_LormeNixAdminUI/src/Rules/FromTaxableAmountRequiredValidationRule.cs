/*
 * Fails when any tax rate type in the group requires a from/to range but has no FromTaxableAmount.
 * The loop stops at the first such entry, and the value argument is not read.
 */
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	public class FromTaxableAmountRequiredValidationRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			var taxRateGroupTypes = (Context.DataSource as TaxRateGroupDetailsViewModel).TaxRateGroup.TaxRateTypes;

			foreach (var taxRateGroupType in taxRateGroupTypes)
			{
				if (taxRateGroupType.IsRequiresFromToRange && !taxRateGroupType.FromTaxableAmount.HasValue)
				{
					return new ValidationResult(false, Message);
				}
			}

			return ValidationResult.ValidResult;
		}
	}
}
