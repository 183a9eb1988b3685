using System.Collections.Generic;

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>A rule with a message, or the resource id of one, and the details it is formatted with.</summary>
        public BrokenRule(string messageOrMessageId, IEnumerable<string> messageDetails)
            : this(messageOrMessageId, messageDetails, null)
        {
        }

        /// <summary>The details the message is formatted with (its parameters).</summary>
        public IList<string> MessageDetails
        {
            get { return Parameters; }
        }
    }
}
