using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client
{
  public abstract partial class BaseMessageHandler<TMessage, TResponse>
  {
    /// <summary>
    /// Hands a message of the handler's type to ProcessMessage; any other message is a client
    /// fault.
    /// </summary>
    public Response Process(Message message)
    {
      if (message is TMessage typedMessage)
      {
        return ProcessMessage(typedMessage);
      }

      throw new ClientException($"Message must be of type '{typeof(TMessage).Name}'.");
    }
  }
}
