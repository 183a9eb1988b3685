/*
 * Writes log calls to the Windows event log. Each severity is mapped to an event entry type, and
 * the message, with any extended properties appended, is passed to EventLogUtils.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace LormeNix.Foundation.Core.Logging
{
    internal sealed class EventLogHandler : ILogHandler
    {
        private readonly Dictionary<LogLevel, EventLogEntryType> _levelMap;
        public EventLogHandler()
        {
            _levelMap = new Dictionary<LogLevel, EventLogEntryType>
            {
                { LogLevel.Debug, EventLogEntryType.Information },
                { LogLevel.Info, EventLogEntryType.Information },
                { LogLevel.Warning, EventLogEntryType.Warning },
                { LogLevel.Error, EventLogEntryType.Error },
                { LogLevel.Fatal, EventLogEntryType.Error }
            };
        }

        public void Log(LogLevel severity, string message, IDictionary<string, object> extendedProperties)
        {
            EventLogEntryType entryType;
            // A severity outside the five mapped levels is dropped without writing anything.
            if (_levelMap.TryGetValue(severity, out entryType))
            {
                EventLogUtils.WriteLormeNixEntry(GetFullMessage(message, extendedProperties), entryType);
            }
        }
        public static string GetFullMessage(string message, IDictionary<string, object> extendedProperties)
        {
            if ((extendedProperties == null) || (extendedProperties.Count == 0)) { return message; }
            var log = new StringBuilder();
            log.AppendLine(message);
            log.Append("Extended properties: {");
            // Each pair renders as key=value in the dictionary's enumeration order. For example,
            // message "Saved" with {count=3, id=7} gives "Saved", a line break, then "Extended
            // properties: {count=3, id=7}" and a trailing line break. A null value renders as
            // empty text after the equals sign.
            log.Append(string.Join(", ", extendedProperties.Select(kvp => string.Format("{0}={1}", kvp.Key, kvp.Value))));
            log.AppendLine("}");
            return log.ToString();
        }
    }
}
