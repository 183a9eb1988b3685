/*
 * Carries the connection state being reported to connectivity-aware listeners, fixed when
 * constructed and exposed read-only, so handlers cannot change it.
 */
using System;

namespace LormeNix.Infrastructure.Common
{
    public class ConnectionStateEventArgs : EventArgs
    {
        private readonly ConnectionState _connectionState;

        public ConnectionStateEventArgs(ConnectionState state)
        {
            _connectionState = state;
        }

        /// <summary>
        /// State of system
        /// </summary>
        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
        }
    }
}
