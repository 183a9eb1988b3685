using System;
using System.Collections.Generic;
using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
	/// <summary>
	/// Contains all the imported data for a job company.
	/// This is a subset of the information available for a company.
	/// </summary>
	[Serializable]
	public sealed class CompanyImportData : ICompanyImportData
	{
		#region fields

		/// <summary>
		/// ID and name are fixed at construction, while all other fields can be set.
		/// </summary>
		private readonly string _companyID;
		private readonly string _companyName;
		private string _companyAlternateName;
		private bool _useCompanyAlternateName;
		private bool _isActive;
		private IAddressImportData _businessAddress;
		private IAddressImportData _billingAddress;
		private string _paymentTerms;
		private string _accountingSystemID;
		private IPhoneNumberImportData _businessPhoneNumber;
		private IPhoneNumberImportData _businessFaxNumber;
		private string _markupRateGroupName;
		private string _discountRateGroupName;
		private string _taxRateGroupName;
		private string _taxID;
		private bool _isTaxExempt;
		private bool _taxOnDelivery;
		private CompanyImportCompanyCreditStatus _creditStatus;
		private decimal _creditLimit;
		private string _businessEmailAddress;
		private string _businessWebsiteAddress;
		private string _notes;
		private bool _addNotesToJob;

		#endregion fields

		#region public properties

		/// <summary>
		/// The unique ID of the company.
		/// </summary>
		public string CompanyID
		{
			get { return _companyID; }
		}

		/// <summary>
		/// The unique name of the company.
		/// </summary>
		public string CompanyName
		{
			get { return _companyName; }
		}
		
		/// <summary>
		/// The non-unique alternate name of the company.
		/// </summary>
		public string CompanyAlternateName
		{
			get { return _companyAlternateName; }
			set { _companyAlternateName = value; }
		}

		/// <summary>
		/// Whether to use the alternative name, if provided, instead of the unique company name.
		/// </summary>
		public bool UseCompanyAlternateName
		{
			get { return _useCompanyAlternateName; }
			set { _useCompanyAlternateName = value; }
		}

		/// <summary>
		/// Whether the company is currently active or not.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}

		/// <summary>
		/// The business address of the company.
		/// </summary>
		public IAddressImportData BusinessAddress
		{
			get { return _businessAddress; }
			set { _businessAddress = value; }
		}

		/// <summary>
		/// The billing address of the company.
		/// </summary>
		public IAddressImportData BillingAddress
		{
			get { return _billingAddress; }
			set { _billingAddress = value; }
		}

		/// <summary>
		/// The payment terms that will be used for the company.
		/// </summary>
		public string PaymentTerms
		{
			get { return _paymentTerms; }
			set { _paymentTerms = value; }
		}

		/// <summary>
		/// The accounting system ID for the company if one is entered in the application.
		/// </summary>
		public string AccountingSystemID
		{
			get { return _accountingSystemID; }
			set { _accountingSystemID = value; }
		}
		
		/// <summary>
		/// The business phone number of the company.
		/// </summary>
		public IPhoneNumberImportData BusinessPhoneNumber
		{
			get { return _businessPhoneNumber; }
			set { _businessPhoneNumber = value; }
		}
				
		/// <summary>
		/// The business fax number of the company.
		/// </summary>
		public IPhoneNumberImportData BusinessFaxNumber
		{
			get { return _businessFaxNumber; }
			set { _businessFaxNumber = value; }
		}
		
		/// <summary>
		/// The name of the markup rate group which should be applied to the company.
		/// </summary>
		public string MarkupRateGroupName
		{
			get { return _markupRateGroupName; }
			set { _markupRateGroupName = value; }
		}
		
		/// <summary>
		/// The name of the discount rate group which should be applied to the company.
		/// </summary>
		public string DiscountRateGroupName
		{
			get { return _discountRateGroupName; }
			set { _discountRateGroupName = value; }
		}
		
		/// <summary>
		/// The name of the taxRateGroup which should be applied to the company.
		/// </summary>
		public string TaxRateGroupName
		{
			get { return _taxRateGroupName; }
			set { _taxRateGroupName = value; }
		}
		
		/// <summary>
		/// The tax ID of the company.
		/// </summary>
		public string TaxID
		{
			get { return _taxID; }
			set { _taxID = value; }
		}
		
		/// <summary>
		/// Whether the company is tax exempt or not.
		/// </summary>
		public bool IsTaxExempt
		{
			get { return _isTaxExempt; }
			set { _isTaxExempt = value; }
		}
		
		/// <summary>
		/// Whether tax is charged on delivery.
		/// </summary>
		public bool TaxOnDelivery
		{
			get { return _taxOnDelivery; }
			set { _taxOnDelivery = value; }
		}
		
		/// <summary>
		/// The status of the credit of the company, one of new, okay, hold, or stop.
		/// </summary>
		public CompanyImportCompanyCreditStatus CreditStatus
		{
			get { return _creditStatus; }
			set { _creditStatus = value; }
		}
		
		/// <summary>
		/// The credit limit of the company.
		/// </summary>
		public decimal CreditLimit
		{
			get { return _creditLimit; }
			set { _creditLimit = value; }
		}

		/// <summary>
		/// The business email address of the company.
		/// </summary>
		public string BusinessEmailAddress
		{
			get { return _businessEmailAddress; }
			set { _businessEmailAddress = value; }
		}

		/// <summary>
		/// The business website address of the company.
		/// </summary>
		public string BusinessWebsiteAddress
		{
			get { return _businessWebsiteAddress; }
			set { _businessWebsiteAddress = value; }
		}
		
		/// <summary>
		/// The notes of the company.
		/// </summary>
		public string Notes
		{
			get { return _notes; }
			set { _notes = value; }
		}

		/// <summary>
		/// Whether the notes of the company should become part of the Job notes or not.
		/// </summary>
		public bool AddNotesToJob
		{
			get { return _addNotesToJob; }
			set { _addNotesToJob = value; }
		}

		/// <summary>
		/// The list of contacts for the company.
		/// </summary>
		public IEnumerable<IContactImportData> Contacts
		{
			get { return _contacts; }
		}

		#endregion public properties

		#region fields

		/// <summary>
		/// The list is exposed only as an enumerable, so contacts can be added only through
		/// AddContact.
		/// </summary>
		private readonly List<IContactImportData> _contacts = new List<IContactImportData>(); 

		#endregion fields

		#region constructor
		/// <summary>
		/// Initializes a new instance of the CompanyImportData class.
		/// </summary>
		/// <param name="companyID">The unique ID of the company.</param>
		/// <param name="companyName">The unique name of the company.</param>
		public CompanyImportData(string companyID, string companyName)
		{
			_companyID = companyID;
			_companyName = companyName;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Adds a <see cref="LormeNix.ManagementApp.Interfaces.CompanyImport.IContactImportData"/> to this company.
		/// </summary>
		/// <param name="contact">The company import contact data which should be added to the company.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="contact"/> is null.</exception>
		public void AddContact(IContactImportData contact)
		{
			// Null contacts are rejected so that the Contacts sequence never holds a null entry.
			if (contact == null)
			{
				throw new ArgumentNullException("contact");
			}

			_contacts.Add(contact);
		}

		#endregion public methods
	}
}
