/*
 * Declares the argument shape and the abstract command for the AttachModelToSalesItemMessage web
 * message; a subclass supplies Execute.
 */
namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public class AttachModelToSalesItemArgs: IMessageCommandArgs
    {
        public string Reference { get; set; }
    }

    [CefSharpMessage(nameof(AttachModelToSalesItemMessage))]
    public abstract class AttachModelToSalesItemMessage : MessageCommand<AttachModelToSalesItemArgs> { }
}
