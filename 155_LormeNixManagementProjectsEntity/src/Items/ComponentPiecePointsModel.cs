/*
 * Stores one vertex of a component piece's outline as X and Y values. The vertex is keyed by the
 * piece id together with its position in the point sequence.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
	/// <summary>
	/// EntityFramework database model for Component item points details.
	/// </summary>
	[Table("BusinessMgmt.ComponentPiecePoints")]
	public class ComponentPiecePointsModel
	{
		[Required]
		public ComponentPiecesModel ComponentPieces { get; private set; }

		/// <summary>
		/// First part of the composite key, so a piece cannot hold two points with the same
		/// PointOrder.
		/// </summary>
		[Column("ComponentPieces_Id", Order = 0)]
		[ForeignKey(nameof(ComponentPieces))]
		[Key]
		public long ComponentPiecesDatabaseId { get; private set; }

		/// <summary>
		/// Second key part; it gives the position of this vertex within its piece.
		/// </summary>
		[Column("PointOrder", Order = 1)]
		[Key]
		public short PointOrder { get; private set; }

		[Column("XDim")]
		public float XDim { get; private set; }

		[Column("YDim")]
		public float YDim { get; private set; }
	}
}
