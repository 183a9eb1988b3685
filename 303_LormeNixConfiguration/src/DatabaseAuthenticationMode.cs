namespace LormeNix.Configuration
{
    /// <summary>
    /// How a data source profile logs on to SQL Server; stored by name in the profile string.
    /// </summary>
    public enum DatabaseAuthenticationMode
    {
        WindowsAuthentication = 0,
        SqlAuthentication = 1,
    }
}
