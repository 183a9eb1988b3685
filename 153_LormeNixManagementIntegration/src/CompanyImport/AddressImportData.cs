using System;
using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
	/// <summary>
	/// Contains all the imported data for a job address.
	/// This is a subset of the information available for an address.
	/// </summary>
	[Serializable]
	public sealed class AddressImportData : IAddressImportData
	{
		#region fields

		/// <summary>
		/// Plain holder with no validation; callers check lengths against the address limits.
		/// </summary>
		private string _street1;
		private string _street2;
		private string _city;
		private string _state;
		private string _postalCode;

		#endregion fields

		#region public properties

		/// <summary>
		/// First line of the street information of the address.
		/// </summary>
		public string Street1
		{
			get { return _street1; }
			set { _street1 = value; }
		}
		
		/// <summary>
		/// Second line of the street information of the address.
		/// </summary>
		public string Street2
		{
			get { return _street2; }
			set { _street2 = value; }
		}
		
		/// <summary>
		/// City of the address.
		/// </summary>
		public string City
		{
			get { return _city; }
			set { _city = value; }
		}
		
		/// <summary>
		/// State of the address.
		/// </summary>
		public string State
		{
			get { return _state; }
			set { _state = value; }
		}
		
		/// <summary>
		/// Postal code of the address.
		/// </summary>
		public string PostalCode
		{
			get { return _postalCode; }
			set { _postalCode = value; }
		}

		#endregion public properties
	}
}
