/*
 * Maps one piece row of an item: its material, ply count, stock length, unit cost and quantity,
 * loaded by Entity Framework with the Item and Material navigations resolved from their foreign
 * keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    [Table("BusinessMgmt.Pieces")]
    public class PieceModel
    {
        #region Database Mapped Columns
        [Key]
        [Column("Pieces_Id")]
        public long DatabaseId { get; private set; }

        public ItemModel Item { get; private set; }
        [Column("Items_Id")]
        [ForeignKey("Item")]
        public long ItemDatabaseId { get; private set; }

        public virtual MaterialModel Material { get; set; }
        /// <summary>
        /// Nullable, so a piece may have no material; ItemModel.GetLength then reports no length
        /// for it.
        /// </summary>
        [Column("Materials_Id")]
        [ForeignKey("Material")]
        public int? MaterialDatabaseId { get; private set; }

        [Column("PlyCount")]
        public byte? PlyCount { get; private set; }

        [Column("StockLength")]
        public float StockLength { get; private set; }

        [Column("UnitCost")]
        public decimal UnitCost { get; private set; }

        [Column("Quantity")]
        public decimal Quantity { get; private set; }
        #endregion Database Mapped Columns
        #region Property Helpers
        /// <summary>
        /// Not stored; it stays 0 until a caller sets it.
        /// </summary>
        [NotMapped]
        public double NominalVolume { get; set; }

        #endregion Property Helpers
    }
}
