/*
 * Defines the arguments bound from the AttachModelToWorkItemMessage web message: a work item,
 * sales item, project and model file name. Also declares its abstract command.
 */
namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public class AttachModelToWorkItemArgs : IMessageCommandArgs
    {
        public long WorkItemId { get; set; }
        public string ModelFileName { get; set; }
        public long SalesItemId { get; set; }
        public long ProjectId { get; set; }
    }

    [CefSharpMessage(nameof(AttachModelToWorkItemMessage))]
    public abstract class AttachModelToWorkItemMessage : MessageCommand<AttachModelToWorkItemArgs> { }
}
