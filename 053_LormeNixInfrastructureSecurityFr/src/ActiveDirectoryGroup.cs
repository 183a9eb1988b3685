/*
 * Holds a cacheable entity that links a directory group, by its directory identifier, to a group
 * identifier, with a name and a description that are edited through the base class Set helper.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class ActiveDirectoryGroup : CacheableEntity
    {
        private string _groupName;
        private string _description;
        private Guid _adGroupId;
        private Guid _groupId;

        public string Groupname
        {
            get { return _groupName; }
            set { Set(ref _groupName, value); }
        }

        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value); }
        }

        /// <summary>
        /// GroupId and ActiveDirectoryId have no setters, so only the constructors can give them
        /// values; the parameterless constructor leaves both at Guid.Empty.
        /// </summary>
        public Guid GroupId => _groupId;

        public Guid ActiveDirectoryId => _adGroupId;

        public ActiveDirectoryGroup()
        {
        }

        /// <summary>
        /// This overload leaves ActiveDirectoryId at Guid.Empty, and because it writes the fields
        /// directly, building the object raises no change notification.
        /// </summary>
        public ActiveDirectoryGroup(Guid id, Guid groupId, string groupname, string description)
            : base(id)
        {
            _groupId = groupId;
            _groupName = groupname;
            _description = description;
        }

        public ActiveDirectoryGroup(Guid id, Guid _ActiveDirectoryId, Guid groupId, string groupname, string description)
            : base(id)
        {
            _adGroupId = _ActiveDirectoryId;
            _groupId = groupId;
            _groupName = groupname;
            _description = description;
        }

        /// <summary>
        /// Used when a SqlBinary row version is at hand; it is stored in the inherited TimeStamp
        /// after the other fields are filled.
        /// </summary>
        public ActiveDirectoryGroup(Guid id, Guid _ActiveDirectoryId, Guid groupId, string groupname, string description, System.Data.SqlTypes.SqlBinary timeStamp)
            : base(id)
        {
            _adGroupId = _ActiveDirectoryId;
            _groupId = groupId;
            _groupName = groupname;
            _description = description;
            TimeStamp = timeStamp;
        }
    }
}
