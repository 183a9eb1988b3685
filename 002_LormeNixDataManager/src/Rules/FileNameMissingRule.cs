using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Helpers;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// A rule to determine whether a database filename is empty.
    /// </summary>
    public class FileNameMissingRule : RuleBase
    {
        #region Public Methods
        /// <summary>
        /// Requires a backup file name in every mode except copy.
        /// </summary>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (this.Context.DataSource is FilePathViewModel)
            {
                FilePathViewModel viewModel = (FilePathViewModel)this.Context.DataSource;
                // This rule doesn't make sense in copy mode since there is no backup file info
                if (!viewModel.IsCopyMode && string.IsNullOrWhiteSpace(viewModel.DatabasePropertyInfo.BackupFileName))
                {
                    return new ValidationResult(false, this.Message);
                }
            }

            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
