/*
 * Exception that ExceptionHelper throws in place of SqlException number 2627.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabasePrimaryKeyConstraintException : Exception
    {
        public DatabasePrimaryKeyConstraintException() { }

        public DatabasePrimaryKeyConstraintException(string message) : base(message) { }

        /// <summary>
        /// Message is string.Empty, so the duplicate-key details are found only in the SqlException
        /// kept as InnerException.
        /// </summary>
        public DatabasePrimaryKeyConstraintException(Exception innerException) :
            base(string.Empty, innerException) { }

        public DatabasePrimaryKeyConstraintException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabasePrimaryKeyConstraintException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
