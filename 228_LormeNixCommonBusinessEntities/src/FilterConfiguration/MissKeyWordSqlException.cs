namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents error that occur during exception execution.
    /// </summary>
    [Serializable]
    public class MissKeyWordSqlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissKeyWordSqlException"/> class.
        /// </summary>
        public MissKeyWordSqlException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissKeyWordSqlException"/> class.
        /// </summary>
        /// <param name="message">A value which signifies the message.</param>
        public MissKeyWordSqlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissKeyWordSqlException"/> class.
        /// </summary>
        /// <param name="message">A value which represents the message.</param>
        /// <param name="ex">A value which represents inner exception.</param>
        public MissKeyWordSqlException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissKeyWordSqlException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected MissKeyWordSqlException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
