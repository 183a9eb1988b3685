using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using CefSharp;
using CefSharp.ModelBinding;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public sealed class CommandMessageHandler : IMessageCommandHandler, IMessageHandler
    {
        /// <summary>
        /// The message that received from the Cef wrapper.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The command data received from the Cef warpper.
        /// Used as IMessageCommandArgs by binder.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The Cef wrapper callback to send message back to the Javascript environment.
        /// </summary>
        public IJavascriptCallback Callback { get; set; }

        public void Invoke(IDictionary<string, IMessageCommand> messageDictionary)
        {
            if (messageDictionary.TryGetValue(Message, out var command))
            {
                command.Invoke(Data);
            }
        }
    }
}
