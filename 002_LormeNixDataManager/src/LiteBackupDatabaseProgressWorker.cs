using System.Data.SqlClient;
using LormeNix.DataManager.LiteBackup;
using LormeNix.DataManager.Properties;
using LormeNix.DataManager.Scheduling;

namespace LormeNix.DataManager
{
    /// <summary>
    /// A lite backup: the database is copied to a temporary database, the chosen flush option (or
    /// the scheduled backup's feature) empties the copy, and the copy is backed up to the backup
    /// file of the arguments; the temporary database and its backup go at the end. Runs in three
    /// progress cycles (the copy's backup and restore, the final backup).
    /// </summary>
    internal sealed class LiteBackupDatabaseProgressWorker : DatabaseProgressWorker
    {
        public LiteBackupDatabaseProgressWorker()
            : base(Resources.LiteBackupDatabase_Title, Resources.LiteBackupDatabase_Indicator, TelemetryHelper.DatabaseActionType.LiteBackup, 3)
        {
        }

        /// <summary>The scheduled backup whose feature is performed; null for the user's choice.</summary>
        public ScheduledBackup ScheduledBackup { get; set; }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            string tempDatabase = workerArguments.DatabaseConnectionBuilder.InitialCatalog + "_Lite";
            DatabasePropertyInfo copy = workerArguments.Copy();
            copy.NewDatabaseName = tempDatabase;
            copy.BackupFileName = FilePathViewModel.GetStandardBackupFileName(tempDatabase);
            var tempBuilder = new SqlConnectionStringBuilder(workerArguments.DatabaseConnectionBuilder.ConnectionString) { InitialCatalog = tempDatabase };
            var dac = new LiteBackupDAC(tempBuilder.ConnectionString);
            try
            {
                DataManagerBC.Instance.CopyDatabase(copy, OnPercentComplete);
                string errMessage;
                bool flushed = ScheduledBackup != null
                    ? dac.PerformScheduledLiteBackup(ScheduledBackup, out errMessage)
                    : dac.PerformLiteBackupOption(workerArguments, out errMessage);
                if (!flushed)
                {
                    throw new LiteBackupFailedException(errMessage);
                }
                DatabasePropertyInfo flushedCopy = workerArguments.Copy();
                flushedCopy.DatabaseConnectionBuilder = tempBuilder;
                DataManagerBC.Instance.BackupDatabase(flushedCopy, OnPercentComplete);
            }
            finally
            {
                dac.DeleteTempArtifacts(copy.FullBackupFileName);
            }
        }
    }
}
