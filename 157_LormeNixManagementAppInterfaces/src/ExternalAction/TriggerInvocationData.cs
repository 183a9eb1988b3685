/*
 * Describes a trigger by Guid, name and database id, with ExecuteOnChange and ExecuteOnSet flags
 * and the Guid of its facility.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
	[DataContract]
	public class TriggerInvocationData
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public Int64 DatabaseId { get; set; }

		[DataMember]
		public bool ExecuteOnChange { get; set; }

		[DataMember]
		public bool ExecuteOnSet { get; set; }

		[DataMember]
		public Guid FacilityId { get; set; }
	}
}
