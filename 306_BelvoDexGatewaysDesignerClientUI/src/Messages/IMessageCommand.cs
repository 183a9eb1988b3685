using System.Collections.Generic;
using CefSharp;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    /// <summary>The arguments a portal message carries for its command.</summary>
    public interface IMessageCommandArgs
    {
    }

    /// <summary>A command run for the portal messages of one name.</summary>
    public interface IMessageCommand
    {
        string MessageName { get; }

        void Invoke(object messageData);
    }

    /// <summary>Hands a received message to the command of its name.</summary>
    public interface IMessageCommandHandler
    {
        void Invoke(IDictionary<string, IMessageCommand> messageDictionary);
    }

    /// <summary>A message received from the portal: its name, its data and the page's callback.</summary>
    public interface IMessageHandler
    {
        string Message { get; set; }

        object Data { get; set; }

        IJavascriptCallback Callback { get; set; }
    }
}
