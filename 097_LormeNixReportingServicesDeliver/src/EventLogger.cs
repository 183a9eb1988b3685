using System.Diagnostics;
using System.Globalization;

namespace LormeNix.Reporting.Services.DeliveryService
{
    /// <summary>
    /// Writes the delivery service's entries to the Application event log under the service's
    /// name, each prefixed with its category (the operation that writes it).
    /// </summary>
    internal static class EventLogger
    {
        private const string _source = "LormeNixBackgroundDeliveryService";
        private const string _logName = "Application";

        /// <summary>Registers the service's event source on first use.</summary>
        public static void CheckEventLogExists()
        {
            if (!EventLog.SourceExists(_source))
            {
                EventLog.CreateEventSource(_source, _logName);
            }
        }

        public static void WriteInformationEntry(string category, string format, params object[] args)
        {
            Write(EventLogEntryType.Information, category, format, args);
        }

        public static void WriteWarningEntry(string category, string format, params object[] args)
        {
            Write(EventLogEntryType.Warning, category, format, args);
        }

        public static void WriteErrorEntry(string category, string format, params object[] args)
        {
            Write(EventLogEntryType.Error, category, format, args);
        }

        private static void Write(EventLogEntryType type, string category, string format, object[] args)
        {
            string message = args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            EventLog.WriteEntry(_source, category + ": " + message, type);
        }
    }
}
