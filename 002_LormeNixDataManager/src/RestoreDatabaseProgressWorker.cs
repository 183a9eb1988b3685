using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Restores the backup file of the arguments over the database, or into a new database where
    /// the arguments name one.
    /// </summary>
    internal sealed class RestoreDatabaseProgressWorker : DatabaseProgressWorker
    {
        public RestoreDatabaseProgressWorker()
            : base(Resources.RestoreDatabase_Title, Resources.RestoreDatabase_Indicator, TelemetryHelper.DatabaseActionType.Restore)
        {
        }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            DataManagerBC.Instance.RestoreDatabase(workerArguments, OnPercentComplete);
        }
    }
}
