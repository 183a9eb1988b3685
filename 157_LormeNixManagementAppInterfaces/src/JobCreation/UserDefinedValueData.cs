/*
 * One value of a user-defined field, linked by UDFId and name, held as text with an optional value
 * Guid and audit user and text.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
	[DataContract]
	public class UserDefinedValueData
	{
		[DataMember]
		public Int64 UDVId { get; set; }

		[DataMember]
		public Guid UDFId { get; set; }

		[DataMember]
		public string UDFName { get; set; }

		[DataMember]
		public string Value { get; set; }

		[DataMember]
		public Guid? ValueId { get; set; }

		[DataMember]
		public Guid? AuditUserId { get; set; }

		[DataMember]
		public string AuditText { get; set; }
	}
}
