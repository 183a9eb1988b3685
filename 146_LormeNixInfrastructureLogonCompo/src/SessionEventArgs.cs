using System;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>
    /// Class which carries the event data for keep alive
    /// </summary>
    public class SessionEventArgs : EventArgs
    {
        /// <summary>
        /// Only one status is stored, so at most one of IsKicked, IsKilled and IsIdle can be true
        /// at a time.
        /// </summary>
        private SessionStatus _status;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionEventArgs"/> class.
        /// </summary>
        /// <param name="status">The session status.</param>
        internal SessionEventArgs(SessionStatus status)
        {
            _status = status;
        }

        /// <summary>  Gets a value indicating whether this instance is kicked.  </summary>
        public bool IsKicked
        {
            get
            {
                return _status == SessionStatus.Kicked;
            }
        }
        
        /// <summary>  Gets a value indicating whether this instance is killed.  </summary>
        public bool IsKilled
        {
            get
            {
                return _status == SessionStatus.Killed;
            }
        }
        
        /// <summary>  Gets a value indicating whether this instance is idle.  </summary>
        public bool IsIdle
        {
            get
            {
                return _status == SessionStatus.Idle;
            }
        }
    }
}
