/*
 * Pairs a message text with an optional status value. Either may be null, and the two-argument
 * constructor stores both unchanged.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class DesignResultMessage
    {
        public DesignResultMessage()
        {

        }

        public DesignResultMessage(string message, DesignResultItemStatus? type)
        {
            Message = message;
            Type = type;
        }
        public string Message { get; set; }
        public DesignResultItemStatus? Type { get; set; }
    }
}
