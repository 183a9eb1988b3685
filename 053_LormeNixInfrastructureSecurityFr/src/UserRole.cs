using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// Assigns a role to a user, optionally limited to one facility.
    /// </summary>
    [Serializable]
    public class UserRole : CacheableEntity, IAssociationWithRole
    {
        private Guid _roleId;
        private Guid _userId;
        private Guid? _facilitiesId;

        /// <summary>
        /// A GUID value that refers to the associated facilities for which a role applies.
        /// </summary>
        public Guid? FacilitiesId
        {
            get { return _facilitiesId; }
            set { Set(ref _facilitiesId, value); }
        }

        public Guid RoleId
        {
            get { return _roleId; }
            set { Set(ref _roleId, value); }
        }

        public Guid UserId
        {
            get { return _userId; }
            set { Set(ref _userId, value); }
        }

        public UserRole() { }

        /// <summary>
        /// Used when loading a stored row, so the stored timestamp is kept on the entity.
        /// </summary>
        public UserRole(Guid id, Guid userId, Guid roleId, Guid? facilitiesId, SqlBinary timeStamp)
            : base(id)
        {
            _userId = userId;
            _roleId = roleId;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }
    }
}
