/*
 * Dispatches an object message to every registered handler that accepts it and returns the last
 * handler's answer. Dispatch and registration share one lock on the handler list. A process-wide
 * instance is exposed, and the implicit public constructor also allows separate routers.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Messaging
{
    public sealed class MessageRouter
    {
        private static readonly MessageRouter _defaultInstance = new MessageRouter();
        private readonly List<IMessageHandler> _messageHandlers = new List<IMessageHandler>();

        public static MessageRouter DefaultInstance
        {
            get { return _defaultInstance; }
        }

        /// <summary>
        /// Handlers run in registration order, and each one that accepts the message is called. The
        /// response is that of the last such handler, or null if none accepts.
        /// </summary>
        private object RouteMessage(object message)
        {
            object response = null;

            lock (this._messageHandlers)
            {
                // Iterating a copy keeps the loop valid if a handler registers or unregisters on
                // this thread, which the reentrant lock lets through.
                foreach (IMessageHandler messageHandler in this._messageHandlers.ToArray())
                {
                    if (messageHandler.IsMessageHandled(message))
                    {
                        response = messageHandler.HandleMessage(message);
                    }
                }
            }
            return response;
        }

        public void RegisterHandler(IMessageHandler messageHandler)
        {
            if (messageHandler == null)
            {
                throw new ArgumentNullException("messageHandler", "Please register a non null message handler");
            }
            
            lock (_messageHandlers)
            {
                // Duplicates are allowed, so a handler added twice is called twice, while Remove
                // takes out a single occurrence.
                _messageHandlers.Add(messageHandler);
            }
        }

        public void UnregisterHandler(IMessageHandler messageHandler)
        {
            if (messageHandler == null)
            {
                throw new ArgumentNullException("messageHandler", "Please unregister a non null message handler");
            }

            lock (_messageHandlers)
            {
                _messageHandlers.Remove(messageHandler);
            }
        }

        /// <summary>
        /// Uses the same routing as the synchronous call, on the calling thread, and discards the
        /// response.
        /// </summary>
        public void RouteAsynchronousMessage(object message)
        {
            RouteMessage(message);
        }

        public object RouteSynchronousMessage(object message)
        {
            return RouteMessage(message);
        }
    }
}
