using System.Linq;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Clockwise is 0, so an uninitialised PolygonOrientation reads as Clockwise.
	/// </summary>
	public enum PolygonOrientation
	{
		//Orientation of a Polygone
		//  - If seen from above: Clockwise = 0 ; Counter-Clockwise = 1
		Clockwise = 0,
		CounterClockwise = 1,
	}
}
