using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    /// <summary>
    /// The manager controller of roles.
    /// </summary>
    public class RoleManagerBC : RootEntityManagerBC<Role, RoleManagerBC>
    {
        protected override bool Realize(Role entity)
        {
            return true;
        }

        /// <summary>
        /// Every role, read from the database.
        /// </summary>
        public IEnumerable<Role> GetAllRolesInSystem()
        {
            return GetAllItems().Cast<Role>().ToList();
        }

        /// <summary>
        /// Whether no other role has the role's name (names are told apart without case, as the database does).
        /// </summary>
        public bool IsRoleNameUnique(Role role)
        {
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }

            return !GetAllRolesInSystem().Any(other => other.Id != role.Id
                && string.Equals(other.Name?.Trim(), role.Name?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether the stored role is given to any user.
        /// </summary>
        public bool IsRoleAssigned(Role role)
        {
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }

            Role stored = Get(role.Id, true);
            return stored != null && stored.UserRoles != null && stored.UserRoles.Count > 0;
        }

        /// <summary>
        /// The cached instance of the role; null where it is not in the cache.
        /// </summary>
        public Role Lookup(Role role)
        {
            return Lookup(role.Id);
        }

        /// <summary>
        /// A new, unsaved role with the role's name, description, note and permission grants (given
        /// to no user yet).
        /// </summary>
        public static Role Copy(Role role)
        {
            var copy = new Role(Guid.NewGuid(), role.Name, role.Description, role.Note, SqlBinary.Null);
            copy.RolePermissions = new EntityCollection<RolePermissionPrivilege>(role.RolePermissions
                .Select(grant => new RolePermissionPrivilege(Guid.NewGuid(), grant.Privilege, grant.PermissionEntityId, copy.Id, SqlBinary.Null, grant.DynamicEntityId) { FacilitiesId = grant.FacilitiesId })
                .ToList());
            return copy;
        }
    }
}
