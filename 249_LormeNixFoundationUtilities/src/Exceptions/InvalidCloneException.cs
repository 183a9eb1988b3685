using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Utilities.Exceptions
{
    /// <summary>
    /// Summary description for InvalidCloneException
    /// </summary>
    [Serializable]
    [MigratedFrom("LormeNix.Infrastructure.Helpers", "LormeNix.Infrastructure.Helpers.Exceptions.InvalidCloneException", "8.3.0")]
    public class InvalidCloneException : Exception
    {
        /// <summary>
        /// These fields are set only by the three-argument constructor and are not written to
        /// serialization data, so they are null after deserialization and after the other
        /// constructors.
        /// </summary>
        private Type _type;
        private string _fieldName;

        /// <summary>
        /// Initializes a new instance of the InvalidCloneException class.
        /// </summary>
        public InvalidCloneException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidCloneException class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">the exeption message</param>
        public InvalidCloneException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidCloneException class with a
        /// specified error message and a reference to the inner exception that is
        /// the cause of this exception.
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="innerException">the exception</param>
        public InvalidCloneException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCloneException"/> class with the given parameters.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="entityType">The <see cref="Type"/> of entity being processed.</param>
        /// <param name="fieldName">The name of the field that was being processed when this exception was thrown.</param>
        public InvalidCloneException(string message, Type entityType, string fieldName) : base(message)
        {
            // Either value may be null; neither is checked.
            _type = entityType;
            _fieldName = fieldName;
        }

        /// <summary>
        /// Initializes a new instance of the InvalidCloneException class with
        /// serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or
        /// destination.</param>
        protected InvalidCloneException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the <see cref="Type"/> of entity being processed when the clone exception occurred.
        /// </summary>
        public Type EntityType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the field name being cloned when the error occurred.
        /// </summary>
        public string fieldType
        {
            // Despite the name fieldType, this returns the field name passed to the constructor.
            get { return _fieldName; }
        }

    }
}
