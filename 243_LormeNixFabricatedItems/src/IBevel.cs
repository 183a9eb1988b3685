using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A bevel cut at a member end: its cut line, type, and angle and offset at each end.
	/// </summary>
	public interface IBevel
	{
		Point2D[] BevelLineSeg { get; }

		BevelType BevelType { get; }

		float EndAngle1 { get; }

		float EndAngle2 { get; }

		float EndOffset1 { get; }

		float EndOffset2 { get; }
	}
}
