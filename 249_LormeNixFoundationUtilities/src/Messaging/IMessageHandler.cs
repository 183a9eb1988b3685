namespace LormeNix.Foundation.Utilities.Messaging
{
  /// <summary>
  /// Interface used to process messages.
  /// </summary>
  public interface IMessageHandler
  {
    /// <summary>
    /// Determines if the type of a given message is among
    /// the ones this message handler operates on.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    bool IsMessageHandled(object message);

    /// <summary>
    /// Processes the message.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    object HandleMessage(object message);
  }
}
