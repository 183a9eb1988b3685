using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.CommonCris
{
	/// <summary>
	/// Draws the placeholder pictures of the report items at design time: a Fink truss (its chords and
	/// webs as timber, plates at its joints), a drum and an arrow, each fitted to the bounds given.
	/// </summary>
	public static class PlaceHolderImageHelper
	{
		public static readonly Brush WoodBrush = Frozen(new SolidColorBrush(Colors.BurlyWood));

		public static readonly Brush DarkWoodBrush = Frozen(new SolidColorBrush(Colors.Peru));

		public static readonly Brush PlateFill = Frozen(new SolidColorBrush(Colors.Silver));

		public static readonly Pen PlateLine = Frozen(new Pen(Brushes.DimGray, 0.5));

		public static readonly Pen DimensionLine = Frozen(new Pen(Brushes.Black, 0.5));

		/// <summary>The largest scale at which the rectangle fits in the width and height.</summary>
		public static double CalculateBestFitScale(double width, double height, Rectangle rectangle)
		{
			return Math.Min(width / rectangle.Width, height / rectangle.Height);
		}

		/// <summary>
		/// A Fink truss over the bounds (its heel at the bounds' bottom corners, its apex at the top
		/// middle): each chord and web a timber of a thirtieth of the span, plates where a fill is given.
		/// </summary>
		public static void DrawFink(DrawingContext context, Rectangle bounds, Brush timber, Pen timberLine, Brush plateFill, Pen plateLine)
		{
			Point left = new Point(bounds.X, bounds.ExtremeY);
			Point right = new Point(bounds.ExtremeX, bounds.ExtremeY);
			Point apex = new Point(bounds.X + bounds.Width / 2.0, bounds.Y);
			Point leftPanel = Between(left, right, 1.0 / 3.0);
			Point rightPanel = Between(left, right, 2.0 / 3.0);
			Point leftQuarter = Between(left, apex, 0.5);
			Point rightQuarter = Between(right, apex, 0.5);
			double thickness = bounds.Width / 30.0;
			var members = new[]
			{
				new[] { left, right }, new[] { left, apex }, new[] { apex, right },
				new[] { leftPanel, leftQuarter }, new[] { leftPanel, apex }, new[] { rightPanel, apex }, new[] { rightPanel, rightQuarter },
			};
			foreach (Point[] member in members)
			{
				Vector along = member[1] - member[0];
				along.Normalize();
				Vector across = new Vector(-along.Y, along.X) * (thickness / 2.0);
				context.DrawGeometry(timber, timberLine, Polygon(member[0] + across, member[1] + across, member[1] - across, member[0] - across));
			}

			if (plateFill != null || plateLine != null)
			{
				foreach (Point joint in new[] { left, right, apex, leftPanel, rightPanel, leftQuarter, rightQuarter })
				{
					context.DrawRectangle(plateFill, plateLine, new Rect(joint.X - thickness, joint.Y - thickness, thickness * 2.0, thickness * 2.0));
				}
			}
		}

		/// <summary>A drum over the bounds: its body, and its top an ellipse taking the given share of its height.</summary>
		public static void DrawDrum(DrawingContext context, Rectangle bounds, double topShare, Brush topBrush, Brush bodyBrush, Pen outline)
		{
			double radiusX = bounds.Width / 2.0;
			double radiusY = bounds.Height * topShare / 2.0;
			Point topCentre = new Point(bounds.X + radiusX, bounds.Y + radiusY);
			Point bottomCentre = new Point(bounds.X + radiusX, bounds.ExtremeY - radiusY);
			context.DrawEllipse(bodyBrush, outline, bottomCentre, radiusX, radiusY);
			context.DrawRectangle(bodyBrush, null, new Rect(bounds.X, topCentre.Y, bounds.Width, bottomCentre.Y - topCentre.Y));
			if (outline != null)
			{
				context.DrawLine(outline, new Point(bounds.X, topCentre.Y), new Point(bounds.X, bottomCentre.Y));
				context.DrawLine(outline, new Point(bounds.ExtremeX, topCentre.Y), new Point(bounds.ExtremeX, bottomCentre.Y));
			}

			context.DrawEllipse(topBrush, outline, topCentre, radiusX, radiusY);
		}

		/// <summary>
		/// An arrow across the bounds' centre in the direction given: its shaft the given share of the
		/// bounds' breadth, its head the given share of its length.
		/// </summary>
		public static void DrawArrow(DrawingContext context, Rectangle bounds, Vector2 direction, double shaftShare, double headShare, Brush fill, Pen outline)
		{
			Vector along = new Vector(direction.X, -direction.Y);
			along.Normalize();
			Vector across = new Vector(-along.Y, along.X);
			double length = Math.Abs(along.X) * bounds.Width + Math.Abs(along.Y) * bounds.Height;
			double breadth = Math.Abs(across.X) * bounds.Width + Math.Abs(across.Y) * bounds.Height;
			Point centre = new Point(bounds.X + bounds.Width / 2.0, bounds.Y + bounds.Height / 2.0);
			Point tail = centre - along * (length / 2.0);
			Point tip = centre + along * (length / 2.0);
			Point neck = tip - along * (length * headShare);
			Vector shaft = across * (breadth * shaftShare / 2.0);
			Vector head = across * (breadth / 2.0);
			context.DrawGeometry(fill, outline, Polygon(tail + shaft, neck + shaft, neck + head, tip, neck - head, neck - shaft, tail - shaft));
		}

		private static Point Between(Point from, Point to, double share)
		{
			return from + (to - from) * share;
		}

		private static Geometry Polygon(params Point[] points)
		{
			var geometry = new StreamGeometry();
			using (StreamGeometryContext outline = geometry.Open())
			{
				outline.BeginFigure(points[0], true, true);
				outline.PolyLineTo(points.Skip(1).ToList(), true, false);
			}

			geometry.Freeze();
			return geometry;
		}

		private static T Frozen<T>(T freezable) where T : Freezable
		{
			freezable.Freeze();
			return freezable;
		}
	}
}
