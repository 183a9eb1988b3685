using System;
using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
	/// <summary>
	/// Contains information about the size limits on the fields which will be imported to the company.
	/// </summary>
	[Serializable]
	internal sealed class CompanyImportFieldSizeLimits : ICompanyImportFieldSizeLimits
	{
		#region fields

		/// <summary>
		/// Fixed maximum character counts that the import checks values against; each property
		/// returns one of these unchanged.
		/// </summary>
		private static readonly int _companyCompanyIDMaxLength = 50;
		private static readonly int _companyCompanyNameMaxLength = 50;
		private static readonly int _companyCompanyAlternateNameMaxLength = 50;
		private static readonly int _companyPaymentTermsMaxLength = 100;
		private static readonly int _companyAccountingSystemIDMaxLength = 50;
		private static readonly int _companyMarkupRateGroupNameMaxLength = 50;
		private static readonly int _companyDiscountRateGroupNameMaxLength = 50;
		private static readonly int _companyTaxRateGroupNameMaxLength = 50;
		private static readonly int _companyTaxIDMaxLength = 50;
		private static readonly int _companyBusinessEmailAddressMaxLength = 100;
		private static readonly int _companyBusinessWebsiteAddressMaxLength = 255;
		/// <summary>
		/// Company and contact notes share a much larger limit of 65000 characters than any other
		/// field.
		/// </summary>
		private static readonly int _companyNotesMaxLength = 65000;
		/// <summary>
		/// A contact ID may hold at most 8 characters, far shorter than the company ID limit of 50.
		/// </summary>
		private static readonly int _contactContactIDMaxLength = 8;
		private static readonly int _contactTitleMaxLength = 50;
		private static readonly int _contactFirstNameMaxLength = 40;
		private static readonly int _contactMiddleNameMaxLength = 40;
		private static readonly int _contactLastNameMaxLength = 40;
		private static readonly int _contactSuffixMaxLength = 10;
		private static readonly int _contactJobTitleMaxLength = 50;
		private static readonly int _contactNotesMaxLength = 65000;
		private static readonly int _contactBusinessEmailAddressMaxLength = 100;
		private static readonly int _addressStreet1MaxLength = 255;
		private static readonly int _addressStreet2MaxLength = 255;
		private static readonly int _addressCityMaxLength = 100;
		private static readonly int _addressStateMaxLength = 100;
		private static readonly int _addressPostalCodeMaxLength = 100;
		/// <summary>
		/// A phone number is split into area code, number and extension, limited to 5, 12 and 10
		/// characters.
		/// </summary>
		private static readonly int _phoneNumberAreaCodeMaxLength = 5;
		private static readonly int _phoneNumberPhoneNumberMaxLength = 12;
		private static readonly int _phoneNumberExtensionMaxLength = 10;

		#endregion fields

		#region public properties

		/// <summary>
		/// Gets the size limit on the company ID used when importing a company.
		/// </summary>
		public int CompanyCompanyIDMaxLength
		{
			get { return _companyCompanyIDMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the company name used when importing a company.
		/// </summary>
		public int CompanyCompanyNameMaxLength
		{
			get { return _companyCompanyNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the alternate name used when importing a company.
		/// </summary>
		public int CompanyCompanyAlternateNameMaxLength
		{
			get { return _companyCompanyAlternateNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the payment terms field used when importing a company.
		/// </summary>
		public int CompanyPaymentTermsMaxLength
		{
			get { return _companyPaymentTermsMaxLength; }
		}
		
		/// <summary>
		/// Gets the size limit on the accounting system ID for the company ID used when importing a company.
		/// </summary>
		public int CompanyAccountingSystemIDMaxLength
		{
			get { return _companyAccountingSystemIDMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the markup rate group name used when importing a company.
		/// </summary>
		public int CompanyMarkupRateGroupNameMaxLength
		{
			get { return _companyMarkupRateGroupNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the discount rate group name used when importing a company.
		/// </summary>
		public int CompanyDiscountRateGroupNameMaxLength
		{
			get { return _companyDiscountRateGroupNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the tax rate name used when importing a company.
		/// </summary>
		public int CompanyTaxRateGroupNameMaxLength
		{
			get { return _companyTaxRateGroupNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the tax ID used when importing a company.
		/// </summary>
		public int CompanyTaxIDMaxLength
		{
			get { return _companyTaxIDMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the business email address used when importing a company.
		/// </summary>
		public int CompanyBusinessEmailAddressMaxLength
		{
			get { return _companyBusinessEmailAddressMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the business website used when importing a company.
		/// </summary>
		public int CompanyBusinessWebsiteAddressMaxLength
		{
			get { return _companyBusinessWebsiteAddressMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the notes field used when importing a company.
		/// </summary>
		public int CompanyNotesMaxLength
		{
			get { return _companyNotesMaxLength; }
		}
		
		/// <summary>
		/// Gets the size limit on the contact ID used when importing a contact.
		/// </summary>
		public int ContactContactIDMaxLength
		{
			get { return _contactContactIDMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the title used when importing a contact.
		/// </summary>
		public int ContactTitleMaxLength
		{
			get { return _contactTitleMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the first name used when importing a contact.
		/// </summary>
		public int ContactFirstNameMaxLength
		{
			get { return _contactFirstNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the middle name used when importing a contact.
		/// </summary>
		public int ContactMiddleNameMaxLength
		{
			get { return _contactMiddleNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the last name used when importing a contact.
		/// </summary>
		public int ContactLastNameMaxLength
		{
			get { return _contactLastNameMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the suffix used when importing a contact.
		/// </summary>
		public int ContactSuffixMaxLength
		{
			get { return _contactSuffixMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the job title used when importing a contact.
		/// </summary>
		public int ContactJobTitleMaxLength
		{
			get { return _contactJobTitleMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the notes used when importing a contact.
		/// </summary>
		public int ContactNotesMaxLength
		{
			get { return _contactNotesMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the business email address used when importing a contact.
		/// </summary>
		public int ContactBusinessEmailAddressMaxLength
		{
			get { return _contactBusinessEmailAddressMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the street 1 field used when importing an address.
		/// </summary>
		public int AddressStreet1MaxLength
		{
			get { return _addressStreet1MaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the street 2 field used when importing an address.
		/// </summary>
		public int AddressStreet2MaxLength
		{
			get { return _addressStreet2MaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the city field used when importing an address.
		/// </summary>
		public int AddressCityMaxLength
		{
			get { return _addressCityMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the state/province field used when importing an address.
		/// </summary>
		public int AddressStateMaxLength
		{
			get { return _addressStateMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the postal code field used when importing an address.
		/// </summary>
		public int AddressPostalCodeMaxLength
		{
			get { return _addressPostalCodeMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the area code used when importing a phone number.
		/// </summary>
		public int PhoneNumberAreaCodeMaxLength
		{
			get { return _phoneNumberAreaCodeMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the phone number used when importing a phone number.
		/// </summary>
		public int PhoneNumberPhoneNumberMaxLength
		{
			get { return _phoneNumberPhoneNumberMaxLength; }
		}

		/// <summary>
		/// Gets the size limit on the extension used when importing a phone number.
		/// </summary>
		public int PhoneNumberExtensionMaxLength
		{
			get { return _phoneNumberExtensionMaxLength; }
		}

		#endregion public properties
	}
}
