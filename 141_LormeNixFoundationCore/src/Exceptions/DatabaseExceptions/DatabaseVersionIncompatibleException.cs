/*
 * Serializable exception with a fixed default text. The parameterless constructor and the one that
 * takes only an inner exception both use that text.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Core.Exceptions.DatabaseExceptions
{
    [Serializable]
    public class DatabaseVersionIncompatibleException : Exception
    {
        /// <summary>
        /// A static readonly field, unlike the expression-bodied properties in the sibling classes,
        /// so the string is assigned once when the type initializes.
        /// </summary>
        private static readonly string _defaultMessage = "The database is incompatible with the version expected by the application.";
        
        public DatabaseVersionIncompatibleException() : base(_defaultMessage) { }

        public DatabaseVersionIncompatibleException(string message) : base(message){ }

        public DatabaseVersionIncompatibleException(Exception innerException) :
            base(_defaultMessage, innerException) { }

        public DatabaseVersionIncompatibleException(string message, Exception innerException) :
            base(message, innerException) { }

        protected DatabaseVersionIncompatibleException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
