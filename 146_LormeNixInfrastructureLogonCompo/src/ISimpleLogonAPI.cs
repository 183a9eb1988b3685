using System;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// A very basic set of logon API.  Sufficient for components.
	/// <para>
	/// Whether you logged on from Mi-Win or Mi-Web is irrelevant
	/// to this interface.
	/// </para>
	/// </summary>
	public interface ISimpleLogonAPI
	{
		/// <summary>
		/// Logs the user to system using the customer's data to show login prompt.
		/// </summary>
		bool LogonToSystem();

		/// <summary>
		/// Same as LogonToSystem, but using the parameters in the context parameter
		/// </summary>
		bool LogonToSystem(LogonContext context);

		/// <summary>
		/// Validates the credentials.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <param name="password">The password.</param>
		/// <param name="userId">Used for error reporting.</param>
		/// <param name="validationMessage">The validation message.</param>
		/// <param name="passwordExpired">if set to <c>true</c> [password expired].</param>
		/// <param name="isRemoteLogon">if set to <c>true</c> [is remote logon].</param>
		bool ValidateCredentials(string userName, string password, out Guid userId, out string validationMessage, out bool passwordExpired, bool isRemoteLogon = false);

		/// <summary>
		/// Gets the id of the currently logged in user.
		/// </summary>
		/// <value>The currently logged in user id.</value>
		Guid CurrentlyLoggedInUserId { get; }

		/// <summary>
		/// Gets the current user privileges.
		/// </summary>
		/// <value>The current user privileges.</value>
		PermissionPrivilegeCollection CurrentUserPrivileges { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is respecting permissions.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is respecting permissions; otherwise, <c>false</c>.
		/// </value>
		bool IsRespectingPermissions { get; }

		/// <summary>
		/// Gets a value indicating whether [password required].
		/// </summary>
		/// <value><c>true</c> if [password required]; otherwise, <c>false</c>.</value>
		bool PasswordRequired { get; }
	}
}
