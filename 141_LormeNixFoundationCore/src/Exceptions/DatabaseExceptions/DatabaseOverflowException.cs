/*
 * Exception that ExceptionHelper throws in place of SqlException number 8115.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseOverflowException : Exception
    {
        /// <summary>
        /// Only the parameterless constructor uses this text.
        /// </summary>
        private static string DefaultMessage => "Overflow condition encountered during calculation.";

        public DatabaseOverflowException() : base(DefaultMessage) { }

        public DatabaseOverflowException(string message) : base(message) { }

        /// <summary>
        /// This overload passes string.Empty rather than the default text. An exception thrown by
        /// ExceptionHelper therefore has a blank Message.
        /// </summary>
        public DatabaseOverflowException(Exception innerException) :
            base(string.Empty, innerException) { }

        public DatabaseOverflowException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseOverflowException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
