using System;

namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Interface of an ConnectivityAwareAPIManager
    /// </summary>
    public interface IConnectivityAwareAPIManager
    {
        /// <summary>
        /// Registers a connectivity aware API
        /// </summary>
        /// <param name="api">Api that needs information on if it is in a connected or disconnected state</param>
        void Register(IConnectivityAwareAPI api);

        /// <summary>
        /// Unregisters a connectivity aware API
        /// </summary>
        /// <param name="api">Api that no longer needs information on if it is in a connected or disconnected state</param>
        void Unregister(IConnectivityAwareAPI api);

        /// <summary>
        /// Set the connection status
        /// </summary>
        /// <param name="state">current connection state</param>
        void SetConnectionState(ConnectionState state);

        /// <summary>
        /// Event handler for when the connection state of the client has changed (i.e. from online to offline)
        /// </summary>
        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
    }
}
