/*
 * Cacheable join entity that ties a group to a role, optionally limited to one facilities
 * identifier; each setter raises a change notification only when the value actually changes.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class ApplicationGroupRole : CacheableEntity, IAssociationWithRole
    {

        private Guid _roleId;
        private Guid _groupId;
        /// <summary>
        /// Null is a valid state here, and the Guid? comparison in the setter treats two nulls as
        /// equal, so clearing an already null value raises nothing.
        /// </summary>
        private Guid? _facilitiesId;

        /// <summary>
        /// A GUID value that refers to the associated facilities for which a role applies.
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

        public Guid RoleId
        {
            get { return _roleId; }
            set
            {
                if (_roleId != value)
                {
                    _roleId = value;
                    OnPropertyChanged("RoleId");
                }
            }
        }
        

        public Guid GroupId
        {
            get { return _groupId; }
            set
            {
                if (_groupId != value)
                {
                    _groupId = value;
                    OnPropertyChanged("GroupId");
                }
            }
        }

        public ApplicationGroupRole() { }

        /// <summary>
        /// Sets the inherited _id field directly instead of chaining to base(id), then stores the
        /// row TimeStamp; no notifications are raised while loading.
        /// </summary>
        public ApplicationGroupRole(Guid id, Guid groupId, Guid roleId, Guid? facilitiesId, SqlBinary timeStamp)
        {
            _id = id;
            _groupId = groupId;
            _roleId = roleId;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

    }

}
