/*
 * Rejects a database name that already exists on the target server. DoValidate does not read the
 * bound value; it takes the name from the context's data source. A FilePathViewModel supplies
 * NewDatabaseName only in copy or restore mode and only when that name is not blank. A
 * DatabaseBuildingViewModel supplies SelectedDatabase only when CanEditDatabaseName is true.
 * IsDBUnique then asks the server returned by DataManagerBC whether a database of that name
 * exists. Any other data source, and every skipped case, passes.
 */
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Helpers;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// A rule to determine whether a database file chosen to create already exists.
    /// </summary>
    public sealed class DatabaseNameAlreadyExistsRule : RuleBase
    {
        #region Public Methods

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (this.Context.DataSource is FilePathViewModel filePathViewModel)
            {
                if (filePathViewModel.IsCopyOrRestoreMode && !string.IsNullOrWhiteSpace(filePathViewModel.NewDatabaseName))
                {
                    return this.IsDBUnique(filePathViewModel.DatabasePropertyInfo, filePathViewModel.NewDatabaseName);
                }
            }
            else if (this.Context.DataSource is DatabaseBuildingViewModel databaseBuildingViewModel)
            {
                if (databaseBuildingViewModel.CanEditDatabaseName)
                {
                    return this.IsDBUnique(databaseBuildingViewModel.DatabasePropertyInfo, databaseBuildingViewModel.SelectedDatabase);
                }
            }

            return ValidationResult.ValidResult;
        }

        private ValidationResult IsDBUnique(DatabasePropertyInfo dbPropertyInfo, string dbName)
        {
            // Without a DatabasePropertyInfo or connection builder there is no server to ask, so
            // the name passes rather than failing.
            var connectionBuilder = dbPropertyInfo?.DatabaseConnectionBuilder;

            if (connectionBuilder is not null)
            {
                Microsoft.SqlServer.Management.Smo.Server dbServer = DataManagerBC.Instance.GetServer(connectionBuilder, false);
                // A non-null entry under dbName in the server's Databases collection means the
                // name is taken, so the rule fails with its Message.
                if (dbServer.Databases[dbName] is not null)
                {
                    return new ValidationResult(false, this.Message);
                }
            }

            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
