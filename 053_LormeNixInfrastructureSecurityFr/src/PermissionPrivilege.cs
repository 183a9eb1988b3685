/*
 * Abstract base for a single grant: a Privilege value attached to one permission, optionally
 * narrowed by a facilities identifier and a dynamic entity identifier. The group, role and user
 * subclasses add an owner id and reuse these constructors. They use the id-based constructors for
 * rows loaded with a TimeStamp and the entity-based constructor for new grants. Setters notify
 * only on a change, comparing ids by value and the permission object by reference.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public abstract class PermissionPrivilege : BaseEntity
    {
        private Privilege _privilege;

        private Guid _permissionEntityId;

        /// <summary>
        /// The Associate attribute names _permissionEntityId as a string, so renaming that field
        /// means updating this argument as well.
        /// </summary>
        [Associate("_permissionEntityId", true)]
        private PermissionEntity _permissionEntity;

        private Guid? _facilitiesId;
        private Guid? _dynamicEntityId;

        /// <summary>
        /// A GUID value that refers to the associated permission.
        /// </summary>
        public Guid PermissionEntityId
        {
            get
            {
                return _permissionEntityId;
            }

            set
            {
                if (_permissionEntityId != value)
                {
                    _permissionEntityId = value;
                    OnPropertyChanged("PermissionId");
                }
            }
        }

        public Privilege Privilege
        {
            get { return _privilege; }
            set
            {
                if (_privilege != value)
                {
                    _privilege = value;
                    OnPropertyChanged("Privilege");
                }
            }
        }

        /// <summary>
        /// The associated permission.
        /// </summary>
        public PermissionEntity PermissionEntity
        {
            get { return _permissionEntity; }
            set
            {
                // Because the comparison is by reference, assigning a different PermissionEntity
                // instance counts as a change even when it is equal to the current one.
                if (!ReferenceEquals(_permissionEntity, value))
                {
                    _permissionEntity = value;
                    OnPropertyChangedWithNoChangeType("Permission");
                }
            }
        }

        /// <summary>
        /// A GUID value that refers to the associated facilities for which a privilege applies.
        /// </summary>
        public Guid? FacilitiesId
        {
            get { return _facilitiesId; }
            set
            {
                if (_facilitiesId != value)
                {
                    _facilitiesId = value;
                    OnPropertyChanged("FacilitiesId");
                }
            }
        }

        /// <summary>
        /// Virtual, and its setter stores the value without comparing it or raising a notification,
        /// unlike the other properties of this class.
        /// </summary>
        public virtual Guid? DynamicEntityId
        {
            get { return _dynamicEntityId; }
            set
            {
                _dynamicEntityId = value;
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        protected PermissionPrivilege() { }

        /// <summary>
        /// Sets the fields directly, so no notification is raised; permission must not be null,
        /// because its Id is read here.
        /// </summary>
        protected PermissionPrivilege(PermissionEntity permission)
            : this()
        {
            _permissionEntity = permission;
            _permissionEntityId = permission.Id;
        }

        protected PermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid? facilitiesId, SqlBinary timeStamp)
            : this()
        {
            _id = id;
            _privilege = privilege;
            _permissionEntityId = permissionId;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Leaves FacilitiesId and DynamicEntityId null; RolePermissionPrivilege loads through this
        /// overload.
        /// </summary>
        protected PermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, SqlBinary timeStamp)
            : this()
        {
            _id = id;
            _privilege = privilege;
            _permissionEntityId = permissionId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Chains to the overload that takes facilitiesId, then stores dynamicEntityId; here
        /// TimeStamp is the last parameter, and UserPermissionPrivilege calls this overload.
        /// </summary>
        protected PermissionPrivilege(Guid id, Privilege privilege, Guid permissionId, Guid? facilitiesId, Guid? dynamicEntityId, SqlBinary timeStamp) : this(id, privilege, permissionId, facilitiesId, timeStamp)
        {
            _dynamicEntityId = dynamicEntityId;
        }
    }
}
