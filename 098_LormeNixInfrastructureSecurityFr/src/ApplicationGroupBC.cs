/*
 * Business component for application groups that checks a group's name is unique before the group
 * is inserted or updated, and exposes the same check as a custom function. Its static helpers edit
 * a group's in-memory collections of permission privileges, roles and Active Directory groups. The
 * add helpers skip an item whose key is already in the group, the remove helpers drop a matching
 * item, and the replace helpers clear and refill a collection. These helpers work only on the
 * entity passed in and use no DAC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using System.Security;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class ApplicationGroupBC : RootEntityBC<ApplicationGroup>
	{
		public enum CustomFunction
		{
			IsGroupNameUnique
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			// The base check confirms the enum is this class's CustomFunction before the cast;
			// callers can also use the typed overload directly.
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object result = null;

			switch (customFunction)
			{
				case CustomFunction.IsGroupNameUnique:
					VerifyParameters<Guid, string>(customFunction, parameters);
					result = IsGroupNameUnique((Guid)parameters[0], (string)parameters[1]);
					break;
				default:
					VerifyNotImplementedFunction(customFunction);
					break;
			}
			return result;
		}

		/// <summary>
		/// is the group name unique
		/// </summary>
		/// <param name="id">current group id</param>
		/// <param name="name">group name</param>
		/// <returns>whether group name is unique</returns>
		private bool IsGroupNameUnique(Guid id, string name)
		{
			return ((ApplicationGroupDAC)DAC).IsGroupNameUnique(id, name);
		}

		/// <summary>
		/// replace permission privileges for the specified group
		/// </summary>
		/// <param name="group"></param>
		/// <param name="permissionPrivileges"></param>
		public static void ReplacePermissionPrivileges(ApplicationGroup group,
													   IEnumerable<GroupPermissionPrivilege> permissionPrivileges)
		{
			// Clearing first means the group ends with the given privileges only; an empty
			// sequence leaves the collection empty.
			group.GroupPermissionPrivilegesCollection.Clear();
			group.GroupPermissionPrivilegesCollection.AddRange(permissionPrivileges);
		}

		/// <summary>
		/// replace roles for the specified group
		/// </summary>
		/// <param name="group"></param>
		/// <param name="appGroupRoles"></param>
		public static void ReplaceRoles(ApplicationGroup group,
										IEnumerable<ApplicationGroupRole> appGroupRoles)
		{
			group.AssignedRolesCollection.Clear();
			group.AssignedRolesCollection.AddRange(appGroupRoles);
		}

		/// <summary>
		/// add group permission 
		/// </summary>
		public static BrokenRule AddGroupPermission(ApplicationGroup group, GroupPermissionPrivilege permissionPrivilege)
		{
			// A privilege counts as present when an existing one has the same
			// PermissionEntity.PermissionResourceKey and the same FacilitiesId; in that case
			// nothing is added. The result is null in every case, so callers never receive a
			// broken rule.
			var exists = false;
			foreach (var gp in group.GroupPermissionPrivileges)
			{
				if (gp.PermissionEntity.PermissionResourceKey == permissionPrivilege.PermissionEntity.PermissionResourceKey && gp.FacilitiesId == permissionPrivilege.FacilitiesId)
				{
					exists = true;
					break;
				}
			}

			if (!exists)
				group.GroupPermissionPrivilegesCollection.Add(permissionPrivilege);
			return null;
		}

		/// <summary>
		/// remove group permission
		/// </summary>
		public static BrokenRule RemoveGroupPermission(ApplicationGroup group, GroupPermissionPrivilege permissionPrivilege)
		{
			BCHelper.RemoveEntityFromCollection(group.GroupPermissionPrivilegesCollection, permissionPrivilege);
			return null;
		}

		/// <summary>
		/// add group role 
		/// </summary>
		public static BrokenRule AddGroupRole(ApplicationGroup group, ApplicationGroupRole role)
		{
			var exists = false;
			foreach (var gr in group.AssignedRoles)
			{
				// Roles are matched on RoleId plus FacilitiesId, so the same role can appear once
				// per facility.
				if (gr.RoleId == role.RoleId && gr.FacilitiesId == role.FacilitiesId)
				{
					exists = true;
					break;
				}
			}

			if (!exists)
				group.AssignedRolesCollection.Add(role);
			return null;
		}

		/// <summary>
		/// remove group role 
		/// </summary>
		public static BrokenRule RemoveGroupRole(ApplicationGroup group, ApplicationGroupRole role)
		{
			BCHelper.RemoveEntityFromCollection(group.AssignedRolesCollection, role);
			return null;
		}

		/// <summary>
		/// Add a new group of Active directory
		/// </summary>
		/// <param name="group"></param>
		/// <param name="adGroup"></param>
		/// <returns></returns>
		public static BrokenRule AddADGroup(ApplicationGroup group, ActiveDirectoryGroup adGroup)
		{
			// Groups are matched only on ActiveDirectoryId, so a second instance with the same id
			// is ignored.
			var adGroupExists = group.ADGroupsCollection.Any(adg => adg.ActiveDirectoryId == adGroup.ActiveDirectoryId);
			if (!adGroupExists)
				group.ADGroupsCollection.Add(adGroup);
			return null;
		}

		/// <summary>
		/// Remove a group of Active Directory
		/// </summary>
		/// <param name="group"></param>
		/// <param name="adGroup"></param>
		/// <returns></returns>
		public static BrokenRule RemoveADGroup(ApplicationGroup group, ActiveDirectoryGroup adGroup)
		{
			// The loop finds the position of the first group with the same ActiveDirectoryId. If
			// none matches, index ends equal to Count (for example 3 in a three-item collection),
			// and the check below removes nothing.
			var index = 0;
			foreach (var ag in group.ADGroupsCollection)
			{
				if (ag.ActiveDirectoryId == adGroup.ActiveDirectoryId)
					break;
				index++;
			}
			if (index < group.ADGroupsCollection.Count)
				group.ADGroupsCollection.RemoveAt(index);
			
			return null;
		}

		/// <summary>
		/// Insert and update share ValidateGroup, so a name clash is reported in both cases.
		/// </summary>
		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			var group = entity as ApplicationGroup;
			return ValidateGroup(group);
		}

		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			var group = entity as ApplicationGroup;
			return ValidateGroup(group);
		}

		private List<BrokenRule> ValidateGroup(ApplicationGroup group)
		{
			var brokenRules = new List<BrokenRule>();

			// A separate ApplicationGroupDAC is built on this BC's DataContext so the uniqueness
			// query runs in the same context.
			var tmpDAC = new ApplicationGroupDAC();
			tmpDAC.DataContext = DataContext;

			if (tmpDAC.IsGroupNameUnique(group.Id, group.Name) == false)
			{
				// The broken rule names the Groupname property and carries a message key. An empty
				// returned list means the group passed.
				brokenRules.Add(new BrokenRule(group, "Groupname", "Appication_Groupname_NotUnique"));
			}

			return brokenRules;
		}
	}
}
