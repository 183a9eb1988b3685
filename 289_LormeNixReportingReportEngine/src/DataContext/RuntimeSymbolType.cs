/*
 * Lists the kinds of runtime symbol: file path, email parts, text, report name.
 */
namespace LormeNix.Reporting.ReportEngine.DataContext
{
    public enum RuntimeSymbolType
    {
        FilePath,
        EmailAddress,
        EmailSubject,
        EmailBody,
        Text,
        ReportName,
    }
}
