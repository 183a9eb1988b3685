/*
 * Exception that ExceptionHelper throws in place of SqlException number 547.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseForeignKeyConstraintException : Exception
    {
        public DatabaseForeignKeyConstraintException() { }

        public DatabaseForeignKeyConstraintException(string message) : base(message) { }

        /// <summary>
        /// The message is set to string.Empty, so when ExceptionHelper wraps a SqlException,
        /// Message is blank and the details stay in InnerException.
        /// </summary>
        public DatabaseForeignKeyConstraintException(Exception innerException) : 
            base(string.Empty, innerException) { }

        public DatabaseForeignKeyConstraintException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseForeignKeyConstraintException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
