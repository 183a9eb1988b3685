namespace LormeNix.Integration.FramingModel
{
	/// <summary>
	/// A member piece that covers an area of a wood wall (sheathing and the like).
	/// </summary>
	public interface IWoodWallAreaMemberPiece : LormeNix.FabricatedItems.IMemberPiece
	{
		LormeNix.Geometry.Polygon2D Polygon { get; }
		string ConsolidatedMemberLabel { get; }
	}
}
