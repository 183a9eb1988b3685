using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Builds the database anew, in place of the existing one, with the dataset of the arguments.
    /// </summary>
    internal sealed class ResetDatabaseProgressWorker : DatabaseBuilderProgressWorker
    {
        public ResetDatabaseProgressWorker()
            : base(Resources.ResetDatabase_Title, Resources.ResetDatabase_Indicator, TelemetryHelper.DatabaseActionType.Reset)
        {
        }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            var task = DataManagerBC.Instance.InstallNewDatabase(DBBuilderAPI, workerArguments.DatabaseConnectionBuilder, workerArguments.CreateContext(true));
            task.Wait();
            Result = task.Result;
        }
    }
}
