using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
    /// <summary>
    /// Encapsulates the import data for a contact.
    /// </summary>
    public sealed class ContactImportData : IContactImportData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactImportData"/> class.
        /// </summary>
        /// <param name="contactID">An unique string representing the contact ID</param>
        /// <param name="firstName">First name of the contact</param>
        public ContactImportData(string contactID, string firstName)
        {
            // No checks run here: a null or empty ID or first name is stored as given, and these
            // two values can only be set through this constructor.
            this._contactID = contactID;
            this._firstName = firstName;
        }

        #region [ Properties ]
        /// <summary>
        /// Gets the ContactID; An unique string representing the contact ID.
        /// </summary>
        public string ContactID
        {
            get { return this._contactID; }
        }

        /// <summary>
        /// The ID and first name have no setters, so they keep their constructor values for the
        /// life of the object.
        /// </summary>
        private string _contactID;

        /// <summary>
        /// Gets or sets the contact title.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _title;

        /// <summary>
        /// Gets the first name.
        /// </summary>
        public string FirstName
        {
            get { return this._firstName; }
        }

        private string _firstName;

        /// <summary>
        /// Gets or sets the middle name.
        /// </summary>
        public string MiddleName
        {
            get { return _middleName; }
            set { _middleName = value; }
        }

        private string _middleName;

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        private string _lastName;
        /// <summary>
        /// Gets or sets the contact suffix.
        /// </summary>
        public string Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        private string _suffix;

        /// <summary>
        /// Gets or sets the Contact's job title.
        /// </summary>
        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        private string _jobTitle;

        /// <summary>
        /// Gets or sets active status of the contact.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// A contact counts as active unless the importer sets this to false, so a source record
        /// with no status still imports as active.
        /// </summary>
        private bool _isActive = true;
        
        /// <summary>
        /// Gets or sets MAIN flag of the contact.
        /// </summary>
        public bool IsMainContact
        {
            get { return _isMainContact; }
            set { _isMainContact = value; }
        }

        /// <summary>
        /// A new contact is not the main contact until the importer marks it so.
        /// </summary>
        private bool _isMainContact = false;


        /// <summary>
        /// Gets or sets contact's Business Phone Number.
        /// </summary>
        public IPhoneNumberImportData PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        /// <summary>
        /// The phone, fax and other number fields stay null when the source gives no number, so
        /// readers must check for null before use.
        /// </summary>
        private IPhoneNumberImportData _phoneNumber;

        /// <summary>
        /// Gets or sets contact's Business Fax Number.
        /// </summary>
        public IPhoneNumberImportData FaxNumber
        {
            get { return _faxNumber; }
            set { _faxNumber = value; }
        }

        private IPhoneNumberImportData _faxNumber;

        /// <summary>
        /// Gets or sets contact Notes.
        /// </summary>
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        private string _notes;

        /// <summary>
        /// Gets or sets the AddNotesToJob flag
        /// </summary>
        public bool AddNotesToJob
        {
            get { return _addNotesToJob; }
            set { _addNotesToJob = value; }
        }

        /// <summary>
        /// Notes are not copied to jobs unless this is set explicitly, even when Notes has text.
        /// </summary>
        private bool _addNotesToJob = false;



        /// <summary>
        /// Gets or sets the Business Address.
        /// </summary>
        public IAddressImportData BusinessAddress
        {
            get { return this._businessAddress; }
            set { this._businessAddress = value; }
        }

        /// <summary>
        /// Stays null until assigned; the address object is stored as given, not copied, so later
        /// changes to it show through here.
        /// </summary>
        private IAddressImportData _businessAddress;

        /// <summary>
        /// Gets or sets Contact's Email Address.
        /// </summary>
        public string BusinessEmailAddress
        {
            get { return this._businessEmailAddress; }
            set { this._businessEmailAddress = value; }
        }

        /// <summary>
        /// The e-mail text is stored without any format check.
        /// </summary>
        private string _businessEmailAddress;

        /// <summary>
        /// Gets or sets other phone number
        /// </summary>
        public IPhoneNumberImportData OtherPhoneNumber
        {
            get { return _otherPhoneNumber; }
            set { _otherPhoneNumber = value; }
        }

        private IPhoneNumberImportData _otherPhoneNumber;

        #endregion

    }
}
