/*
 * Defines a user-defined field: Guid, name, level, data type, an optional selection list category,
 * and a default given as text and as an optional Guid.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
	[DataContract]
	public class UserDefinedFieldData
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string UDFName { get; set; }

		[DataMember]
		public UDFLevel UDFLevel { get; set; }

		[DataMember]
		public UserDefinedFieldDataType UserDefinedFieldDataType { get; set; }

		[DataMember]
		public Guid? SelectionListCategoryId { get; set; }

		[DataMember]
		public string DefaultValue { get; set; }

		[DataMember]
		public Guid? DefaultId { get; set; }
	}
}
