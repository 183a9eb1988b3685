/*
 * Describes a contact person tied to a customer by its id, combining personnel details, a primary
 * email/phone/postal block and a note, with the contact's own Guid kept by the IdData base. Extra
 * phone numbers, postal addresses and email addresses live in three string-keyed dictionaries that
 * satisfy the IAdditional interfaces. The constructor wraps the formatted note text in a new
 * NoteData and starts each dictionary empty, so they are non-null until a setter replaces them.
 */
using System;
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.Reporting;

namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes
    /// <summary>
    /// Provides contact (person at a company) information
    /// </summary>
    public class ContactData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalEmailAddresses
    {
        #region Private Fields
        private Guid _customerId;
        /// <summary>
        /// Marks whether this is the customer's main contact; unlike the other scalar fields it can
        /// be changed after construction.
        /// </summary>
        private bool _mainFlag;
        private PersonnelData _personnelData;
        private EmailPhoneAndPostalData _emailPhoneAndPostalData;
        private NoteData _note;
        private Dictionary<string, object> _additionalPhoneNumbers;
        private Dictionary<string, object> _additionalPostalAddresses;
        private Dictionary<string, object> _additionalEmailAddresses;
        #endregion

        #region Constructors
        public ContactData(Guid contactId, Guid customerId, bool mainFlag, PersonnelData personnelData, EmailPhoneAndPostalData emailPhoneAndPostalData, string formattedNote)
            : base(contactId)
        {
            this._customerId = customerId;
            this._mainFlag = mainFlag;
            this._personnelData = personnelData;
            this._emailPhoneAndPostalData = emailPhoneAndPostalData;
            // Wraps the formatted note text, so Note returns a NoteData created here rather than
            // the caller's string.
            this._note = new NoteData(formattedNote);
            this._additionalPhoneNumbers = new Dictionary<string, object>();
            this._additionalPostalAddresses = new Dictionary<string, object>();
            this._additionalEmailAddresses = new Dictionary<string, object>();

        }
        #endregion

        #region Properties

        public Guid CustomerId
        {
            get { return this._customerId; }
        }

        public bool MainFlag
        {
            get { return this._mainFlag; }
            set { this._mainFlag = value; }
        }

        public EmailPhoneAndPostalData EmailPhoneAndPostalData
        {
            get { return this._emailPhoneAndPostalData; }
        }

        public PersonnelData PersonnelData
        {
            get { return this._personnelData; }
        }

        public NoteData Note
        {
            get { return this._note; }
        }

        /// <summary>
        /// The setter replaces the whole dictionary, so a null assigned here makes the getter
        /// return null.
        /// </summary>
        public Dictionary<string, object> AdditionalPhoneNumbers
        {
            get { return this._additionalPhoneNumbers; }
            set { this._additionalPhoneNumbers = value; }
        }

        public Dictionary<string, object> AdditionalPostalAddresses
        {
            get { return this._additionalPostalAddresses; }
            set { this._additionalPostalAddresses = value; }
        }

        public Dictionary<string, object> AdditionalEmailAddresses
        {
            get { return this._additionalEmailAddresses; }
            set { this._additionalEmailAddresses = value; }
        }
        #endregion
    }

    #endregion
}
