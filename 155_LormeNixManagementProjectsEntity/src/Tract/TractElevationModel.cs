/*
 * Reads a structure row from BusinessMgmt.Structures as an elevation, with its names, reference,
 * model file id and parent plan in BusinessMgmt.Transactions. TractElevationOptions gathers the
 * option links whose ElevationModel points back here. RecordVersion guards updates against
 * concurrent changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tract
{
    /// <summary>
    /// //Elevation from BusinessMgmt.Structures used as parent to PlanModel (/Plan)
    /// DatabaseId = Structures_Id
    /// TransactionsId = Transactions_Id
    /// </summary>
    [Table("BusinessMgmt.Structures")]
    public sealed class TractElevationModel
    {
        [Column("Structures_Id")]
        [Key]
        public long DatabaseId { get; private set; }

        [Column("Elevation")]
        public string? Elevation { get; private set; }

        /// <summary>
        /// Transactions_Id serves as the foreign key to TractPlanModel, whose key is that same
        /// column.
        /// </summary>
        [Column("Transactions_Id")]
        [ForeignKey(nameof(PlanModel))]
        public long TransactionsId { get; private set; }

        public TractPlanModel? PlanModel { get; private set; }

        [InverseProperty(nameof(TractOptionElevationModel.ElevationModel))]
        public ICollection<TractOptionElevationModel>? TractElevationOptions { get; private set; }

        [Column("StructureName")]
        public string? StructureName { get; private set; }

        [Column("JobName")]
        public string? JobName { get; private set; }

        [Column("Reference")]
        public string? StructureReference { get; private set; }

        /// <summary>
        /// ModelFilesId from Model Files table
        /// </summary>
        [Column("ModelFilesId")]
        public Guid? ModelId { get; private set; }

        /// <summary>
        /// As a Timestamp property it is a concurrency token, so EF adds its value to update
        /// conditions and a mismatch raises a concurrency exception.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")] public byte[]? RecordVersion { get; private set; }
    }
}
