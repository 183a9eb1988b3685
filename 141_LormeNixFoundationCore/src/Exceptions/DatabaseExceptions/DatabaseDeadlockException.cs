/*
 * Exception that ExceptionHelper throws for SqlException numbers 1201 through 1223, inclusive.
 * Constructors without a message argument use a fixed default text, and the protected constructor
 * supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseDeadlockException : Exception
    {
        private static string DefaultMessage => "Conflicting database work is preventing the completion of a database transaction.";

        public DatabaseDeadlockException() : base(DefaultMessage) { }

        public DatabaseDeadlockException(string message) : base(message) { }

        /// <summary>
        /// ExceptionHelper calls this overload, so the default text replaces the SqlException's own
        /// message, which stays reachable through InnerException.
        /// </summary>
        public DatabaseDeadlockException(Exception innerException) : 
            base(DefaultMessage, innerException) { }

        public DatabaseDeadlockException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseDeadlockException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
