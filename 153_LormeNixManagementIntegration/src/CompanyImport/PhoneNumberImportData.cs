/*
 * Holds the three string parts of an imported phone number behind IPhoneNumberImportData, as a
 * plain property bag with no parsing or checks.
 */
using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
	public sealed class PhoneNumberImportData : IPhoneNumberImportData
	{
		#region Member Variables

		/// <summary>
		/// All three fields start null, and each setter stores its value as given, so null, empty
		/// or unformatted text reaches readers unchanged.
		/// </summary>
		string _areaCode;
		string _phoneNumber;
		string _extension;

		#endregion

		#region IPhoneNumberImportData Implementation

		/// Implements IPhoneNumberImportData::AreaCode
		public string AreaCode
		{
			get { return _areaCode; }
			set { _areaCode = value; }
		}

		/// Implements IPhoneNumberImportData::PhoneNumber
		public string PhoneNumber
		{
			get { return _phoneNumber; }
			set { _phoneNumber = value; }
		}

		/// Implements IPhoneNumberImportData::Extension
		public string Extension
		{
			get { return _extension; }
			set { _extension = value; }
		}

		#endregion
	}

	
}
