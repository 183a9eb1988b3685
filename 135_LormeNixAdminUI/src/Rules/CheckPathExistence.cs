/*
 * Passes a value that is null, empty or not a string. Any other value must name a directory that
 * exists.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Management.Diagnostics;

namespace LormeNix.Admin.UI.Rules
{
	public class CheckPathExistence : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
		    var stringValue = value as string;
		    // The existence check goes through FileSystemLogger.Directory, with "DoValidate"
		    // passed as its second argument.
		    if (!string.IsNullOrEmpty(stringValue) &&
					   !FileSystemLogger.Directory.Exists(stringValue, "DoValidate"))
            {
                return new ValidationResult(false, Message);
            }
            return ValidationResult.ValidResult;
        }
    }
}
