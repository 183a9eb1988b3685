namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// The registry hive a setting is kept in: the machine's or the current user's.
    /// </summary>
    public enum ConfigurationLevel
    {
        System,
        User
    }
}
