using System.Data.SqlClient;
using LormeNix.DataManager.Properties;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Installs new databases: the one the command line names or, where it names none, each
    /// configured database (primary and secondary) that is set.
    /// </summary>
    internal sealed class InstallDatabasesProgressWorker : DatabaseBuilderProgressWorker
    {
        private readonly bool _installConfiguredDatabases;

        public InstallDatabasesProgressWorker(bool installConfiguredDatabases)
            : base(Resources.CreateNewDatabase_Title, Resources.InstallDatabase_Indicator, TelemetryHelper.DatabaseActionType.Install)
        {
            _installConfiguredDatabases = installConfiguredDatabases;
        }

        protected override void DoWork(DatabasePropertyInfo workerArguments)
        {
            if (!_installConfiguredDatabases)
            {
                CreateNewDatabaseProgressWorker.CreateNewDatabase(this, workerArguments);
                return;
            }
            bool installed = true;
            foreach (bool primary in new[] { true, false })
            {
                string connectionString = DatabaseHelper.GetConfiguredConnectionString(primary);
                if (!string.IsNullOrEmpty(connectionString))
                {
                    DatabasePropertyInfo info = workerArguments.Copy();
                    info.DatabaseConnectionBuilder = new SqlConnectionStringBuilder(connectionString);
                    CreateNewDatabaseProgressWorker.CreateNewDatabase(this, info);
                    installed &= Result;
                }
            }
            Result = installed;
        }
    }
}
