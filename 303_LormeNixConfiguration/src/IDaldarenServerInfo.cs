namespace LormeNix.Configuration
{
    /// <summary>
    /// The primary and alternate Daldaren database as configured.
    /// </summary>
    public interface IDaldarenServerInfo
    {
        string DBServerName { get; }
        string DBName { get; }
        string DBUserID { get; }
        string DBPassword { get; }
        DatabaseConnectionSecurity DBConnectionSecurity { get; }

        string AlternateDBServerName { get; }
        string AlternateDBName { get; }
        string AlternateDBUserID { get; }
        string AlternateDBPassword { get; }
        DatabaseConnectionSecurity AlternateDBConnectionSecurity { get; }
    }
}
