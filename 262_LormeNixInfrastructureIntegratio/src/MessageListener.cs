/*
 * Receives messages that other processes send over a named-pipe service channel and buffers them
 * for the application. Start opens the channel with a MessageHandler adapter. Asynchronous
 * messages are queued and AsynchronousMessageReceived fires on the channel's thread. A synchronous
 * message is queued, SynchronousMessageReceived is raised on a new thread, and the channel's
 * thread blocks until the application calls HandleSynchronousMessage. The result or exception from
 * that call goes back through the shared SynchronousMessageData. Ping queries are answered true
 * without entering either queue.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace LormeNix.Infrastructure.Integration
{
   /// <summary>
   /// Alows other processes to send messages to the current process.
   /// </summary>
   public sealed class MessageListener : IDisposable
   {
      #region Private Fields

      private readonly IServiceChannelFactory _channelFactory;
      private IServiceChannel _serviceChannel;
      /// <summary>
      /// Concurrent queues are needed because pipe-handling threads enqueue while application
      /// threads dequeue.
      /// </summary>
      private readonly System.Collections.Concurrent.ConcurrentQueue<object> _asynchronousMessageQueue = new System.Collections.Concurrent.ConcurrentQueue<object>();
      /// <summary>
      /// Each entry has a pipe thread blocked in Monitor.Wait on it until an application call
      /// dequeues and pulses it.
      /// </summary>
      private readonly System.Collections.Concurrent.ConcurrentQueue<SynchronousMessageData> _synchronousMessageQueue = new System.Collections.Concurrent.ConcurrentQueue<SynchronousMessageData>();

      #endregion

      #region Construction

      public MessageListener()
      {
         // The transport is fixed to named pipes; no channel exists until Start.
         _channelFactory = new NamedPipeChannelFactory();
      }

      #endregion

      #region Public Events

      /// <summary>
      /// The event carries no message: each raise matches one enqueued message, which the
      /// subscriber takes with HandleAsynchronousMessage.
      /// </summary>
      public event EventHandler AsynchronousMessageReceived;
      /// <summary>
      /// Must have a subscriber before messages arrive; otherwise each synchronous message is
      /// rejected with InvalidOperationException before being queued.
      /// </summary>
      public event EventHandler SynchronousMessageReceived;

      #endregion

      #region Public Properties

      public int AsynchronousMessageCount
      {
         get { return _asynchronousMessageQueue.Count; }
      }

      public int SynchronousMessageCount
      {
         get { return _synchronousMessageQueue.Count; }
      }

      #endregion

      #region Public Methods

      public void Dispose()
      {
         // Disposal is just Stop, so messages still buffered stay in the queues and Start could be
         // called again.
         Stop();
         GC.SuppressFinalize(this);
      }

      public void Start()
      {
         // Start is a no-op while a channel exists.
         if (_serviceChannel != null)
         {
            return;
         }

         _serviceChannel = ChannelFactory.CreateServiceChannel();
         // The adapter lets the channel's threads reach the private methods that enqueue messages.
         _serviceChannel.BeginWaitForMessages(new MessageHandler(this));
      }

      public void Stop()
      {
         if (_serviceChannel == null)
         {
            return;
         }

         // Needed because EndWaitForMessages throws when the channel is not waiting.
         if (_serviceChannel.IsWaitingForMessages)
         {
            _serviceChannel.EndWaitForMessages();
         }

         _serviceChannel.Dispose();
         _serviceChannel = null;
      }

      public void HandleAsynchronousMessage(Action<object> handler)
      {
         if (handler == null)
         {
            throw new ArgumentNullException("handler");
         }

         object message;
         // An empty queue throws rather than returning, so callers should dequeue once per event
         // or check AsynchronousMessageCount first.
         if (!_asynchronousMessageQueue.TryDequeue(out message))
         {
            throw new InvalidOperationException("No messages available.");
         }

         handler(message);
      }

      public void HandleSynchronousMessage(Func<object, object> handler)
      {
         if (handler == null)
         {
            throw new ArgumentNullException("handler");
         }

         SynchronousMessageData messageData;
         if (!_synchronousMessageQueue.TryDequeue(out messageData))
         {
            throw new InvalidOperationException("No messages available.");
         }

         // Pulse requires owning this monitor; the waiting pipe thread released it inside
         // Monitor.Wait, so this lock can be taken.
         lock (messageData)
         {
            try
            {
               messageData.Result = handler(messageData.Message);
            }
            catch (Exception exception)
            {
               // Stored so the waiting pipe thread also sees the failure and rethrows it, while
               // this caller gets its own wrapped exception.
               messageData.Exception = exception;
               throw new Exception("An exception occurred while handling a message.", messageData.Exception);
            }
            finally
            {
               Monitor.Pulse(messageData);   // The actual result will be returned to the calling thread in this case and not here.
            }
         }
      }

      #endregion

      #region Private Properties

      private IServiceChannelFactory ChannelFactory
      {
         get { return _channelFactory; }
      }

      private IServiceChannel ServiceChannel
      {
         get { return _serviceChannel; }
         set { _serviceChannel = value; }
      }

      #endregion

      #region Private Methods

      private void HandleAsynchronousMessage(object message)
      {
         _asynchronousMessageQueue.Enqueue(message);
         RaiseAsynchronousMessageReceivedEvent();
      }

      private object HandleSynchronousMessage(object message)
      {
         // Checked before queuing, so a message is not left waiting when nobody is subscribed.
         if (SynchronousMessageReceived == null)
         {
            throw new InvalidOperationException("No handler is registered for synchronous messages.");
         }

         var messageData = new SynchronousMessageData(message);

         // The lock is taken before enqueuing and starting the raise thread, so
         // HandleSynchronousMessage can't lock and pulse until Monitor.Wait has released it. This
         // prevents a pulse from being lost before the wait begins.
         lock (messageData)
         {
            _synchronousMessageQueue.Enqueue(messageData);

            // Raising on a separate thread matters: a subscriber handling the message on this
            // thread would pulse before the wait started and then block forever.
            var thread = new Thread(RaiseSynchronousMessageReceivedEvent);
            thread.Start();

            // There is no timeout: this pipe thread stays blocked until some caller dequeues and
            // handles this particular message.
            Monitor.Wait(messageData);   // Result will be set once the message has been handled.
         }

         // Read after leaving the lock; HandleSynchronousMessage set either Result or Exception
         // before pulsing.
         if (messageData.Exception != null)
         {
            throw new Exception("An exception occurred while handling a message.", messageData.Exception);
         }

         return messageData.Result;
      }

      private void RaiseAsynchronousMessageReceivedEvent()
      {
         if (AsynchronousMessageReceived != null)
         {
            AsynchronousMessageReceived.Invoke(this, new EventArgs());
         }
      }

      private void RaiseSynchronousMessageReceivedEvent()
      {
         if (SynchronousMessageReceived != null)
         {
            SynchronousMessageReceived.Invoke(this, new EventArgs());
         }
      }

      #endregion

      #region Private Classes

      /// <summary>
      /// Hand-off object between a blocked pipe thread and the application's handler; it also
      /// serves as the monitor they both lock.
      /// </summary>
      private sealed class SynchronousMessageData
      {
         #region Private Fields

         private object _message;
         private object _result;
         private Exception _exception;

         #endregion

         #region Construction

         public SynchronousMessageData(object message)
         {
            _message = message;
         }

         #endregion

         #region Public Properties

         public object Message
         {
            get { return _message; }
         }

         public object Result
         {
            get { return _result; }
            set { _result = value; }
         }

         public Exception Exception
         {
            get { return _exception; }
            set { _exception = value; }
         }

         #endregion
      }

      /// <summary>
      /// Adapter given to the service channel, so the listener's private enqueue methods stay off
      /// its public surface.
      /// </summary>
      private class MessageHandler : IMessageHandler
      {
         #region Private Fields

         private MessageListener _listener;

         #endregion

         #region Construction

         public MessageHandler(MessageListener listener)
         {
            _listener = listener;
         }

         #endregion

         #region IMessageHandler Members

         public void HandleAsynchronousMessage(object message)
         {
            _listener.HandleAsynchronousMessage(message);
         }

         public object HandleSynchronousMessage(object message)
         {
            // Pings are answered here, so a listening process responds to IsProcessResponding even
            // with no SynchronousMessageReceived subscriber and an empty queue.
            if (message is PingQuery)
            {
               return true;
            }

            return _listener.HandleSynchronousMessage(message);
         }

         #endregion
      }

      #endregion
   }
}
