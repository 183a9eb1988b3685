/*
 * Validates by passing the value and culture to whatever rule the linked BindableValidationRule
 * holds at that moment, so a bound rule can change after the binding is set up. A missing holder
 * or a missing rule counts as valid, with empty error content.
 */
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Validation
{
	public class DynamicValidationRule : ValidationRule
	{
		private BindableValidationRule _bindableValidationRule;

		#region Rule

		public BindableValidationRule Rule
		{
			get { return _bindableValidationRule; }
			set { _bindableValidationRule = value; }
		}
		#endregion

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (_bindableValidationRule != null)
			{
				var validationRule = _bindableValidationRule.Rule;
				if (validationRule != null)
				{
					return validationRule.Validate(value, cultureInfo);
				}
			}

			return new ValidationResult(true, string.Empty);
		}
	}
}
