/*
 * Generic base for handlers bound to one message type and one response type: each known-type list
 * yields just that one type, and acceptance is a plain type test.
 */
using LormeNix.MessengerService.DataTransferObjects;

using System;
using System.Collections.Generic;


namespace LormeNix.MessengerService.Client
{
  public abstract partial class BaseMessageHandler<TMessage, TResponse> : IMessageHandler
      where TMessage : Message
      where TResponse : Response
  {
    public IEnumerable<Type> KnownMessageTypes
    {
      get
      {
        yield return typeof(TMessage);
      }
    }

    public IEnumerable<Type> KnownResponseTypes
    {
      get
      {
        yield return typeof(TResponse);
      }
    }

    /// <summary>
    /// Subclasses may narrow this further; a null message fails the type test and returns false.
    /// </summary>
    public virtual bool CanProcess(Message message)
    {
      return message is TMessage;
    }

    protected abstract TResponse ProcessMessage(TMessage message);
  }
}
