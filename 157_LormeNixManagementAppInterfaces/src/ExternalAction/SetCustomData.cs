/*
 * Set record for custom payloads that holds items and nested sub-sets of the same type, so sets
 * form a tree.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
	[DataContract]
	public class SetCustomData
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public Int64 DatabaseId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string NoteValue { get; set; }

		[DataMember]
		public ItemCustomData[] Items { get; set; }

		[DataMember]
		public SetCustomData[] SubSets { get; set; }
	}
}
