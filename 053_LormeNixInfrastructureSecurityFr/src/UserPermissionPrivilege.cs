/*
 * Specialises PermissionPrivilege with the identifier of the user who holds the grant.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class UserPermissionPrivilege : PermissionPrivilege
    {
        private Guid _userId;

        public Guid UserId
        {
            get { return _userId; }
            set { Set(ref _userId, value); }
        }

        #region Construction
        public UserPermissionPrivilege() { }

        public UserPermissionPrivilege(PermissionEntity permission) 
            : base(permission) { }

        /// <summary>
        /// Creates a new, empty grant for a user through the property setters; a null permission
        /// throws when its Id is read.
        /// </summary>
        public UserPermissionPrivilege(Guid userId, PermissionEntity permission)
        {
            _userId = userId;
            Privilege = 0;
            PermissionEntity = permission;
            PermissionEntityId = permission.Id;
        }

        /// <summary>
        /// Passes dynamicEntityId before timeStamp to the base overload, an order that differs from
        /// this constructor's own parameter list.
        /// </summary>
        public UserPermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid? facilitiesId, Guid userId, SqlBinary timeStamp, Guid? dynamicEntityId)
            : base(id, privilege, permissionId, facilitiesId, dynamicEntityId, timeStamp)
        {
            _userId = userId;
        }
        #endregion
    }
}
