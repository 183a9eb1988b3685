// Stand-in for Enterprise Library's Data block: a database made from a configuration source's
// "connectionStrings" section. The connection itself is handed on to the ADO.NET provider that
// the settings name (System.Data.SqlClient for the suite).
using System;
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>Makes databases from the connection strings of a configuration source.</summary>
    public class DatabaseProviderFactory
    {
        private readonly IConfigurationSource _configurationSource;

        public DatabaseProviderFactory(IConfigurationSource configurationSource)
        {
            _configurationSource = configurationSource ?? throw new ArgumentNullException(nameof(configurationSource));
        }

        /// <summary>The database of the named connection string, through its provider.</summary>
        public Database Create(string name)
        {
            var section = _configurationSource.GetSection("connectionStrings") as ConnectionStringsSection;
            var settings = section?.ConnectionStrings[name];
            if (settings == null)
            {
                throw new InvalidOperationException($"The connection string {name} is not in the configuration source.");
            }
            return new Database(settings.ConnectionString, DbProviderFactories.GetFactory(settings.ProviderName));
        }
    }

    /// <summary>A database reached through an ADO.NET provider.</summary>
    public partial class Database
    {
        private readonly DbProviderFactory _dbProviderFactory;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            ConnectionString = connectionString;
            _dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString { get; }

        /// <summary>A new, closed connection to the database.</summary>
        public DbConnection CreateConnection()
        {
            var connection = _dbProviderFactory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }
    }
}
