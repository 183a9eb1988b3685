namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Interface for API's that are connectivity aware.  This allows the API to properly handle behavior that may
    /// differ in connected and disconnected (offline) mode
    /// </summary>
    public interface IConnectivityAwareAPI
    {
        /// <summary>
        /// Called whenever there is a change to the operating mode
        /// </summary>
        /// <param name="sender">Sender can be assumed to be the ConnectivityAwareAPIManager</param>
        /// <param name="args">Provides information on the new state</param>
        /// <remarks>
        ///     This method is how all new states will be passed to the API.  It is the responsibility of the API to determine
        ///     if it should change it's behavior given a new state
        /// </remarks>
        void HandleConnectionStateChanged(object sender, ConnectionStateEventArgs args);
    }
}
