/*
 * Groups one email, one phone and one postal address for a person, building an EmailData,
 * PhoneData and PostalData from flat string arguments in its constructor. Each property reads
 * straight through to one of those three objects, so callers see flat strings while the parts stay
 * private and cannot be replaced.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes
    /// <summary>
    /// Provides email, phone and communcation (postal) information
    /// </summary>
    public class EmailPhoneAndPostalData
    {
        #region Private Fields
        private EmailData _email;
        private PhoneData _phone;
        private PostalData _postal;
        #endregion

        #region Constructors
        public EmailPhoneAndPostalData(string email, string emailType, string phone, string phoneType, string postalAddressLn1, string postalAddressLn2, string postalCity, string postalState, string postalCode, string postalCountry, string postalAddressType)
        {           
            // All three parts are created here and never reassigned, so the pass-through getters
            // below always have an object to read.
            this._email = new EmailData(email, emailType);          
            this._phone = new PhoneData(phone, phoneType);
            // Uses the PostalData overload that takes an address type, which also builds the
            // multi-line full address, though this class does not expose that text.
            this._postal = new PostalData(postalAddressLn1, postalAddressLn2, postalCity, postalState, postalCode, postalCountry, postalAddressType);
        }
        #endregion

        #region Properties
        public string Email
        {
            get { return this._email.Email; }
        }

        public string EmailType
        {
            get { return this._email.EmailType; }
        }

        public string Phone
        {
            get { return this._phone.Phone; }
        }

        public string PhoneType
        {
            get { return this._phone.PhoneType; }
        }

        public string PostalAddressLn1
        {
            get { return this._postal.Line1; }
        }

        public string PostalAddressLn2
        {
            get { return this._postal.Line2; }
        }

        public string PostalCity
        {
            get { return this._postal.City; }
        }

        public string PostalState
        {
            get { return this._postal.State; }
        }

        public string PostalCode
        {
            get { return this._postal.Code; }
        }

        public string PostalCountry
        {
            get { return this._postal.Country; }
        }

        public string PostalAddressType
        {
            get { return this._postal.Type; }
        }

        #endregion
    }
    #endregion

}
