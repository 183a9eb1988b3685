/*
 * Represents one piece of a component's shape. It links to its parent component and to the piece's
 * ordered outline points, and it exposes a Polygon2D and a first-end vertex count for the polygon
 * member interface.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using LormeNix.Geometry;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
	/// <summary>
	/// EntityFramework database model for Component item detail.
	/// </summary>
	[Table("BusinessMgmt.ComponentPieces")]
	public class ComponentPiecesModel : LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.IPolygonMember
	{

      public Polygon2D Polygon { get; set; }

		/// <summary>
		/// This table does not store it; GeometryMembersModel persists a value under the same
		/// property name, keyed by the piece id.
		/// </summary>
		[NotMapped]
		public int NumPointsOnFirstEnd { get; set; }
      [InverseProperty("ComponentPieces")]
		public ICollection<ComponentPiecePointsModel> ComponentPiecePoints { get; private set; }

      [Required]
		public ComponentModel Component { get; private set; }
		[Column("ComponentPieces_Id")]
		[Key]
		public long ComponentPiecesId { get; private set; }

		/// <summary>
		/// Foreign key to the owning component; Component is required, so every piece belongs to
		/// one component.
		/// </summary>
		[Column("ComponentItems_Id")]
		[ForeignKey(nameof(Component))]
		public long ComponentItems_Id { get; private set; }
	}
}
