using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
	/// <summary>
	/// Entity-level security: an entity (a report definition, for one) is secured when privileges
	/// of the permission whose EntityTypeName names its type are given for it alone (their
	/// DynamicEntityId is its id). An entity that is not secured is open to everyone.
	/// </summary>
	public sealed partial class SecurityAPI
	{
		/// <summary>The current user's privileges on each entity; Execute on those not secured.</summary>
		public Dictionary<Guid, Privilege> GetCurrentUserPrivilegesForEntities(IEnumerable<Guid> entityIds, string entityTypeName)
		{
			return GetUserPrivilegesForEntities(LogonAPI.Instance.CurrentlyLoggedInUserId, entityIds, entityTypeName);
		}

		/// <summary>The user's privileges on each entity; Execute on those not secured.</summary>
		public Dictionary<Guid, Privilege> GetUserPrivilegesForEntities(Guid userId, IEnumerable<Guid> entityIds, string entityTypeName)
		{
			var permission = GetDynamicPermission(entityTypeName);
			var secured = new HashSet<Guid>(GetSecuredEntityIds(permission));
			var privileges = userId == LogonAPI.Instance.CurrentlyLoggedInUserId ? LogonAPI.Instance.CurrentUserPrivileges : LogonAPI.Instance.GetUserPrivileges(userId);
			var result = new Dictionary<Guid, Privilege>();
			foreach (Guid entityId in entityIds)
			{
				result[entityId] = !secured.Contains(entityId) || !LogonAPI.Instance.IsRespectingPermissions
					? Privilege.Execute
					: privileges.Where(p => p.PermissionEntityId == permission.Id && p.DynamicEntityId == entityId)
						.Aggregate((Privilege)0, (all, p) => all | p.Privilege);
			}
			return result;
		}

		/// <summary>
		/// Re-reads the current user's privileges, with those given for single entities of the type,
		/// so that entities secured or opened since logon are seen.
		/// </summary>
		public void RefreshDynamicPermissionForType(string entityTypeName)
		{
			LogonAPI.Instance.RefreshCurrentUserPrivileges();
		}

		/// <summary>True when privileges are given for the entity alone, under any entity type's permission.</summary>
		public bool CheckIfPrivilegeExistsForEntityId(Guid entityId)
		{
			return new PermissionManagerBC().GetAllPermissionEntities()
				.Where(permission => !string.IsNullOrEmpty(permission.EntityTypeName))
				.Any(permission => GetSecuredEntityIds(permission).Contains(entityId));
		}

		/// <summary>
		/// The privilege changes that secure the entity (Execute for the current user alone) or open
		/// it again (its privileges removed for every user).
		/// </summary>
		public IEnumerable<ChangedEntity> GetDynamicPermissionPriviledgeChangesToSave(Guid entityId, string entityTypeName, bool isSecured)
		{
			var permission = GetDynamicPermission(entityTypeName);
			var userId = LogonAPI.Instance.CurrentlyLoggedInUserId;
			var privilege = new UserPermissionPrivilege(userId, permission) { DynamicEntityId = entityId };
			if (isSecured)
			{
				privilege.Privilege = Privilege.Execute;
				return new[] { new ChangedEntity(typeof(User), userId, "_permissionPrivileges", privilege, ChangedStatus.Added) };
			}
			return new[] { new ChangedEntity(privilege, ChangedStatus.Removed) };
		}

		/// <summary>
		/// The entities of the type for which privileges are given alone (the owners of the dynamic
		/// privileges of the type's permission), each once where <paramref name="distinct"/> is set.
		/// </summary>
		public IEnumerable<Guid> GetAllDynamicPrivilegeOwnersIdForPermission(string entityTypeName, bool distinct)
		{
			var ownerIds = GetSecuredEntityIds(GetDynamicPermission(entityTypeName));
			return distinct ? ownerIds.Distinct().ToList() : ownerIds.ToList();
		}

		private static PermissionEntity GetDynamicPermission(string entityTypeName)
		{
			var permission = new PermissionManagerBC().GetAllPermissionEntities().FirstOrDefault(p => p.EntityTypeName == entityTypeName);
			if (permission == null)
			{
				throw new ArgumentException("No permission secures entities of type " + entityTypeName + ".", nameof(entityTypeName));
			}
			return permission;
		}

		private static IEnumerable<Guid> GetSecuredEntityIds(PermissionEntity permission)
		{
			return (IEnumerable<Guid>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
				UserPermissionPrivilegeBC.CustomFunction.GetAllDynamicOwnerIdsOfPermission, typeof(UserPermissionPrivilege), permission.Id);
		}
	}
}
