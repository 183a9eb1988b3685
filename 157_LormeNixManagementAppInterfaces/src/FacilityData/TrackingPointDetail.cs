/*
 * Full view of a tracking point: its configuration and facility objects, the owner id, completion
 * flag, date, text entry and the user by optional id and name.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public class TrackingPointDetail
    {
        [DataMember]
        public Guid TrackingPointDetailId { get; set; }

        [DataMember]
        public TrackingPointConfigurationData TrackingPointConfigurationData { get; set; }

        /// <summary>
        /// Refers to the FacilityData class unqualified, since this file sits inside the
        /// FacilityData namespace.
        /// </summary>
        [DataMember]
        public FacilityData Facility { get; set; }

        [DataMember]
        public Int64 OwnerId { get; set; }

        [DataMember]
        public Boolean IsCompleted { get; set; }

        [DataMember]
        public DateTime? TrackingPointsDate { get; set; }

        [DataMember]
        public String TextEntry { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }

        [DataMember]
        public String UserName { get; set; }
    }
}
