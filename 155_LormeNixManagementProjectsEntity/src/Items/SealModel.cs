/*
 * Maps one seal row: when and by which user it was sent, its status and its tracking number. Its
 * primary key is also the foreign key to its seal group, so a group has at most one seal.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.Seals")]
    public sealed class SealModel
    {
        #region Database Mapped Columns
        [Column("SentDate")]
        public DateTime SentDate { get; private set; }

        [Column("Status")]
        public string Status { get; private set; }

        [Key]
        [Column("StructureGroups_Id")]
        [ForeignKey(nameof(SealGroup))]
        public long SealGroupDatabaseId { get; private set; }

        [Column("UsersId")]
        public Guid SentByUserId { get; private set; }

        public SealGroupModel SealGroup { get; private set; }

        [Column("TrackingNumber")]
        public string TrackingNumber { get; private set; }
        #endregion Database Mapped Columns
    }
}
