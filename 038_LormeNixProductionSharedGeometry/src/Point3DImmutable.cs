using LormeNix.Foundation.Units;

namespace LormeNix.ProductionShared.Geometry
{
	/// <summary>
	/// A point class that is immutable.
	/// </summary>
	[System.Obsolete("The Point3DImmutable class has been made obsolete.  Point3D is now immutable and should be used instead.")]
	[System.Diagnostics.DebuggerDisplay("({x}, {y}, {z})")]
	public class Point3DImmutable : Point3D
	{
		/// <summary>
		/// Initializes a new instance of the Point3DImmutable class from another point.
		/// </summary>
		/// <param name="src">The point to initialize a new instance from.</param>
		public Point3DImmutable(Point3D src) : base(src.X, src.Y, src.Z, src.InternalTolerance)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Point3DImmutable class.
		/// </summary>
		/// <param name="fXdata">x-value.</param>
		/// <param name="fYdata">y-value.</param>
		/// <param name="fZdata">z-value.</param>
		/// <param name="fTolSet">internal tolerance.</param>
		public Point3DImmutable(float fXdata, float fYdata, float fZdata, float fTolSet) : base(fXdata, fYdata, fZdata, fTolSet)
		{
		}
	}
}
