using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// This class defines a many to many joint that says an applicationUser exists in an applicationGroup,
    /// so that it get get access to the permission that this group set gives access to.
    /// </summary>
    [Serializable]
    public class ApplicationGroupUsers : CacheableEntity
    {

        private Guid _groupId;
        private Guid _userId;

        /// <summary>
        /// A GUID value that refers to the associated applicationGroup for which this user is associated.
        /// </summary>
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

        /// <summary>
        /// A GUID value that refers to the associated User for which this group is associated.
        /// </summary>
        public Guid UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ApplicationGroupUsers() { }
        
        /// <summary>
        /// Constructor accepting parameters for group and user guid
        /// </summary>
        /// <param name="groupId">GUID representing the group</param>
        /// <param name="userId">GUID representing the user</param>
        public ApplicationGroupUsers(Guid id, Guid groupId, Guid userId)
            : base(id)
        {
            _groupId = groupId;
            _userId = userId;
        }

        /// <summary>
        /// Constructor for retrieval from database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupId"></param>
        /// <param name="userId"></param>
        /// <param name="timeStamp"></param>
        public ApplicationGroupUsers(Guid id, Guid groupId, Guid userId, SqlBinary timeStamp)
            : this(id, groupId, userId)
        {
            TimeStamp = timeStamp;
        }

    }
}
