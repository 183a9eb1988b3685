/*
 * Describes an employee for reporting, with its Guid kept by the IdData base plus email and
 * message flags, sales area, skill list, a signature of unspecified type, personnel details, a
 * primary email/phone/postal block and a note. Like ContactData it holds extra phone, postal and
 * email entries in three string-keyed dictionaries for the IAdditional interfaces. Only the skill
 * list, signature and those dictionaries can be changed after construction.
 */
using System;
using LormeNix.Reporting;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes

    /// <summary>
    /// Provides employee (person at company that is your customer) information
    /// </summary>
    public class EmployeeData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalEmailAddresses
    {
        #region Private Fields
        private bool _emailFlag;
        private bool _messageFlag;
        private string _salesArea;
        private string _skillList;
        /// <summary>
        /// Typed as object, so any value including null can be stored, and callers must cast it to
        /// use it.
        /// </summary>
        private object _signature;
        private PersonnelData _personnelData;
        private EmailPhoneAndPostalData _emailPhoneAndPostalData;
        private NoteData _note;
        private System.Collections.Generic.Dictionary<string, object> _additionalPhoneNumbers;
        private System.Collections.Generic.Dictionary<string, object> _additionalPostalAddresses;
        private System.Collections.Generic.Dictionary<string, object> _additionalEmailAddresses;        
        #endregion

        #region Constructors
        /// <summary>
        /// Stores the passed values and objects without null checks and starts each
        /// additional-entry dictionary empty.
        /// </summary>
        public EmployeeData(Guid employeeId, bool emailFlag, bool messageFlag, string salesArea, string skillList, object signature, PersonnelData personnelData, EmailPhoneAndPostalData emailPhoneAndPostalData, string formattedNote )
            : base(employeeId)
        {
            this._emailFlag = emailFlag;
            this._messageFlag = messageFlag;
            this._salesArea = salesArea;
            this._skillList = skillList;
            this._signature = signature;            
            this._personnelData = personnelData;
            this._emailPhoneAndPostalData = emailPhoneAndPostalData;
            // Note therefore holds a NoteData made here rather than the caller's string.
            this._note = new NoteData(formattedNote);
            this._additionalPhoneNumbers = new System.Collections.Generic.Dictionary<string, object>();
            this._additionalPostalAddresses = new System.Collections.Generic.Dictionary<string, object>();
            this._additionalEmailAddresses = new System.Collections.Generic.Dictionary<string, object>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read-only after construction, as are MessageFlag and SalesArea.
        /// </summary>
        public bool EmailFlag
        {
            get { return this._emailFlag; }
        }

        public bool MessageFlag
        {
            get { return this._messageFlag; }
        }

        public string SalesArea
        {
            get { return this._salesArea; }
        }

        public string SkillList
        {
            get { return this._skillList; }
            set { this._skillList = value; }
        }

        public object Signature
        {
            get { return this._signature; }
            set { this._signature = value; }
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
        /// Setting any of these dictionaries replaces it outright, so a null assigned here is
        /// returned as null by the getter.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> AdditionalPhoneNumbers
        {
            get { return this._additionalPhoneNumbers; }
            set { this._additionalPhoneNumbers = value; }
        }

        public System.Collections.Generic.Dictionary<string, object> AdditionalPostalAddresses
        {
            get { return this._additionalPostalAddresses; }
            set { this._additionalPostalAddresses = value; }
        }

        public System.Collections.Generic.Dictionary<string, object> AdditionalEmailAddresses
        {
            get { return this._additionalEmailAddresses; }
            set { this._additionalEmailAddresses = value; }
        }
        #endregion

    }
    #endregion
}
