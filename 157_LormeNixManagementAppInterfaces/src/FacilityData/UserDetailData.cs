/*
 * Sealed user summary: a Guid with first and last name, plus facility name and job title held as
 * text rather than ids.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
	[DataContract]
	public sealed class UserDetailData
	{
		[DataMember]
		public Guid UserId { get; set; }

		[DataMember]
		public String FirstName { get; set; }

		[DataMember]
		public String LastName { get; set; }

		[DataMember]
		public String FacilityName { get; set; }

		[DataMember]
		public String JobTitle { get; set; }
	}
}
