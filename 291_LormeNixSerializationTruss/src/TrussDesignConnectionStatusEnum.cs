namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// TrussDesignConnectionStatusEnum describes the state of the connection of a truss on its design. server-side. Do not send the values to client-side
    /// </summary>
    public enum TrussDesignConnectionStatusEnum
    {
        /// <summary>
        /// Unknown is unknown status
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// NeverConnected is to indicate the truss has never connected to other truss
        /// </summary>
        /// <remarks>
        /// This is to handle legacy optimization file case where General/Valley/CommonConnection is always -1
        /// </remarks>
        NeverConnected = 0x0001,

        /// <summary>
        /// Disconnected is to indicate the truss has connected to other truss but has been disconnected now
        /// </summary>
        Disconnected = 0x0002,

        /// <summary>
        /// ConnectedAssembly is to indicate the truss has connected to other truss
        /// </summary>
        ConnectedLayout = 0x0004,

        /// <summary>
        /// Removed is to indicate the truss as removed and does not invalidate any connection
        /// </summary>
        Removed = 0x0008
    }
}
