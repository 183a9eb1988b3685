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
    [MigratedFrom("LormeNix.Infrastructure.Helpers", "LormeNix.Infrastructure.Helpers.Exceptions.ArgumentNullOrWhiteSpaceException", "8.3.0")]
    public sealed class ArgumentNullOrWhiteSpaceException : ArgumentException
    {
        private static string DefaultMessage
        {
            get
            {
                // Used when no message is given; mentions whitespace, unlike
                // ArgumentNullOrEmptyException.
                return "An argument is null or empty or consists entirely of whitespace.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentNullOrWhiteSpaceException"/> class with a default message.
        /// </summary>
        public ArgumentNullOrWhiteSpaceException()
            : base(DefaultMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentNullOrWhiteSpaceException"/> class with the name of the parameter
        /// argument that causes this exception with a default message.
        /// </summary>
        /// <param name="paramName">The name of the parameter argument that caused the exception.</param>
        public ArgumentNullOrWhiteSpaceException(string paramName)
            : this(paramName, DefaultMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentNullOrWhiteSpaceException"/> class with the name of the parameter
        /// argument that causes this exception and a specified error message.
        /// </summary>
        /// <param name="paramName">The name of the parameter argument that caused the exception.</param>
        /// <param name="message">A message that describes the error.</param>
        public ArgumentNullOrWhiteSpaceException(string paramName, string message)
            : base(message, paramName)            
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentNullOrWhiteSpaceException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        private ArgumentNullOrWhiteSpaceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
