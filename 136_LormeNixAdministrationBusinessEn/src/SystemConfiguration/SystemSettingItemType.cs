/*
 * Gives each system setting a fixed numeric key, in blocks by thousand and hundred: customer login
 * settings at 1001 to 1009 with one more at 1201, notifications at 1101 to 1106, employee login at
 * 2001 to 2014, and password rules at 3001 to 3008. Every member has an explicit value, so source
 * order does not affect the numbers, and a new key needs a number that is not already used in its
 * block.
 */
using System.ComponentModel;
using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// SystemSettingItemType
	/// </summary>
	public enum SystemSettingItemType
	{
		// Begin Customer Login Settings
		Security_AlwaysShowLoginPrompt = 1201,
		/// <summary>
		/// The customer block starts at 1001, below the 1201 entry above, so the values do not
		/// ascend in source order.
		/// </summary>
		Security_Customer_PasswordExpiresAfterDays = 1001,
		Security_Customer_WarningDaysFromExpiration = 1002,
		Security_Customer_NumberOfPreviousPasswordsForReuse = 1003,
		Security_Customer_NumberOfDaysBeforeAPasswordCanBeReused = 1004,
		Security_Customer_PasswordFormatRulesIndicator = 1005,
		Security_Customer_AutomaticLogOutAfterThePeriodOfTime = 1006,
		Security_Customer_NumberOfFailedLogInAttemptsBeforeLocking = 1007,
		Security_Customer_LockAfterInactivityDays = 1008,
		Security_Customer_SendNotificationToAdministrationWhenAnAccountIsLocked = 1009,
		// End Customer Login Settings

		// Begin Remote Designer Security Settings
        Security_Employee_UseWindowsAuthenticationIndicator = 2001,
		/// <summary>
		/// Continues the employee block from 2001 above, one apart through 2014.
		/// </summary>
		Security_Employee_PasswordExpiresAfterDays = 2002,
		Security_Employee_WarningDaysFromExpiration = 2003,
		Security_Employee_NumberOfPreviousPasswordsForReuse = 2004,
		Security_Employee_NumberOfDaysBeforeAPasswordCanBeReused = 2005,
		Security_Employee_PasswordFormatRulesIndicator = 2006,
		Security_Employee_AutomaticLogOutAfterAPeriodOfTime = 2007,
		Security_Employee_NumberOfFailedLogInAttemptsBeforeLocking = 2008,
		Security_Employee_LockAfterInactivityDays = 2009,
		Security_Employee_MinutesBeforeUnlocking = 2010,
		Security_Employee_SendNotificationToAdministrationWhenAnAccountIsLocked = 2011,
		Security_Employee_AutomaticallyCreateUserAccountForADUser = 2012,
		Security_Employee_RespectPermission = 2013,
		/// <summary>
		/// The highest employee key is 2014; the next free one in this block is 2015.
		/// </summary>
		Security_Employee_UnsecuredMode = 2014,
		// End Remote Designer Security Settings

		// Begin Security Password Settings
		Security_Password_MinimumNumberOfCharacters = 3001,
		/// <summary>
		/// The minimum at 3001 and the maximum at 3002 are separate keys, one for each bound.
		/// </summary>
		Security_Password_MaximumNumberOfCharacters = 3002,
		Security_Password_ConsecutiveRepeatingCharacters = 3003,
		Security_Password_CanContainUserNameIndicator = 3004,
		Security_Password_RequiredUpperCaseAlphabeticalCharacters = 3005,
		Security_Password_RequiredLowerCaseAlphabeticalCharacters = 3006,
		Security_Password_RequiredNumerals = 3007,
		Security_Password_RequiredSpecialCharacters = 3008,
		// End Security Password Settings

		// Begin Security Notification Settings
		Security_Notification_SendWhenAccountIsLocked = 1101,
		/// <summary>
		/// The notification keys 1101 to 1106 fall between the customer 1001 block and 1201 in
		/// value, though they are declared last.
		/// </summary>
		Security_Notification_SendWhenAccountIsCreatedFromActiveDirectory = 1102,
		Security_Notification_EmailServerName = 1103,
		Security_Notification_EmailAddresses = 1104,
		Security_Notification_SenderEmailAddress = 1105,
		Security_Notification_SenderDisplayName = 1106
		// End Security Notification Settings
	}
}
