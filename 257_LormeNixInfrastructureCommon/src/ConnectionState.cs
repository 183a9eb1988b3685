namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Connection state of the client to the webservices
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Client is connected
        /// </summary>
        Online = 0,

        /// <summary>
        /// Client is disconnected
        /// </summary>
        Offline = 1
    }
}
