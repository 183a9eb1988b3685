using System;
using System.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.Resources;
using Resource = LormeNix.Infrastructure.Resources.Resource;
using DatabaseExceptions = LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// Checks database availability and compatibility with the installed product version.
    /// </summary>
    public static class DBVersionChecker
    {
        public static void TestDbConnection(IDataContext context)
        {
            try
            {
                SystemInitializer.Initialize<Initializer>();
                DbVersionSettingsManagerBC.TestDbConnection(context);
            }
            catch (Exception ex)
            {
                // Any connection error is rewrapped as an incompatible-version exception, which
                // CheckDBCompatibility reports as DBVersionCheckIncompatible.
                throw new DatabaseExceptions.DatabaseVersionIncompatibleException(
                    String.Format(Resource.Database_Unavailable, DbVersionSettingsManagerBC.GetResourceString(context.Mode)), ex);
            }
        }

        public static bool IsSpecifiedDBMSVersionCompatible(IDataContext context, DatabaseManagementSystemVersion versionToCheck)
        {
            try
            {
                SystemInitializer.Initialize<Initializer>();
                string dbmsVersion = DbVersionSettingsManagerBC.GetDatabaseManagementSystemVersion(context).Trim();
                // Takes the major version, the text before the first dot, so "15.0.2000" gives 15.
                // A version with no dot makes IndexOf return -1, Substring throws, and the catch
                // below returns false.
                int versionNumber = Convert.ToInt32(dbmsVersion.Substring(0, dbmsVersion.IndexOf(".")));
                return (versionNumber >= (int)versionToCheck);
            }
            catch
            {
                // Any failure, including an unreachable server, shows this prompt, so it must only
                // be called where a UI can be shown.
                MessageBoxEx.ShowInformationMessage(Resource.Unknown_DBMS_Version, MessageBoxEx.MessageBoxExButton.OK, null);
                return false;
            }
        }

        public static DBVersionCheckResult CheckDBCompatibility(IDataContext context, bool showErrorMessage)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            DBVersionCheckResult result;
            try
            {
                result = DoDBCompatibilityCheck(context, showErrorMessage);

                // Always check other database first.
                // If we passed, and are in dual mode, and this is our non-current database (ie, we're in primary mode and checking secondary
                // or we're in secondary and checking primary), then go ahead and check the current database as well.
                // Note that if we're in dual mode these need to be up and compatible - we do not want the application to shut down while
                // in secondary mode because someone backed out the new software but left the new schema in place.
                if ((result == DBVersionCheckResult.DBVersionCheckSuccessful) &&
                    DatabaseFactoryWrapper.InDualMode &&
                    (context.Mode == DataContextMode.UseSecondary))
                {
                    // In dual mode, a passing secondary must be followed by a passing primary; the
                    // primary's result replaces the secondary's.
                    result = DoDBCompatibilityCheck(DataContextBuilder.PrimaryContext, showErrorMessage);
                }
            }
            catch (DatabaseExceptions.DatabaseVersionIncompatibleException ex)
            {
                // Covers both a version mismatch and an unreachable database from
                // TestDbConnection.
                result = DBVersionCheckResult.DBVersionCheckIncompatible;
                if (showErrorMessage)
                {
                    // Only show the inner messages if the outer message is same as the inner message (otherwise, it repeats information).
                    string message = ex.Message;
                    Exception innerMost = ex;
                    while (innerMost.InnerException != null)
                    {
                        innerMost = innerMost.InnerException;
                    }
                    string innerMostMessage = innerMost.Message;
                    // Equal messages are shown once; otherwise the root cause comes first and the
                    // outer result is appended.
                    if (innerMostMessage != message)
                    {
                        innerMostMessage = innerMostMessage +
                                           "\r\n\r\nResult:\r\n" + message + "\r\nPlease review the LormeNixEvent.log for more information.";
                    }

                    MessageBoxEx.ShowErrorMessage(innerMostMessage, null);
                }
            }
            catch (ServiceException)
            {
                // A service failure means the version could not be read, which is different from a
                // known mismatch.
                result = DBVersionCheckResult.DBVersionCheckIncomplete;
                if (showErrorMessage)
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(Resource.Database_Cannot_Read_Version_Number, DbVersionSettingsManagerBC.GetResourceString(context.Mode)), null);
                }
            }
            catch (Exception ex)
            {
                // Anything else is not turned into a result, so callers must expect this
                // exception.
                throw new ApplicationException("Unexpected error encountered checking database version.", ex);
            }

            return result;
        }

        private static DBVersionCheckResult DoDBCompatibilityCheck(IDataContext context, bool showErrorMessage)
        {
            var result = DBVersionCheckResult.DBVersionCheckIncomplete;

            string errorMessage = null;
            SystemInitializer.Initialize<Initializer>();
            SysInfo info = SysInfoManagerBC.GetSysInfo(context);
            // The database version is checked before the dataset; a version mismatch therefore
            // hides any dataset mismatch.
            if (LormeNixProductInformation.Instance.IsCompatibleWithDatabaseVersion(info.DBVersion))
            {
                if (LormeNixProductInformation.Instance.IsCompatibleWithDataset(info.Dataset))
                {
                    result = DBVersionCheckResult.DBVersionCheckSuccessful;
                }
                else
                {
                    result = DBVersionCheckResult.DBVersionCheckIncompatible;
                    errorMessage = string.Format(Resource.Database_Incompatible_Dataset, LormeNixProductInformation.Instance.Dataset.ToDisplayString(), info.Dataset.ToDisplayString());
                }
            }
            else
            {
                result = DBVersionCheckResult.DBVersionCheckIncompatible;
                errorMessage = string.Format(Resource.Database_Incompatible_Version, DbVersionSettingsManagerBC.GetResourceString(context.Mode), info.DBVersion, LormeNixProductInformation.Instance.DatabaseVersion);
            }

            if (errorMessage != null)
            {
                // The error is logged even when no message is shown.
                SuiteLogger.Instance.WriteError(errorMessage);
                if (showErrorMessage)
                {
                    // must change the shutdown mode to explicit so when the message box
                    // closes the application does not automatically shutdown
                    var shutdown = System.Windows.Application.Current.ShutdownMode;
                    System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
                    MessageBoxEx.ShowWarningMessage(errorMessage, "");
                    // The caller's shutdown mode is put back after the warning closes.
                    System.Windows.Application.Current.ShutdownMode = shutdown;
                }
            }

            return result;
        }
    }
}
