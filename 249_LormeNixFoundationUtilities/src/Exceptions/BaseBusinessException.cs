using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Utilities.Exceptions
{
    /// <summary>
    /// Summary description for BaseBusinessException
    /// </summary>
    [Serializable]
    [MigratedFrom("LormeNix.Infrastructure.Helpers", "LormeNix.Infrastructure.Helpers.Exceptions.BaseBusinessException", "8.3.0")]
    public class BaseBusinessException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the BaseBusinessException class.
        /// </summary>
        public BaseBusinessException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BaseBusinessException class with a specified error message.
        /// </summary>
        /// <param name="message">the exeption message</param>
        public BaseBusinessException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BaseBusinessException class with a specified
        /// error message and a reference to the inner exception that is the cause of
        /// this exception.
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="innerException">the exception</param>
        public BaseBusinessException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BaseBusinessException class with serialized
        /// data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or
        /// destination.</param>
        protected BaseBusinessException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
