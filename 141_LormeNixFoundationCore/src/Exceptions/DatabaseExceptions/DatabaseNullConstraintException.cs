/*
 * Exception that ExceptionHelper throws in place of SqlException number 515.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseNullConstraintException : Exception
    {
        public DatabaseNullConstraintException() { }

        public DatabaseNullConstraintException(string message) : base(message) { }

        /// <summary>
        /// Message is string.Empty here, so a handler that shows only Message shows nothing and has
        /// to look at InnerException.
        /// </summary>
        public DatabaseNullConstraintException(Exception innerException) :
            base(string.Empty, innerException) { }

        public DatabaseNullConstraintException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseNullConstraintException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
