/*
 * Employee record built on PersonData, adding a Guid, name, an optional job title id, the owning
 * facility id and the ids of the employee's skills.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class EmployeeData : PersonData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String EmployeeName { get; set; }

        [DataMember]
        public Guid? JobTitleId { get; set; }

        [DataMember]
        public Guid FacilityId { get; set; }

        [DataMember]
        public Guid[] SkillIds { get; set; }
    }
}
