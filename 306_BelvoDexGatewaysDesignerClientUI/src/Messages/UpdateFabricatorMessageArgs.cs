/*
 * Arguments and abstract command for the UpdateFabricatorMessage web message. They carry an id
 * plus the CloudConfigFileOwner it concerns, bound by MessageCommand before a subclass's Execute
 * runs.
 */
using BelvoDex.Gateways.Designer.Client.Common;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public sealed class UpdateFabricatorMessageArgs : IMessageCommandArgs
    {
        public long Id { get; set; }
        public CloudConfigFileOwner FileOwner { get; set; }
    }

    [CefSharpMessage(nameof(UpdateFabricatorMessage))]
    public abstract class UpdateFabricatorMessage : MessageCommand<UpdateFabricatorMessageArgs> { }
}
