using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.BusinessExceptions.DataCollation
{
    /// <summary>
    /// A headless processing request (part 057) failed; the message says which scheme and why, and the
    /// exception behind it is kept.
    /// </summary>
    [Serializable]
    public class HeadlessProcessingException : Exception
    {
        public HeadlessProcessingException(string message) : base(message)
        {
        }

        public HeadlessProcessingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected HeadlessProcessingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
