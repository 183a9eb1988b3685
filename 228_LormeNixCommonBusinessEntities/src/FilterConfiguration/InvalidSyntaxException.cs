namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a type which encapsulates invalid syntax errors.
    /// </summary>
    [Serializable]
    public class InvalidSyntaxException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyntaxException"/> class.
        /// </summary>
        public InvalidSyntaxException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyntaxException"/> class.
        /// </summary>
        /// <param name="message">A value which signifies the message.</param>
        public InvalidSyntaxException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyntaxException"/> class.
        /// </summary>
        /// <param name="message">A value which represents the message.</param>
        /// <param name="ex">A value which represents inner exception.</param>
        public InvalidSyntaxException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyntaxException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected InvalidSyntaxException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
