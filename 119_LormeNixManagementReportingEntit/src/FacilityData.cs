/*
 * Holds the reporting data for one facility, identified by a Guid passed to the IdData base and
 * also by a separate string FacilityId. The constructor fixes name, country, website, tax id,
 * business id, role flags and contact data. It wraps the formatted note in a NoteData and passes
 * the exit message through FlowDocumentXmlHandler.ParsePlainTextFromRichText. After construction
 * only the additional phone, postal and email dictionaries can be replaced, and everything else is
 * exposed through get-only properties.
 */
using System;
using System.Collections.Generic;

using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    public class FacilityData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalEmailAddresses
    {
        #region Constructors

        /// <summary>
        /// The facilitiesId argument goes to the base as Id, while facilityId becomes the string
        /// FacilityId. The two are independent, and nothing checks that they agree.
        /// </summary>
        public FacilityData(Guid facilitiesId, bool isActive, string defaultCountry, string name, string formattedNote, string website, string taxId, EmailPhoneAndPostalData emailPhoneAndPostalData, Guid businessID, bool isOwnerFlag, bool isManufacturingFlag, bool isDesignFlag, bool isShippingFlag, string exitMessage, string facilityId)
            : base(facilitiesId)
        {
            _isActive = isActive;
            _defaultCountry = defaultCountry;
            _name = name;
            _website = website;
            _businessID = businessID;
            _isOwnerFlag = isOwnerFlag;
            _isManufacturingFlag = isManufacturingFlag;
            _isDesignFlag = isDesignFlag;
            _isShippingFlag = isShippingFlag;
            _note = new NoteData(formattedNote);
            _taxId = taxId;
            _facilityId = facilityId;
            _emailPhoneAndPostalData = emailPhoneAndPostalData;
            // ExitMessage keeps the value returned by this call, not the raw exitMessage argument,
            // so callers reading ExitMessage see the parsed form.
            _exitMessage = LormeNix.Common.BusinessEntities.FilterConfiguration.FlowDocumentXmlHandler.ParsePlainTextFromRichText(exitMessage);
            // The additional-contact dictionaries start empty, so they are non-null right after
            // construction. Their setters may later replace them, including with null.
            _additionalPhoneNumbers = new Dictionary<string, object>();
            _additionalPostalAddresses = new Dictionary<string, object>();
            _additionalEmailAddresses = new Dictionary<string, object>();
        }

        #endregion

        #region Properties

        public bool IsActive
        {
            get { return _isActive; }
        }

        public String DefaultCountry
        {
            get { return _defaultCountry; }
        }

        public String Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Built once in the constructor from formattedNote. With no setter, the same NoteData
        /// instance is returned for the object's lifetime.
        /// </summary>
        public NoteData Note
        {
            get { return _note; }
        }

        public String Website
        {
            get { return _website; }
        }

        public EmailPhoneAndPostalData EmailPhoneAndPostalData
        {
            get { return _emailPhoneAndPostalData; }
        }

        public Guid BusinessId
        {
            get { return _businessID; }
        }

        public bool IsOwnerFlag
        {
            get { return _isOwnerFlag; }
        }

        public bool IsManufacturingFlag
        {
            get { return _isManufacturingFlag; }
        }

        public bool IsDesignFlag
        {
            get { return _isDesignFlag; }
        }

        public bool IsShippingFlag
        {
            get { return _isShippingFlag; }
        }

        public String ExitMessage
        {
            get { return _exitMessage; }
        }

        public String TaxId
        {
            get { return _taxId; }
        }

        public String FacilityId
        {
            get { return _facilityId; }
        }

        public Dictionary<String, Object> AdditionalPhoneNumbers
        {
            get { return _additionalPhoneNumbers; }
            set { _additionalPhoneNumbers = value; }
        }

        public Dictionary<String, Object> AdditionalPostalAddresses
        {
            get { return _additionalPostalAddresses; }
            set { _additionalPostalAddresses = value; }
        }

        public Dictionary<String, Object> AdditionalEmailAddresses
        {
            get { return _additionalEmailAddresses; }
            set { _additionalEmailAddresses = value; }
        }

        #endregion

        #region Private Fields

        private bool _isActive;
        private String _defaultCountry;
        private String _name;
        private NoteData _note;
        private String _website;
        private EmailPhoneAndPostalData _emailPhoneAndPostalData;
        private Guid _businessID;
        private Boolean _isOwnerFlag;
        private Boolean _isManufacturingFlag;
        private Boolean _isDesignFlag;
        /// <summary>
        /// Unlike the other flags this one is readonly, so only the constructor can set it.
        /// </summary>
        private readonly bool _isShippingFlag;
        private String _exitMessage;
        private String _taxId;
        private String _facilityId;
        private Dictionary<String, Object> _additionalPhoneNumbers;
        private Dictionary<String, Object> _additionalPostalAddresses;
        private Dictionary<String, Object> _additionalEmailAddresses;

        #endregion
    }
}
