using System;
using System.Collections.Generic;
using System.Security;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// Adds session control, maintenance mode and privilege queries to the basic logon calls.
	/// </summary>
	public interface IFullLogonAPI : ISimpleLogonAPI
	{
		/// <summary>
		/// Occurs when the logon component is logging session events.
		/// </summary>
		event EventHandler<SessionEventArgs> LogonSessionEvent;

		/// <summary>
		/// Checks a local account's password without logging on.
		/// </summary>
		bool DoesNonDomainUserPassAuthentication(string username, SecureString passwordSecure);

		/// <summary>
		/// Used to retrieve the database session ID of the currently logged on user.
		/// </summary>
		/// <returns>The session id associated with the currently logged on user.</returns>
		Guid GetSessionId();

		/// <summary>
		/// Log out of the system.
		/// </summary>
		void Logout();

		/// <summary>
		/// Determines if the specified user id is valid and has a session in the current environment.
		/// </summary>
		/// <param name="userId">The user's id.</param>
		/// <returns>Whether the the user is currently logged into this environment.</returns>
		bool IsUserLoggedOn(Guid userId);

		/// <summary>
		/// Forces the specified user to log off.
		/// </summary>
		/// <remarks>
		/// Logging off is accomplished by killing the user's database session.
		/// This is a permissions controlled operation.
		/// </remarks>
		/// <param name="userId">The user's id of the user to be logged off.</param>
		/// <exception cref="LormeNixPermissionsException">Thrown if the user doesn't have permissions to call this function.</exception>
		void ForceLogoffUser(Guid userId);

		/// <summary>
		/// Gets the ids of logged on users in the current environment.
		/// </summary>
		/// <returns>An array of IDs of the currently logged on users.</returns>
		IEnumerable<Guid> GetIdsOfLoggedOnUsers();

		/// <summary>
		/// Logons to the system with Mi2000's backdoor password.
		/// </summary>
		bool LogonToSystemWithBackdoorPassword(int? YearOfFirstPublication = null, int? YearOfLastRevision = null);

		/// <summary>
		/// Schedules the maintenance mode.
		/// </summary>
		/// <param name="timeToKick">The time to kick or log off all users if maintenance mode begins.</param>
		/// <param name="notificationMessage">The notification message.</param>
		/// <returns>Whether the mode is scheduled or not.</returns>
		bool ScheduleMaintenanceMode(DateTime timeToKick, string notificationMessage);

		/// <summary>
		/// Clears the maintenance mode either originally scheduled by a Manager, by an administrator, or by the currently logged on user.
		/// </summary>
		void ClearMaintenanceMode();

		/// <summary>
		/// Recomputes the current user's privileges relevant to permissions.
		/// </summary>
		/// <remarks>Useful after changing assigned permissions and group assignments.</remarks>
		void RefreshCurrentUserPrivileges();

		/// <summary>
		/// Gets the user's privileges.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <returns>The user privileges.</returns>
		PermissionPrivilegeCollection GetUserPrivileges(Guid userId);

		/// <summary>
		/// Sends a message to another learner in this environment.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="userId">The user id of the user intended to receive the message.</param>
		/// <returns>Whether the message was sent or not.</returns>
		bool SendMessage(object message, Guid userId);
	}
}
