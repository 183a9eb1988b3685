/*
 * Holds a builder customer for reporting. The constructor passes the customer id to IdData and
 * stores the contact, billing company, billing address, company profile and financial data as
 * given. It also creates the four additional contact dictionaries empty, and these back the
 * IAdditional… interfaces. Only those dictionaries and Usage have setters.
 */
using System;
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
	public class BuilderData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalBillingAddresses, IAdditionalEmailAddresses
	{
		#region Fields

		private ContactData _mainContact;
		private string _billingCompanyName;
		/// <summary>
		/// Nullable. The constructor takes it as its last argument, after financial, not next to
		/// the billing company name.
		/// </summary>
		private Guid? _billingCompanyId;
		private PostalData _billingAddress;
		private CompanyProfileData _companyProfile;
		private FinancialData _financial;

		private Dictionary<string, object> _additionalPhoneNumbers;
		private Dictionary<string, object> _additionalPostalAddresses;
		private Dictionary<string, object> _additionalBillingAddresses;
		private Dictionary<string, object> _additionalEmailAddresses;

		/// <summary>
		/// The constructor does not set this, so Usage stays null until its setter is called.
		/// </summary>
		private string _usage;
		#endregion

		#region "Constructors"
		public BuilderData(Guid customerId, ContactData mainContact, string billingCompanyName, PostalData billingAddress, CompanyProfileData companyProfile, FinancialData financial, Guid? billingCompanyId) : base(customerId)
		{
			_mainContact = mainContact;
			_billingCompanyName = billingCompanyName;
			_billingAddress = billingAddress;
			_companyProfile = companyProfile;
			_financial = financial;
			_billingCompanyId = billingCompanyId;
			// Creating the dictionaries here means a new instance returns empty collections, not
			// null, from the getters.
			_additionalPhoneNumbers = new Dictionary<string, object>();
			_additionalPostalAddresses = new Dictionary<string, object>();
			_additionalBillingAddresses = new Dictionary<string, object>();
			_additionalEmailAddresses = new Dictionary<string, object>();
		}
		#endregion

		#region "Properties"
		public ContactData MainContact { get { return _mainContact; } }

		public string BillingCompanyName { get { return _billingCompanyName; } }

		public Guid? BillingCompanyId { get { return _billingCompanyId; } }

		public PostalData BillingAddress { get { return _billingAddress; } }

		public CompanyProfileData CompanyProfile { get { return _companyProfile; } }

		public FinancialData Financial { get { return _financial; } }

		public string Usage
		{
			get { return _usage; }
			set { _usage = value; }
		}

		/// <summary>
		/// The setter replaces the whole dictionary and does not merge, and it accepts null.
		/// Entries added through the getter change the instance this object holds.
		/// </summary>
		public Dictionary<string, object> AdditionalPhoneNumbers
		{
			get
			{
				return _additionalPhoneNumbers;
			}
			set
			{
				_additionalPhoneNumbers = value;
			}
		}

		public Dictionary<string, object> AdditionalPostalAddresses
		{
			get
			{
				return _additionalPostalAddresses;
			}
			set
			{
				_additionalPostalAddresses = value;
			}
		}
		public Dictionary<string, object> AdditionalBillingAddresses
		{
			get
			{
				return _additionalBillingAddresses;
			}
			set
			{
				_additionalBillingAddresses = value;
			}
		}
		public Dictionary<string, object> AdditionalEmailAddresses
		{
			get
			{
				return _additionalEmailAddresses;
			}
			set
			{
				_additionalEmailAddresses = value;
			}
		}

		#endregion
	}
}
