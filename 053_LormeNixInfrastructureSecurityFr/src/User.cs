/*
 * Describes a sealed, cacheable user account. It combines login data (name, domain, password,
 * activity and password flags, dates) with the personal details required by IPersonnel, and it
 * also acts as an IPermissionPrivilegeContainer. The user owns two collections, direct permission
 * privileges and role assignments, each shown publicly as a read-only view and internally as the
 * mutable EntityCollection. Most properties write through the base Set helper. FullName and
 * QualifiedUserName have no backing field and compute their value from the stored fields on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    [Serializable]
    public sealed class User : CacheableEntity, IPermissionPrivilegeContainer, IPersonnel
    {
        private string _username;

        /// <summary>
        /// Marked NonSerialized, so the password is not carried through serialization, and a
        /// deserialized user has a null Password.
        /// </summary>
        [NonSerialized]
        private string _password;

        private bool _isActive = true;
        private bool _isDefault;
        /// <summary>
        /// Readonly, set to true by its initializer and assigned nowhere else, so
        /// MultipleLoginsAllowed always reads true.
        /// </summary>
        private readonly bool _multipleLoginsAllowed = true;
        private bool _isAssociatedWithDomain;
        /// <summary>
        /// A user built with the parameterless constructor starts active and flagged to change its
        /// password.
        /// </summary>
        private bool _requiresPasswordChange = true;

        private string _accountDescription;

        private string _domainName;

        private System.DateTime _dateOfStatusAssignment;
        private DateTime _dateOfLastLogin;

        private bool _passwordNeverExpires;

        /// <summary>
        /// Both collections are created once at field initialisation and never replaced, so the
        /// read-only views and the internal accessors always refer to the same instances.
        /// </summary>
        private readonly EntityCollection<UserPermissionPrivilege> _permissionPrivileges = new EntityCollection<UserPermissionPrivilege>();
        private readonly EntityCollection<UserRole> _assignedRoles = new EntityCollection<UserRole>();

        // Person related fields.
        private string _notes;
        /// <summary>
        /// A fresh PersonnelId is generated for each instance; the full constructor overwrites it
        /// with the value passed in.
        /// </summary>
        private Guid _personnelId = Guid.NewGuid();
        private string _alias = string.Empty;
        private string _firstName = string.Empty;
        private string _middleName;
        private string _lastName = string.Empty;
        private string _suffix;
        private string _jobTitle;
        private Guid? _signatureId;
        private string _userIDNumber;
        /// <summary>
        /// Defaults to CopyAll unless the full constructor supplies another value.
        /// </summary>
        private UserCopyOptions _copyOptions = UserCopyOptions.CopyAll;

#region Construction
        /// <summary>
        /// Reads DateTime.Now once and uses that local time for both dates, so on a new user they
        /// are equal.
        /// </summary>
        public User()
            : base()
        {
            _dateOfLastLogin = DateTime.Now;
            _dateOfStatusAssignment = _dateOfLastLogin;
        }

        /// <summary>
        /// Loads the account and personal fields in one call, writing the fields directly instead
        /// of going through Set, so no change notifications fire during construction; TimeStamp
        /// receives the row version.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "This constructor needs more properties."), SuppressMessage(
                "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
                Justification = "This constructor needs more properties.")]
        public User(Guid id, string username, string password, bool isActive, bool isDefault, string domainName, bool isAssociatedWithDomain,
            bool multipleLoginAllowed, bool requiresPasswordChange, bool passwordNeverExpires, System.DateTime dateOfLastLogin,
            System.DateTime dateOfStatusAssignment, string description, string notes, Guid personnelId, string alias,
            string firstName, string middleName, string lastName, string suffix, string jobTitle, Guid? signatureId,
            string userIDNumber, SqlBinary timeStamp, UserCopyOptions copyOptions) : base(id)
        {
            _username = username;
            _password = password;
            _isActive = isActive;
            _isDefault = isDefault;
            _domainName = domainName;
            _isAssociatedWithDomain = isAssociatedWithDomain;
            _requiresPasswordChange = requiresPasswordChange;
            _passwordNeverExpires = passwordNeverExpires;
            _dateOfStatusAssignment = dateOfStatusAssignment;
            _dateOfLastLogin = dateOfLastLogin;
            _accountDescription = description;

            _notes = notes;
            _personnelId = personnelId;
            _alias = alias;
            _firstName = firstName;
            _middleName = middleName;
            _lastName = lastName;
            _suffix = suffix;
            _jobTitle = jobTitle;
            _signatureId = signatureId;
            _userIDNumber = userIDNumber;
            TimeStamp = timeStamp;
            _copyOptions = copyOptions;
        }
#endregion

        /// <summary>
        /// Gets read only collection of user permission privileges assigned to the user.
        /// </summary>
        public IReadOnlyList<UserPermissionPrivilege> UserPermissionPrivileges =>
            new ReadOnlyObservableCollection<UserPermissionPrivilege>(_permissionPrivileges);

        /// <summary>
        /// Gets the modifiable collection of user permission privleges assigned to the user.
        /// </summary>
        /// <remarks>
        /// This property is internal due to fact that it is used by security to retrieve the user permissions with id's in behavior
        /// </remarks>
        internal EntityCollection<UserPermissionPrivilege> UserPermissionPrivilegesCollection => _permissionPrivileges;

        /// <summary>
        /// Gets read only collection of user roles assigned to the user.
        /// </summary>
        public IReadOnlyList<UserRole> AssignedRoles =>
            new ReadOnlyObservableCollection<UserRole>(_assignedRoles);

        /// <summary>
        /// Gets the modifiable collection of user roles assigned to the user.
        /// </summary>
        /// <remarks>
        /// This property is internal due to fact that it is used by security to retrieve the user roles with id's in behavior
        /// </remarks>
        internal EntityCollection<UserRole> AssignedRolesCollection => _assignedRoles;

        /// <summary>
        /// Alias of the entity Id; there is no separate field for the user identifier.
        /// </summary>
        public Guid UserId => Id;
        
        public bool RequiresPasswordChange
        {
            get { return _requiresPasswordChange; }
            set { Set(ref _requiresPasswordChange, value); }
        }

        public bool PasswordNeverExpires
        {
            get { return _passwordNeverExpires; }
            set { Set(ref _passwordNeverExpires, value); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { Set(ref _isDefault, value); }
        }

        public bool MultipleLoginsAllowed
        {
            get { return _multipleLoginsAllowed; }
            set { }
        }

        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                Set(ref _username, value);
            }
        }

        public string DomainName
        {
            get { return _domainName; }
            set { Set(ref _domainName, value); }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the password through
        /// this property.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            internal set
            {
                Set(ref _password, value);
            }
        }

        /// <summary>
        /// This class only initialises the two dates and never updates them itself; callers set
        /// them.
        /// </summary>
        public DateTime DateOfStatusAssignment
        {
            get { return _dateOfStatusAssignment; }
            set { Set(ref _dateOfStatusAssignment, value); }
        }

        public DateTime DateOfLastLogin
        {
            get { return _dateOfLastLogin; }
            set { Set(ref _dateOfLastLogin, value); }
        }


        public string Description
        {
            get { return _accountDescription; }
            set { Set(ref _accountDescription, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { Set(ref _notes, value); }
        }
        
        #region IPerson implementation
        public Guid PersonnelId
        {
            get { return _personnelId; }
            set { Set(ref _personnelId, value); }
        }

        public string Alias
        {
            get { return _alias; }
            set { Set(ref _alias, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { Set(ref _firstName, value); }
        }

        public string MiddleName
        {
            get { return _middleName; }
            set { Set(ref _middleName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { Set(ref _lastName, value); }
        }

        /// <summary>
        /// Computed on each read from the current name parts through GetFullName, with no backing
        /// field.
        /// </summary>
        public string FullName
        {
            get { return GetFullName(_firstName, _middleName, _lastName, _suffix); }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { Set(ref _suffix, value); }
        }

        public string JobTitle
        {
            get { return _jobTitle; }
            set { Set(ref _jobTitle, value); }
        }

        public Guid? SignatureId
        {
            get { return _signatureId; }
            set { Set(ref _signatureId, value); }
        }

        public string UserIDNumber
        {
            get { return _userIDNumber; }
            set { Set(ref _userIDNumber, value); }
        }

        /// <summary>
        /// Gets and sets the options that determine what is copied.
        /// </summary>
        public UserCopyOptions CopyOptions
        {
            get { return _copyOptions; }
            // Assigned directly, unlike the neighbouring properties, so setting it does not go
            // through Set.
            set { _copyOptions = value; }
        }
        #endregion

        /// <summary>
        /// Decides whether QualifiedUserName puts the domain in front of the user name.
        /// </summary>
        public bool IsAssociatedWithDomain
        {
            get { return _isAssociatedWithDomain; }
            set { Set(ref _isAssociatedWithDomain, value); }
        }

        public string QualifiedUserName
        {
            get { return _isAssociatedWithDomain ? _domainName + "\\" + _username : _username; }
        }

        /// <summary>
        /// Casts each UserPermissionPrivilege to the base type lazily, so the sequence reflects the
        /// collection as it is at enumeration time.
        /// </summary>
        public IEnumerable<PermissionPrivilege> PermissionPrivileges => _permissionPrivileges.Cast<PermissionPrivilege>();

        /// <summary>
        /// Joins the non-blank parts with single spaces and trims every part except the suffix: "
        /// Ann ", null, "Lee", "Jr" gives "Ann Lee Jr". A blank first name still leaves the space
        /// before the next part, so null, null, "Lee", null gives " Lee".
        /// </summary>
        public string GetFullName(string firstName, string middleName, string lastName, string suffix)
        {
            return (string.IsNullOrWhiteSpace(firstName) ? string.Empty : firstName.Trim()) +
                   (string.IsNullOrWhiteSpace(middleName) ? string.Empty : " " + middleName.Trim()) +
                   (string.IsNullOrWhiteSpace(lastName) ? string.Empty : " " + lastName.Trim()) +
                   (string.IsNullOrWhiteSpace(suffix) ? string.Empty : " " + suffix);
        }
    }
}
