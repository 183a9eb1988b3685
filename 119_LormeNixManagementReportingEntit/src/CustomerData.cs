/*
 * Describes a customer company for reporting: its Guid id in the IdData base, a main ContactData,
 * billing company name, optional billing company id and billing address, plus company profile and
 * financial terms. Extra phone, postal, billing and email entries are held in four string-keyed
 * dictionaries that back the IAdditional interfaces. Everything except Usage and those
 * dictionaries is read-only after construction.
 */
using System;
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.Reporting;

namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes
    /// <summary>
    /// Provides customer (company that is doing business) information
    /// </summary>
    public class CustomerData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalBillingAddresses, IAdditionalEmailAddresses
    {
        #region Private Fields
        private ContactData _mainContact;
        private string _billingCompanyName;
        /// <summary>
        /// Nullable and passed independently of the billing company name, so either can be present
        /// without the other.
        /// </summary>
        private Nullable<Guid> _billingCompanyId;
        private PostalData _billingAddress;
        private CompanyProfileData _companyProfile;
        private FinancialData _financial;
        private Dictionary<string, object> _additionalPhoneNumbers;
        private Dictionary<string, object> _additionalPostalAddresses;
        private Dictionary<string, object> _additionalBillingAddresses;
        private Dictionary<string, object> _additionalEmailAddresses;
        /// <summary>
        /// Not a constructor argument, so it is null until the Usage setter runs.
        /// </summary>
        private string _usage;



        #endregion

        #region Constructors
        /// <summary>
        /// Stores the passed contact, address, profile and financial objects as given without null
        /// checks, and starts all four additional-entry dictionaries empty. The billing company id
        /// comes last in the parameter list even though its field sits next to the name.
        /// </summary>
        public CustomerData(Guid customerId, ContactData mainContact, string billingCompanyName, PostalData billingAddress, CompanyProfileData companyProfile, FinancialData financial, System.Nullable<Guid> billingCompanyId)
            : base(customerId)
        {
            
            this._mainContact = mainContact;
            this._billingCompanyName = billingCompanyName;
            this._billingAddress = billingAddress;
            this._companyProfile = companyProfile;
            this._financial = financial;
            this._billingCompanyId = billingCompanyId;
            this._additionalPhoneNumbers = new Dictionary<string, object>();
            this._additionalPostalAddresses = new Dictionary<string, object>();
            this._additionalBillingAddresses = new Dictionary<string, object>();
            this._additionalEmailAddresses = new Dictionary<string, object>();
        }
        #endregion

        #region Properties

        public ContactData MainContact
        {
            get { return this._mainContact; }
        }

        public string BillingCompanyName
        {
            get { return this._billingCompanyName; }            
        }

        public Nullable<Guid> BillingCompanyId {
            get { return this._billingCompanyId; }
        }

        public PostalData BillingAddress
        {
            get { return this._billingAddress; }
        }

        public CompanyProfileData CompanyProfile
        {
            get { return this._companyProfile; }
        }

        public FinancialData Financial
        {
            get { return this._financial; }
        }

        public string Usage
        {
            get { return this._usage; }
            set { this._usage = value; }
        }

        /// <summary>
        /// Each of the four dictionary setters swaps in a different instance, so code still holding
        /// the old dictionary no longer sees this customer's entries.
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

        public Dictionary<string, object> AdditionalBillingAddresses
        {
            get { return this._additionalBillingAddresses; }
            set { this._additionalBillingAddresses = value; }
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
