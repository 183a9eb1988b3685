using System;
using System.Security;

using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.LogonComponent.UI;

namespace LormeNix.Infrastructure.LogonComponent
{
    /// <summary>
    /// Class that holds all information that is interesting for logging on by the user.
    /// </summary>
    public sealed class LogonContext: ObservableObject
    {
        /// <summary>
        /// Defaults to true so the logon window closes after a successful logon unless a caller
        /// turns it off.
        /// </summary>
        private bool _closeWindowAfterLogon = true;
        private string _userName;
        private SecureString _password;
        private ILogonUI _logonUI;
        private bool _forceCredentials;
        /// <summary>
        /// Starts as an empty string, and the setter keeps it that way, so Domain is never null.
        /// </summary>
        private string _domain = string.Empty;
        private bool _showLoginPrompt;
        private bool _unsecuredMode;
        private bool _usingPermissions;
        private int _inactiveTimeout;
        private int _daysToWarnAboutPasswordExpiration;
        private bool _useWindowsAuthentication;
        /// <summary>
        /// Starts as true until RefreshSecuritySettings loads the system value. The setter can
        /// change it later without raising a change notification.
        /// </summary>
        private bool _allowAutoUserCreation = true;

        /// <summary>
        /// Gets or sets the name of the user logging on.
        /// </summary>
        /// <value>The user name.</value>
        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                Set(ref _userName, value, "UserName");
            }
        }

        /// <summary>
        /// The context holds the caller's SecureString itself, not a copy. Disposing it elsewhere
        /// also affects this context and any shallow clone.
        /// </summary>
        public SecureString Password
        {
            get { return _password; }
            set { Set(ref _password, value, "Password"); }
        }

        /// <summary>
        /// Gets or sets the logon UI to use during login.
        /// </summary>
        /// <value>The logon UI.</value>
        public ILogonUI LogonUI
        {
            get
            {
                return _logonUI;
            }

            set
            {
                // Uses SetObject rather than Set, so the UI reference is compared and stored
                // through the object overload of the base class.
                SetObject(ref _logonUI, value, "LogonUI");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the credentials should be displayed
        /// to the user, even if windows authentication is turned on.
        /// </summary>
        /// <value><c>true</c> if the credentials should be displayed 
        /// to the user, even if windows authentication is turned on;otherwise, <c>false</c>.</value>
        public bool ForceCredentials
        {
            get
            {
                return _forceCredentials;
            }

            set
            {
                Set(ref _forceCredentials, value, "ForceCredentials");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [close window after logon].
        /// </summary>
        /// <value><c>true</c> if [close window after logon]; otherwise, <c>false</c>.</value>
        public bool CloseWindowAfterLogon
        {
            get
            {
                return _closeWindowAfterLogon;
            }

            set
            {
                Set(ref _closeWindowAfterLogon, value, "CloseWindowAfterLogon");
            }
        }

        /// <summary>
        /// Gets or sets the domain for which the login  is for.
        /// </summary>
        /// <value>The domain.</value>
        internal string Domain
        {
            get
            {
                return _domain;
            }

            set
            {
                // A null value is stored as an empty string, so readers never need a null check.
                Set(ref _domain, value ?? string.Empty, "Domain");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show login prompt].
        /// </summary>
        /// <value><c>true</c> if [show login prompt]; otherwise, <c>false</c>.</value>
        internal bool ShowLoginPrompt
        {
            // Read-only. Only RefreshSecuritySettings sets it, so it keeps its default of false
            // until that method has run.
            get
            {
                return _showLoginPrompt;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [unsecured mode].
        /// </summary>
        /// <value><c>true</c> if [unsecured mode]; otherwise, <c>false</c>.</value>
        internal bool UnsecuredMode
        {
            get
            {
                return _unsecuredMode;
            }

            set
            {
                Set(ref _unsecuredMode, value, "UnsecuredMode");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use windows authentication indicator].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use windows authentication indicator]; otherwise, <c>false</c>.
        /// </value>
        internal bool UseWindowsAuthentication
        {
            get
            {
                return _useWindowsAuthentication;
            }

            set
            {
                Set(ref _useWindowsAuthentication, value, "UseWindowsAuthentication");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [using permissions].
        /// </summary>
        /// <value><c>true</c> if [using permissions]; otherwise, <c>false</c>.</value>
        internal bool UsingPermissions
        {
            get
            {
                return _usingPermissions;
            }
        }

        /// <summary>
        /// Gets the inactive timeout.
        /// </summary>
        /// <value>The inactive timeout.</value>
        internal int InactiveTimeout
        {
            get
            {
                return _inactiveTimeout;
            }
        }

        /// <summary>
        /// Gets the days to warn about password expiration.
        /// </summary>
        /// <value>The days to warn about password expiration.</value>
        internal int DaysToWarnAboutPasswordExpiration
        {
            get
            {
                return _daysToWarnAboutPasswordExpiration;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow auto user creation].
        /// </summary>
        /// <value><c>true</c> if [allow auto user creation]; otherwise, <c>false</c>.</value>
        internal bool AllowAutoUserCreation
        {
            get
            {
                return _allowAutoUserCreation;
            }

            set
            {
                // Assigns the field directly and raises no property change notification, unlike
                // the other setters.
                _allowAutoUserCreation = value;
            }
        }

        /// <summary>
        /// Creates the shallow clone.
        /// </summary>
        /// <returns>LogonContext.</returns>
        public LogonContext ShallowClone()
        {
            // This is a memberwise copy, so the clone shares the same Password SecureString and
            // LogonUI instance. Only value fields and string references are copied.
            return (LogonContext)MemberwiseClone();
        }

        /// <summary>
        /// Refreshes the security settings.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <exception cref="System.ArgumentNullException">dataContext</exception>
        internal void RefreshSecuritySettings(IDataContext dataContext)
        {
            // Checks the argument before the settings lookup, so a null context never reaches the
            // manager.
            if (dataContext == null)
            {
                throw new ArgumentNullException("dataContext");
            }

            // Get latest securitysetting
            SecuritySettings setting = SecuritySettingsManagerBC.GetSecuritySettingsForSystem(dataContext);

            // Update properties
            _unsecuredMode = setting.EmployeeUnsecuredMode;
            // The fields are written directly, so none of these updates raise property change
            // notifications. Bindings will not see refreshed values unless they are notified some
            // other way.
            _useWindowsAuthentication = setting.EmployeeUseWindowsAuthenticationIndicator;
            _showLoginPrompt = setting.AlwaysShowLoginPrompt;
            _usingPermissions = setting.EmployeeRespectPermission;
            _inactiveTimeout = setting.EmployeeAutomaticLogOutAfterAPeriodOfTime;
            _daysToWarnAboutPasswordExpiration = setting.EmployeeWarningDaysFromExpiration;
            _allowAutoUserCreation = setting.EmployeeAutomaticallyCreateUserAccountForADUser;
        }
    }
}
