/*
 * Records a tracking point entry against an owner located by a TrackingPointLevel and a 64-bit id,
 * with an optional date, text entry, service user and audit fields.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
	[DataContract]
	public class TrackingPointData
	{
		[DataMember]
		public Guid TrackingPointConfigurationId { get; set; }

		[DataMember]
		public TrackingPointLevel OwnerType { get; set; }

		[DataMember]
		public Int64 OwnerId { get; set; }

		[DataMember]
		public DateTime? DateTime { get; set; }

		[DataMember]
		public String TextEntry { get; set; }

		[DataMember]
		public Guid ServiceUserId { get; set; }

		[DataMember]
		public Guid? AuditUserId { get; set; }

		[DataMember]
		public String AuditText { get; set; }
	}
}
