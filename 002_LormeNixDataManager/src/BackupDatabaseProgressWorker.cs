using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Backs up the database to the backup file of the arguments.
    /// </summary>
    internal sealed class BackupDatabaseProgressWorker : DatabaseProgressWorker
    {
        public BackupDatabaseProgressWorker()
            : base(Resources.BackupDatabase_Title, Resources.BackupDatabase_Indicator, TelemetryHelper.DatabaseActionType.Backup)
        {
        }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            DataManagerBC.Instance.BackupDatabase(workerArguments, OnPercentComplete);
        }
    }
}
