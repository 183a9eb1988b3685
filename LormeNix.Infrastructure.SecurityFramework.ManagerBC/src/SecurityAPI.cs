using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
	/// <summary>
	/// The security checks of the logged on user (<see cref="LogonAPI"/>) that the security logic
	/// API (part 231) loads by this assembly's name. A permission enum member is known by its
	/// resource key: first from the registrar of its enum (an <see cref="ISecurityRegistrar"/> of
	/// the enum's assembly that handles it), else from the permissions stored in the database.
	/// </summary>
	public sealed partial class SecurityAPI : ISecurityAPI
	{
		private static readonly Lazy<SecurityAPI> _instance = new Lazy<SecurityAPI>(() => new SecurityAPI());

		private readonly ConcurrentDictionary<string, Guid> _permissionIds = new ConcurrentDictionary<string, Guid>();
		private readonly HashSet<Guid> _validQualifiers = new HashSet<Guid>();

		private SecurityAPI()
		{
		}

		public static SecurityAPI Instance
		{
			get { return _instance.Value; }
		}

		public Guid GetPermissionId(Enum permission)
		{
			string key = SecurityLogicAPI.GetResourceKey(permission);
			if (!_permissionIds.TryGetValue(key, out var permissionId))
			{
				Cache(GetRegisteredPermissions(permission.GetType()));
				if (!_permissionIds.TryGetValue(key, out permissionId))
				{
					Cache(new PermissionManagerBC().GetAllPermissionEntities());
					if (!_permissionIds.TryGetValue(key, out permissionId))
					{
						throw new ArgumentException("No permission is registered as " + key + ".", nameof(permission));
					}
				}
			}

			return permissionId;
		}

		public Privilege GetCurrentUserPrivilege(Guid permissionId, Guid? facilitiesId = null)
		{
			return LogonAPI.Instance.CurrentUserPrivileges.GetPrivilege(permissionId, GetQualifier(facilitiesId));
		}

		public Privilege GetUserPrivilege(Guid userId, Guid permissionId, Guid? facilitiesId = null)
		{
			var privileges = userId == LogonAPI.Instance.CurrentlyLoggedInUserId ? LogonAPI.Instance.CurrentUserPrivileges : LogonAPI.Instance.GetUserPrivileges(userId);
			return privileges.GetPrivilege(permissionId, GetQualifier(facilitiesId));
		}

		public Privilege GetCurrentUserPrivilegeRegardlessOfSecurity(Guid permissionId, Guid? facilitiesId = null)
		{
			return LogonAPI.Instance.CurrentUserPrivileges.GetPrivilegeDisregardSecurity(permissionId, GetQualifier(facilitiesId));
		}

		/// <summary>
		/// Whether the logged on user holds any grant on a permission of the functional area (the
		/// stored permissions, read from the database).
		/// </summary>
		public bool CheckIfUserHasAnyPrivilegeForGivenFunctionalArea(string functionalAreaResourceKey)
		{
			return new PermissionManagerBC().GetAllPermissionEntities()
				.Where(permission => permission.FunctionalAreaResourceKey == functionalAreaResourceKey)
				.Any(permission => GetCurrentUserPrivilege(permission.PermissionID) != Privilege.None);
		}

		public void AddValidQualifier(Guid facilitiesId)
		{
			lock (_validQualifiers)
			{
				_validQualifiers.Add(facilitiesId);
			}
		}

		public void RemoveValidQualifier(Guid facilitiesId)
		{
			lock (_validQualifiers)
			{
				_validQualifiers.Remove(facilitiesId);
			}
		}

		/// <summary>
		/// Forgets what was held for the user who logged off: the facilities valid as qualifiers.
		/// </summary>
		public void RemoveUserIdentity()
		{
			lock (_validQualifiers)
			{
				_validQualifiers.Clear();
			}
		}

		/// <summary>
		/// A facility is checked as a qualifier only while it is valid; any other is checked as no
		/// facility.
		/// </summary>
		private Guid? GetQualifier(Guid? facilitiesId)
		{
			lock (_validQualifiers)
			{
				return facilitiesId.HasValue && _validQualifiers.Contains(facilitiesId.Value) ? facilitiesId : null;
			}
		}

		private void Cache(IEnumerable<IPermission> permissions)
		{
			foreach (var permission in permissions)
			{
				_permissionIds[permission.PermissionResourceKey] = permission.PermissionID;
			}
		}

		private static IEnumerable<IPermission> GetRegisteredPermissions(Type permissionEnum)
		{
			return permissionEnum.Assembly.GetTypes()
				.Where(type => typeof(ISecurityRegistrar).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				.Select(type => (ISecurityRegistrar)Activator.CreateInstance(type))
				.Where(registrar => registrar.HandledPermissionEnums.Contains(permissionEnum))
				.SelectMany(registrar => registrar.CreatePermissions())
				.ToList();
		}
	}
}
