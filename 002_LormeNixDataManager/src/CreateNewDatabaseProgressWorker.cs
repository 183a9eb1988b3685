/*
 * Installs a new database through the worker's DatabaseBuilderAPI. It blocks until the install
 * task finishes, records the outcome as the worker's Result, and creates a profile when the
 * install succeeded and one was requested.
 */
using LormeNix.Domain.ValueObjects.Clients;
using LormeNix.DataManager.Commands;
using LormeNix.DataManager.Properties;
using DataManagerResources = LormeNix.DataManager.Properties.Resources;

namespace LormeNix.DataManager
{
    internal sealed class CreateNewDatabaseProgressWorker : DatabaseBuilderProgressWorker
    {
        public CreateNewDatabaseProgressWorker()
            : base(Resources.CreateNewDatabase_Title, Resources.CreateNewDatabase_Indicator, TelemetryHelper.DatabaseActionType.New)
        {
        }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            CreateNewDatabase(this, workerArguments);
        }

        /// <summary>
        /// Static and taking any DatabaseBuilderProgressWorker, so other workers can reuse it with
        /// their own API instance and progress reporting.
        /// </summary>
        internal static void CreateNewDatabase(DatabaseBuilderProgressWorker worker, DatabasePropertyInfo dbPropInfo)
        {
            var task = DataManagerBC.Instance.InstallNewDatabase(worker.DBBuilderAPI, dbPropInfo.DatabaseConnectionBuilder, dbPropInfo.CreateContext());
            // Wait blocks the calling thread until the install finishes, so Result is set only
            // once the outcome is known.
            task.Wait();
            bool installed = task.Result;
            if (installed && dbPropInfo.CreateProfile)
            {
                // The profile uses the same connection builder; a null name is passed, unlike the
                // copy worker, which passes the new database name.
                SharedCommandHelpers.CreateNewDatabaseProfile(dbPropInfo.DatabaseConnectionBuilder, null);
            }
            worker.Result = installed;
        }
    }
}
