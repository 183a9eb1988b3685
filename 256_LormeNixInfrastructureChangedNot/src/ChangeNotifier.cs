using System;
using System.Security.Principal;
using System.Threading;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Notifies other contexts about objects that have changed state
    /// </summary>
    public class ChangeNotifier
    {
        private IPrincipal _permissionPrincipal;
        /// <summary>
        /// Created on first use of Instance; that first use also connects to the hub, so it can
        /// block while the host is started.
        /// </summary>
        private static ChangeNotifier _instance;

        private static readonly object _instanceLock = new object();


        /// <summary>
        /// Thread Principal Policy for ChangeNotifier
        /// </summary>
        public IPrincipal PermissionPrincipal
        {
            get { return _permissionPrincipal; }
            set { _permissionPrincipal = value; }
        }

        /// <summary>
        /// Gets the instance of the change notifier
        /// </summary>
        /// <value>The instance.</value>
        public static ChangeNotifier Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        // Lazy creation under a lock, so only one instance connects to the hub.
                        _instance = new ChangeNotifier();
                    }

                    return _instance;
                }
            }
        }

        public static Func<Guid, bool> NotifyObjectChangedDelegate
        {
            get
            {
                // Reading this property creates the singleton and so connects to the hub.
                return Instance.NotifyObjectChanged;
            }
        }

        /// <summary>
        /// Notifies other contexts that objects have changed state
        /// </summary>
        public static event NotifyObjectChangedEventHandler ObjectChanged;

        /// <summary>
        /// Notifies other contexts that view has changed state
        /// </summary>
        public static event NotifyObjectViewEventHandler ObjectView;

        private ChangeNotifier()
        {
            // Throws if no hub can be reached or started, so Instance fails and stays null for the
            // next try.
            ServiceConnector.Instance.ConnectToServiceHost();
        }

        /// <summary>
        /// Notify the ID of an object that has changed state
        /// </summary>
        /// <param name="id">ID of the Design whose state has changed</param>
        /// <returns>For aynch call, returns true.  Else return false</returns>
        public bool NotifyObjectChanged(Guid id)
        {
            return ServiceConnector.Instance.NotifyObjectChanged(id);
        }

        /// <summary>
        /// Notify the ID of an object has been viewed
        /// </summary>
        /// <param name="id">ID of the object that gets viewed</param>
        /// <returns>For aynch call, returns true.  Else return false</returns>
        public bool NotifyObjectView(Guid id, int processId)
        {
            return ServiceConnector.Instance.NotifyObjectView(id, processId);
        }

        internal protected void OnObjectChanged(Guid objectId)
        {
            NotifyObjectChangedEventHandler handler = ObjectChanged;
            if (handler != null)
            {
                // Subscribers run on the thread that delivers the hub callback, so the configured
                // principal is set on that thread before they are invoked.
                if (!Thread.CurrentPrincipal.Equals(_permissionPrincipal))
                {
                    Thread.CurrentPrincipal = _permissionPrincipal;
                }
                handler(objectId);
            }
        }

        internal protected void OnObjectView(Guid objectId, int processId)
        {
            NotifyObjectViewEventHandler viewHandler = ObjectView;
            if (viewHandler != null)
            {
                if (!Thread.CurrentPrincipal.Equals(_permissionPrincipal))
                {
                    Thread.CurrentPrincipal = _permissionPrincipal;
                }
                viewHandler(objectId, processId);
            }
        }
    }
}
