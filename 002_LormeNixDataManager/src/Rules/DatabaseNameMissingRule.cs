/*
 * Fails when the database name the context's data source will use is blank. For a
 * FilePathViewModel the check applies only in copy or restore mode and only when IsNewDatabase is
 * set. For a DatabaseBuildingViewModel it applies whenever SelectedDatabase is null, empty or
 * whitespace. The bound value is never read, and any other data source passes.
 */
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Helpers;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// A rule to determine whether a database filename is empty.
    /// </summary>
    public class DatabaseNameMissingRule : RuleBase
    {
        #region Public Methods
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (this.Context.DataSource is FilePathViewModel)
            {
                FilePathViewModel viewModel = (FilePathViewModel)this.Context.DataSource;
                if (viewModel.IsCopyOrRestoreMode && viewModel.IsNewDatabase && string.IsNullOrWhiteSpace(viewModel.NewDatabaseName))
                {
                    return new ValidationResult(false, this.Message);
                }
            }
            else if (this.Context.DataSource is DatabaseBuildingViewModel && 
                string.IsNullOrWhiteSpace(((DatabaseBuildingViewModel)this.Context.DataSource).SelectedDatabase))
            {
                return new ValidationResult(false, this.Message);
            }

            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
