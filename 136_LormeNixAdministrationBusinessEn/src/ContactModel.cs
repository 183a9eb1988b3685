/*
 * Holds an editable view of one contact's name, email, phone, job title, id and active flag, with
 * the four text properties raising change notifications through ObservableObject.Set. Copy fills
 * those text fields from a UserManagement Contact, taking its main email and the first phone
 * number marked as default.
 */
using System.Linq;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Utilities;
using System;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Administration.BusinessEntities
{
    public class ContactModel : ObservableObject
    {
        private Guid _contactId;
        private string _phoneNumber;
        private string _emailAddress;
        private string _name;
        private string _jobTitle;
        /// <summary>
        /// Starts true for each new model.
        /// </summary>
        private bool _isActive = true;

        public string Name
        {
            get { return _name; }
            set
            {
                Set(ref _name, value);
            }
        }
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                Set(ref _emailAddress, value);
            }
        }
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                Set(ref _phoneNumber, value);

            }
        }
        public string JobTitle
        {
            get { return _jobTitle; }
            set
            {
                Set(ref _jobTitle, value);
            }
        }

        /// <summary>
        /// Unlike the text properties, ContactId and IsActive assign their fields directly and
        /// raise no notification.
        /// </summary>
        public Guid ContactId
        {
            get { return _contactId; }
            set
            {
                _contactId = value;
            }
        }
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set { _isActive = value; }
        }
        /// <summary>
        /// Copy leaves ContactId and IsActive as they are.
        /// </summary>
        public void Copy(Contact contact)
        {
            Name = contact.FullName;
            EmailAddress = contact.MainEmailAddress;
            JobTitle = contact.JobTitle;
            // Only a phone marked IsDefault is taken; if none is, PhoneNumber keeps its earlier
            // value rather than being cleared.
            var phoneNumber = contact.PhoneNumbers.FirstOrDefault(p => p.IsDefault);
            if (phoneNumber != null)
                PhoneNumber = phoneNumber.DisplayPhone;
        }
    }
}
