using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	/// <summary>
	/// ConditionallyRequiredFieldsRule.  This is for when the "Manage Security Settings" check box is checked.  This will then provide a error border around specific fields to indicate that they are now required.  
	/// NOTE we will not use the MandatoryFieldValidationRule as that protects the admin for the required serial numbers by preventing the OK button to be enabled.  
	/// </summary>
	public class ConditionallyRequiredFieldsRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			// Fields are required only while the data item reports that security settings fields
			// are required; otherwise any value passes.
			if (!(DataItem is Security.ISecuritySettingsConditionallyRequiredFields requiredFields) || !requiredFields.IsSecuritySettingsFieldRequired)
			{
				return ValidationResult.ValidResult;
			}

			// Only null or empty fails here; a whitespace-only string is accepted.
			if (!string.IsNullOrEmpty(value as string))
			{
				return ValidationResult.ValidResult;
			}

			return new ValidationResult(false, Message);
		}
	}
}
