namespace LormeNix.Configuration
{
    /// <summary>
    /// Connection method of a configured database: Trusted (integrated security) or SQL login.
    /// </summary>
    public enum DatabaseConnectionSecurity
    {
        Trusted = 0,
        SQL = 1,
    }
}
