/*
 * Base person contract for ContactData and EmployeeData, holding name parts, an optional title id,
 * business email, office and mobile phones, a postal address and notes.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
	/// <summary>
	/// Left unsealed, unlike its subclasses, because ContactData and EmployeeData derive from it.
	/// </summary>
	[DataContract]
	public class PersonData
	{
		[DataMember]
		public String Alias { get; set; }

		[DataMember]
		public Guid? TitleId { get; set; }

		[DataMember]
		public String FirstName { get; set; }

		[DataMember]
		public String MiddleName { get; set; }

		[DataMember]
		public String LastName { get; set; }

		[DataMember]
		public String Suffix { get; set; }

		[DataMember]
		public String BusinessEmailAddress { get; set; }

		[DataMember]
		public PhoneNumberData OfficePhoneNumber { get; set; }

		[DataMember]
		public PhoneNumberData MobilePhoneNumber { get; set; }

		[DataMember]
		public PostalAddressData BusinessPostalAddress { get; set; }

		[DataMember]
		public String Notes { get; set; }
	}
}
