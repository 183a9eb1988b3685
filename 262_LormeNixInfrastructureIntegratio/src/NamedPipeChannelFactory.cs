/*
 * Implements the channel contracts over named pipes. Each pipe is named from a process name and id
 * joined by an underscore. A ClientChannel opens a new pipe connection per message and serializes
 * a MessagePackage tagged asynchronous or synchronous; for synchronous messages it reads back one
 * serialized reply. A ServiceChannel keeps one listening server stream. Each accepted connection
 * goes to a new thread that deserializes the package, dispatches it to the IMessageHandler and
 * writes any reply, while a new server stream immediately takes over listening. Both sides get
 * formatters from BinaryFormatterFactory so packages round-trip.
 */
using System;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.AccessControl;
using System.Security.Principal;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.Integration
{
   internal sealed class NamedPipeChannelFactory : IServiceChannelFactory, IClientChannelFactory<System.Diagnostics.Process>
   {
      #region IServiceChannelFactory Members

      public IServiceChannel CreateServiceChannel()
      {
         // The service listens under the current process's own pipe name, the same name
         // CreateClientChannel computes for that process as a target.
         return new NamedPipeChannelFactory.ServiceChannel(GetPipeName(System.Diagnostics.Process.GetCurrentProcess()));
      }

      #endregion

      #region IClientChannelFactory<System.Diagnostics.Process> Members

      public IClientChannel CreateClientChannel(System.Diagnostics.Process target)
      {
         if (target == null)
         {
            throw new ArgumentNullException("target");
         }

         // Mono leaves the machine name of a local process found by name or id null, where the framework gives ".".
         return new NamedPipeChannelFactory.ClientChannel(target.MachineName ?? ".", GetPipeName(target));
      }

      #endregion

      #region Private Static Methods

      private static string GetPipeName(System.Diagnostics.Process process)
      {
         // For example, a process named "Viewer" with id 4120 listens on the pipe "Viewer_4120".
         return string.Format("{0}_{1}", process.ProcessName, process.Id);
      }

      #endregion

      #region Private Classes

      /// <summary>
      /// Holds no pipe between calls: each send opens and disposes its own client stream, so
      /// Dispose has nothing to release.
      /// </summary>
      private class ClientChannel : IClientChannel, IDisposable
      {
         #region Private Fields

         /// <summary>
         /// Connect throws TimeoutException when no server instance accepts within this time;
         /// ProcessWrapper wraps that failure in ProcessException.
         /// </summary>
         private const int _connectionTimeoutInMilliseconds = 1000;
         private const int _readTimeoutInMilliseconds = 20000;

         private string _machineName;
         private string _pipeName;

         #endregion

         #region Construction

         public ClientChannel(string machineName, string pipeName)
         {
            _machineName = machineName;
            _pipeName = pipeName;
         }

         #endregion

         #region IClientChannel Members

         public void SendAsynchronousMessage(object message)
         {
            // Out-only suffices because no reply is read.
            using (var pipeClientStream = new NamedPipeClientStream(_machineName, _pipeName, PipeDirection.Out))
            {
               var messagePackage = new NamedPipeChannelFactory.MessagePackage(message, NamedPipeChannelFactory.MessageType.Asynchronous);

               pipeClientStream.Connect(_connectionTimeoutInMilliseconds);

               var binaryFormatter = BinaryFormatterFactory.Instance.CreateFormatter();
               // The send completes once the package is written; the server gives no
               // acknowledgement, so handler failures are only logged on the receiving side.
               binaryFormatter.Serialize(pipeClientStream, messagePackage);
            }
         }

         public object SendSynchronousMessage(object message)
         {
            // InOut because the reply comes back over the same connection.
            using (var pipeClientStream = new NamedPipeClientStream(_machineName, _pipeName, PipeDirection.InOut))
            {
               var messagePackage = new NamedPipeChannelFactory.MessagePackage(message, NamedPipeChannelFactory.MessageType.Synchronous);

               pipeClientStream.Connect(_connectionTimeoutInMilliseconds);

               var binaryFormatter = BinaryFormatterFactory.Instance.CreateFormatter();
               binaryFormatter.Serialize(pipeClientStream, messagePackage);

               // A Unix socket can't wait for its reader (Mono throws); the reply read next comes only after the whole message was read.
               if (Environment.OSVersion.Platform != PlatformID.Unix)
               {
                  // Blocks until the server has read everything written, before this side starts
                  // reading the reply.
                  pipeClientStream.WaitForPipeDrain();
               }

               // Blocks until the server writes its reply. If the server closes without replying,
               // for example after its handler threw, this fails with an exception instead of
               // returning.
               return binaryFormatter.Deserialize(pipeClientStream);
            }
         }

         #endregion

         #region IDisposable Members

         public void Dispose()
         {
         }

         #endregion
      }

      /// <summary>
      /// Only one server stream listens at a time; each accepted stream is handed off to and closed
      /// by its handling thread.
      /// </summary>
      private class ServiceChannel : IServiceChannel, IDisposable
      {
         #region Private Fields

         /// <summary>
         /// Caps how many instances of this pipe name can exist at once, covering connections still
         /// being handled plus the listener; the pipe API accepts at most this value.
         /// </summary>
         private const int _maxNumberOfServerInstances = 254;

         private string _pipeName;
         private NamedPipeServerStream _stream;
         private IMessageHandler _messageHandler;
         /// <summary>
         /// Guards _stream and _messageHandler between callers and the connection callback, which
         /// runs on another thread.
         /// </summary>
         private object _synchronizationObject = new object();

         #endregion

         #region Construction

         public ServiceChannel(string pipeName)
         {
            _pipeName = pipeName;
         }

         #endregion

         #region IServiceChannel Members

         public bool IsWaitingForMessages
         {
            // A non-null stream means a listening instance exists; EndWaitForMessages and Dispose
            // clear it, and the callback then stops re-arming.
            get { return _stream != null; }
         }

         public void BeginWaitForMessages(IMessageHandler messageHandler)
         {
            if (messageHandler == null)
            {
               throw new ArgumentNullException("messageHandler");
            }

            lock (_synchronizationObject)
            {
               if (IsWaitingForMessages)
               {
                  throw new InvalidOperationException("Already waiting for messages.");
               }

               _messageHandler = messageHandler;
               // Creates the first server stream and starts the asynchronous wait while still
               // under the lock.
               WaitForConnection();
            }
         }

         public void EndWaitForMessages()
         {
            lock (_synchronizationObject)
            {
               if (!IsWaitingForMessages)
               {
                  throw new InvalidOperationException("Not waiting for messages.");
               }

               try
               {
                  // Closing completes the pending wait. The callback blocks on the lock held here,
                  // then finds _stream null and returns without creating another listener.
                  _stream.Close();
               }
               catch (Exception exception)
               {
                  var metaData = new System.Collections.Generic.Dictionary<string, object>
                  {
                     { "Exception Details", ExceptionHelper.GetExceptionDescription(exception) }
                  };
                  SuiteLogger.Instance.WriteError("An exception occurred while closing the NamedPipeServerStream.", metaData);
               }
               finally
               {
                  // Cleared even when Close failed, so the channel can begin waiting again
                  // afterwards.
                  _stream = null;
                  _messageHandler = null;
               }
            }
         }

         #endregion

         #region IDisposable Members

         /// <summary>
         /// Unlike EndWaitForMessages, this doesn't throw when not waiting, so it can safely follow
         /// EndWaitForMessages as MessageListener.Stop does.
         /// </summary>
         public void Dispose()
         {
            lock (_synchronizationObject)
            {
               if (_stream != null)
               {
                  _stream.Dispose();
                  _stream = null;
               }
            }
         }

         #endregion

         #region Private Methods

         private void WaitForConnection()
         {
            // On Unix a pipe is a socket file, which only this machine reaches and which takes no access rules (Mono refuses them).
            _stream = new System.IO.Pipes.NamedPipeServerStream(_pipeName, PipeDirection.InOut, _maxNumberOfServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, Environment.OSVersion.Platform == PlatformID.Unix ? null : CreatePipeSecurity());
            // The callback runs when a client connects, or when the stream is closed while
            // waiting.
            _stream.BeginWaitForConnection(HandleConnectionEstablished, null);
         }

         /// <summary>
         /// Users logged on over the network are denied outright, and Windows ACL deny entries take
         /// precedence over allows. Only the current user, administrators and the local system
         /// account are allowed, so only local callers with those identities can connect.
         /// </summary>
         private static PipeSecurity CreatePipeSecurity()
         {
            var pipeSecurity = new PipeSecurity();
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.NetworkSid, null), PipeAccessRights.FullControl, AccessControlType.Deny));
            using (var identity = WindowsIdentity.GetCurrent())
            {
               // The identity is disposed right after its user SID is copied into the rule.
               pipeSecurity.AddAccessRule(new PipeAccessRule(identity.User, PipeAccessRights.FullControl, AccessControlType.Allow));
            }
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            return pipeSecurity;
         }

         private void HandleConnectionEstablished(IAsyncResult result)
         {
            lock (_synchronizationObject)
            {
               // The callback can fire after EndWaitForMessages or Dispose closed the stream;
               // returning here ends listening for good.
               if (!IsWaitingForMessages)
               {
                  return;
               }

               try
               {
                  _stream.EndWaitForConnection(result);

                  // Copied to locals so the handling thread keeps the accepted stream and handler
                  // after the finally block replaces the fields.
                  var messageHandler = _messageHandler;
                  var stream = _stream;
                  new System.Threading.Thread(() => { HandleMessage(messageHandler, stream); }).Start();   // Handle the message in a new thread so that this method can return immediately.
               }
               catch (Exception exception)
               {
                  SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(exception));
                  // Only a failed accept closes its stream here; accepted streams are closed by
                  // HandleMessage.
                  _stream.Close();
               }
               finally
               {
                  // In both outcomes a fresh server instance replaces this one, so a failed accept
                  // doesn't stop listening.
                  _stream = null;
                  WaitForConnection();
               }
            }
         }

         private static void HandleMessage(IMessageHandler handler, NamedPipeServerStream stream)
         {
            try
            {
               var binaryFormatter = BinaryFormatterFactory.Instance.CreateFormatter();
               // Exactly one object is read per connection, so every message uses its own
               // connection.
               object receivedObject = binaryFormatter.Deserialize(stream);

               if (!(receivedObject is NamedPipeChannelFactory.MessagePackage))
               {
                  // Any other object, including null, is logged and the connection is closed
                  // without a reply.
                  throw new Exception(string.Format("Received message is not of the expected type.  Actual type:  '{0}'.", (receivedObject == null ? "null" : receivedObject.GetType().Name)));
               }

               var messagePackage = (NamedPipeChannelFactory.MessagePackage) receivedObject;

               if (messagePackage.MessageType == NamedPipeChannelFactory.MessageType.Asynchronous)
               {
                  handler.HandleAsynchronousMessage(messagePackage.Message);
               }
               else
               {
                  // The reply goes back on the same stream, where the client is blocked in
                  // Deserialize; the reply object must be serializable.
                  object response = handler.HandleSynchronousMessage(messagePackage.Message);
                  binaryFormatter.Serialize(stream, response);
               }
            }
            catch (Exception exception)
            {
               // Every failure, including handler exceptions rethrown by MessageListener, is only
               // logged; a synchronous client then sees the connection close with no reply.
               SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(exception));
            }
            finally
            {
               stream.Close();
            }
         }

         #endregion
      }

      /// <summary>
      /// Envelope sent over the pipe; the binary formatter requires this type and the wrapped
      /// message to be serializable.
      /// </summary>
      [Serializable]
      private class MessagePackage
      {
         #region Private Fields

         private object _message;
         private NamedPipeChannelFactory.MessageType _messageType;

         #endregion

         #region Construction

         public MessagePackage(object message, NamedPipeChannelFactory.MessageType messageType)
         {
            _message = message;
            _messageType = messageType;
         }

         #endregion

         #region Public Properties

         public object Message
         {
            get { return _message; }
         }

         public NamedPipeChannelFactory.MessageType MessageType
         {
            get { return _messageType; }
         }

         #endregion
      }

      /// <summary>
      /// Tells the server whether to write a reply back on the connection.
      /// </summary>
      private enum MessageType
      {
         Asynchronous,
         Synchronous
      }

      #endregion
   }
}
