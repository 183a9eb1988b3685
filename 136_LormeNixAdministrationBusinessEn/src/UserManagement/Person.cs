using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    /// <summary>
    /// Represents a person within the system.
    /// </summary>
    [Serializable]
    public class Person : CacheableEntity, IPersonnel, IPersonCollection
    {
        /// <summary>
        /// Fixed identifier for the placeholder person that stands for no assignment.
        /// </summary>
        public static readonly Guid UnassignedId = new Guid("80B03C4D-C86F-4ED9-B912-56A574DBDC40");

        private string _firstName;
        private string _middleName;
        private string _lastName;
        private bool _isActive;
        private string _suffix;
        private string _alias;
        private string _jobTitle;
        private string _note;
        private Guid? _titleId;
        private Guid _personnelId;
        [Associate("_titleId")]
        private ApplicationSelectionListItem _title;
        private EntityCollection<EmailAddress> _emailAddresses;
        private EntityCollection<PostalAddress> _postalAddresses;
        private EntityCollection<PhoneNumber> _phoneNumbers;
        private Guid? _signatureId;
        private String _userIDNumber;
        private string _fullName;

        #region Private Methods

        /// <summary>
        /// Hands back the live collections, so callers in this assembly can add or remove entries
        /// in place.
        /// </summary>
        internal EntityCollection<EmailAddress> GetEmailAddresses()
        {
            return _emailAddresses;
        }

        internal EntityCollection<PostalAddress> GetPostalAddresses()
        {
            return _postalAddresses;
        }

        internal EntityCollection<PhoneNumber> GetPhoneNumbers()
        {
            return _phoneNumbers;
        }

        #endregion Private Methods

        #region IPersonCollection Implementation

        IEnumerable<EmailAddress> IPersonCollection.GetEmailAddresses()
        {
            return _emailAddresses;
        }

        IEnumerable<PostalAddress> IPersonCollection.GetPostalAddresses()
        {
            return _postalAddresses;
        }

        IEnumerable<PhoneNumber> IPersonCollection.GetPhoneNumbers()
        {
            return _phoneNumbers;
        }
        #endregion IPersonCollection Implementation

        #region IPersonnelEntity Members

        /// <summary>
        /// Each read wraps the live collection in a new read-only view, so the view follows later
        /// changes but callers cannot alter it.
        /// </summary>
        public IReadOnlyList<EmailAddress> EmailAddresses => new ReadOnlyObservableCollection<EmailAddress>(_emailAddresses);

        public IReadOnlyList<PostalAddress> PostalAddresses => new ReadOnlyObservableCollection<PostalAddress>(_postalAddresses);

        public IReadOnlyList<PhoneNumber> PhoneNumbers => new ReadOnlyObservableCollection<PhoneNumber>(_phoneNumbers);

        /// <summary>
        /// Gets the ID of the person with which this person is synchronized.
        /// </summary>
        public Guid PersonnelId
        {
            get { return _personnelId; }
            set { Set(ref _personnelId, value, "PersonnelId"); }
        }

        /// <summary>
        /// Gets or sets the ID associated with the user's title.
        /// </summary>
        public Guid? TitleId
        {
            get { return _titleId; }
            set
            {
                // Setting the ID does not clear or refresh the Title object, so the two can
                // disagree until Title is reloaded.
                if (_titleId != value)
                {
                    _titleId = value;
                    OnPropertyChanged("TitleId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the user's title.
        /// </summary>
        public ApplicationSelectionListItem Title
        {
            get { return _title; }
            set
            {
                // Only TitleId is kept in step here; no TitleId change notification is raised,
                // only the one for Title.
                if (_title != value)
                {
                    _title = value;
                    if (value != null)
                    {
                        _titleId = value.Id;
                    }
                    else
                    {
                        _titleId = null;
                    }

                    OnPropertyChanged("Title");
                }
            }
        }

        #endregion IPersonnelEntity Members

        #region IPerson Members

        /// <summary>
        /// Gets or sets the person's first name.
        /// </summary>
        public string FirstName
        {
            get => _firstName;
            set
            {
                // FullName is rebuilt only when the value actually changed; the middle name never
                // takes part in it.
                if (SetString(ref _firstName, value, true, "FirstName"))
                {
                    FullName = GetFullName(_firstName, _lastName, _suffix);
                }
            }
        }

        /// <summary>
        /// Gets or sets the person's middle name.
        /// </summary>
        public string MiddleName
        {
            get => _middleName;
            set => SetString(ref _middleName, value, true, "MiddleName");
        }

        /// <summary>
        /// Gets or sets the person's last name.
        /// </summary>
        public string LastName
        {
            get => _lastName;
            set
            {
                if(SetString(ref _lastName, value, true, "LastName"))
                {
                    FullName = GetFullName(_firstName, _lastName, _suffix);
                }
            }
        }

        /// <summary>
        /// Gets or sets the person's full name.
        /// </summary>
        public string FullName
        {
            get => _fullName;
            internal set => SetString(ref _fullName, value, true, "FullName");
        }

        #endregion IPerson Members

        #region Constructors

        public Person()
        {
            _isActive = true;
            _firstName = string.Empty;
            _middleName = string.Empty;
            _lastName = string.Empty;
            // Built from the still-null suffix, so a new person's full name is the first and last
            // name joined by one space.
            _fullName = GetFullName(_firstName, _lastName, _suffix);
            _suffix = string.Empty;
            _alias = string.Empty;
            _personnelId = Guid.NewGuid();
            _emailAddresses = new EntityCollection<EmailAddress>();
            _postalAddresses = new EntityCollection<PostalAddress>();
            _phoneNumbers = new EntityCollection<PhoneNumber>();
            _userIDNumber = string.Empty;
        }

        public Person(Guid id)
            : this()
        {
            this._id = id;
        }

        /// <summary>
        /// Unlike the other setters, this path performs no change checks, raises no notifications
        /// and does not replace null values with empty strings.
        /// </summary>
        public Person(Guid id, string firstName, string middleName, string lastName,
            bool isActive, string suffix, string alias, string jobTitle, string note, Guid? titleId,
            Guid personnelId, Guid? signatureId, string userIDNumber)
            : this(id)
        {
            _firstName = firstName;
            _middleName = middleName;
            _lastName = lastName;
            _suffix = suffix;
            // Set after the suffix so the stored full name includes it.
            _fullName = GetFullName(_firstName, _lastName, _suffix);
            _isActive = isActive;
            _alias = alias;
            _jobTitle = jobTitle;
            _note = note;
            _titleId = titleId;
            _personnelId = personnelId;
            _signatureId = signatureId;
            _userIDNumber = userIDNumber;
        }

        #endregion Constructors

        #region CacheableEntity Members
        /// <summary>
        /// Create a copy of an existing Person.
        /// </summary>
        /// <returns>Reference to an identical Person object.</returns>
        public override object Clone()
        {
            // Only the contact collections get deep copies; every other field comes from the
            // member-wise copy.
            Person person = ManualClone() as Person;
            person._emailAddresses = CloningHelper.DeepCloneList(_emailAddresses);
            person._postalAddresses = CloningHelper.DeepCloneList(_postalAddresses);
            person._phoneNumbers = CloningHelper.DeepCloneList(_phoneNumbers);
            return person;
        }
        #endregion

        /// <summary>
        /// Gets whether the person is active.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value, "IsActive"); }
        }

        /// <summary>
        /// Gets or sets the person's suffix.
        /// </summary>
        public string Suffix
        {
            get => _suffix;
            set
            {
                if (SetString(ref _suffix, value, true, "Suffix"))
                {
                    FullName = GetFullName(_firstName, _lastName, _suffix);
                }
            }
        }

        /// <summary>
        /// Gets or sets the person's alias.
        /// </summary>
        public string Alias
        {
            get { return _alias; }
            set { Set(ref _alias, value, "Alias"); }
        }

        /// <summary>
        /// Gets or sets the person's job title.
        /// </summary>
        public string JobTitle
        {
            get { return _jobTitle; }
            set { Set(ref _jobTitle, value, "JobTitle"); }
        }

        /// <summary>
        /// Gets or sets a user supplies note applicable to the person.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { Set(ref _note, value, "Note"); }
        }

        /// <summary>
        /// Gets or sets the ID associated with the user's signature.
        /// </summary>
        public Guid? SignatureId
        {
            get { return _signatureId; }
            set { Set(ref _signatureId, value, "SignatureId"); }
        }

        /// <summary>
        /// Gets or sets the person's ID number.
        /// </summary>
        public string UserIDNumber
        {
            get { return _userIDNumber; }
            set { Set(ref _userIDNumber, value, "UserIDNumber"); }
        }

        #region Public Static Methods

        /// <summary>
        /// Used to get the full name of a person from their first, last, and optional suffix.
        /// </summary>
        /// <param name="firstName">The first name of the person.</param>
        /// <param name="lastName">The last name of the person.</param>
        /// <param name="suffix">The optional suffix of the person.</param>
        /// <returns>The person's full name string.</returns>
        public static string GetFullName(string firstName, string lastName, string suffix = "")
        {
            if (!String.IsNullOrWhiteSpace(suffix))
            {
                return $"{firstName} {lastName} {suffix}";
            }

            return $"{firstName} {lastName}";
        }

        #endregion Public Static Methods
    }

    /// <summary>
    /// Represents an employee that also has a user account in the system.
    /// </summary>
    public class UserEmployee
    {
        private readonly Employee _employee;
        private readonly User _user;

        public Employee Employee => _employee;

        public User User => _user;

        /// <summary>
        /// An employee can be null, but a user cannot.
        /// </summary>
        public UserEmployee(User user, Employee employee)
        {
            if (user == null)
                throw new ArgumentNullException(nameof(user));

            _user = user;
            _employee = employee;
        }
    }
}
