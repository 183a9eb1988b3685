/*
 * Specialises PermissionPrivilege with the identifier of the role that owns the grant; none of its
 * constructors sets a facilities value.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class RolePermissionPrivilege : PermissionPrivilege
    {

        private Guid _roleId;

        public Guid RoleId
        {
            get { return _roleId; }
            set { Set(ref _roleId, value); }
        }

        public RolePermissionPrivilege()
        {
        }

        public RolePermissionPrivilege(Guid id, Guid permissionId, Privilege privilege, Guid roleId, SqlBinary timeStamp) 
            : base(id, privilege, permissionId, timeStamp)
        {

            _roleId = roleId;
        }

        /// <summary>
        /// Creates a new, empty grant; role and permission must both be non-null, because both of
        /// their Ids are read, and the values are set through the property setters.
        /// </summary>
        public RolePermissionPrivilege(Role role, PermissionEntity permission)
        {
            _roleId = role.Id;
            Privilege = 0;
            PermissionEntity = permission;
            PermissionEntityId = permission.Id;
        }

        /// <summary>
        /// Takes privilege before permissionId, the reverse of the overload it chains to, and the
        /// chained call swaps them back into that order.
        /// </summary>
        public RolePermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid roleId, SqlBinary timeStamp, Guid? dynamicEntityId)
            :this(id, permissionId, privilege, roleId, timeStamp)
        {
            DynamicEntityId = dynamicEntityId;
        }
    }
}
