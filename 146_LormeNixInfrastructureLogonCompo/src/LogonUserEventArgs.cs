using System;
using System.Security;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>  Class which carries the event data used for performing a login  </summary>
    public class LogonUserEventArgs : EventArgs
    {
        private readonly LogonContext _context;
        /// <summary>
        /// A new instance counts as a success with an empty message until an error message is set.
        /// </summary>
        private string _logonErrorMessage = string.Empty;
        private bool _logonSuccess = true;

        /// <summary>  Initializes a new instance of the <see cref="LogonUserEventArgs"/> class.  </summary>
        /// <param name="context">The context.</param>
        public LogonUserEventArgs(LogonContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username
        {
            get { return _context.UserName; }
        }

        /// <summary>
        /// Gets the password
        /// </summary>
        /// <value>The password.</value>
        public SecureString Password
        {
            // Reads straight from the shared context, so it shows any later change made to the
            // context's Password.
            get { return _context.Password; }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        internal LogonContext Context
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user logs on successfully.
        /// </summary>
        /// <value>
        /// <c>true</c> if user logs on successfully; otherwise, <c>false</c>.
        /// </value>
        public bool UserLogsOnSuccessfully
        {
            get { return _logonSuccess; }
            set { _logonSuccess = value; }
        }

        /// <summary>
        /// Gets or sets the logon error message.
        /// </summary>
        /// <value>The logon error message.</value>
        public string LogonErrorMessage
        {
            get
            {
                return _logonErrorMessage;
            }

            internal set
            {
                // Null is stored as an empty string. Setting a message also sets the success flag:
                // any non-empty message marks the logon as failed, and an empty one marks it as
                // successful again.
                _logonErrorMessage = value ?? string.Empty;
                _logonSuccess = string.IsNullOrEmpty(_logonErrorMessage);
            }
        }
    }
}
