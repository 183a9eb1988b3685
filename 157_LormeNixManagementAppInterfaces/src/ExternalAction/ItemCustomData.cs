/*
 * Item record for custom payloads, pairing a Guid identity with a 64-bit database id, a name and a
 * note value.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
	[DataContract]
	public class ItemCustomData
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public Int64 DatabaseId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string NoteValue { get; set; }
	}
}
