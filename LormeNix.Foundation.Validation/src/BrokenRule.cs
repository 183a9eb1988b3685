using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// A validation rule that an object breaks: a message, or the resource id of one, with the
    /// parameters the message is formatted with and the exception behind it, if any.
    /// </summary>
    [Serializable]
    public partial class BrokenRule
    {
        /// <summary>A rule with a message, or the resource id of one, and nothing more.</summary>
        public BrokenRule(string messageOrMessageId) : this(messageOrMessageId, null, null)
        {
        }

        public BrokenRule(string messageOrMessageId, IEnumerable<string> parameters, Exception exception)
        {
            MessageOrMessageID = messageOrMessageId;
            Parameters = parameters == null ? new string[0] : parameters.ToArray();
            Exception = exception;
        }

        /// <summary>The message itself when IsMessage is set, else the resource id of the message.</summary>
        public string MessageOrMessageID { get; }

        public IList<string> Parameters { get; }

        public Exception Exception { get; }

        /// <summary>True when MessageOrMessageID is the text to show rather than a resource id.</summary>
        public bool IsMessage { get; set; }

        public override string ToString()
        {
            return Parameters.Count == 0 ? MessageOrMessageID : string.Format(MessageOrMessageID ?? string.Empty, Parameters.ToArray<object>());
        }
    }
}
