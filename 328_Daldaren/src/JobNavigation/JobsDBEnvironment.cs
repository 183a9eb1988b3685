using System;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

// The program's jobs database environment that the job dialogs take (part 020's file commands hand
// them the services' one); written from the interface and its callers, no part declares a class
// of it.
namespace Daldaren.JobNavigation
{
    /// <summary>
    /// The jobs database as the suite's configuration names it: the default data context (the
    /// primary server, or the secondary one while the suite runs failed over to it).
    /// </summary>
    public class JobsDBEnvironment : IDBEnvironment
    {
        private string connectionString;

        /// <summary>
        /// The server of the jobs database (empty when the configuration names none).
        /// </summary>
        public string Server
        {
            get
            {
                string current = ConnectionString;
                return string.IsNullOrEmpty(current) ? string.Empty : new SqlConnectionStringBuilder(current).DataSource;
            }
        }

        public bool SuppressReadOnlyDialog { get; set; }

        /// <summary>
        /// Forgets the database read from the configuration, so that the next use reads it anew
        /// (after a failover or a change of the configuration).
        /// </summary>
        public void FlushCache()
        {
            connectionString = null;
        }

        /// <summary>
        /// An open connection to the jobs database; the caller closes it.
        /// </summary>
        public SqlConnection GetDefaultJobConnection()
        {
            SqlConnection connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            FlushCache();
        }

        private string ConnectionString
        {
            get
            {
                if (connectionString == null)
                {
                    string configured;
                    DatabaseFactoryWrapper.GetConnectionString(DataContextMode.UseDefault, out configured);
                    connectionString = configured ?? string.Empty;
                }
                return connectionString;
            }
        }
    }
}
