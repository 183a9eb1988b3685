/*
 * Serializable exception that ExceptionHelper does not throw. It has no constructor that takes
 * only an inner exception, and the parameterless constructor leaves the framework's generic
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseLockException : Exception
    {
        public DatabaseLockException() { }

        public DatabaseLockException(string message) : base(message) { }

        public DatabaseLockException(string message, Exception exception) :
            base(message, exception) { }

        protected DatabaseLockException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
