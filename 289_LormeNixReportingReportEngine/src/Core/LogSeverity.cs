namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Severities that ReportLog.LogError takes: 4 is an error the report survives, 8 one that
    /// leaves the definition unusable.
    /// </summary>
    internal static class LogLevel
    {
        internal const int Error = 4;
    }

    internal static class ErrorCode
    {
        internal const int rsInvalidReportDefinition = 8;
    }

    internal static class Tracing
    {
        internal static class VerbosityLevel
        {
            internal const int Warnings = 1;
            internal const int Errors = 4;
        }
    }
}
