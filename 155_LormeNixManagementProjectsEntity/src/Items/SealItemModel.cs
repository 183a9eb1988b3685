/*
 * Maps a seal item row whose primary key is also the foreign key to its group item, so each group
 * item has at most one seal item, and each seal item has exactly one group item.
 */
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.SealItems")]
    public sealed class SealItemModel  
    {
        #region Database Mapped Columns
        [Column("ReferenceNumber")]
        public string ReferenceNumber { get; private set; }

        [Key]
        [Column("StructureGroupItems_Id")]
        [ForeignKey(nameof(SealGroupItem))]
        public long SealGroupItemDatabaseId { get; private set; }
        #endregion Database Mapped Columns

        #region Navigation Properties
        public SealGroupItemModel SealGroupItem { get; private set; }
        #endregion Navigation Properties
    }
}
