/*
 * Exception type for factory failures, built from a message, an inner exception to wrap, or both.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
    [System.Diagnostics.DebuggerNonUserCode]
    public class FactoryException : Exception
    {
        public FactoryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes a null message, so Message falls back to the default Exception text while
        /// InnerException keeps the cause.
        /// </summary>
        public FactoryException(Exception innerException)
            : base(null, innerException)
        {
        }

        public FactoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
