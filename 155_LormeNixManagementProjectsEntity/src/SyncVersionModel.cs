/*
 * Entity Framework entity for BusinessMgmt.SyncVersions holding a structure's management and
 * external version timestamps, in a one-to-one row whose key is also the structure's Structures_Id
 * foreign key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models
{
    [Table("SyncVersions", Schema = "BusinessMgmt")]
    public class SyncVersionModel
    {
        #region Public Properties

        [Key]
        [ForeignKey("Structure")]
        [Column("Structures_Id")]
        public long DatabaseId { get; set; }

        public DateTime ManagementVersion { get; internal set; }

        public DateTime ExternalVersion { get; internal set; }

        public StructureModel Structure { get; internal set; }
        #endregion
    }
}
