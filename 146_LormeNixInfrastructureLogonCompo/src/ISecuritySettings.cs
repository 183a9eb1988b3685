/*
 * Settable security options, grouped as general, customer-account, employee-account,
 * password-format, notification and email-sender settings, plus a SecurityMode. Every member has a
 * getter and a setter, so an implementation has to accept writes as well as reads. Most options
 * are ints, flags are bools and the email fields are strings.
 */
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
	public interface ISecuritySettings
	{
		bool AlwaysShowLoginPrompt { get; set; }

		int PasswordRequestParameter1 { get; set; }
		int PasswordRequestParameter2 { get; set; }
		int CustomerPasswordExpiresAfterDays { get; set; }
		int CustomerWarningDaysFromExpiration { get; set; }
		int CustomerNumberOfPreviousPasswordsForReuse { get; set; }
		int CustomerNumberOfDaysBeforeAPasswordCanBeReused { get; set; }
		bool CustomerPasswordFormatRulesIndicator { get; set; }

		int CustomerAutomaticLogOutAfterThePeriodOfTime { get; set; }
		int CustomerNumberOfFailedLogInAttemptsBeforeLocking { get; set; }
		int CustomerLockAfterInactivityDays { get; set; }
		bool CustomerSendNotificationToAdministrationWhenAnAccountIsLocked { get; set; }

		bool EmployeeUseWindowsAuthenticationIndicator { get; set; }
		int EmployeePasswordExpiresAfterDays { get; set; }
		int EmployeeWarningDaysFromExpiration { get; set; }
		int EmployeeNumberOfPreviousPasswordsForReuse { get; set; }
		int EmployeeNumberOfDaysBeforeAPasswordCanBeReused { get; set; }
		int EmployeeAutomaticLogOutAfterAPeriodOfTime { get; set; }
		/// <summary>
		/// The SecuritySettings entity that UserBC reads has a property with this name, and there 0
		/// means a user is never locked out after failed logons.
		/// </summary>
		int EmployeeNumberOfFailedLogInAttemptsBeforeLocking { get; set; }
		/// <summary>
		/// UserBC.IsInactivityLocked treats a limit of 0 as "no inactivity lock" and rejects
		/// negative values. A value passed there should follow the same rule.
		/// </summary>
		int EmployeeLockAfterInactivityDays { get; set; }
		/// <summary>
		/// In the same-named property that UserBC reads, 0 is turned into int.MaxValue, so the lock
		/// never expires.
		/// </summary>
		int EmployeeMinutesBeforeUnlocking { get; set; }
		bool EmployeeSendNotificationToAdministrationWhenAnAccountIsLocked { get; set; }
		bool EmployeeRespectPermission { get; set; }
		bool EmployeeUnsecuredMode { get; set; }

		int PasswordMinimumNumberOfCharacters { get; set; }
		int PasswordMaximumNumberOfCharacters { get; set; }
		int PasswordConsecutiveRepeatingCharacters { get; set; }
		bool PasswordCanContainUserNameIndicator { get; set; }
		int PasswordRequiredUpperCaseAlphabeticalCharacters { get; set; }
		int PasswordRequiredLowerCaseAlphabeticalCharacters { get; set; }
		int PasswordRequiredNumerals { get; set; }
		int PasswordRequiredSpecialCharacters { get; set; }

		bool SendNotificationWhenUserAccountIsLocked { get; set; }
		bool SendNotificationWhenUserAccountIsCreatedFromActiveDirectory { get; set; }

		string EmailServer { get; set; }
		string EmailAddresses { get; set; }
		string SenderEmailAddress { get; set; }
		string SenderDisplayName { get; set; }

		SecurityMode SecurityMode { get; set; }
	}
}
