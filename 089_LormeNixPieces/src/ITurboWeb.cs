using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A turbo web of a member: the web reinforcement that a member carries.
	/// </summary>
	public interface ITurboWeb
	{
		bool IsTurboWebCut { get; }

		bool IsSquare { get; }

		/// <summary>
		/// The centre of the turbo web's optimised cut.
		/// </summary>
		Point2D FptOptiCentre { get; }

		// Read by the North American truss helper (part 189): the upper corner of the cut.
		Point2D FptUpper { get; }
	}
}
