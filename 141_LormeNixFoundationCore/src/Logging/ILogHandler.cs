using System.Collections.Generic;

namespace LormeNix.Foundation.Core.Logging
{
    /// <summary>
    /// This interface defines a piece of code which can be plugged into the logging framework to handle logging activities in an extendable way
    /// </summary>
    public interface ILogHandler
    {
        /// <summary>
        /// Each handler gets every entry; extendedProperties carries extra structured context and
        /// can be ignored by handlers that do not need it.
        /// </summary>
        void Log(LogLevel severity, string message, IDictionary<string, object> extendedProperties);
    }
}
