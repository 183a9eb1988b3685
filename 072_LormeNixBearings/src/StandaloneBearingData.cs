using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.Bearings
{
	/// <summary>
	/// A bearing as plain data, apart from its truss: the span it covers, how it is justified on that
	/// span, and the kind of support, snap side and supporting entity. Bearing.StandaloneBearingData
	/// and the truss's structure bearings (part 168) make it; design conditions compare by it.
	/// </summary>
	public struct StandaloneBearingData
	{
		public Point2D Start { get; set; }
		public Point2D End { get; set; }
		public Justification Justification { get; set; }
		public SupportType SupportType { get; set; }
		public SnapDirection SnapDirection { get; set; }
		public SupportingEntityType SupportingEntityType { get; set; }
	}
}
