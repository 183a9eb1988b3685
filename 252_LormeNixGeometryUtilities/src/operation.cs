namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Internally used to determine which operation is being performed on the polygons.
	/// </summary>
	internal enum operation { DIFFERENCE, INTERSECTION, XOR, UNION }
}
