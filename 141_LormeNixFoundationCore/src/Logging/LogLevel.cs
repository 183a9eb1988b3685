/*
 * Severity levels passed to ILogHandler.Log, ordered Debug (0) through Fatal (4).
 */
namespace LormeNix.Foundation.Core.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
