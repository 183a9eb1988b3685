/*
 * Maps one row of BusinessMgmt.PurchaseOrderNumbers, holding a purchase order number and its
 * owner, given by Owner_Id together with an owner type byte.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.PurchaseOrderNumbers")]
    public sealed class PurchaseOrderNumberModel
    {
        [Column("CreateDate")]
        public DateTime CreatedDate { get; internal set; }
        
        /// <summary>
        /// The private setter means only this class, or Entity Framework when it reads the row, can
        /// assign the key.
        /// </summary>
        [Column("PurchaseOrderNumbers_Id")]
        [Key]
        public long DatabaseId { get; private set; }

        [Column("PurchaseOrderNumbersId")]
        public Guid Id { get; internal set; }

        [Column("Owner_Id")]
        public long OwnerDatabaseId { get; internal set; }

        [Column("OwnerType")]
        public byte OwnerTypeByte { get; internal set; }

        [Column("PurchaseOrderNumber")]
        public string PurchaseOrderNumber { get; internal set; }

        /// <summary>
        /// Kept only in memory and never written to the table; visible only inside this assembly.
        /// </summary>
        [NotMapped]
        internal bool IsNew { get; set; }
    }
}
