using System;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    /// <summary>
    /// Contact
    /// </summary>
    [Serializable]
    public class Contact : Person
    {
        #region Constants

        /// <summary>
        /// Property names kept as constants so change handling can refer to them without string
        /// literals.
        /// </summary>
        public const string AliasPropertyName = "Alias";
        public const string PersonIdPropertyName = "PersonId";

        #endregion

        #region Fields

        private Guid _companyProfileId;
        private bool _addNotesToJob;
        private string _licenseNumber;

        #endregion
        #region Public Properties
        /// <summary>
        /// Get the contact's main mail address
        /// </summary>
        public string MainEmailAddress
        {
            get
            {           
                // Returns an empty string, never null, when there are no addresses or none is
                // marked default.
                var mainEmail = string.Empty;
                if (EmailAddresses == null || EmailAddresses.Count <= 0) return mainEmail;
                foreach (LormeNix.Common.BusinessEntities.ContactInformation.EmailAddress email in EmailAddresses)
                {
                    // The loop does not stop at the first match, so if several addresses are
                    // flagged default the last one wins.
                    if(email.IsDefault)
                        mainEmail = email.Email; 
                }
                return mainEmail;
            }
        }

        /// <summary>
        /// Get the contact's main Phone
        /// </summary>
        public LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber MainPhoneNumber
        {
            get
            {
                LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber mainPhone = null;
                // Falls back to the first number when none is default; returns null only when the
                // list is null or empty.
                if (PhoneNumbers != null && PhoneNumbers.Count > 0)
                {
                    foreach (LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber phoneNumber in PhoneNumbers)
                    {
                        if (phoneNumber.IsDefault)
                        {
                            mainPhone = phoneNumber;
                            return mainPhone;
                        }
                    }
                    mainPhone = PhoneNumbers[0];
                }
                return mainPhone;
            }
        }

        /// <summary>
        /// Gets the contact's main phone number for display.
        /// </summary>
        public string MainPhoneNumberDisplay
        {
            get
            {
                // Unlike MainPhoneNumber, there is no fallback to the first number; gives an empty
                // string when none is default, and throws if PhoneNumbers is null.
                return PhoneNumbers.Where(x => x.IsDefault).Select(x => x.DisplayPhone).FirstOrDefault() ?? String.Empty;
            }
        }

        /// <summary>
        /// Gets the contact's postal address for display
        /// </summary>
        public string MainPostalAddressDisplay
        {
            // Shows only the street of the default address; empty when there is no default, and
            // throws if PostalAddresses is null.
            get { return PostalAddresses.Where(x => x.IsDefault).Select(x => x.Street).FirstOrDefault() ?? String.Empty; }
        }

        public bool AddNotesToJob
        {
            get { return _addNotesToJob; }
            set { Set(ref _addNotesToJob, value); }
        }

        public Guid CompanyProfileId
        {
            get { return _companyProfileId; }
            set
            {
                // Notifies only on a real change.
                if (_companyProfileId != value)
                {
                    _companyProfileId = value;
                    this.OnPropertyChanged("CompanyProfileId");
                }
            }
        }

        public string LicenseNumber
        {
            get { return _licenseNumber; }
            set { Set(ref _licenseNumber, value); }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        public Contact() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        public Contact(Guid id)
            : base(id)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="firstName"></param>
        /// <param name="middleName"></param>
        /// <param name="lastName"></param>
        /// <param name="isActive"></param>
        /// <param name="suffix"></param>
        /// <param name="alias"></param>
        /// <param name="jobTitle"></param>
        /// <param name="note"></param>
        /// <param name="titleId"></param>
        /// <param name="companyProfileId"></param>
        /// <param name="personnelId"></param>
        /// <param name="signatureId"></param>
        /// <param name="addNotesToJob"></param>
        /// <param name="userIDNumber"></param>
        /// <param name="licenseNumber"></param>
        /// <param name="timeStamp"></param>
        public Contact(
            Guid id,
            string firstName,
            string middleName,
            string lastName,
            bool isActive,
            string suffix,
            string alias,
            string jobTitle,
            string note,
            Guid? titleId,
            Guid companyProfileId,
            Guid personnelId,
            Guid? signatureId,
            bool addNotesToJob,
            string userIDNumber,
            string licenseNumber,
            System.Data.SqlTypes.SqlBinary timeStamp)
            : base(id, firstName, middleName, lastName, isActive, suffix, alias, jobTitle, note, titleId, personnelId, signatureId, userIDNumber)
        {
            // Set directly to avoid change events during load.
            _companyProfileId = companyProfileId;
            _addNotesToJob = addNotesToJob;
            _licenseNumber = licenseNumber;

            TimeStamp = timeStamp;
        }
        /// <summary>
        /// Adds nothing to the base clone; the result is null if the base clone is not a Contact.
        /// </summary>
        public override object Clone()
        {
            var personCloned = base.Clone() as Contact;
            
            return personCloned;
        }
    }
}
