/*
 * Keeps a static registry that maps each WCF session instance to its client's callback channel and
 * process id, and relays change and view notifications between registered clients. A client joins
 * through RegisterAsClient, which takes the callback channel from the current operation context
 * and watches the client process for exit. Entries leave on UnregisterAsClient, on process exit,
 * or when a callback throws CommunicationObjectAbortedException during a change broadcast. Every
 * registry access takes one lock, and callbacks run over a copied snapshot so no lock is held
 * while calling out. The service can also start, kill and bring to the front processes for
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using LormeNix.Foundation.Utilities.Win32;

namespace LormeNix.Infrastructure.NotifyChangeService
{
    public delegate void LatestClientExitedEventHandler();

    /// <summary>
    /// PerSession gives each client session its own instance, so `this` serves as that session's
    /// key in the registry.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class ChangeNotificationService : IInterProcessHubService
    {
        private const string ServerRunningMutexString = "_InterProcessNoficationRunning";
        private const string StartServerMutexString = "_StartInterProcessNofication";
        /// <summary>
        /// One entry per session instance, keyed by the instance itself; read or write it only
        /// under _sessionAndClientsLock.
        /// </summary>
        private static Dictionary<ChangeNotificationService, ConnectedClientInfo>  _sessionAndClients= new Dictionary<ChangeNotificationService, ConnectedClientInfo>();
        private static readonly object _sessionAndClientsLock = new object();

        /// <summary>
        /// The machine name is prefixed to the constant suffix, so host PC1 yields PC1 followed by
        /// the suffix.
        /// </summary>
        public static string ServerRunningMutexName => Environment.MachineName + ServerRunningMutexString;

        public static string StartServerMutexName => Environment.MachineName + StartServerMutexString;

        /// <summary>
        /// Raised by UnregisterAsClient and by process-exit cleanup when a removal leaves the
        /// registry empty.
        /// </summary>
        public static event LatestClientExitedEventHandler LatestClientExited;

        private class ConnectedClientInfo
        {
            private readonly INotifyObjectChanged _objectChangedCallBackService;
            private readonly int                  _processId;

            public INotifyObjectChanged ObjectChangedCallBackService => _objectChangedCallBackService;

            public int ProcessId => _processId;

            public ConnectedClientInfo(INotifyObjectChanged objectChangedCallBackService, int processId)
            {
                _objectChangedCallBackService = objectChangedCallBackService;
                _processId                    = processId;
            }
        }

        /// <summary>
        /// The copy is taken under the lock so callers can iterate and invoke remote callbacks
        /// without holding it, and so concurrent registration or removal cannot break the
        /// enumeration.
        /// </summary>
        private static List<KeyValuePair<ChangeNotificationService, ConnectedClientInfo>> GetSessionAndClientsSnapshot()
        {
            lock (_sessionAndClientsLock)
            {
                return new List<KeyValuePair<ChangeNotificationService, ConnectedClientInfo>>(_sessionAndClients);
            }
        }

        /// <summary>
        /// Aborted sessions are collected first and removed afterwards under the lock, because the
        /// loop runs over a snapshot and not over the live dictionary.
        /// </summary>
        private static void OnNotifyObjectChanged(ChangeNotificationService originatingChangeNotifier, Guid objectId)
        {
            List<ChangeNotificationService> removeList = new List<ChangeNotificationService>();
            foreach (var sessionAndClientInfo in GetSessionAndClientsSnapshot())
            {
                // The originating session is skipped, so a client is not told about its own
                // change.
                if (sessionAndClientInfo.Key != originatingChangeNotifier)
                {
                    try
                    {
                        sessionAndClientInfo.Value.ObjectChangedCallBackService.OnNotifyObjectChanged(objectId);
                    }
                    catch (CommunicationObjectAbortedException)
                    {
                        // Only aborted channels are pruned; other exception types are not caught
                        // here.
                        removeList.Add(sessionAndClientInfo.Key);
                    }
                }
            }

            lock (_sessionAndClientsLock)
            {
                foreach (ChangeNotificationService changeNotificationService in removeList)
                {
                    _sessionAndClients.Remove(changeNotificationService);
                }
            }
        }

        /// <summary>
        /// Unlike a change broadcast, a view notification goes only to sessions registered with the
        /// given process id, and the caller's own session can be among them.
        /// </summary>
        private static void OnNotifyObjectView(Guid objectId, int processId)
        {
            foreach (var sessionAndClientInfo in GetSessionAndClientsSnapshot())
            {
                if (sessionAndClientInfo.Value.ProcessId == processId)
                {
                    sessionAndClientInfo.Value.ObjectChangedCallBackService.OnNotifyObjectView(objectId, processId);
                }
            }
        }

        public void NotifyObjectChanged(Guid objectId)
        {
            OnNotifyObjectChanged(this, objectId);
        }

        public void NotifyObjectView(Guid objectId, int processId)
        {
            OnNotifyObjectView(objectId, processId);
        }

        public void RegisterAsClient(int processId)
        {
            Console.WriteLine("RegisterAsClient: " + processId);
            // GetCallbackChannel only works inside a running operation, so the channel must be
            // captured here and stored for later broadcasts.
            INotifyObjectChanged callback = OperationContext.Current.GetCallbackChannel<INotifyObjectChanged>();
            lock (_sessionAndClientsLock)
            {
                // A second registration from the same session throws ArgumentException.
                if (_sessionAndClients.ContainsKey(this))
                {
                    throw new ArgumentException("Client has already been registered!");
                }
                _sessionAndClients.Add(this, new ConnectedClientInfo(callback, processId));
            }
            Process clientProcess = Process.GetProcessById(processId);
            // Exited is raised only when EnableRaisingEvents is true.
            clientProcess.EnableRaisingEvents =  true;
            clientProcess.Exited              += ClientProcess_Exited;
        }

        private void ClientProcess_Exited(object sender, EventArgs e)
        {
            Process clientProcess = (Process)sender;
            UnregisterClientByProcess(clientProcess.Id);
        }

        /// <summary>
        /// Only the first session found with this process id is removed for each exit event.
        /// </summary>
        private void UnregisterClientByProcess(int processId)
        {
            ChangeNotificationService changeNotificationService = null;
            foreach (var sessionAndClientInfo in GetSessionAndClientsSnapshot())
            {
                if (sessionAndClientInfo.Value.ProcessId == processId)
                {
                    changeNotificationService = sessionAndClientInfo.Key;
                    break;
                }
            }

            if (changeNotificationService != null)
            {
                bool latestClientExited;
                lock (_sessionAndClientsLock)
                {
                    // Remove returns false if another path already removed the entry, so the event
                    // fires only for the removal that empties the registry. With two entries, the
                    // first exit leaves one entry and yields false; the second leaves none and
                    // yields true.
                    latestClientExited = _sessionAndClients.Remove(changeNotificationService) && _sessionAndClients.Count == 0;
                }
                if (latestClientExited && LatestClientExited != null)
                {
                    LatestClientExited();
                }
            }
        }

        public void UnregisterAsClient()
        {
            Console.WriteLine("     UnregisterAsClient");
            bool latestClientExited;
            lock (_sessionAndClientsLock)
            {
                if (!_sessionAndClients.ContainsKey(this))
                {
                    throw new ArgumentException("Client has not been registered!");
                }
                _sessionAndClients.Remove(this);
                latestClientExited = _sessionAndClients != null && _sessionAndClients.Count == 0;
            }
            if (latestClientExited && LatestClientExited != null)
            {
                LatestClientExited();
            }
        }

        public int StartProcess(string filename, string arguments)
        {
            Console.WriteLine("-" +filename + "-");
            // Disposing the Process object only releases the local handle, and the started process
            // keeps running.
            using (Process process = Process.Start(filename, arguments))
            {
                return process.Id;
            }
        }

        public void EndProcess(int processId)
        {
            Process process = Process.GetProcessById(processId);
            if (process != null)
            {
                // Kill is attempted only while the process is still running; Close then releases
                // the handle either way.
                if (!process.HasExited)
                {
                    process.Kill();
                }
                process.Close();
            }
        }

        public void ActivateProcess(int processId)
        {
            Process process = Process.GetProcessById(processId);
            if (process != null && !process.HasExited)
            {
                // The process's main window is brought to the foreground through the Win32API
                // wrapper.
                Win32API.SetForegroundWindow(process.MainWindowHandle);
            }
        }
    }
}
