using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.Infrastructure.LogonComponent.Messages;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>  Class which determines if the SecurityMessageHandler can handle the message incoming.  </summary>
    public class SecurityMessageHandler : IMessageHandler
    {
        /// <summary>Gets a value indicating if the SecurityMessageHandler can handle the message.</summary>
        /// <param name="message">Message to be processed.</param>
        /// <returns>True if the message can be processed by the given message handler; otherwise, false.</returns>
        public bool IsMessageHandled(object message)
        {
            // UserIdQuery is the only message type this handler accepts.
            return message is UserIdQuery;
        }

        /// <summary>
        /// Processes an incoming message.
        /// </summary>
        /// <param name="message">Message to be processed.</param>
        /// <returns>Return value is used by the MessageChannel to return the result of the handler.</returns>
        public object HandleMessage(object message)
        {
            if (message is UserIdQuery)
            {
                // Returns the current user id from LogonAPI as a boxed value.
                return LogonAPI.Instance.CurrentlyLoggedInUserId;
            }

            // Any other message returns null, which matches IsMessageHandled reporting false for
            // it.
            return null;
        }
    }
}
