/*
 * Exception that ExceptionHelper throws for SqlException numbers 4060 through 4064. Its default
 * text is the same as DatabaseConnectionException's, so the message alone does not tell the two
 * apart.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{

    [Serializable]
    public class DatabaseOpenException : Exception
    {
        private static string DefaultMessage => "Cannot connect to database, please contact administrator for more information.";

        public DatabaseOpenException() : base(DefaultMessage) { }

        public DatabaseOpenException(string message) : base(message) { }

        /// <summary>
        /// ExceptionHelper uses this overload, so the default text is shown.
        /// </summary>
        public DatabaseOpenException(Exception innerException) : 
            base(DefaultMessage, innerException) { }

        public DatabaseOpenException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseOpenException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
