namespace LormeNix.Foundation.Utilities.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    using LormeNix.Foundation.Utilities.Serialization;

    /// <summary>
    /// The exception that is thrown when a null or empty argument is passed to a method that
    /// does not accept it.
    /// </summary>
    [Serializable]
    [MigratedFrom("LormeNix.Infrastructure.Helpers", "LormeNix.Infrastructure.Helpers.Exceptions.ArgumentNullOrEmptyException", "8.3.0")]
    public sealed class ArgumentNullOrEmptyException : ArgumentException
    {
        private static string DefaultMessage
        {
            get
            {
                // Used when no message is given, so every default instance shares this text.
                return "An argument is null or empty.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentNullOrEmptyException class with a default message.
        /// </summary>
        public ArgumentNullOrEmptyException()
            : base(DefaultMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentNullOrEmptyException class with the name of the parameter
        /// argument that causes this exception with a default message.
        /// </summary>
        /// <param name="paramName">The name of the parameter argument that caused the exception.</param>
        public ArgumentNullOrEmptyException(string paramName)
            : this(paramName, DefaultMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentNullOrEmptyException class with the name of the parameter
        /// argument that causes this exception and a specified error message.
        /// </summary>
        /// <param name="paramName">The name of the parameter argument that caused the exception.</param>
        /// <param name="message">A message that describes the error.</param>
        public ArgumentNullOrEmptyException(string paramName, string message)
            : base(message, paramName)            
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentNullOrEmptyException"/> with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        private ArgumentNullOrEmptyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
