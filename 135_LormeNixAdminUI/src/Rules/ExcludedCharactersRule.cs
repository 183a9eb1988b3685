/*
 * Rejects any value whose string form contains a caret or a backslash; a null value passes.
 */
using System.Linq;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	public class ExcludedCharactersRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var response = ValidationResult.ValidResult;
			if (value != null)
			{
				var valuetoCompare = value.ToString();

				// Each character is checked separately; any single occurrence of either one fails
				// the value.
				if (valuetoCompare.Contains('^') || valuetoCompare.Contains('\\'))
				{
					response = new ValidationResult(false, Message);
				}
			}
			return response;
		}
	}
}
