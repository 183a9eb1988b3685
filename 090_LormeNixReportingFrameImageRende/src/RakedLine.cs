using System.Globalization;

using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Represents a line and the distance it is offset by across raking web.
	/// </summary>
	internal struct RakedLine
	{
		#region Fields

		/// <summary>
		/// Unnormalized form of a line which projects an arbitrary point onto that line.
		/// </summary>
		public LineEquation2 Line;

		/// <summary>
		/// Distance from raking web line, typically a half-web thickness.
		/// </summary>
		public double Offset;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Initializes a new RakedLine.
		/// </summary>
		public RakedLine(LineEquation2 line, double offset)
		{
			// Line is stored unnormalized, so Alpha and Beta printed by ToString need not form a
			// unit vector.
			Line = line;
			Offset = offset;
		}

		/// <summary>
		/// Textually displays this object.
		/// </summary>
		public override string ToString()
		{
			// Invariant culture keeps the decimal point fixed in log output whatever the machine's
			// locale.
			return string.Format(CultureInfo.InvariantCulture, "Offset={0:F1}, Alpha={1:F3} Beta={2:F3} C={3:F1}", 
				Offset, Line.Alpha, Line.Beta, Line.Distance);
		}

		#endregion Methods
	}
}
