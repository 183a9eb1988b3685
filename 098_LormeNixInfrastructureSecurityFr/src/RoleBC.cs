/*
 * Business component for roles that answers two queries through the custom-function dispatch:
 * whether a role name is unique and whether a role is assigned. Both are delegated to RoleDAC. Its
 * static helpers add or remove UserRole links on a role in memory. Adding skips users already
 * linked, and removing drops every link for the listed users.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class RoleBC : RootEntityBC<Role>
	{
		private const string DefaultQualifierKey = "Facility";

		public enum CustomFunction
		{
			IsRoleNameUnique,
			IsRoleAssigned
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		/// <summary>
		/// Each case has the base verify the argument types before the casts; results come back as
		/// boxed bools.
		/// </summary>
		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object result = null;

			switch (customFunction)
			{
				case CustomFunction.IsRoleNameUnique:
					VerifyParameters<Guid, string>(customFunction, parameters);
					result = IsRoleNameUnique((Guid)parameters[0], (string)parameters[1]);
					break;
				case CustomFunction.IsRoleAssigned:
					VerifyParameters<Guid>(customFunction, parameters);
					result = IsRoleAssigned((Guid)parameters[0]);
					break;
				default:
					VerifyNotImplementedFunction(customFunction);
					break;
			}
			return result;
		}

		private bool IsRoleNameUnique(Guid id, string name)
		{
			return ((RoleDAC)DAC).IsRoleNameUnique(id, name);
		}

		private bool IsRoleAssigned(Guid id)
		{
			return ((RoleDAC)DAC).IsRoleAssigned(id);
		}

		public static void AddUserRoleToRole(Role role, Dictionary<Guid, Guid?> idsWithFacilitiesId)
		{
			foreach (Guid id in idsWithFacilitiesId.Keys)
			{
				bool exists = false;
				// A user already linked to the role is skipped whatever its facility, so an
				// existing link's FacilitiesId is never changed here.
				foreach (UserRole userRole in role.UserRoles)
				{
					if (userRole.UserId == id)
					{
						exists = true;
						break;
					}
				}
				if (!exists)
				{
					var newUserRole = new UserRole();
					newUserRole.RoleId = role.Id;
					newUserRole.UserId = id;
					// The dictionary value can be null, which gives a link with no facility.
					newUserRole.FacilitiesId = idsWithFacilitiesId[id];
					role.UserRoles.Add(newUserRole);

				}
			}
		}

		public static void RemoveUserRoleFromRole(Role role, IList list)
		{
			var matchedUserRoles = new List<UserRole>();
			foreach (UserRole userRole in role.UserRoles)
			{
				// IList.Contains compares with Equals, so boxed Guids in the list match UserId
				// values; items of any other type never match.
				if (list.Contains(userRole.UserId))
				{
					matchedUserRoles.Add(userRole);
				}
			}
			// Removal runs after the scan so the collection is not changed while it is being
			// enumerated.
			foreach (UserRole userRole in matchedUserRoles)
			{
				role.UserRoles.Remove(userRole);
			}
		}
	}
}
