/*
 * Specialises PermissionPrivilege with the identifier of the group that owns the grant.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class GroupPermissionPrivilege : PermissionPrivilege
    {
        private Guid _groupId;

        /// <summary>
        /// A GUID value that refers to the associated group
        /// </summary>
        public Guid GroupId
        {
            get { return _groupId; }
            set { Set(ref _groupId, value); }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public GroupPermissionPrivilege() { }

        public GroupPermissionPrivilege(PermissionEntity permission)
            : base(permission) { }

        /// <summary>
        /// Builds a new, empty grant for a group through the property setters, which raise
        /// notifications for the values that differ from the defaults; a null permission throws
        /// NullReferenceException when its Id is read.
        /// </summary>
        public GroupPermissionPrivilege(Guid groupId, PermissionEntity permission)
        {
            _groupId = groupId;
            Privilege = 0;
            PermissionEntity = permission;
            PermissionEntityId = permission.Id;
        }
        
        public GroupPermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid? facilitiesId, Guid groupId, SqlBinary timeStamp) 
            : base(id, privilege, permissionId, facilitiesId, timeStamp)
        {
            _groupId = groupId;
        }

        /// <summary>
        /// Chains to the loading constructor first, then assigns DynamicEntityId through its
        /// virtual property, so an override in a derived class takes effect.
        /// </summary>
        public GroupPermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid? facilitiesId, Guid groupId, SqlBinary timeStamp, Guid? dynamicEntityId) : this(id, privilege, permissionId, facilitiesId, groupId, timeStamp)
        {
            DynamicEntityId = dynamicEntityId;
        }
    }

}
