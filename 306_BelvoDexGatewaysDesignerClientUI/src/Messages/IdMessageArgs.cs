/*
 * A single-id argument type, used by the abstract ImportAttachmentMessage command whose subclasses
 * implement Execute.
 */
namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public  class IdMessageArgs:IMessageCommandArgs
    {
        public long Id { get; set; }
    }

    [CefSharpMessage(nameof(ImportAttachmentMessage))]
    public abstract class ImportAttachmentMessage: MessageCommand<IdMessageArgs>{}
}
