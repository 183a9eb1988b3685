namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A connection found in the local environment (a data link file, a provider's UDX connection),
    /// as the designer offers it for a report's data source: its name and the connection string the
    /// report's data source takes.
    /// </summary>
    public class ExternalConnectionInfo
    {
        public ExternalConnectionInfo(string name, string reportConnectionString)
        {
            Name = name;
            ReportConnectionString = reportConnectionString;
        }

        public string Name { get; }

        public string ReportConnectionString { get; }

        public override string ToString() => Name;
    }
}
