/*
 * Arguments and abstract command for the CreateOrOpenJobMessage web message, carrying a reference,
 * a model file name and a sales item id.
 */
namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public class CreateOrOpenJobMessageArgs: IMessageCommandArgs
    {
        public string Reference { get; set; }
        public string ModelFileName { get; set; }
        public long SalesItemId { get; set; }
    }

    [CefSharpMessage(nameof(CreateOrOpenJobMessage))]
    public abstract class CreateOrOpenJobMessage: MessageCommand<CreateOrOpenJobMessageArgs> {}
}
