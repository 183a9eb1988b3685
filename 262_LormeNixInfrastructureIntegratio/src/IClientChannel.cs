/*
 * Contracts for messaging between processes. A client channel sends one-way messages or messages
 * that return a reply. A service channel waits for incoming messages and passes each one to an
 * IMessageHandler. Factories create both kinds of channel, and IProcess gives callers the same two
 * send operations.
 */
using System;

namespace LormeNix.Infrastructure.Integration
{
   internal interface IClientChannel : IDisposable
   {
      void SendAsynchronousMessage(object message);
      object SendSynchronousMessage(object message);
   }

   internal interface IClientChannelFactory<in TTarget>
   {
      IClientChannel CreateClientChannel(TTarget target);
   }

   internal interface IMessageHandler
   {
      void HandleAsynchronousMessage(object message);
      object HandleSynchronousMessage(object message);
   }

   public interface IProcess : IEquatable<IProcess>
   {
      void SendAsynchronousMessage(object message);
      object SendSynchronousMessage(object message);
   }

   internal interface IServiceChannel : IDisposable
   {
      void BeginWaitForMessages(IMessageHandler messageHandler);
      void EndWaitForMessages();
      bool IsWaitingForMessages { get; }
   }

   internal interface IServiceChannelFactory
   {
      IServiceChannel CreateServiceChannel();
   }
}
