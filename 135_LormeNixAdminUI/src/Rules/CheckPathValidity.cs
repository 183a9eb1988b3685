using System.Globalization;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Management.Diagnostics;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking the validity of a given file path.
    /// </summary>
    public class CheckPathValidity: RuleBase
    {
        /// <summary>
        /// Validates the specified path.
        /// </summary>
        /// <param name="value">The provided file path.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // A null, non-string or empty value always fails, before any disk lookup is made.
            string path = value as string;
            if (string.IsNullOrEmpty(path))
            {
                return new ValidationResult(false, Message);
            }

            // The name check below runs only for paths that do not already exist as a directory;
            // an existing directory is accepted as is.
            if (!FileSystemLogger.Directory.Exists(path, "DoValidate"))
            {
                const string pattern = @"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\?*:\""<>;|/]+$";
                // Reserved device names, names starting with a dot, control characters and
                // ?*:"<>;| fail, as does any doubled backslash.
                if (!Regex.IsMatch(path, pattern, RegexOptions.CultureInvariant) || path.Contains("\\\\"))
                {
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
