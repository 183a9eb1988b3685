/*
 * Work assignment contract: optional from and to ids, the owner type and database id of the
 * associated object, creator, text fields, due date, priority, status and type ids, and a
 * facility.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class WorkAssignmentData
    {
        [DataMember]
        public Guid? AssignedFromId { get; set; }

        [DataMember]
        public Guid? AssignedToId { get; set; }

        [DataMember]
        public Int64? AssociatedObjectDbId { get; set; }

        [DataMember]
        public WorkAssignmentOwnerType OwnerType { get; set; }

        [DataMember]
        public Guid? CreatedById { get; set; }

        [DataMember]
        public string Detail { get; set; }

        [DataMember]
        public DateTime? DueDate { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public Guid? PriorityId { get; set; }

        [DataMember]
        public Guid? StatusId { get; set; }

        [DataMember]
        public Guid? TypeId { get; set; }

        /// <summary>
        /// The only non-nullable Guid in this contract, so a facility id always serializes,
        /// defaulting to Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid FacilityId { get; set; }

    }
}
