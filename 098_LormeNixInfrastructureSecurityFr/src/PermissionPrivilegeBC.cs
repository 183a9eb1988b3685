/*
 * Merges permission privileges that share the same permission, facility and dynamic entity into
 * one entry whose Privilege combines all of theirs with bitwise OR. Distinct keeps the first item
 * per key, using the equality and hash helpers below. The remaining items are found with Except
 * and folded into clones of the kept items, so the input objects are left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class PermissionPrivilegeBC
	{
		public static IEnumerable<PermissionPrivilege> GetDistinctPermissionPrivileges(IEnumerable<PermissionPrivilege> permissionPrivileges)
		{
			var distinctList = permissionPrivileges.Distinct(EqualityComparerHelper.Create<PermissionPrivilege>(
				HaveSamePermissionAndQualifiers,
				GetHashCode))
				.ToList();
			var list = new List<PermissionPrivilege>();
			// Except uses the type's default equality, not the key comparer, to find the items
			// that Distinct dropped.
			var notDistinctList = permissionPrivileges.Except(distinctList)
				.ToList();
			foreach (var permissionPrivilege in distinctList)
			{
				var clonedPermissionPrivilege = (PermissionPrivilege)permissionPrivilege.Clone();
				foreach (var pp in notDistinctList.Where(pp => HaveSamePermissionAndQualifiers(pp, permissionPrivilege)))
				{
					// Example: a kept item with Privilege 1 and a duplicate with 2 give a clone
					// with 3.
					clonedPermissionPrivilege.Privilege |= pp.Privilege;
				}
				list.Add(clonedPermissionPrivilege);
			}
			return list;
		}

		private static bool HaveSamePermissionAndQualifiers(PermissionPrivilege pp1, PermissionPrivilege pp2)
		{
			if (pp1.PermissionEntityId.Equals(pp2.PermissionEntityId))
			{
				if (pp1.FacilitiesId.Equals(pp2.FacilitiesId))
				{
					return pp1.DynamicEntityId.Equals(pp2.DynamicEntityId);
				}
			}
			return false;
		}

		private static int GetHashCode(PermissionPrivilege permissionPrivilege)
		{
			int hash = permissionPrivilege.PermissionEntityId.GetHashCode();
			// Shifting left by 5 and adding hash multiplies it by 33 before XOR-ing in the next
			// field. Keys that are equal under HaveSamePermissionAndQualifiers always hash alike,
			// as Distinct requires.
			hash = ((hash << 5) + hash) ^ permissionPrivilege.FacilitiesId.GetHashCode();
			hash = ((hash << 5) + hash) ^ permissionPrivilege.DynamicEntityId.GetHashCode();
			return hash;
		}
	}
}
