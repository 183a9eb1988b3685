using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An expression that cannot be parsed; the message tells what and where.
    /// </summary>
    [Serializable]
    public class ParserException : Exception
    {
        public ParserException(string message) : base(message)
        {
        }

        protected ParserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
