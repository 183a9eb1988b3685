/*
 * Abstract Entity Framework base for rows of BusinessMgmt.StructureGroups, holding description,
 * ordering, reference and production-project columns. Subclasses supply BusinessObjectType.
 * Identity, ordering and type columns have private or internal setters, so they are set by the
 * data context or by code in this assembly rather than by outside callers. Each row shares its
 * long key with a required ProductionDetailsModel.
 */
namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;

    [Table("BusinessMgmt.StructureGroups")]
    public abstract class BaseStructureGroupModel : ObservableObject, IBusinessObjectModel
    {
        /// <summary>
        /// Not mapped, so each subclass supplies it in code rather than from a column.
        /// </summary>
        [NotMapped]
        public abstract BusinessObjectType BusinessObjectType
        {
            get;
        }

        [Column("CreateDate")]
        public DateTime CreateDate
        {
            get;
            private set;
        }

        [Required]
        public ProductionDetailsModel ProductionDetails
        {
            get; private set;
        }

        /// <summary>
        /// This column is both the key and the foreign key to ProductionDetails, so the group and
        /// its production details share one key value as a one-to-one pair.
        /// </summary>
        [ForeignKey("ProductionDetails")]
        [Column("StructureGroups_Id")]
        [Key]
        public long DatabaseId
        {
            get; internal set;
        }

        [Column("Description")]
        public string Description
        {
            get;
            set;
        }

        [Column("SelectionListsId")]
        public Guid? SelectionListsId
        {
            get;
            set;
        }

        /// <summary>
        /// Raw byte of the GroupType column. GroupType below casts it to the enum on each read, and
        /// a byte that matches no enum member still casts without error.
        /// </summary>
        [Column("GroupType")]
        public byte GroupTypeByte
        {
            get;
            private set;
        }

        public GroupType GroupType
        {
            get
            {
                return ((GroupType)this.GroupTypeByte);
            }
        }

        [Column("StructureGroupsId")]
        public Guid Id
        {
            get;
            private set;
        }

        [Column("StructureGroupOrder")]
        public Int16 Order
        {
            get;
            private set;
        }

        /// <summary>
        /// Concurrency token that Entity Framework includes in update and delete conditions, so
        /// saving a row changed elsewhere since it was loaded fails with a concurrency exception.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public Byte[] RecordVersion
        {
            get;
            private set;
        }

        [Column("Reference")]
        public string Reference
        {
            get;
            set;
        }

        [Column("Structures_Id")]
        public long StructureDatabaseId { get; internal set; }

        [Column("ProductionReference")]
        public string ProductionReference { get; set; }

        [Column("ProductionProjectReference")]
        public string ProductionProjectReference { get; set; }

        [Column("ProductionProjectId")]
        public long? ProductionProjectId { get; set; }
    }
}
