namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The severities the report log records its entries at (ReportLog.LogError): none, the errors
    /// a report still runs with, and those that stop it.
    /// </summary>
    public static class ErrorSeverity
    {
        public const int None = 0;

        public const int Error = 4;

        public const int Critical = 8;
    }
}
