/*
 * Fails when the tax rate type's effective dates contain any duplicate. The value being validated
 * is not read.
 */
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	public class EffectiveDateUniqueValidationRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			var taxRateTypeViewModel = ((Context.DataSource) as TaxRateTypeDetailsViewModel);
			var effectiveDates = taxRateTypeViewModel.TaxRateType.EffectiveDates.Select(item => item.EffectiveDate);
			// Duplicates are found by DateTime equality, so two entries on the same day with
			// different times count as distinct.
			if (effectiveDates.Distinct().Count() != effectiveDates.Count())
			{
				return new ValidationResult(false, Message );
			}

			return ValidationResult.ValidResult;
		}
	}
}
