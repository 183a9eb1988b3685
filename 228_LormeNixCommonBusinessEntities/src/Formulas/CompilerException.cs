using System;
using System.Runtime.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Exception that is throw if a formula from the UI can't be compiled.
    /// </summary>
    [Serializable]
    public sealed class CompilerException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompilerException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public CompilerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompilerException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public CompilerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor used by the runtime when the exception is deserialized, for
        /// example across an app domain or remoting boundary. Removing it makes deserialization of
        /// this [Serializable] type fail.
        /// </summary>
        private CompilerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructors
    }
}
