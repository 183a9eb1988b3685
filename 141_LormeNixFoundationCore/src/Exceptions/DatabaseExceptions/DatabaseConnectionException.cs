/*
 * Exception that ExceptionHelper.ProcessException throws, instead of logging, for SqlException
 * numbers 18462, 18483 and 18485. Constructors without a message argument use a fixed default
 * text. The protected constructor rebuilds the exception during serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseConnectionException : Exception
    {
        private static string DefaultMessage => "Cannot connect to database, please contact administrator for more information.";

        public DatabaseConnectionException() : base(DefaultMessage) { }

        public DatabaseConnectionException(string message) : base(message) { }

        /// <summary>
        /// ExceptionHelper uses this overload, so the default text is shown and the SqlException
        /// stays in InnerException.
        /// </summary>
        public DatabaseConnectionException(Exception innerException) : 
            base(DefaultMessage, innerException) { }

        public DatabaseConnectionException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseConnectionException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
