/*
 * Exception that ExceptionHelper throws for SqlException numbers 2520 through 2525, inclusive.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseNotFoundException : Exception
    {
        public DatabaseNotFoundException() { }

        public DatabaseNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Message becomes string.Empty, so the wrapped SqlException in InnerException carries the
        /// only description.
        /// </summary>
        public DatabaseNotFoundException(Exception innerException) :
            base(string.Empty, innerException) { }

        public DatabaseNotFoundException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseNotFoundException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
