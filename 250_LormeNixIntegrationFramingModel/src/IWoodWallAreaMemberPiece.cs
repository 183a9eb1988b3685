namespace LormeNix.Integration.FramingModel
{
	/// <summary>
	/// A member piece that covers an area of a wood wall (sheathing and the like).
	/// </summary>
	public interface IWoodWallAreaMemberPiece : LormeNix.FabricatedItems.IMemberPiece
	{
		LormeNix.Geometry.Polygon2D Polygon { get; set; }
		/// <summary>The piece's outline in its wall's plan (local) frame.</summary>
		LormeNix.Geometry.Polygon2D LocalPlanPolygon { get; set; }
		string ConsolidatedMemberLabel { get; set; }
	}
}
