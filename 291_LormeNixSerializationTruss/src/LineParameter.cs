/*
 * Bundles the inputs for a line: a LineType, seven Parameter values such as Offset, Slope and
 * Spacing, an orientation point and four MLine references, any of which may be null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class LineParameter
	{
		/// <summary>
		/// The property is named type in lower case, the same as the constructor parameter, so the
		/// constructor must write this.type. Without this, the assignment would copy the parameter
		/// onto itself and leave the property null.
		/// </summary>
		public LineType? type { get; set; }
		public Parameter Offset { get; set; }
		public Parameter VerticalOffset { get; set; }
		public Parameter Slope { get; set; }
		public Parameter Length { get; set; }
		public Parameter Percentage { get; set; }
		public Parameter Spacing { get; set; }
		public Parameter HorzWidth { get; set; }
		public Point2D OrientationPt { get; set; }
		public MLine Line1 { get; set; }
		public MLine Line2 { get; set; }
		public MLine Line3 { get; set; }
		public MLine Line4 { get; set; }
		public LineParameter() { }
		public LineParameter(LineType? type, Parameter offset, Parameter verticalOffset, Parameter slope, Parameter length, Parameter percentage, Parameter spacing, Parameter horzWidth, Point2D orientationPt, MLine line1, MLine line2, MLine line3, MLine line4)
		{
			this.type = type;
			this.Offset = offset;
			this.VerticalOffset = verticalOffset;
			this.Slope = slope;
			this.Length = length;
			this.Percentage = percentage;
			this.Spacing = spacing;
			this.HorzWidth = horzWidth;
			this.OrientationPt = orientationPt;
			this.Line1 = line1;
			this.Line2 = line2;
			this.Line3 = line3;
			this.Line4 = line4;
		}
	}
}
