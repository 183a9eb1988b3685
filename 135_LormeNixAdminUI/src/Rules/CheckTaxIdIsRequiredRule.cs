/*
 * Requires a tax ID only when the financials view model's company is marked tax exempt. Any other
 * data source, or a company that is not exempt, passes.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class CheckTaxIdIsRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
			// A tax-exempt company fails only when the value is blank.
			if (!(Context.DataSource is FinancialsViewModel financialsVM) || !financialsVM.CompanyProfileBlockDetails.TaxExempt)
			{
				return ValidationResult.ValidResult;
			}

			// Whitespace-only and non-string values both count as blank.
			if (!string.IsNullOrWhiteSpace(value as string))
			{
				return ValidationResult.ValidResult;
			}

			return new ValidationResult(false, Message);
		}
    }
}
