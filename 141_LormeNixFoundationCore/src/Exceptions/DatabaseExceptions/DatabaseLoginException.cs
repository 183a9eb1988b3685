/*
 * Exception that ExceptionHelper throws for SqlException numbers 18450 through 18461. Constructors
 * without a message argument use a fixed default text. The protected constructor supports
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseLoginException : Exception
    {
        private static string DefaultMessage => "Cannot login to the database. Please contact administrator for more information.";

        public DatabaseLoginException() : base(DefaultMessage) { }

        public DatabaseLoginException(string message) : base(message) { }

        /// <summary>
        /// ExceptionHelper uses this overload, so callers see the default text rather than the
        /// server's message.
        /// </summary>
        public DatabaseLoginException(Exception innerException) : 
            base(DefaultMessage, innerException) { }

        public DatabaseLoginException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseLoginException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
