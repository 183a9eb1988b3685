using System;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>Contains result of the logon procedure.</summary>
    [Serializable]
    internal class LogonResult
    {
        /// <summary>
        /// Starts at int.MaxValue so that a result whose expiry was never set does not count as
        /// expired. HasToChangePassword stays false until a real day count is assigned.
        /// </summary>
        private int _numberOfDaysBeforePasswordExpires = int.MaxValue;
        private bool _hasToKickOtherSession;
        private bool _logonSuccessful;
        private string _logonDeniedReason;
        private Guid _userId;

        /// <summary>Gets or sets if user has to kick another session or not</summary>
        public bool HasToKickOtherSession
        {
            get
            {
                return _hasToKickOtherSession;
            }

            set
            {
                _hasToKickOtherSession = value;
            }
        }

        /// <summary>Gets or sets the number of days user can use the current password.</summary>        
        public int NumberOfDaysBeforePasswordExpires
        {
            get
            {
                return _numberOfDaysBeforePasswordExpires; 
            }
            
            set
            {
                _numberOfDaysBeforePasswordExpires = value;
            }
        }

        /// <summary>Gets if the user has to change his password, based on the
        /// NumberOfDaysBeforePasswordExpires.</summary>
        public bool HasToChangePassword
        {
            get
            {
                // Zero or any negative number of days means the password must be changed. For
                // example, 0 means it expires today and -3 means it expired three days ago.
                return NumberOfDaysBeforePasswordExpires <= 0;
            }
        }

        /// <summary>Gets or sets if the logon was successful.</summary>
        public bool LogonSuccessful
        {
            get
            {
                return _logonSuccessful; 
            }
            
            set
            {
                _logonSuccessful = value;
            }
        }

        /// <summary>Gets or sets the reason why the logon was denied.</summary>
        public string LogonDeniedReason
        {
            get
            {
                return _logonDeniedReason;
            }
            
            set
            {
                _logonDeniedReason = value;
            }
        }

        /// <summary>Gets or sets the user id used in the logging on.</summary>
        public Guid UserId
        {
            get
            {
                return _userId;
            }
            
            set
            {
                _userId = value;
            }
        }
    }
}
