/*
 * Maps rows of BusinessMgmt.FacilityReferences that tie a facility, by its Guid, to an owner given
 * only by Owner_Id and a ReferenceType byte. The two sealed subclasses both read Owner_Id as a
 * foreign key, one to a structure and one to an order transaction, so one column serves both kinds
 * of owner.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Facility
{
    [Table("FacilityReferences", Schema = "BusinessMgmt")]
    public abstract class FacilityReferenceModel
    {
        [ForeignKey(nameof(FacilitiesId))]
        public FacilityModel Facility { get; internal set; }

        [Key]
        public long FacilityReferences_Id { get; internal set; }

        public Guid FacilitiesId { get; internal set; }

        public long Owner_Id { get; internal set; }

        public byte ReferenceType { get; internal set; }
    }

    public sealed class StructureFacilityReferenceModel : FacilityReferenceModel
    {
        [ForeignKey(nameof(Owner_Id))]
        public StructureModel Structure { get; internal set; }
    }

    public sealed class TransactionFacilityReferenceModel : FacilityReferenceModel
    {
        [ForeignKey(nameof(Owner_Id))]
        public OrderTransactionModel OrderTransaction { get; internal set; }
    }
}
