/*
 * Wraps password changes, permission checks and logged-on user handling for the admin UI.
 * ChangePassword copies the plain strings into SecureString instances before passing them to
 * PasswordAPI, and returns the broken rules that PasswordAPI reports. Both permission queries find
 * the entity's manager by its type name and use it only when that manager implements
 * ISecurityLogic, which supplies the permission enum and an optional location id. GetListUsers
 * loads a User for each logged-on id, and LogoutUsers forces chosen users off and drops them from
 * the online users monitor.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

using LormeNix.Admin.UI.Security;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

#endregion

namespace LormeNix.Admin.UI.Services
{
	public class LoginSecurityService
	{
		///<summary>
		/// Change the user's password.
		///</summary>
		///<param name="username">username</param>
		///<param name="oldPassword">Old password for user</param>
		///<param name="newPassword">New password for user</param>
		public static IEnumerable<BrokenRule> ChangePassword(string username, string oldPassword, string newPassword, SecuritySettings setting)
		{
			SecureString oldPass = new SecureString();
			SecureString newPass = new SecureString();

			// Each character is appended one at a time; a null password throws when the loop
			// enumerates it.
			foreach (char c in newPassword)
			{
				newPass.AppendChar(c);
			}
			foreach (char ch in oldPassword)
			{
				oldPass.AppendChar(ch);
			}

			return Singleton<PasswordAPI>.Instance.ChangePassword(Guid.Empty, oldPass, newPass);
		}

		/// <summary>
		/// Clears the user's password change requirement. Saves to the database.
		/// </summary>
		public static void RemovePasswordChangeRequired(User user)
		{
			// The flag is cleared before Update so that the saved record carries false.
			user.RequiresPasswordChange = false;
			UserManagerBC userManagerBC =
			ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

			userManagerBC.Update(user);
		}


		/// <summary>
		/// Gets the privilege that the current users user group has.
		/// </summary>
		public Privilege GetCurrentUserPrivilege(BaseEntity entity)
		{
			// The manager is found by the entity's runtime type name, so a null entity throws
			// here.
			ISecurityLogic securityLogic = ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) as ISecurityLogic;
			if (securityLogic != null)
			{
				Guid? locationId = null;
				return SecurityLogicAPI.GetCurrentUserPrivilege(securityLogic.GetPermission(entity, out locationId), locationId);
			}

			// An entity whose manager has no security logic is treated as unrestricted and gets
			// full privilege.
			return Privilege.All;
		}

		public bool DoesCurrentUserHasPermission(BaseEntity entity, Privilege privilege)
		{
			ISecurityLogic securityLogic = ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) as ISecurityLogic;
			if (securityLogic != null)
			{
				Guid? locationId = null;
				Enum permission = securityLogic.GetPermission(entity, out locationId);

				// The permission enum is turned into its id, and the location id from
				// GetPermission limits the check to that location.
				return SecurityAPI.Instance.DoesCurrentUserHasPermission(SecurityAPI.Instance.GetPermissionId(permission), privilege, locationId);
			}

			// Unlike GetCurrentUserPrivilege, an entity without security logic is denied here.
			return false;
		}

		///<summary>
		/// Logs off the users.
		///</summary>
		internal void LogoutUsers(IList list)
		{
			List<User> listUser = new List<User>();
			// Each item is cast to User. Removals wait for the second loop, so the foreach never
			// modifies the list it is enumerating, even when that list is the OnlineUsers
			// collection itself.
			foreach (User user in list)
			{
				LogonAPI.Instance.ForceLogoffUser(user.Id);
				listUser.Add(user);
			}

			foreach (User user in listUser)
			{
				OnlineUsersMonitor.Instance.OnlineUsers.Remove(user);
			}
		}

		/// <summary>
		/// Gets the list of the users.
		/// </summary>
		internal IList<User> GetListUsers()
		{
			List<User> list = new List<User>();
			UserManagerBC userManagerBC =
			ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

			foreach (Guid id in LogonAPI.Instance.GetIdsOfLoggedOnUsers())
			{
				list.Add(userManagerBC.Get(id));
			}

			return list;
		}
	}
}
