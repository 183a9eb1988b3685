using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A gusset of a truss: the outline that its cut follows.
	/// </summary>
	public interface IGusset
	{
		Point2D[] CutPolygon { get; }
	}
}
