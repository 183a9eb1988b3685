/*
 * Exception that ExceptionHelper throws in place of SqlException number 245.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseConversionException : Exception
    {
        public DatabaseConversionException() { }

        public DatabaseConversionException(string message) : base(message) { }

        /// <summary>
        /// Passing string.Empty leaves Message blank, so the cause has to be read from
        /// InnerException.
        /// </summary>
        public DatabaseConversionException(Exception innerException) :
            base(string.Empty, innerException) { }

        public DatabaseConversionException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseConversionException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
