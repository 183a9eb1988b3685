/*
 * Contract Messenger uses to pick a handler for each message and to gather the types the service
 * must know.
 */
using LormeNix.MessengerService.DataTransferObjects;
using System;
using System.Collections.Generic;

namespace LormeNix.MessengerService.Client
{
  public interface IMessageHandler
  {
    IEnumerable<Type> KnownMessageTypes { get; }
    IEnumerable<Type> KnownResponseTypes { get; }

    bool CanProcess(Message message);
    Response Process(Message message);
  }
}
