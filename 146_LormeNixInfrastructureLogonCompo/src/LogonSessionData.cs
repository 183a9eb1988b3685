/*
 * Holds one logon session as a read-only snapshot: the internal constructor stores each value once
 * in a readonly field, turning the IP text into an IPAddress, and the getters only return those
 * fields.
 */
using System;
using System.Net;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>  Holds the information for a logon session.  </summary>
    public class LogonSessionData
    {
        private readonly Guid _sessionId;
        private readonly Guid _userId;
        /// <summary>
        /// Stored as a byte, so the process id can only range from 0 to 255.
        /// </summary>
        private readonly byte _processId;
        private readonly string _machineName;
        private readonly string _domain;
        /// <summary>
        /// Never null after construction, because it falls back to IPAddress.None when the
        /// constructor's text does not parse.
        /// </summary>
        private readonly IPAddress _ipAddress;
        private readonly UserAccountStatus _userStatus;
        private readonly DateTime _lastRefreshDate;

        /// <summary>
        /// Machine name, domain and dates are kept as given, with no null check or trimming.
        /// </summary>
        internal LogonSessionData(Guid sessionId, Guid userId, byte processId, string machineName,  string domain, string ipAddress, UserAccountStatus userStatus, 
            DateTime lastRefreshDate)
        {
            _sessionId = sessionId;
            _userId = userId;
            _processId = processId;
            _machineName = machineName;
            _domain = domain;
            if (!IPAddress.TryParse(ipAddress, out _ipAddress))
            {
                _ipAddress = IPAddress.None;
            }
            _lastRefreshDate = lastRefreshDate;
            _userStatus = userStatus;
        }
        
        /// <summary>  Gets the session id. </summary>
        public Guid SessionId
        {
            get
            {
                return _sessionId; 
            }
        }

        /// <summary>Gets the user id.</summary>
        public Guid UserId
        {
            get
            {
                return _userId; 
            }
        }
        
        /// <summary>Gets the process id.</summary>
        public byte ProcessId
        {
            get
            {
                return _processId; 
            }
        }

        /// <summary>Gets the machine name.</summary>
    public string MachineName
        {
            get
            {
                return _machineName;
            }
        }

        /// <summary>Gets the domain.</summary>
        public string Domain
        {
            get
            {
                return _domain;
            }
        }

        /// <summary>Gets the IP.Address.</summary>
        public IPAddress IPAddress
        {
            get
            {
                return _ipAddress;
            }
        }

        /// <summary>Gets the user status.</summary>
        public UserAccountStatus UserStatus
        {
            get
            {
                return _userStatus;
            }
        }

        /// <summary>Gets the last refresh date.</summary>
        public DateTime LastRefreshDate
        {
            get
            {
                return _lastRefreshDate;
            }
        }
    }
}
