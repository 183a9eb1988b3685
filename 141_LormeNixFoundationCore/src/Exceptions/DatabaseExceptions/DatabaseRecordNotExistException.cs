/*
 * Exception that ExceptionHelper throws whenever the processed exception is a System.Data
 * DBConcurrencyException. This check is independent of the SqlException number checks.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseRecordNotExistException : Exception
    {
        public DatabaseRecordNotExistException() { }

        public DatabaseRecordNotExistException(string message) : base(message) { }

        /// <summary>
        /// ExceptionHelper uses this overload; the message is string.Empty and the
        /// DBConcurrencyException becomes InnerException.
        /// </summary>
        public DatabaseRecordNotExistException(Exception innerException) : 
            base(string.Empty, innerException) { }

        public DatabaseRecordNotExistException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseRecordNotExistException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
