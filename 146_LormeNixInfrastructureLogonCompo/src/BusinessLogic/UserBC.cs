/*
 * Business component for User entities. The untyped ExecuteCustomFunction checks the enum, and the
 * typed overload routes each CustomFunction member to a private or internal method, most of which
 * hand off to UserDAC. Static helpers work on User objects without the database: they check
 * inactivity locking, replace role and permission collections, build a default user and fill names
 * from an ADEntry. On insert and update, validation requires a unique user name and domain and at
 * most one default user. After a non-domain user is inserted, PasswordBC creates a blank password
 * for it in the same DataContext.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.PluginHost;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Security;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
	public class UserBC : RootEntityBC<User>
	{
		/// <summary>
		/// Hides the base DAC with a cast, so the base DAC must be a UserDAC or every call through
		/// this property throws InvalidCastException.
		/// </summary>
		protected new UserDAC DAC
		{
			get
			{
				return (UserDAC)base.DAC;
			}
		}

		public enum CustomFunction
		{
			IsLogonFailLocked = 0,
			GetNumberOfADUser,
			GetNumberOfNonDomainUser,
			ResetPasswordChangeRequired,
			GetDomainUser,
			GetNonDomainUserAndLastPassword,
			UpdateLastLoginDateToToday,
			DeletePersonnelById,
			GetUserIdByUserName,
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			base.VerifyCustomFunction<CustomFunction>(customFunction);
			return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		/// <summary>
		/// Arguments are read by position from param after VerifyParameters is called with their
		/// expected types. ResetPasswordChangeRequired and UpdateLastLoginDateToToday return
		/// nothing, so their callers get null.
		/// </summary>
		public object ExecuteCustomFunction(CustomFunction customFunction, object[] param)
		{
			object result = null;

			switch (customFunction)
			{
				case CustomFunction.GetNumberOfADUser:
					result = this.GetNumberOfADUser();
					break;
				case CustomFunction.GetNumberOfNonDomainUser:
					result = this.GetNumberOfNonDomainUser();
					break;
				case CustomFunction.IsLogonFailLocked:
					this.VerifyParameters<Guid>(customFunction, param);
					result = this.IsUserAccountLockedDueToFailLogon((Guid)param[0]);
					break;
				case CustomFunction.ResetPasswordChangeRequired:
					this.VerifyParameters<User>(customFunction, param);
					this.ResetPasswordChangeRequired((User)param[0]);
					break;
				case CustomFunction.GetDomainUser:
					this.VerifyParameters<String, String>(customFunction, param);
					result = this.GetDomainUser((String)param[0], (String)param[1]);
					break;
				case CustomFunction.GetNonDomainUserAndLastPassword:
					this.VerifyParameters<String>(customFunction, param);
					result = this.GetNonDomainUserAndLastPassword((String)param[0]);
					break;
				case CustomFunction.UpdateLastLoginDateToToday:
					this.VerifyParameters<User>(customFunction, param);
					this.UpdateLastLoginDateToToday((User)param[0]);
					break;
				case CustomFunction.DeletePersonnelById:
					this.VerifyParameters<User>(customFunction, param);
					result = this.DeletePersonnelById((User)param[0]);
					break;
				case CustomFunction.GetUserIdByUserName:
					this.VerifyParameters<String>(customFunction, param);
					result = this.GetUserIdByUserName((String)param[0]);
					break;
				// Any member without a case goes to VerifyNotImplementedFunction, and result stays
				// null.
				default:
					this.VerifyNotImplementedFunction(customFunction);
					break;

			}

			return result;
		}

		private void ResetPasswordChangeRequired(User user)
		{
			this.DAC.ResetPasswordChangeRequired(user);
		}

		private int GetNumberOfNonDomainUser()
		{
			int numberOfNonDomainUser = this.DAC.GetNumberOfNonDomainUser();
			return numberOfNonDomainUser;
		}

		/// <summary>
		/// Reads the most recent SecuritySettings, turns the employee lockout settings into a
		/// failure limit and a lock duration, and leaves the check on the failed logons to the DAC.
		/// </summary>
		private bool IsUserAccountLockedDueToFailLogon(Guid userId)
		{
			SecuritySettings securitySettings = BCHelper.GetBC<SecuritySettingsBC, SecuritySettings>(DataContext).GetMostRecent();
			int numberOfFailLogin = securitySettings.EmployeeNumberOfFailedLogInAttemptsBeforeLocking;

			if (numberOfFailLogin == 0)
			{
				//Meaning: no limit to login, user will never be locked out, return false is alway don't locked
				return false;
			}

			int minuteToUnlock = securitySettings.EmployeeMinutesBeforeUnlocking;

			if (minuteToUnlock == 0)
			{
				//Meaning: locked forever
				minuteToUnlock = int.MaxValue;
			}

			// Example: with a limit of 3 and 0 unlock minutes, the DAC receives (userId, 3,
			// int.MaxValue). With a limit of 3 and 15 minutes, it receives (userId, 3, 15).
			bool isUserAccountLocked = this.DAC.IsUserAccountLockedDueToFailLogon(userId, numberOfFailLogin, minuteToUnlock);
			return isUserAccountLocked;
		}

		private int GetNumberOfADUser()
		{
			int numberOfActiveDirectoryUser = this.DAC.GetNumberOfADUser();
			return numberOfActiveDirectoryUser;
		}

		/// <summary>
		/// Only null is rejected. Empty strings are passed on to the DAC.
		/// </summary>
		internal User GetDomainUser(string username, string domainName)
		{
			if (username == null || domainName == null)
			{
				throw new ArgumentException("Username and domain name can't be null");
			}

			User user = this.DAC.GetDomainUser(username, domainName);
			return user;
		}

		internal void UpdateLastLoginDateToToday(User user)
		{
			// DateTime.Now is local time and keeps the time of day, not only the date.
			this.DAC.UpdateLastLoginDate(user, DateTime.Now);
		}

		internal User GetNonDomainUserAndLastPassword(string username)
		{
			User user = this.DAC.GetNonDomainUserAndLastPassword(username);
			return user;
		}

		/// <summary>
		/// A null user throws. Otherwise the DAC's broken-rule list is returned unchanged.
		/// </summary>
		internal List<BrokenRule> DeletePersonnelById(User user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("User");
			}

			List<BrokenRule> addUsersLogMessage;
			addUsersLogMessage = this.DAC.DeletePersonnelById(user);
			return addUsersLogMessage;
		}

		/// <summary>
		/// Null and empty names both throw ArgumentNullException before the DAC is queried.
		/// </summary>
		internal Guid GetUserIdByUserName(string username)
		{
			if (string.IsNullOrEmpty(username))
			{
				throw new ArgumentNullException("Username");
			}

			Guid getUserIdByUserName = this.DAC.GetUserIdByUserName(username);
			return getUserIdByUserName;
		}

		public static bool IsActiveDirectoryUser(User user)
		{
			if (user == null)
			{
				throw new ArgumentException("User object passed cannot be null!");
			}

			bool isActiveDirectoryUser = user.IsAssociatedWithDomain;
			return isActiveDirectoryUser;
		}

		/// <summary>
		/// A negative limit throws, and 0 turns the lock off. Only whole elapsed days are compared,
		/// and they must be strictly greater than the limit. Example: with a limit of 30, a last
		/// login 30.9 days ago gives Days = 30, which returns false. A login 31.2 days ago gives
		/// 31, which returns true.
		/// </summary>
		public static bool IsInactivityLocked(User user, int lockAfterInactivityDays)
		{
			if (user == null)
			{
				throw new ArgumentException("User parameter can't be null");
			}
			if (lockAfterInactivityDays < 0)
			{
				throw new ArgumentException("lockAfterInactivityDays have to be positive");
			}
			if (lockAfterInactivityDays == 0)
			{
				//0 meaning there is no inactivity lock
				return false;
			}

			// The comparison is exact, so only a DateOfLastLogin of exactly 1900-01-01 00:00
			// counts as never used.
			if (user.DateOfLastLogin.CompareTo(new DateTime(1900, 1, 1)) != 0)
			{
				//when we create an account we set the date to 1900/01/01
				TimeSpan timespan = DateTime.Now.Subtract(user.DateOfLastLogin);

				if (timespan.Days > lockAfterInactivityDays)
				{
					return true;
				}
			}
			else
			{
				//this account was never used, don't lock it
				return false;
			}
			return false;
		}

		/// <summary>
		/// The list is cleared before the given items are added, so the collection ends up holding
		/// exactly the new items.
		/// </summary>
		public static void ReplaceAssignedPermissions(User user, IEnumerable<UserPermissionPrivilege> userPermissionPrivileges)
		{
			user.UserPermissionPrivilegesCollection.Clear();
			user.UserPermissionPrivilegesCollection.AddRange(userPermissionPrivileges);
		}

		public static void ReplaceAssignedRoles(User user, IEnumerable<UserRole> userRoles)
		{
			user.AssignedRolesCollection.Clear();
			user.AssignedRolesCollection.AddRange(userRoles);
		}

		/// <summary>
		/// Domain users need no password change and non-domain users do. DomainName is taken from
		/// the current process's environment in both cases.
		/// </summary>
		public static User CreateDefaultUser(bool userIsWindowsADUser)
		{
			return new User()
			{
				DomainName = Environment.UserDomainName,
				IsAssociatedWithDomain = userIsWindowsADUser,
				RequiresPasswordChange = !userIsWindowsADUser,
				IsActive = true,
			};
		}

		/// <summary>
		/// When there is no display name, LastName falls back to UserName and the other parts are
		/// emptied. Otherwise the text before the first space becomes FirstName and the text after
		/// the last space becomes LastName, so any middle words are dropped. Example: "Ana Maria
		/// Silva" gives "Ana" and "Silva". A single word such as "Smith" gives IndexOf -1, which
		/// Math.Max raises to 0, so FirstName is "" and LastName is "Smith". The alias is built
		/// last, from the final name parts.
		/// </summary>
		public static void FillInUserInfoFromAD(User user, ADEntry entry)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			if (entry == null || String.IsNullOrEmpty(entry.DisplayName))
			{
				user.FirstName = string.Empty;
				user.MiddleName = string.Empty;
				user.LastName = user.UserName;
			}
			else
			{
				int separatorIndex = Math.Max(entry.DisplayName.IndexOf(' '), 0);
				user.FirstName = entry.DisplayName.Substring(0, separatorIndex);
				user.MiddleName = string.Empty;
				user.LastName = entry.DisplayName.Substring(entry.DisplayName.LastIndexOf(' ') + 1);
			}
			user.Alias = PersonnelBC.GenerateAlias(user.FirstName, user.MiddleName, user.LastName);
		}

		/// <summary>
		/// The base rules come first and any password rules are added after them. PasswordBC
		/// receives this DataContext so the blank password is created in the same context as the
		/// new user. Domain users get no password record.
		/// </summary>
		protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
		{
			User user = (User)entity;
			List<BrokenRule> addUsersLogMessage = new List<BrokenRule>(base.AfterDatabaseInsert(entity));
			if (IsActiveDirectoryUser(user) == false)
			{
				PasswordBC passwordBC = new PasswordBC();
				passwordBC.DataContext = this.DataContext;
				addUsersLogMessage.AddRange(passwordBC.CreateBlankPasswordForUser(user.UserId));
			}
			return addUsersLogMessage;
		}

		/// <summary>
		/// An entity that is not a User passes with no rules. A default-user conflict is reported
		/// only when some other user is already the default, and its message placeholder holds that
		/// user's FullName, loaded through Get.
		/// </summary>
		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			List<BrokenRule> rules = new List<BrokenRule>();

			User user = entity as User;
			if (user != null)
			{
				bool isUniqueUserNameFound = this.DAC.IsUserAccountAndDomainNameUnique(user.UserId, user.UserName, user.DomainName, user.IsAssociatedWithDomain);
				if (isUniqueUserNameFound == false)
				{
					rules.Add(new BrokenRule(Resource.User_Already_Exists));
				}
				if (user.IsDefault)
				{
					Guid? defaultUserId = this.DAC.GetDefaultUsersId();
					if (defaultUserId.HasValue && defaultUserId != user.UserId)
					{
						List<string> placeHolders = new List<string>();
						placeHolders.Add(((User)this.Get(defaultUserId.Value)).FullName);
						BrokenRule rule = new BrokenRule("Default_User_Already_Exists", placeHolders);
						rules.Add(rule);
					}
				}
			}
			return rules;
		}

		/// <summary>
		/// Updates run the same checks as inserts.
		/// </summary>
		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			return this.ValidateForDatabaseInsert(entity);
		}
	}
}
