using System.Diagnostics;

namespace LormeNix.Foundation.Core.Logging
{
    /// <summary>
    /// Every write goes through WriteEntry, which swallows failures so logging can never throw into
    /// the caller.
    /// </summary>
    public static class EventLogUtils
    {
        public const string LormeNixEventSource = "LormeNix";

        public static void WriteLormeNixEntry(string message, EventLogEntryType entryType = EventLogEntryType.Information,
            LormeNixEventId eventId = LormeNixEventId.General, LormeNixEventCategory category = LormeNixEventCategory.General, byte[] eventData = null)
        {
            // The enum values are cast to the raw ushort and short types that EventLog.WriteEntry
            // takes.
            WriteEntry(LormeNixEventSource, message, entryType, (ushort)eventId, (short)category, eventData);
        }

        public static void WriteEntry(string eventSource, string message, EventLogEntryType entryType = EventLogEntryType.Information,
            ushort eventId = 0, short category = 0, byte[] eventData = null)
        {
            // Attempt to shrink messages to avoid overflowing the event log.
            if (message != null && message.Length > 31839)
            {
                // Keeps the first 31839 characters only; anything after that is lost from the
                // entry.
                message = message.Substring(0, 31839);
            }
            try
            {
                // Writing under a source that is not registered needs rights to create it, which
                // is one way this call can fail.
                EventLog.WriteEntry(eventSource, message, entryType, eventId, category, eventData);
            }
            catch
            {
            } // no log folder permissions means we won't be able to log either, no sense crashing the application here; we're already in log handler context, so there's nothing more to catch anyway
        }

        /// <summary>
        /// The ushort underlying type keeps every id within the range EventLog.WriteEntry accepts.
        /// </summary>
        public enum LormeNixEventId : ushort
        {
            General = 0,
            LicenseClient = 1,
            MessengerService = 2
        }

        public enum LormeNixEventCategory : short
        {
            General = 0,
        }
    }
}
