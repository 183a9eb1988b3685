/*
 * Cacheable join entity that pairs a user identifier with a directory group identifier; each
 * setter raises a change notification only when the assigned Guid differs from the stored one.
 */
using System;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public class ActiveDirectoryUser : CacheableEntity
    {
        private Guid _userId;
        private Guid _adGroupId;

        public Guid ADGroupId
        {
            get { return _adGroupId; }
            set
            {
                if (_adGroupId != value)
                {
                    _adGroupId = value;
                    OnPropertyChanged("ADGroupId");
                }
            }
        }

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

        public ActiveDirectoryUser() { }

        /// <summary>
        /// Writes the fields directly, so construction raises no notification; the default
        /// constructor leaves both identifiers at Guid.Empty.
        /// </summary>
        public ActiveDirectoryUser(Guid id, Guid userId, Guid adGroupId)
            : base(id)
        {
            _userId = userId;
            _adGroupId = adGroupId;
        }
    }
}
