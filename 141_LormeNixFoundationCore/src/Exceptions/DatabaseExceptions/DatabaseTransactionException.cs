/*
 * Exception that ExceptionHelper throws in place of SqlException number 2502.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseTransactionException : Exception
    {
        public DatabaseTransactionException() { }
        
        public DatabaseTransactionException(string message) : base(message) { }

        /// <summary>
        /// The message is string.Empty, so the wrapped SqlException in InnerException holds the
        /// only description.
        /// </summary>
        public DatabaseTransactionException(Exception innerException) : 
            base(string.Empty, innerException) { }

        public DatabaseTransactionException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseTransactionException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
