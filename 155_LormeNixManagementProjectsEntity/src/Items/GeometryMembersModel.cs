/*
 * Stores, per component piece, how many vertices lie on its first end. The piece id is the primary
 * key, so each piece has at most one row. The type is internal to this assembly.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   /// <summary>
   /// EntityFramework database model for geometry member detail.
   /// </summary>
   [Table("BusinessMgmt.GeometryMembers")]
   internal class GeometryMembersModel
   {
      [Required]
      public ComponentPiecesModel ComponentPieces { get; private set; }
      [Column("ComponentPieces_Id")]
      [ForeignKey(nameof(ComponentPieces))]
      [Key]
      public long ComponentPiecesDatabaseId { get; private set; }

      [Column("VerticesFirstEnd")]
      public int NumPointsOnFirstEnd { get; set; }
   }
}
