/*
 * Decides once, in the static constructor, whether MSMQ messaging is enabled. The configuration
 * flag must parse as true and a Windows service named "MSMQ" must exist and be running; otherwise
 * the reason is shown in a message box or logged. Register creates a private local queue named
 * from a Guid and grants write access to fixed groups. GetLocal and GetRemote open queues by local
 * path or direct format name, all with a binary formatter. IsEnabled only reports the outcome of
 * the check; none of the other methods consult it.
 */
namespace LormeNix.Infrastructure.Integration
{
   using System;
   using System.Linq;
   using System.Messaging;
   using System.Net;
   using System.ServiceProcess;
   using System.Windows;

   using LormeNix.Configuration;
   using LormeNix.Foundation.Core.Logging;
   using LormeNix.Infrastructure.Integration.Properties;

   /// <summary>
   ///    Represents a shared queue used by suite applications.
   /// </summary>
   public static class LormeNixMessageQueue
   {
      #region Constants

      /// <summary>
      /// Each group here gets one allow entry on every queue that Register newly creates.
      /// </summary>
      private static readonly string[] _groups = { "Everyone", "Anonymous Logon" };
      private const string _queueIdentifier = "LormeNix-";
      /// <summary>
      /// GetRemote appends the id to this suffix after a machine name or address; LocalPath builds
      /// the same suffix after "." for this machine.
      /// </summary>
      private const string _queuePath = "\\PRIVATE$\\LormeNix-";

      #endregion Constants

      #region Static Fields

      /// <summary>
      /// Serializes Register's exists-then-create sequence so two threads can't both try to create
      /// the same queue; only Register takes this lock.
      /// </summary>
      private static object _lock = new object();
      /// <summary>
      /// Stays false unless the flag is true and the service exists and is running.
      /// </summary>
      private static readonly bool _isEnabled;

      #endregion Static Fields

      #region Constructors

      /// <summary>
      ///    Initializes the <see cref="LormeNixMessageQueue" /> class.
      /// </summary>
      static LormeNixMessageQueue()
      {
         bool useMSMQ;
         // A missing or non-boolean value makes TryParse leave useMSMQ false, so MSMQ stays
         // disabled and no warning is raised.
         bool.TryParse(ConfigLibrary.GetCurrentConfigurationData(Keys.UseMSMQ), out useMSMQ);

         // Unix has no Windows services (Mono's list throws there): as on a machine without them, none is MSMQ.
         var services = Environment.OSVersion.Platform == PlatformID.Unix ? new ServiceController[0] : ServiceController.GetServices();
         // Null when no service has exactly this (case-sensitive) name, which is also always the
         // case on Unix.
         var service = services.FirstOrDefault(s => s.ServiceName == "MSMQ");
         if (useMSMQ)
         {
            string errorMessage = null;
            if (service == null)
            {
               errorMessage = Resources.MSMQ_NotInstalled;
            }
            else if (service.Status != ServiceControllerStatus.Running)
            {
               errorMessage = Resources.MSMQ_NotRunning;
            }
            else
            {
               _isEnabled = useMSMQ;
            }

            // Only the two failure branches set a message; when the flag is false nothing is
            // reported at all.
            if (errorMessage != null)
            {
               // A message box is modal, so in an interactive session the static constructor, and
               // with it the first use of this class, waits until the user dismisses it.
               if (Environment.UserInteractive)
               {
                  MessageBox.Show(errorMessage, Resources.MSMQ_Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
               }
               else
               {
                  SuiteLogger.Instance.WriteWarning(errorMessage);
               }
            }
         }
      }

      #endregion Constructors

      #region Public Properties

      /// <summary>
      ///    Gets a value indicating whether this instance is enabled.
      /// </summary>
      /// <value>
      ///    <c>true</c> if this instance is enabled; otherwise, <c>false</c> .
      /// </value>
      public static bool IsEnabled
      {
         get { return _isEnabled; }
      }

      public static string QueueIdentifier
      {
         get { return _queueIdentifier; }
      }

      #endregion Public Properties

      #region Private Methods

      private static string LocalPath(Guid id)
      {
         // For example, an id appended in its default hyphenated Guid form yields
         // ".\PRIVATE$\LormeNix-" followed by that text.
         return ".\\PRIVATE$\\LormeNix-" + id;
      }

      #endregion Private Methods

      #region Public Methods

      public static void Register(Guid id)
      {
         lock (_lock)
         {
            var path = LocalPath(id);

            // Makes Register idempotent: an existing queue is left alone, including whatever
            // permissions it already has.
            if (!MessageQueue.Exists(path))
            {
               var queue = MessageQueue.Create(path);

               var MessageQueueAcl = new AccessControlList();

               foreach (var group in _groups)
               {
                  // Each entry allows generic write plus reading the queue's security settings,
                  // but no receive rights.
                  var acl = new AccessControlEntry(
                     new Trustee(group),
                     GenericAccessRights.Write,
                     StandardAccessRights.ReadSecurity,
                     AccessControlEntryType.Allow);
                  MessageQueueAcl.Add(acl);
               }

               queue.SetPermissions(MessageQueueAcl);
            }
         }
      }

      public static void UnRegister(Guid id)
      {
         // There is no existence check or lock here, so unregistering an id that has no queue is
         // handled however MessageQueue.Delete handles it.
         MessageQueue.Delete(LocalPath(id));
      }

      public static MessageQueue GetLocal(Guid id, QueueAccessMode accessMode)
      {
         return CreateQueue(LocalPath(id), accessMode);
      }

      public static MessageQueue GetRemote(Guid id, string machineName)
      {
         // An empty name is rejected as well as null, both with ArgumentNullException.
         if (string.IsNullOrEmpty(machineName))
         {
            throw new ArgumentNullException("machineName");
         }

         //FormatName:DIRECT=OS:Host\PRIVATE$\MyPrivateQueue
         return CreateQueue(@"FormatName:DIRECT=OS:" + machineName + _queuePath + id, QueueAccessMode.Send);
      }

      public static MessageQueue GetRemote(Guid id, IPAddress ipAddress)
      {
         if (ipAddress == null)
         {
            throw new ArgumentNullException("ipAddress");
         }

         //FormatName:DIRECT=TCP:203.0.113.10\PRIVATE$\MyPrivateQueue
         return CreateQueue(@"FormatName:DIRECT=TCP:" + ipAddress + _queuePath + id, QueueAccessMode.Send);
      }

      #endregion Public Methods

      #region Private Methods

      private static MessageQueue CreateQueue(string path, QueueAccessMode accessMode)
      {
         // Not denying shared receive lets other readers open the same queue, and the cache lets
         // repeated opens of a path reuse connection data. Both ends must use the binary
         // formatter, which every queue returned here has.
         var queue = new MessageQueue(path, sharedModeDenyReceive: false, enableCache: true, accessMode: accessMode)
         {
            Formatter = new BinaryMessageFormatter()
         };
         return queue;
      }

      #endregion Private Methods
   }
}
