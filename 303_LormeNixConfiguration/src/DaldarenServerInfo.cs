using System.Data.SqlClient;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Information about the Daldaren server
    /// </summary>
    public class DaldarenServerInfo : IDaldarenServerInfo
    {
        /// <summary>
        /// Both builders start out empty, so when a setting is missing or cannot be parsed the
        /// properties return the builder's defaults instead of throwing.
        /// </summary>
        private SqlConnectionStringBuilder _primaryConnectionString = new SqlConnectionStringBuilder();
        private SqlConnectionStringBuilder _alternateConnectionString = new SqlConnectionStringBuilder();
        /// <summary>
        /// Constructor
        /// </summary>
        public DaldarenServerInfo()
        {
            // The values are read once here, from the configuration that is current at
            // construction; later configuration changes are not picked up.
            SetConnectionString(_primaryConnectionString, Keys.DBDefault);
            SetConnectionString(_alternateConnectionString, Keys.DBSecondary);
        }

        /// <summary>
        /// Name of the Opticalc/Opti/Daldaren database server
        /// </summary>
        public virtual string DBServerName { get { return _primaryConnectionString.DataSource; } }

        /// <summary>
        /// Name of the Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string DBName { get { return _primaryConnectionString.InitialCatalog; } }

        /// <summary>
        /// UserID for the Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string DBUserID { get { return _primaryConnectionString.UserID; } }

        /// <summary>
        /// Password for the Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string DBPassword { get { return _primaryConnectionString.Password; } }

        /// <summary>
        /// Database connection method (SQL, Trusted)
        /// </summary>
		public virtual DatabaseConnectionSecurity DBConnectionSecurity { get { return GetConnectionSecurity(_primaryConnectionString); } }

		/// <summary>
        /// Name of the alternate Opticalc/Opti/Daldaren database server
        /// </summary>
        public virtual string AlternateDBServerName { get { return _alternateConnectionString.DataSource; } }

        /// <summary>
        /// Name of the alternate Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string AlternateDBName { get { return _alternateConnectionString.InitialCatalog; } }

        /// <summary>
        /// UserID for the alternate Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string AlternateDBUserID { get { return _alternateConnectionString.UserID; } }

        /// <summary>
        /// Password for the alternate Opticalc/Opti/Daldaren database
        /// </summary>
		public virtual string AlternateDBPassword { get { return _alternateConnectionString.Password; } }

        /// <summary>
        /// Database connection method for the alternate Opticalc/Opti/Daldaren database (SQL, Trusted)
        /// </summary>
		public virtual DatabaseConnectionSecurity AlternateDBConnectionSecurity { get { return GetConnectionSecurity(_alternateConnectionString); }}

        private void SetConnectionString(SqlConnectionStringBuilder builder, string iniKey)
        {
            // DBDefault and DBSecondary hold whole connection strings in the current
            // configuration.
            string connectionString = ConfigLibrary.GetCurrentConfigurationData(iniKey);
            try
            {
                // Malformed strings throw from the builder; the catch leaves the builder
                // unchanged, as it was when it was created.
                builder.ConnectionString = connectionString;
            }
            catch { }
        }

        private DatabaseConnectionSecurity GetConnectionSecurity(SqlConnectionStringBuilder builder)
        {
            // Anything other than integrated security is reported as SQL, including a builder left
            // empty.
            if (builder.IntegratedSecurity)
            {
                return DatabaseConnectionSecurity.Trusted;
            }
            return DatabaseConnectionSecurity.SQL;
        }

	}
}
