/*
 * Holds the logon component's configurable security policy: password expiry, reuse, lockout and
 * inactivity rules for customers and employees, password format rules, notification e-mail and
 * SMTP settings, and maintenance-mode data. Each property reads a private field and writes through
 * the inherited Set method, passing its own name, and setters for string values turn null into an
 * empty string. SecurityMode is not stored; it is derived from the employee unsecured and
 * Windows-authentication flags, and setting it rewrites those flags and the permission flag
 * together. Notification recipients are stored as one joined string and exposed again as an array,
 * and SMTP values move to and from an SMTPSettingsViewModel.
 */
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// The Guid attribute gives the type a fixed GUID, which the constructor reads through
	/// typeof(SecuritySettings).GUID and passes to the CacheableEntity base.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	[Guid("0f27e1fd-6aa4-4be5-9bbe-d78a57e05e0c")]
	public class SecuritySettings : CacheableEntity
	{
		/// <summary>
		/// Separator placed between recipient addresses inside EmailAddresses; splitting on it in
		/// EmailAddressesForNotification recovers the individual entries.
		/// </summary>
		private const string _emailAddressSplitter = "@@@";

		/// <summary>
		/// Customer policy defaults: a new instance starts with these values until the properties
		/// are assigned, and the constructor does not touch them.
		/// </summary>
		private int _customerPasswordExpiresAfterDays = 90;

		private int _customerWarningDaysFromExpiration = 14;

		private int _customerNumberOfPreviousPasswordsForReuse = 5;

		private int _customerNumberOfDaysBeforeAPasswordCanBeReused = 15;

		private bool _customerPasswordFormatRulesIndicator = true;

		private int _customerAutomaticLogOutAfterThePeriodOfTime = 30;

		private int _customerNumberOfFailedLogInAttemptsBeforeLocking = 3;

		private int _customerLockAfterInactivityDays = 180;

		private bool _customerSendNotificationToAdministrationWhenAnAccountIsLocked = true;

		/// <summary>
		/// Employee policy defaults; unlike these, the employee unsecured, Windows and permission
		/// flags further down are overwritten by the constructor.
		/// </summary>
		private int _employeePasswordExpiresAfterDays = 180;

		private int _employeeWarningDaysFromExpiration = 14;

		private int _employeeNumberOfPreviousPasswordsForReuse = 5;

		private int _employeeNumberOfDaysBeforeAPasswordCanBeReused = 15;

		private int _employeeAutomaticLogOutAfterAPeriodOfTime = 30;

		private int _employeeNumberOfFailedLogInAttemptsBeforeLocking = 3;

		private int _employeeLockAfterInactivityDays = 36600;

		private bool _employeeSendNotificationToAdministrationWhenAnAccountIsLocked = true;

		private bool _employee_AutomaticallyCreateUserAccountForADUser = true;

		/// <summary>
		/// Password format limits; the int fields without an initializer start at 0, while the
		/// maximum starts at 255.
		/// </summary>
		private int _passwordMinimumNumberOfCharacters;

		private int _passwordMaximumNumberOfCharacters = 255;

		private int _passwordConsecutiveRepeatingCharacters;

		private bool _passwordCanContainUserNameIndicator;

		private int _passwordRequiredUpperCaseAlphabeticalCharacters;

		private int _passwordRequiredLowerCaseAlphabeticalCharacters;

		private int _passwordRequiredNumerals;

		private int _passwordRequiredSpecialCharacters;

		private int _passwordRequestParameter1;

		private int _passwordRequestParameter2;

		private bool _sendNotificationWhenUserAccountIsLocked;

		private bool _sendNotificationWhenUserAccountIsCreatedFromActiveDirectory;

		/// <summary>
		/// String fields start empty and every string setter replaces null with an empty string, so
		/// assigning through the properties never stores null.
		/// </summary>
		private string _emailServer = string.Empty;

		private int _emailPort;

		private bool _emailUseSSL;

		private bool _emailUseAuth;

		private string _emailUserName = string.Empty;

		private string _emailPassword = string.Empty;

		private string _emailAddresses = string.Empty;

		private string _senderEmailAddress = string.Empty;

		private string _senderDisplayName = string.Empty;

		private bool _alwaysShowLoginPrompt;

		/// <summary>
		/// Together with _employeeUnsecuredMode this flag is the stored form of SecurityMode; both
		/// start false but the constructor sets them.
		/// </summary>
		private bool _employeeUseWindowsAuthenticationIndicator;

		private int _employeeMinutesBeforeUnlocking;

		private bool _employeeRespectPermission;

		private bool _employeeUnsecuredMode;

		/// <summary>
		/// Nullable, so no time is set until one is assigned.
		/// </summary>
		private DateTime? _timeToEnterMaintenanceMode;

		private string _maintenanceNotification = string.Empty;

		/// <summary>
		/// Not written by XmlSerializer; the recipient list reaches storage only through the joined
		/// EmailAddresses string.
		/// </summary>
		[XmlIgnore]
		public string[] EmailAddressesForNotification
		{
			get
			{
				// Returns an empty array when the field is null; an empty stored string also
				// yields an empty array because empty entries are removed.
				if (_emailAddresses == null)
				{
					return new string[0];
				}
				return _emailAddresses.Split(new string[1]
				{
					_emailAddressSplitter
				}, StringSplitOptions.RemoveEmptyEntries);
			}
			set
			{
				// Drops null and empty entries before joining, and a null array is stored as an
				// empty string. For example, ["a@x", "", "b@y"] is stored as a@x@@@b@y.
				string[] array = ((value != null) ? value.Where((string st) => !string.IsNullOrEmpty(st)).ToArray() : new string[0]);
				string emailAddresses = string.Join(_emailAddressSplitter, array);
				// Assigns through the EmailAddresses property so its change check and the
				// follow-up notification for this property run.
				EmailAddresses = emailAddresses;
			}
		}

		public bool AlwaysShowLoginPrompt
		{
			get
			{
				return _alwaysShowLoginPrompt;
			}
			set
			{
				// Like the other plain setters, this writes through the inherited Set, which
				// receives the property name as a string literal, so a misspelled name would not
				// be caught by the compiler.
				Set(ref _alwaysShowLoginPrompt, value, "AlwaysShowLoginPrompt");
			}
		}

		public int CustomerPasswordExpiresAfterDays
		{
			get
			{
				return _customerPasswordExpiresAfterDays;
			}
			set
			{
				Set(ref _customerPasswordExpiresAfterDays, value, "CustomerPasswordExpiresAfterDays");
			}
		}

		public int CustomerWarningDaysFromExpiration
		{
			get
			{
				return _customerWarningDaysFromExpiration;
			}
			set
			{
				Set(ref _customerWarningDaysFromExpiration, value, "CustomerWarningDaysFromExpiration");
			}
		}

		public int CustomerNumberOfPreviousPasswordsForReuse
		{
			get
			{
				return _customerNumberOfPreviousPasswordsForReuse;
			}
			set
			{
				Set(ref _customerNumberOfPreviousPasswordsForReuse, value, "CustomerNumberOfPreviousPasswordsForReuse");
			}
		}

		public int CustomerNumberOfDaysBeforeAPasswordCanBeReused
		{
			get
			{
				return _customerNumberOfDaysBeforeAPasswordCanBeReused;
			}
			set
			{
				Set(ref _customerNumberOfDaysBeforeAPasswordCanBeReused, value, "CustomerNumberOfDaysBeforeAPasswordCanBeReused");
			}
		}

		public bool CustomerPasswordFormatRulesIndicator
		{
			get
			{
				return _customerPasswordFormatRulesIndicator;
			}
			set
			{
				Set(ref _customerPasswordFormatRulesIndicator, value, "CustomerPasswordFormatRulesIndicator");
			}
		}

		public int CustomerAutomaticLogOutAfterThePeriodOfTime
		{
			get
			{
				return _customerAutomaticLogOutAfterThePeriodOfTime;
			}
			set
			{
				Set(ref _customerAutomaticLogOutAfterThePeriodOfTime, value, "CustomerAutomaticLogOutAfterThePeriodOfTime");
			}
		}

		public int CustomerNumberOfFailedLogInAttemptsBeforeLocking
		{
			get
			{
				return _customerNumberOfFailedLogInAttemptsBeforeLocking;
			}
			set
			{
				Set(ref _customerNumberOfFailedLogInAttemptsBeforeLocking, value, "CustomerNumberOfFailedLogInAttemptsBeforeLocking");
			}
		}

		public int CustomerLockAfterInactivityDays
		{
			get
			{
				return _customerLockAfterInactivityDays;
			}
			set
			{
				Set(ref _customerLockAfterInactivityDays, value, "CustomerLockAfterInactivityDays");
			}
		}

		public bool CustomerSendNotificationToAdministrationWhenAnAccountIsLocked
		{
			get
			{
				return _customerSendNotificationToAdministrationWhenAnAccountIsLocked;
			}
			set
			{
				Set(ref _customerSendNotificationToAdministrationWhenAnAccountIsLocked, value, "CustomerSendNotificationToAdministrationWhenAnAccountIsLocked");
			}
		}

		public bool EmployeeUseWindowsAuthenticationIndicator
		{
			get
			{
				return _employeeUseWindowsAuthenticationIndicator;
			}
			set
			{
				// SecurityMode is derived from this flag, so its value is captured before the
				// write and a SecurityMode notification is raised only when the derived value
				// actually changes. For example, turning this flag off while EmployeeUnsecuredMode
				// is true leaves SecurityMode at Unsecured, so no extra notification is raised.
				SecurityMode securityMode = SecurityMode;
				Set(ref _employeeUseWindowsAuthenticationIndicator, value, "EmployeeUseWindowsAuthenticationIndicator");
				if (SecurityMode != securityMode)
				{
					OnPropertyChanged(() => SecurityMode);
				}
			}
		}

		public int EmployeePasswordExpiresAfterDays
		{
			get
			{
				return _employeePasswordExpiresAfterDays;
			}
			set
			{
				Set(ref _employeePasswordExpiresAfterDays, value, "EmployeePasswordExpiresAfterDays");
			}
		}

		public int EmployeeWarningDaysFromExpiration
		{
			get
			{
				return _employeeWarningDaysFromExpiration;
			}
			set
			{
				Set(ref _employeeWarningDaysFromExpiration, value, "EmployeeWarningDaysFromExpiration");
			}
		}

		public int EmployeeNumberOfPreviousPasswordsForReuse
		{
			get
			{
				return _employeeNumberOfPreviousPasswordsForReuse;
			}
			set
			{
				Set(ref _employeeNumberOfPreviousPasswordsForReuse, value, "EmployeeNumberOfPreviousPasswordsForReuse");
			}
		}

		public int EmployeeNumberOfDaysBeforeAPasswordCanBeReused
		{
			get
			{
				return _employeeNumberOfDaysBeforeAPasswordCanBeReused;
			}
			set
			{
				Set(ref _employeeNumberOfDaysBeforeAPasswordCanBeReused, value, "EmployeeNumberOfDaysBeforeAPasswordCanBeReused");
			}
		}

		public int EmployeeAutomaticLogOutAfterAPeriodOfTime
		{
			get
			{
				return _employeeAutomaticLogOutAfterAPeriodOfTime;
			}
			set
			{
				Set(ref _employeeAutomaticLogOutAfterAPeriodOfTime, value, "EmployeeAutomaticLogOutAfterAPeriodOfTime");
			}
		}

		public int EmployeeNumberOfFailedLogInAttemptsBeforeLocking
		{
			get
			{
				return _employeeNumberOfFailedLogInAttemptsBeforeLocking;
			}
			set
			{
				Set(ref _employeeNumberOfFailedLogInAttemptsBeforeLocking, value, "EmployeeNumberOfFailedLogInAttemptsBeforeLocking");
			}
		}

		public int EmployeeLockAfterInactivityDays
		{
			get
			{
				return _employeeLockAfterInactivityDays;
			}
			set
			{
				Set(ref _employeeLockAfterInactivityDays, value, "EmployeeLockAfterInactivityDays");
			}
		}

		public int EmployeeMinutesBeforeUnlocking
		{
			get
			{
				return _employeeMinutesBeforeUnlocking;
			}
			set
			{
				Set(ref _employeeMinutesBeforeUnlocking, value, "EmployeeMinutesBeforeUnlocking");
			}
		}

		public bool EmployeeSendNotificationToAdministrationWhenAnAccountIsLocked
		{
			get
			{
				return _employeeSendNotificationToAdministrationWhenAnAccountIsLocked;
			}
			set
			{
				Set(ref _employeeSendNotificationToAdministrationWhenAnAccountIsLocked, value, "EmployeeSendNotificationToAdministrationWhenAnAccountIsLocked");
			}
		}

		/// <summary>
		/// Also written by the SecurityMode setter: false for Unsecured, true for Classic and
		/// Windows; assigning it directly does not change SecurityMode.
		/// </summary>
		public bool EmployeeRespectPermission
		{
			get
			{
				return _employeeRespectPermission;
			}
			set
			{
				Set(ref _employeeRespectPermission, value, "EmployeeRespectPermission");
			}
		}

		public bool EmployeeAutomaticallyCreateUserAccountForADUser
		{
			get
			{
				return _employee_AutomaticallyCreateUserAccountForADUser;
			}
			set
			{
				Set(ref _employee_AutomaticallyCreateUserAccountForADUser, value, "EmployeeAutomaticallyCreateUserAccountForADUser");
			}
		}

		public bool EmployeeUnsecuredMode
		{
			get
			{
				return _employeeUnsecuredMode;
			}
			set
			{
				// Same capture-and-compare step as the Windows flag: clearing this flag while the
				// Windows flag is true moves SecurityMode from Unsecured to Windows and raises its
				// notification; with the Windows flag false it moves to Classic.
				SecurityMode securityMode = SecurityMode;
				Set(ref _employeeUnsecuredMode, value, "EmployeeUnsecuredMode");
				if (SecurityMode != securityMode)
				{
					OnPropertyChanged(() => SecurityMode);
				}
			}
		}

		public int PasswordMinimumNumberOfCharacters
		{
			get
			{
				return _passwordMinimumNumberOfCharacters;
			}
			set
			{
				Set(ref _passwordMinimumNumberOfCharacters, value, "PasswordMinimumNumberOfCharacters");
			}
		}

		public int PasswordMaximumNumberOfCharacters
		{
			get
			{
				return _passwordMaximumNumberOfCharacters;
			}
			set
			{
				Set(ref _passwordMaximumNumberOfCharacters, value, "PasswordMaximumNumberOfCharacters");
			}
		}

		public int PasswordConsecutiveRepeatingCharacters
		{
			get
			{
				return _passwordConsecutiveRepeatingCharacters;
			}
			set
			{
				Set(ref _passwordConsecutiveRepeatingCharacters, value, "PasswordConsecutiveRepeatingCharacters");
			}
		}

		public bool PasswordCanContainUserNameIndicator
		{
			get
			{
				return _passwordCanContainUserNameIndicator;
			}
			set
			{
				Set(ref _passwordCanContainUserNameIndicator, value, "PasswordCanContainUserNameIndicator");
			}
		}

		public int PasswordRequiredUpperCaseAlphabeticalCharacters
		{
			get
			{
				return _passwordRequiredUpperCaseAlphabeticalCharacters;
			}
			set
			{
				Set(ref _passwordRequiredUpperCaseAlphabeticalCharacters, value, "PasswordRequiredUpperCaseAlphabeticalCharacters");
			}
		}

		public int PasswordRequiredLowerCaseAlphabeticalCharacters
		{
			get
			{
				return _passwordRequiredLowerCaseAlphabeticalCharacters;
			}
			set
			{
				Set(ref _passwordRequiredLowerCaseAlphabeticalCharacters, value, "PasswordRequiredLowerCaseAlphabeticalCharacters");
			}
		}

		public int PasswordRequiredNumerals
		{
			get
			{
				return _passwordRequiredNumerals;
			}
			set
			{
				Set(ref _passwordRequiredNumerals, value, "PasswordRequiredNumerals");
			}
		}

		public int PasswordRequiredSpecialCharacters
		{
			get
			{
				return _passwordRequiredSpecialCharacters;
			}
			set
			{
				Set(ref _passwordRequiredSpecialCharacters, value, "PasswordRequiredSpecialCharacters");
			}
		}

		public int PasswordRequestParameter1
		{
			get
			{
				return _passwordRequestParameter1;
			}
			set
			{
				Set(ref _passwordRequestParameter1, value, "PasswordRequestParameter1");
			}
		}

		public int PasswordRequestParameter2
		{
			get
			{
				return _passwordRequestParameter2;
			}
			set
			{
				Set(ref _passwordRequestParameter2, value, "PasswordRequestParameter2");
			}
		}

		public bool SendNotificationWhenUserAccountIsLocked
		{
			get
			{
				return _sendNotificationWhenUserAccountIsLocked;
			}
			set
			{
				Set(ref _sendNotificationWhenUserAccountIsLocked, value, "SendNotificationWhenUserAccountIsLocked");
			}
		}

		public bool SendNotificationWhenUserAccountIsCreatedFromActiveDirectory
		{
			get
			{
				return _sendNotificationWhenUserAccountIsCreatedFromActiveDirectory;
			}
			set
			{
				Set(ref _sendNotificationWhenUserAccountIsCreatedFromActiveDirectory, value, "SendNotificationWhenUserAccountIsCreatedFromActiveDirectory");
			}
		}

		public string EmailServer
		{
			get
			{
				return _emailServer;
			}
			set
			{
				Set(ref _emailServer, value ?? string.Empty, "EmailServer");
			}
		}

		/// <summary>
		/// A value of 0 or below is reported by GetSMTPSettings as not using a specific port.
		/// </summary>
		public int EmailPort
		{
			get
			{
				return _emailPort;
			}
			set
			{
				Set(ref _emailPort, value, "EmailPort");
			}
		}

		public bool EmailUseSSL
		{
			get
			{
				return _emailUseSSL;
			}
			set
			{
				Set(ref _emailUseSSL, value, "EmailUseSSL");
			}
		}

		public bool EmailUseAuth
		{
			get
			{
				return _emailUseAuth;
			}
			set
			{
				Set(ref _emailUseAuth, value, "EmailUseAuth");
			}
		}

		public string EmailUserName
		{
			get
			{
				return _emailUserName;
			}
			set
			{
				Set(ref _emailUserName, value ?? string.Empty, "EmailUserName");
			}
		}

		/// <summary>
		/// Stored as given; GetSMTPSettings hands it out as the view model's EncryptedPassword and
		/// SetSMTPSettings takes it back from there.
		/// </summary>
		public string EmailPassword
		{
			get
			{
				return _emailPassword;
			}
			set
			{
				Set(ref _emailPassword, value ?? string.Empty, "EmailPassword");
			}
		}

		public string EmailAddresses
		{
			get
			{
				return _emailAddresses;
			}
			set
			{
				// EmailAddressesForNotification is computed from this string, so its notification
				// is raised only when Set reports that the stored value changed.
				if (Set(ref _emailAddresses, value ?? string.Empty, "EmailAddresses"))
				{
					OnPropertyChanged(() => EmailAddressesForNotification);
				}
			}
		}

		public string SenderEmailAddress
		{
			get
			{
				return _senderEmailAddress;
			}
			set
			{
				Set(ref _senderEmailAddress, value ?? string.Empty, "SenderEmailAddress");
			}
		}

		public string SenderDisplayName
		{
			get
			{
				return _senderDisplayName;
			}
			set
			{
				Set(ref _senderDisplayName, value ?? string.Empty, "SenderDisplayName");
			}
		}

		/// <summary>
		/// Derived, not serialized: the getter reads EmployeeUnsecuredMode first, then the Windows
		/// flag, so Unsecured wins whenever its flag is set regardless of the Windows flag, and
		/// Classic is returned when both are false.
		/// </summary>
		[XmlIgnore]
		public SecurityMode SecurityMode
		{
			get
			{
				if (EmployeeUnsecuredMode)
				{
					return SecurityMode.Unsecured;
				}
				if (EmployeeUseWindowsAuthenticationIndicator)
				{
					return SecurityMode.Windows;
				}
				return SecurityMode.Classic;
			}
			set
			{
				// Assigning the current mode returns here, so no flags change,
				// EmployeeRespectPermission keeps its value and no notification is raised.
				if (SecurityMode == value)
				{
					return;
				}
				switch (value)
				{
				// None changes nothing and raises no notification.
				case SecurityMode.None:
					return;
				case SecurityMode.Unsecured:
					// Writes the backing fields through the expression overload of Set rather than
					// the properties, so their own SecurityMode checks do not fire and a single
					// SecurityMode notification is raised at the end. Unsecured leaves the Windows
					// flag set as well.
					Set(ref _employeeUnsecuredMode, value: true, () => EmployeeUnsecuredMode);
					Set(ref _employeeUseWindowsAuthenticationIndicator, value: true, () => EmployeeUseWindowsAuthenticationIndicator);
					EmployeeRespectPermission = false;
					break;
				// Classic clears both flags and turns permission checks back on.
				case SecurityMode.Classic:
					Set(ref _employeeUnsecuredMode, value: false, () => EmployeeUnsecuredMode);
					Set(ref _employeeUseWindowsAuthenticationIndicator, value: false, () => EmployeeUseWindowsAuthenticationIndicator);
					EmployeeRespectPermission = true;
					break;
				// Clears the unsecured flag and sets the Windows flag, so the getter then returns
				// Windows.
				case SecurityMode.Windows:
					Set(ref _employeeUnsecuredMode, value: false, () => EmployeeUnsecuredMode);
					Set(ref _employeeUseWindowsAuthenticationIndicator, value: true, () => EmployeeUseWindowsAuthenticationIndicator);
					EmployeeRespectPermission = true;
					break;
				}
				// Raised after the flags are written; None has already returned before this point.
				OnPropertyChanged("SecurityMode");
			}
		}

		public DateTime? TimeToEnterMaintenanceMode
		{
			get
			{
				return _timeToEnterMaintenanceMode;
			}
			set
			{
				Set(ref _timeToEnterMaintenanceMode, value, "TimeToEnterMaintenanceMode");
			}
		}

		public string MaintenanceNotification
		{
			get
			{
				return _maintenanceNotification;
			}
			set
			{
				Set(ref _maintenanceNotification, value ?? string.Empty, "MaintenanceNotification");
			}
		}

		public SecuritySettings()
			: base(typeof(SecuritySettings).GUID)
		{
			// All flags start false, so the getter first reports Classic; assigning Unsecured
			// therefore differs, runs the Unsecured branch and leaves a new instance with both the
			// unsecured and Windows flags true and EmployeeRespectPermission false.
			SecurityMode = SecurityMode.Unsecured;
		}

		public override object Clone()
		{
			// A shallow copy; the fields declared here are value types, a nullable DateTime and
			// strings.
			return MemberwiseClone();
		}

		/// <summary>
		/// Reads the backing fields directly; UseSpecificPort is true only for a positive port, so
		/// port 0 gives false with ServerPort 0, and port 25 gives true with ServerPort 25.
		/// </summary>
		public SMTPSettingsViewModel GetSMTPSettings()
		{
			return new SMTPSettingsViewModel
			{
				ServerAddress = _emailServer,
				UseSpecificPort = _emailPort > 0,
				ServerPort = _emailPort,
				UseSSLConnection = _emailUseSSL,
				UseAuthentication = _emailUseAuth,
				UserName = _emailUserName,
				EncryptedPassword = _emailPassword
			};
		}

		/// <summary>
		/// Throws ArgumentNullException for a null view model, then assigns through the properties
		/// so null strings become empty; UseSpecificPort is not read, so ServerPort is stored
		/// whatever that flag says.
		/// </summary>
		public void SetSMTPSettings(SMTPSettingsViewModel value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			EmailServer = value.ServerAddress;
			EmailPort = value.ServerPort;
			EmailUseSSL = value.UseSSLConnection;
			EmailUseAuth = value.UseAuthentication;
			EmailUserName = value.UserName;
			EmailPassword = value.EncryptedPassword;
		}
	}
}
