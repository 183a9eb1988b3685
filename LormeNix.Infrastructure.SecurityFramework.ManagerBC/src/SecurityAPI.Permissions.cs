using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
	/// <summary>
	/// The permissions that the loaded applications register (their <see cref="ISecurityRegistrar"/>s)
	/// and the checks the admin screens (part 135) make against them.
	/// </summary>
	public sealed partial class SecurityAPI
	{
		private Dictionary<Guid, IPermission> _consumerRegisteredPermissions;

		/// <summary>
		/// The permission with the id that a registrar of a loaded assembly registers; null where none does.
		/// </summary>
		public IPermission GetConsumerRegisteredPermission(Guid permissionId)
		{
			if (_consumerRegisteredPermissions == null)
			{
				var registered = new Dictionary<Guid, IPermission>();
				foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (System.Reflection.ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}

					foreach (var type in types.Where(t => typeof(ISecurityRegistrar).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
					{
						foreach (var permission in ((ISecurityRegistrar)Activator.CreateInstance(type)).CreatePermissions())
						{
							registered[permission.PermissionID] = permission;
						}
					}
				}
				_consumerRegisteredPermissions = registered;
			}

			return _consumerRegisteredPermissions.TryGetValue(permissionId, out var found) ? found : null;
		}

		/// <summary>
		/// Whether the id is the system (maintenance mode) permission's.
		/// </summary>
		public bool IsSystemPermissionId(Guid permissionId)
		{
			return permissionId == GetPermissionId(InfrastructurePermission.SystemPermission);
		}

		/// <summary>
		/// Whether the id is the update notification permission's.
		/// </summary>
		public bool IsUpdateNotificationPermissionId(Guid permissionId)
		{
			return permissionId == GetPermissionId(InfrastructurePermission.UpdateNotification);
		}

		/// <summary>
		/// Whether the logged on user is granted every privilege asked under the permission (at the
		/// facility, where one is given).
		/// </summary>
		public bool DoesCurrentUserHasPermission(Guid permissionId, Privilege privilege, Guid? facilitiesId = null)
		{
			return (GetCurrentUserPrivilege(permissionId, facilitiesId) & privilege) == privilege;
		}

		/// <summary>
		/// The logged on user's privilege under a dynamic permission: one that an item of data (a
		/// transaction status and the like) stands for, whose id is the permission's, at the facility.
		/// </summary>
		public Privilege GetDynamicPermissionPrivilege(Guid dynamicPermissionId, Guid facilityId)
		{
			return GetCurrentUserPrivilege(dynamicPermissionId, facilityId);
		}
	}
}
