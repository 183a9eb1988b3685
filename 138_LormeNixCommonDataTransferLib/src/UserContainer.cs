/*
 * Converts between a User entity and a serializable transfer object, copying identity and profile
 * fields in both directions. The User constructor fills the container and its nested
 * UserProperties, and ToUser rebuilds a User only when properties are present. Name, Id and Domain
 * are written as XML attributes, while UserProperties holds the remaining profile fields and keeps
 * copy options as an int for serialization. UserDependencyInfo pairs a user id with a list of
 * dependency records.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Xml.Serialization;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System.Runtime.Serialization;


namespace LormeNix.Common.DataTransferLib
{
    [LormeNix.Foundation.Utilities.Serialization.PersistentlySerializable]
    public sealed class UserContainer : CommonContainer
    {
        #region Constructors

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one leaves Properties null,
        /// so ToUser returns null until Properties is assigned.
        /// </summary>
        public UserContainer() : base()
        {
            // Nothing to do.
        }

        public UserContainer(User user)
        {
            // A null user is rejected up front, before any field is read or any state is built.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            _id = user.UserId;
            _name = user.UserName;

            // Only set for associated users
            //
            if (user.IsAssociatedWithDomain)
            {
                // For users not associated with a domain, _domain stays null, so
                // DomainQualifiedName falls back to the bare name.
                _domain = user.DomainName;
            }

            // Unlike _domain, DomainName is always copied here, even for users without a domain
            // association, so the two can differ.
            _properties = new UserProperties()
            {
                DomainName = user.DomainName,
                Description = user.Description,
                Notes = user.Notes,
                Alias = user.Alias,
                FirstName = user.FirstName,
                MiddleName = user.MiddleName,
                LastName = user.LastName,
                Suffix = user.Suffix,
                JobTitle = user.JobTitle,
                UserIdNumber = user.UserIDNumber,
                CopyOptions = user.CopyOptions
            };
        }

        #endregion Constructors

        #region Public Properties
        public UserProperties Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        public string DomainQualifiedName
        {
            get
            {
                return string.IsNullOrWhiteSpace(_domain) ? _name : _domain + @"\" + _name;
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Builds a User from Name and Properties. The Domain attribute is not read here; the
        /// user's domain comes from Properties.DomainName instead.
        /// </summary>
        public User ToUser()
        {
            User user = null;

            // Without properties there is nothing to rebuild from, so null is returned rather than
            // a User holding only a name and id.
            if (_properties != null)
            {
                user = new User()
                {
                    UserName = _name,
                    DomainName = _properties.DomainName,
                    Description = _properties.Description,
                    Notes = _properties.Notes,
                    Alias = _properties.Alias,
                    FirstName = _properties.FirstName,
                    MiddleName = _properties.MiddleName,
                    LastName = _properties.LastName,
                    Suffix = _properties.Suffix,
                    JobTitle = _properties.JobTitle,
                    UserIDNumber = _properties.UserIdNumber,
                    CopyOptions = _properties.CopyOptions
                };
                // The container's Id is passed to BCHelper.SetId once the User exists; it is the
                // only value not set in the object initializer.
                BCHelper.SetId(user, _id);
            }
            return user;
        }

        #endregion Public Methods

        #region Member Variables
        private UserProperties _properties;
        private string _name;
        private Guid _id;
        private string _domain;
        #endregion Member Variables

        #region Nested Classes

        [LormeNix.Foundation.Utilities.Serialization.PersistentlySerializable]
        public sealed class UserProperties
        {
            public string DomainName
            {
                get { return _domainName; }
                set { _domainName = value; }
            }

            public string Description
            {
                get { return _description; }
                set { _description = value; }
            }

            public string Notes
            {
                get { return _notes; }
                set { _notes = value; }
            }

            public string Alias
            {
                get { return _alias; }
                set { _alias = value; }
            }

            public string FirstName
            {
                get { return _firstName; }
                set { _firstName = value; }
            }

            public string MiddleName
            {
                get { return _middleName; }
                set { _middleName = value; }
            }

            public string LastName
            {
                get { return _lastName; }
                set { _lastName = value; }
            }

            public string Suffix
            {
                get { return _suffix; }
                set { _suffix = value; }
            }

            public string JobTitle
            {
                get { return _jobTitle; }
                set { _jobTitle = value; }
            }

            public string UserIdNumber
            {
                get { return _userIdNumber; }
                set { _userIdNumber = value; }
            }

            /// <summary>
            /// The enum view is hidden from both XML and data-contract serialization, so the value
            /// is written only once, through SerializedCopyOptions.
            /// </summary>
            [XmlIgnore]
            [IgnoreDataMember]
            public UserCopyOptions CopyOptions
            {
                // Any stored int is cast back without a range check, so values outside the defined
                // enum members pass through unchanged.
                get { return (UserCopyOptions)_copyOptions; }
                set { _copyOptions = (int)value; }
            }

            /// <summary>
            /// Emits the copy options as an integer element named CopyOptions, and on read feeds
            /// the same backing field that the enum property exposes.
            /// </summary>
            [XmlElement("CopyOptions")]
            public int SerializedCopyOptions
            {
                get { return _copyOptions; }
                set { _copyOptions = value; }
            }

            #region Member variables
            private string _domainName;
            private string _description;
            private string _notes;
            private string _alias;
            private string _firstName;
            private string _middleName;
            private string _lastName;
            private string _suffix;
            private string _jobTitle;
            private string _userIdNumber;
            private int _copyOptions;
            #endregion
        }
        #endregion
    }


    public sealed class UserDependencyInfo
    {
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Read-only property: the list is created when the object is constructed and is never
        /// replaced, so callers add entries to it and it is never null.
        /// </summary>
        public List<DependencyData> Dependencies
        {
            get { return _dependencies; }
        }
        #region Member Variables
        Guid _userId;
        List<DependencyData> _dependencies = new List<DependencyData>();
        #endregion Member Variables
    }
}
