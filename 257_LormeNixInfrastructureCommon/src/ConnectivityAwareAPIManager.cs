using System;

namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Management class for notifying services to change their behavior depending on the connection state of the client
    /// to the webservices.
    /// </summary>
    /// <remarks>
    /// This is to be used with the dual-mode version of Management, structure, reporting & Materials
    /// </remarks>
    public sealed class ConnectivityAwareAPIManager : IConnectivityAwareAPIManager
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly ConnectivityAwareAPIManager _instance = new ConnectivityAwareAPIManager();

        /// <summary>
        /// Current state of the connection
        /// </summary>
        private ConnectionState _connectionState = ConnectionState.Online;

        private ConnectivityAwareAPIManager()
        {
        }

        /// <summary>
        /// Global instance of the connectivity aware API manager
        /// </summary>
        public static ConnectivityAwareAPIManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Sets the state of the connection in the environment
        /// </summary>
        /// <param name="state">Provides current connection state</param>
        /// <remarks>
        /// This api should not be called in a static configuration or anywhere
        /// where there is only a single connection state.  This is for dual mode only functionality
        /// </remarks>
        public void SetConnectionState(ConnectionState state)
        {
            // Setting the same state again raises no event, so subscribers only ever see actual
            // transitions.
            if (_connectionState != state)
            {
                _connectionState = state;
                // The field is updated before the event is raised, so handlers that read the state
                // get the new value.
                OnConnectionStateChanged(new ConnectionStateEventArgs(_connectionState));
            }
        }

        /// <summary>
        /// Registers an API to be notified when the connection state changes.
        /// </summary>
        /// <param name="api">Class to notify of changes in the connection state</param>
        public void Register(IConnectivityAwareAPI api)
        {
            //Immediately notify the API of the current connection state when the api is registered.
            api.HandleConnectionStateChanged(this, new ConnectionStateEventArgs(_connectionState));
            // The current state is sent first and the handler is subscribed afterwards. A change
            // made between these two steps on another thread would not reach this API.
            ConnectionStateChanged += api.HandleConnectionStateChanged;
        }

        /// <summary>
        /// Unregisters an API for changes to be notified when the connection state changes.
        /// </summary>
        /// <param name="api">Class to notify of changes in the connection state</param>
        public void Unregister(IConnectivityAwareAPI api)
        {
            // Removing a handler that was never added leaves the event unchanged and does not
            // throw.
            ConnectionStateChanged -= api.HandleConnectionStateChanged;
        }

        /// <summary>
        /// Event handler for when the connection state of the client has changed (i.e. from online to offline)
        /// </summary>
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Raises the <see cref="E:ConnectionStateChanged"/> event
        /// </summary>
        /// <param name="args">An <see cref="T:System.EventArgs"/> that contains the event data</param>
        private void OnConnectionStateChanged(ConnectionStateEventArgs args)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // after the null check cannot cause a null call.
            EventHandler<ConnectionStateEventArgs> handler = ConnectionStateChanged;
            if (handler != null) handler(this, args);
        }
    }
}
