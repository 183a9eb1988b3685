/*
 * Defines a tracking point by Guid, name and group name together with its TrackingPointLevel;
 * TrackingPointDetail embeds one.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public class TrackingPointConfigurationData
    {
        [DataMember]
        public Guid TrackingPointConfigurationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public TrackingPointLevel TrackingPointLevel { get; set; }
    }
}
