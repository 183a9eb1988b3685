namespace Daldaren.Configuration
{
	/// <summary>
    /// Summary description for IDaldarenServerInfo.
	/// </summary>
	public interface IDaldarenServerInfo
	{
        /// <summary>
        /// Server name that the database information is configured with.
        /// </summary>
        string DBServerName{    get;                        }
        /// <summary>
        /// Name of the Database within the SQL Server that we are accessing.
        /// </summary>
        string DBName{          get;                        }
        /// <summary>
        /// User name for SQL Server access to the engineering database.
        /// </summary>
        string DBUserID{        get;                        }
        /// <summary>
        /// Password for SQL Server access to the engineering database.
        /// </summary>
        string DBPassword{      get;                        }
        /// <summary>
        /// What level of security we want to use: Windows Authentication or SQL Account
        /// </summary>
        DatabaseConnectionSecurity DBConnectionSecurity
        {
            get;
        }

        //backup server info
        string AlternateDBServerName { get; }
        /// <summary>
        /// The Alternate members mirror the primary database settings above and describe a backup
        /// server used with the same meaning.
        /// </summary>
        string AlternateDBName { get; }
        string AlternateDBUserID { get; }
        string AlternateDBPassword { get; }
        DatabaseConnectionSecurity AlternateDBConnectionSecurity { get; }

    }
}
