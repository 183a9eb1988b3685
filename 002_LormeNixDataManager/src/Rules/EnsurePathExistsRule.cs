/*
 * Passes only when the bound value is a string naming an existing file or directory. A non-string
 * value, null, or a path that exists as neither fails with the rule's Message.
 */
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using System.IO;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// A rule to determine whether a file or folder exists.
    /// </summary>
    public sealed class EnsurePathExistsRule : RuleBase
    {
        #region Public Methods
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (value is string filename)
            {
                // Checking both File.Exists and Directory.Exists lets the same rule accept either
                // a file path or a folder path.
                if (File.Exists(filename) || Directory.Exists(filename))
                {
                    return ValidationResult.ValidResult;
                }
            }

            return new ValidationResult(false, this.Message);
        }
        #endregion
    }
}
