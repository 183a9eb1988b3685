using System;
using System.ServiceModel;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using InstanceContext = System.ServiceModel.InstanceContext;
using Process = System.Diagnostics.Process;
using System.Configuration;
using System.IO;
using LormeNix.Infrastructure.NotifyChangeService;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Responsible for connecting to either a running service or starting a service
    /// </summary>
    internal class ServiceConnector : INotifyObjectChanged, IDisposable, IInterProcessHubService, INotifyPropertyChanged
    {
        private static ServiceConnector _instance;
        private static readonly object _instanceLock = new object();
        private InterProcessHubServiceClient _service;
        private string _serviceConnectorStatus;
        private string _errorMessage;
        /// <summary>
        /// Pause before each connection attempt, 5000 ms.
        /// </summary>
        private const int WaitTimeForConnectingToServicePeriodically = 5 * 1000;
        /// <summary>
        /// With the 5000 ms pause the loop gives up once more than 20000 ms have passed, so three
        /// or four attempts run before the timeout.
        /// </summary>
        private const int TotalTimeToConnectPeriodicallyBeforeError = 15 * 1000; //in milliseconds

        /// <summary>
        /// Gets the instance of the ServiceConnector
        /// </summary>
        /// <value>The instance of the service connector.</value>
        public static ServiceConnector Instance
        {
            get
            {
                // Created under a lock, so concurrent first accesses share one connector.
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ServiceConnector();                  
                    }

                    return _instance;
                }
            }
        }

        protected bool Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") where T : IEquatable<T>
        {
            // Null-aware comparison so null to value and value to null both count as changes;
            // equal values raise no event.
            if (field != null && !field.Equals(value) || field == null && value != null)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
            // Always returns false, whether or not the value changed.
            return false;
        }


        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Check if the service is connected
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the service is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceConnected
        {
            get { return _service != null && _service.State == CommunicationState.Opened; }
        }

        /// <summary>
        /// For every status update or change, this gets updated with a delegate notification
        /// </summary>
        /// <value>The status of the service connection.</value>
        public string ServiceConnectorStatus
        {
            get
            {
                return _serviceConnectorStatus;
            }
            set
            {
                Set(ref _serviceConnectorStatus, value, "ServiceConnectorStatus");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set { Set(ref _errorMessage, value, "ErrorMessage"); }
        }

        /// <summary>
        /// Disconnect the process from service host
        /// </summary>
        /// <returns> Returns true if service is disconnected; else returns false</returns>
        public bool DisconnectFromServiceHost()
        {
            // Returns false if no connection was ever made, because _service is then null.
            if (_service == null)
            {
                return false;
            }

            try
            {
                _service.UnregisterAsClient();
                _service.Close();
                return true;
            }
            catch (CommunicationException)
            {
                _service.Abort();
                return false;
            }
            catch (TimeoutException)
            {
                _service.Abort();
                return false;
            }
        }

        /// <summary>
        /// See if the service is already running
        /// </summary>
        /// <returns>Check if the service is running and connect to it</returns>
        private bool ConnectToRunningService()
        {
            InterProcessHubServiceClient client = null;
            try
            {
                ServiceConnectorStatus = "Trying to connect to already running service";
                // The callback context is this connector, so notices from the hub arrive in the
                // INotifyObjectChanged members below.
                _service = client = new InterProcessHubServiceClient(new InstanceContext(this));

                _service.Open();
                // On a fault the handler aborts the faulted client and reconnects with a new
                // client.
                Instance._service.InnerDuplexChannel.Faulted += InnerChannel_Faulted;
                Process currentProcess = Process.GetCurrentProcess();

                _service.RegisterAsClient(currentProcess.Id);
                return true;
            }
            catch
            {                
                // Any failure to open or register reports false so the caller can fall back to
                // starting a host.
                if (client != null)
                {
                    client.Abort();
                }
                return false;
            }
        }

        void InnerChannel_Faulted(object sender, EventArgs e)
        {
            if (_service != null && ReferenceEquals(_service.InnerDuplexChannel, sender))
            {
                _service.Abort();
            }

            if (!ConnectToRunningService())
            {
                ServiceConnectorStatus = "Failed to reconnect to service";
            }
        }

        /// <summary>
        /// Connect to a instance of a host
        /// </summary>
        /// <returns></returns>
        public bool ConnectToServiceHost()
        {
            // already connected 
            ServiceConnectorStatus = "See if service is already connected";
            if (IsServiceConnected)
            {
                ServiceConnectorStatus = "Connected to service successfully";
                return true;
            }

            // see if running 
            ServiceConnectorStatus = "See if service is already running";
            // The short check keeps the usual case fast when a host is already listening.
            if (IsServerRunning(100) && ConnectToRunningService())
            {
                ServiceConnectorStatus = "Connected to service successfully";
                return true;
            }

            // we are not running, start new instance, keep trying until we are connected 
            TryToConnectToServicePeriodically(WaitTimeForConnectingToServicePeriodically);

            return IsServiceConnected;
        }


        /// <summary>
        /// Try and connect to a service periodically
        /// </summary>
        /// <param name="waitTimeForConnectingToServicePeriodically">Time in milliseconds to try the service</param>
        private void TryToConnectToServicePeriodically(
            int waitTimeForConnectingToServicePeriodically)
        {
            Process hostProcess = null;

            // Named mutex shared by all clients so only one process at a time may start a host.
            Mutex objMutex = new Mutex(false, LormeNix.Infrastructure.NotifyChangeService.ChangeNotificationService.StartServerMutexName);
            bool isHoldingMutex = false;

            Stopwatch stopwatch = new Stopwatch();
            // The pause is added to the limit, so the total is 15000 + 5000 = 20000 ms.
            int totalTimeToConnectPeriodically =
                (TotalTimeToConnectPeriodicallyBeforeError + waitTimeForConnectingToServicePeriodically);

            stopwatch.Start();

            try
            {
                while (!IsServiceConnected)
                {
                    // Sleeps before the first attempt too, so even a successful start costs at
                    // least one pause.
                    Thread.Sleep(waitTimeForConnectingToServicePeriodically);

                    ServiceConnectorStatus = "Get Mutex";

                    // get the mutex here
                    if (!objMutex.WaitOne(100, true))
                    {
                        ServiceConnectorStatus = "Failed to get Mutex to start up service host";

                        /*The getting of the mutex isn't a failure, because
                         * some process could already be starting the server.
                         * Instead of opening up a new host, we give it a few
                         * tries to start listening before we go ahead and start a new host*/
                        if (totalTimeToConnectPeriodically < stopwatch.ElapsedMilliseconds)
                        {
                            stopwatch.Stop();
                            throw new HostServiceNotRespondException(
                                string.Format("Cannot connect to service; timeout of {0} seconds expired",
                                              TotalTimeToConnectPeriodicallyBeforeError / 1000));
                        }
                        continue;
                    }

                    isHoldingMutex = true;

                    ServiceConnectorStatus = "See if service is already running";
                    // Rechecked under the mutex because another client may have started the host
                    // while this one waited.
                    if (IsServerRunning(100) && ConnectToRunningService())
                    {
                        ServiceConnectorStatus = "Connected to service successfully";
                        // Loop ends because the service is now connected; the finally block
                        // releases the mutex.
                        continue;
                    }


                    if (totalTimeToConnectPeriodically < stopwatch.ElapsedMilliseconds)
                    {
                        stopwatch.Stop();
                        throw new HostServiceNotRespondException(
                            string.Format("Cannot connect to service; timeout of {0} seconds expired",
                                          TotalTimeToConnectPeriodicallyBeforeError / 1000));
                    }

                    // A host that was started and then exited is treated as fatal instead of being
                    // started again.
                    if (hostProcess != null)
                    {
                        if (hostProcess.HasExited)
                        {
                            // The message is whatever ErrorMessage held before this point, which
                            // may be null.
                            throw new HostServiceNotRespondException(ErrorMessage);
                        }
                    }
                    else
                    {
                        // try to start the host process
                        hostProcess = StartHostServer();
                    }

                    //release the mutex for other process to connect or start one
                    objMutex.ReleaseMutex();
                    isHoldingMutex = false;
                }
            }
            catch (Exception ex)
            {
                // Kept so status watchers can read the failure after the exception leaves.
                ErrorMessage = ex.ToString();
                throw;
            }
            finally
            {
                if (isHoldingMutex)
                {
                    objMutex.ReleaseMutex();
                }
                objMutex.Close();
            }
        }

        /// <summary>
        /// Start the Server at Host service and start listening for client communiaction
        /// Use the configuration object to find the location of the host server to start (For Default)
        /// </summary>
        /// <returns>Process handle for the process started</returns>
        private Process StartHostServer()
        {
            ServiceConnectorStatus = "Trying to get Host Service path";
            // Path comes from the HostServer app setting; a missing setting yields null and fails
            // the existence check.
            string starterFilePath = ConfigurationManager.AppSettings["HostServer"];
            if (!File.Exists(starterFilePath))
            {
                throw new FileNotFoundException("Host server file not found: " + starterFilePath, starterFilePath);
            }

            return Process.Start(starterFilePath);
        }

        /// <summary>
        /// See if the host service is already running
        /// </summary>
        /// <param name="timeToWait">Time to wait to check IsServiceRunning</param>
        /// <returns>bool which tells if the service is running or not</returns>
        private bool IsServerRunning(int timeToWait)
        {
            // acquire the singleton mutex to determine if the server is already running
            string mutexName = NotifyChangeService.ChangeNotificationService.ServerRunningMutexName;
            bool haveMutex = false;
            Mutex objMutex = new Mutex(false, mutexName);
            try
            {
                // The hub holds this mutex while running, so failing to acquire it within
                // timeToWait means the server is up.
                haveMutex = objMutex.WaitOne(timeToWait, true);
            }
            catch
            {
                // An abandoned mutex throws, but the calling thread then owns it, so it counts as
                // acquired, meaning no server is running.
                haveMutex = true;
            }
            finally
            {
                try
                {
                    // Released only when acquired; Close runs in either case.
                    if (haveMutex)
                    {
                        objMutex.ReleaseMutex();
                    }
                }
                catch
                {}
                objMutex.Close();
            }

            return !haveMutex;
        }

        /// <summary>
        /// Open a communication channel with server but start only if its not already opened
        /// </summary>
        /// <returns>Return true pr false defending if service is connected or not</returns>
        private bool OpenServiceIfNotOpened()
        {
            // Check if service is connected
            if (_service == null || (_service.State != CommunicationState.Opened))
            {
                return false;
            }

            return true;
        }

        #region INotifyObjectChanged Members

        /// <summary>
        /// Notify object's loading changed ovent
        /// </summary>
        /// <param name="objectId">Object Id of object that changed</param>
        void INotifyObjectChanged.OnNotifyObjectChanged(Guid objectId)
        {
            // Passes hub callbacks on to ChangeNotifier subscribers; this creates ChangeNotifier
            // if it does not exist yet.
            ChangeNotifier.Instance.OnObjectChanged(objectId);
        }

        void INotifyObjectChanged.OnNotifyObjectView(Guid objectId, int processId)
        {
            ChangeNotifier.Instance.OnObjectView(objectId, processId);
        }

        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_service != null)
                {
                    // Close can throw if the channel is faulted.
                    _service.Close();
                }
            }
        }

        /// <summary>
        /// Destroy the ServiceConnector
        /// </summary>
        ~ServiceConnector()
        {
            // Finalizer passes false, so the WCF client is not touched during finalization.
            Dispose(false);
        }


        #endregion
        #region IInterProcessHubService Members

        /// <summary>
        /// Send a client request to the server for notification that an object has been changed.
        /// </summary>
        /// <param name="objectId">An object identifier that has been changed.</param>
        /// <returns>For aynch call, returns true.  Else return false</returns>
        public bool NotifyObjectChanged(Guid objectId)
        {
            if (!OpenServiceIfNotOpened())
            {
                return false;
            }

            ((IInterProcessHubService)this).NotifyObjectChanged(objectId);
            return true;
        }

        /// <summary>
        /// Send a client request to the server for notification that an object has been viewed.
        /// </summary>
        /// <param name="objectId">An object identifier that has been changed.</param>
        /// <param name="processId">Process Id of the client sending the notification</param>
        /// <returns>For aynch call, returns true.  Else return false</returns>
        public bool NotifyObjectView(Guid objectId, int processId)
        {
            if (!OpenServiceIfNotOpened())
            {
                return false;
            }

            _service.NotifyObjectView(objectId, processId);
            return true;
        }

        /// <summary>
        /// Register this client process to host service
        /// </summary>
        /// <param name="processId">Process Id of this client</param>
        public void RegisterAsClient(int processId)
        {
            if (!OpenServiceIfNotOpened())
            {
                return;
            }

            _service.RegisterAsClient(processId);
        }

        /// <summary>
        /// Unregisters this client process from host service
        /// </summary>
        public void UnregisterAsClient()
        {
            if (!OpenServiceIfNotOpened())
            {
                return;
            }

            _service.UnregisterAsClient();
        }

        /// <summary>
        /// StartProcess request to start a process from given fiven with argument
        /// </summary>
        /// <param name="filename">File name of the process to be started</param>
        /// <param name="arguments">Arguments to be passed to the process</param>
        /// <returns>Returns the Process Id of the process started on host</returns>
        public int StartProcess(string filename, string arguments)
        {
            if (!OpenServiceIfNotOpened())
            {
                // -1 signals that the hub could not be reached and no process was started.
                return -1;
            }

            return _service.StartProcess(filename, arguments);
        }

        /// <summary>
        /// Ends a process on host with a given process id
        /// </summary>
        /// <param name="processId">Process id of the process to be ended</param>
        public void EndProcess(int processId)
        {
            if (!OpenServiceIfNotOpened())
            {
                return;
            }
    
            _service.EndProcess(processId);
        }

        /// <summary>
        /// Activates a client running in the Host 
        /// Called whent he client Gui gets focus
        /// </summary>
        /// <param name="processId">Process Id of the Client whose Gui needs to be activated</param>
        public void ActivateProcess(int processId)
        {
             if (!OpenServiceIfNotOpened())
             {
                return;
             }

             _service.ActivateProcess(processId);
        }

        /// <summary>
        /// See NotifyChangeService.IInterProcessHubService interface
        /// </summary>
        /// <param name="objectId">Object Identifier</param>
        void IInterProcessHubService.NotifyObjectChanged(Guid objectId)
        {
            _service.NotifyObjectChanged(objectId);
        }

        void IInterProcessHubService.NotifyObjectView(Guid objectId, int processId)
        {
            _service.NotifyObjectView(objectId, processId);
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
