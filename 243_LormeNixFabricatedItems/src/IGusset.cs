using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A gusset of a truss: the outline that its cut follows.
	/// </summary>
	public interface IGusset
	{
		Point2D[] CutPolygon { get; }

		// Read by the North American truss helper (part 189): the members the gusset fastens.
		System.Collections.Generic.IList<IMemberFastening> GetMemberArray();
	}
}
