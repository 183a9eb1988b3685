/*
 * Copies a database as a progress worker with two progress cycles. It logs the source and target
 * details, runs the copy through DataManagerBC with progress callbacks, and creates a profile for
 * the new database only if the worker's Result is true afterwards and CreateProfile was requested.
 */
using LormeNix.Domain.LocalDataAccess.Interfaces;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.DatabaseBuilder;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using LormeNix.MasterData.BLL.Common;
using LormeNix.DataManager.Properties;
using LormeNix.DataManager.Commands;

namespace LormeNix.DataManager
{
    internal sealed class CopyDatabaseProgressWorker : DatabaseProgressWorker
    {
      
        public CopyDatabaseProgressWorker()
            : base(Resources.CopyDatabase_Title, Resources.CopyDatabase_Indicator, TelemetryHelper.DatabaseActionType.Copy, 2)
        {
        }
        

        /// <summary>
        /// The source server and database come from the connection builder and the target name
        /// comes from NewDatabaseName; the same connection builder is later used to create the new
        /// profile.
        /// </summary>
        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            ConsoleUtils.WriteToLogOrConsole("Begin database copy." + System.Environment.NewLine +
                                             "\tSource Database Profile Name: " + workerArguments.DatabaseProfile + System.Environment.NewLine +
                                             "\tSQL Server Instance: " + workerArguments.DatabaseConnectionBuilder.DataSource + System.Environment.NewLine +
                                             "\tSource Database Name: " + workerArguments.DatabaseConnectionBuilder.InitialCatalog + System.Environment.NewLine +
                                             "\tTarget Database Name: " + workerArguments.NewDatabaseName,
                                             LogLevel.Info);

            // OnPercentComplete is passed as the progress callback, so the copy drives this
            // worker's progress reporting.
            DataManagerBC.Instance.CopyDatabase(workerArguments, OnPercentComplete);
            if (Result && workerArguments.CreateProfile)
            {
                SharedCommandHelpers.CreateNewDatabaseProfile(workerArguments.DatabaseConnectionBuilder, workerArguments.NewDatabaseName);
            }
            ConsoleUtils.WriteToLogOrConsole("Database copy complete.", LogLevel.Info);

        }
    }
}
