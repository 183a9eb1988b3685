/*
 * Command that copies the connection id sent by page script into the static
 * BelvoDexConnectionConfig.ConnectionId, so the value is shared process-wide. The Chromium control
 * registers it as a common command.
 */
using BelvoDex.Gateways.Designer.Client.CloudConfig;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    internal class SetConnectionIdMessageArgs : IMessageCommandArgs
    {
        public string ConnectionId { get; set; }
    }

    [CefSharpMessage("SetConnectionIdMessage")]
    internal sealed class SetConnectionIdMessage : MessageCommand<SetConnectionIdMessageArgs>
    {
        public override void Execute(SetConnectionIdMessageArgs args)
        {
            BelvoDexConnectionConfig.ConnectionId = args.ConnectionId;
        }
    }
}
