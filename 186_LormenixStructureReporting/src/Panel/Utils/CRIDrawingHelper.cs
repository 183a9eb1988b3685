/*
 * Draws report graphics into a WPF DrawingVisual whose transform maps a logical drawing area onto
 * a physical page rectangle. The constructor opens the DrawingContext and builds that transform
 * once. Every drawing method takes cartesian points, passes them through FromCartesian to flip Y
 * and centre horizontally, and then draws on the shared context. Draws appear in call order, so
 * ClearDrawing must come first to serve as a background. The context is exposed through DC and is
 * never closed here, and WPF commits the visual's content only when it is closed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Daldaren.Geometry;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using System.Windows.Controls;
using System.Resources;
using LormeNix.Foundation.Units;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public class CRIDrawingHelper
	{
		/// <summary>
		/// physicalRect is the target area on the page, and logicalRect is the drawing's extent in
		/// cartesian units. Both stay unchanged after construction because ScaleGraphics undoes its
		/// margin changes.
		/// </summary>
		private Rect physicalRect;
		private Rect logicalRect;

		/// <summary>
		/// Set to the height scale factor even when width governs the scale, and used by
		/// FromCartesian to work out the horizontal inset.
		/// </summary>
		private double totalScaleFactor = 1.0d;

		private DrawingVisual visual;
		public DrawingVisual Visual { get { return visual; } } //For Exporting

		private DrawingContext dc;
		public DrawingContext DC { get { return dc; } } //For Exporting

		/// <summary>
		/// Four feet converted to internal units on every get. The visual's scale transform shrinks
		/// it along with the geometry.
		/// </summary>
		public static float FontSizeDimensions { get { return UnitsAPI.ConvertToInternal(4.0f, LengthMeasurementUnit.Feet); } }

		public static float FontSizeLabels { get { return UnitsAPI.ConvertToInternal(4.0f, LengthMeasurementUnit.Feet); } }

		//Use when we need to control the location and size of the drawing.
		public CRIDrawingHelper(Rect physicalRect, Rect logicalRect, double marginXOffset, double widthAdjustment, double marginYOffset, double heightAdjustment)
		{
			this.physicalRect = physicalRect;
			this.logicalRect = logicalRect;

			visual = new DrawingVisual();
			// RenderOpen starts the context that every drawing method writes through.
			dc = visual.RenderOpen();
			
			ScaleGraphics(visual, marginXOffset, widthAdjustment, marginYOffset, heightAdjustment);
		}

		private void ScaleGraphics(DrawingVisual visual, double marginXOffset, double widthAdjustment, double marginYOffset, double heightAdjustment)
		{
			//Since we are explicitly drawing with physical points and translating to cartesian, we have to do this adjustment here.
			//It's easier than going to each DrawText object and using a physical pt.
			logicalRect.X += marginXOffset;
			// The margins widen the rectangle only while the transform is built, and they are
			// removed again at the end of this method.
			logicalRect.Width += widthAdjustment;
			logicalRect.Y += marginYOffset;
			logicalRect.Height += heightAdjustment;

			visual.Transform = new TransformGroup();

			// The translate is added to the group before the scale, so points are moved to the
			// logical top-left origin first and then scaled.
			TranslateTransform translate = new TranslateTransform(-logicalRect.Left, -logicalRect.Top);

			System.Double logicalRatio  = logicalRect.Height / logicalRect.Width;

			System.Double physicalRatio = physicalRect.Height / physicalRect.Width;

			System.Double heightScaleFactor = physicalRect.Height / logicalRect.Height;

			System.Double widthScaleFactor  = physicalRect.Width / logicalRect.Width;

			// The factor of the tighter side is chosen so the whole drawing fits. For example,
			// logical 100x50 and physical 400x100 give ratios 0.5 > 0.25, so the height factor 2
			// is used and the width becomes 200, which fits within 400.
			System.Double scaleFactor = (logicalRatio > physicalRatio ? heightScaleFactor : widthScaleFactor);

			totalScaleFactor = heightScaleFactor;

			ScaleTransform scale = new ScaleTransform(scaleFactor, scaleFactor);

			(visual.Transform as TransformGroup).Children.Add(translate);
			(visual.Transform as TransformGroup).Children.Add(scale);

			// Restoring the unadjusted rectangle keeps FromCartesian working from the drawing's
			// own extent rather than the margin-expanded one.
			logicalRect.X -= marginXOffset;
			logicalRect.Width -= widthAdjustment;
			logicalRect.Y -= marginYOffset;
			logicalRect.Height -= heightAdjustment;
		}

		//Translate a cartesian coordinate to physical
		public Point FromCartesian(Point p)
		{
			double inset = 0;  //Insetting means that the drawing will be centered horizontally.

			// This is the physical width expressed in logical units. For example, 400 / 2 = 200,
			// and a logical width of 100 then gives an inset of 50 to centre the drawing.
			double drawingLogWidth = physicalRect.Width / totalScaleFactor;

			double lWidth = logicalRect.Width;
			if (lWidth < drawingLogWidth)
			{
				inset = Math.Abs(drawingLogWidth - lWidth) / 2;
			}

			// Y is mirrored about the rectangle's vertical centre, so cartesian up becomes screen
			// up. With Top 0 and Height 50, y = 10 maps to 40.
			return new Point((p.X + inset), (logicalRect.Top + logicalRect.Bottom) - p.Y);
		}

		//Add a polygon
		public void AddPolygon(PathGeometry geom, System.Windows.Point[] points)
		{
			AddPolygon(geom, points, 0);
		}

		//Add a polygon
		public void AddPolygon(PathGeometry geom, System.Windows.Point[] points, float yOffset) 
		{
			// An empty array adds no figure. A single point adds a closed figure with only a start
			// point.
			if (points.Length < 1)
				return;

			PathFigure fig = new PathFigure();
			// yOffset is applied before flipping, so a positive offset moves the polygon up on the
			// page.
			fig.StartPoint = FromCartesian(new Point(points[0].X, points[0].Y + yOffset));

			for (int i = 1; i < points.Length; i++)
			{
				LineSegment seg = new LineSegment(FromCartesian(new Point(points[i].X, points[i].Y + yOffset)), true);
				fig.Segments.Add(seg);
			}

			// Closing the figure joins the last point back to the first, so callers need not
			// repeat the first point.
			fig.IsClosed = true;

			geom.Figures.Add(fig);
		}

		public void DrawDimension(Typeface typeFace, Pen pen, string label, FPoint start, FPoint end, DimensionTextAlignment alignment)
		{
			//Translation to physical for each line is handled by FromCartesian()
			double Xstart = 0, Xend = 0, Ystart = 0, Yend = 0;
			// The endpoints are ordered so that Xstart <= Xend. When they are swapped, Left and
			// Right alignment are swapped too, so the label stays at the same physical end.
			if (start.X <= end.X)
			{
				Xstart = start.X;
				Xend = end.X;
				Ystart = start.Y;
				Yend = end.Y;
			}
			else
			{
				Xend = start.X;
				Xstart = end.X;
				Yend = start.Y;
				Ystart = end.Y;
				if (alignment == DimensionTextAlignment.Left)
					alignment = DimensionTextAlignment.Right;
				else if (alignment == DimensionTextAlignment.Right)
					alignment = DimensionTextAlignment.Left;
			}

			double Dlen = Math.Sqrt(Math.Pow((Xend - Xstart), 2) + Math.Pow((Yend - Ystart), 2));
			// Because Xend >= Xstart, the angle lies in [-π/2, π/2]. Identical endpoints give 0.
			double angle = Math.Atan2((Yend - Ystart), (Xend - Xstart));

			// Red fill for the end marker dot.
			SolidColorBrush redBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
			// Freezing makes each brush immutable, which lets WPF render it without tracking
			// changes.
			if (redBrush.CanFreeze)
			{
				redBrush.Freeze();
			}
			SolidColorBrush blackBrush = new SolidColorBrush(Color.FromRgb(0, 0, 0));
			if (blackBrush.CanFreeze)
			{
				blackBrush.Freeze();
			}

			Point origin = new Point(0, 0);
			Point end2 = new Point(0, 0);
			FormattedText line1 = new FormattedText(label, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight,
				typeFace, FontSizeDimensions, System.Windows.Media.Brushes.Black);

			// This is the half-length of each tick and the side length of the arrowheads, in
			// internal units.
			float length = UnitsAPI.ConvertToInternal(2.0f, LengthMeasurementUnit.Feet);
			// Left alignment draws only an 8-foot stub from the start rather than the full line.
			// It adds a tick and an arrowhead at the start whose tip is at the start and whose
			// wings open π/8 either side toward the end. At the end it draws a tick, a segment
			// from one length beyond the end to two lengths before it, and a red dot. The label
			// sits one text height plus one perpendicular to the start.
			if (alignment == DimensionTextAlignment.Left)
			{
				origin = new Point(Xstart, Ystart);
				float toeLength = UnitsAPI.ConvertToInternal(8.0f, LengthMeasurementUnit.Feet);
				end2 = new Point(Xstart + (toeLength * System.Math.Cos(angle)), Ystart + (toeLength * System.Math.Sin(angle)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				double endAngle = Math.PI / 2;
				double arrowHeadAngle = 0.39269908169872414;
				origin = new Point(Xstart + (length * System.Math.Cos(angle - endAngle)), Ystart + (length * System.Math.Sin(angle - endAngle)));
				end2 = new Point(Xstart + (length * System.Math.Cos(angle + endAngle)), Ystart + (length * System.Math.Sin(angle + endAngle)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				Point[] pta1 = new Point[3];
				pta1[0] = new System.Windows.Point(Xstart, Ystart);
				pta1[1] = new System.Windows.Point(Xstart + (length * System.Math.Cos(angle + arrowHeadAngle)), Ystart + (length * System.Math.Sin(angle + arrowHeadAngle)));
				pta1[2] = new System.Windows.Point(Xstart + (length * System.Math.Cos(angle - arrowHeadAngle)), Ystart + (length * System.Math.Sin(angle - arrowHeadAngle)));
				PathGeometry blackPolyGeom = new PathGeometry();
				AddPolygon(blackPolyGeom, pta1);
				dc.DrawGeometry(blackBrush, pen, blackPolyGeom);
				origin = new Point(Xend + (length * System.Math.Cos(angle - endAngle)), Yend + (length * System.Math.Sin(angle - endAngle)));
				end2 = new Point(Xend + (length * System.Math.Cos(angle + endAngle)), Yend + (length * System.Math.Sin(angle + endAngle)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				origin = new Point(Xend + (length * System.Math.Cos(angle)), Yend + (length * System.Math.Sin(angle)));
				end2 = new Point(Xend - (length * 2 * System.Math.Cos(angle)), Yend - (length * 2 * System.Math.Sin(angle)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				origin = new Point(Xstart, Ystart);
				end2 = new Point(Xend, Yend);
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawEllipse(redBrush, pen, end2, 1.0, 1.0);
				line1.TextAlignment = System.Windows.TextAlignment.Left;
				origin = new Point(Xstart + ((line1.Height + 1) * System.Math.Cos(angle + endAngle)), Ystart + ((line1.Height + 1) * System.Math.Sin(angle + endAngle)));
			}
			else if (alignment == DimensionTextAlignment.Right)
			{
				// Mirrors the Left branch. It draws a stub ending at the end point, an arrowhead
				// tipped at the end with wings turned back toward the start, a short segment and
				// tick around the start, and a red dot at the start. The label is anchored beside
				// the end.
				float toeLength2 = UnitsAPI.ConvertToInternal(8.0f, LengthMeasurementUnit.Feet);
				origin = new Point(Xend - (toeLength2 * System.Math.Cos(angle)), Yend - (toeLength2 * System.Math.Sin(angle)));
				end2 = new Point(Xend, Yend);
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				double endAngle2 = Math.PI / 2;
				double arrowHeadAngle2 = 0.39269908169872414;
				origin = new Point(Xend + (length * System.Math.Cos(angle - endAngle2)), Yend + (length * System.Math.Sin(angle - endAngle2)));
				end2 = new Point(Xend + (length * System.Math.Cos(angle + endAngle2)), Yend + (length * System.Math.Sin(angle + endAngle2)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				Point[] pta2 = new Point[3];
				pta2[0] = new Point(Xend, Yend);
				pta2[1] = new Point(Xend + (length * System.Math.Cos(angle - endAngle2 - endAngle2 + arrowHeadAngle2)), Yend + (length * System.Math.Sin(angle - endAngle2 - endAngle2 + arrowHeadAngle2)));
				pta2[2] = new Point(Xend + (length * System.Math.Cos(angle - endAngle2 - endAngle2 - arrowHeadAngle2)), Yend + (length * System.Math.Sin(angle - endAngle2 - endAngle2 - arrowHeadAngle2)));
				PathGeometry poly2Geom = new PathGeometry();
				AddPolygon(poly2Geom, pta2);
				dc.DrawGeometry(blackBrush, pen, poly2Geom);
				origin = new Point(Xstart + (length * System.Math.Cos(angle - endAngle2)), Ystart + (length * System.Math.Sin(angle - endAngle2)));
				end2 = new Point(Xstart + (length * System.Math.Cos(angle + endAngle2)), Ystart + (length * System.Math.Sin(angle + endAngle2)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				origin = new Point(Xstart - (length * System.Math.Cos(angle)), Ystart - (length * System.Math.Sin(angle)));
				end2 = new Point(Xstart + (length * 2 * System.Math.Cos(angle)), Ystart + (length * 2 * System.Math.Sin(angle)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				origin = new Point(Xstart, Ystart);
				end2 = new Point(Xend, Yend);
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawEllipse(redBrush, pen, origin, 1.0, 1.0);
				line1.TextAlignment = System.Windows.TextAlignment.Right;
				origin = new Point(Xend + ((line1.Height + 1) * System.Math.Cos(angle + endAngle2)), Yend + ((line1.Height + 1) * System.Math.Sin(angle + endAngle2)));
			}
			else
			{
				//Set up for Middle alignment
				origin = new Point(Xstart, Ystart);
				end2 = new Point(Xend, Yend);
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				double angle2 = Math.PI / 2;
				double angle3 = Math.PI / 4;

				//Start Point Tic
				origin = new Point(Xstart + (length * System.Math.Cos(angle - angle2)), Ystart + (length * System.Math.Sin(angle - angle2)));
				end2 = new Point(Xstart + (length * System.Math.Cos(angle + angle2)), Ystart + (length * System.Math.Sin(angle + angle2)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);

				//Start Point Tic Arrow Head
				origin = new Point(Xstart + (length * System.Math.Cos(angle - angle2 - angle3)), Ystart + (length * System.Math.Sin(angle - angle2 - angle3)));
				end2 = new Point(Xstart + (length * System.Math.Cos(angle + angle3)), Ystart + (length * System.Math.Sin(angle + angle3)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);

				//End point
				origin = new Point(Xend + (length * System.Math.Cos(angle - angle2)), Yend + (length * System.Math.Sin(angle - angle2)));
				end2 = new Point(Xend + (length * System.Math.Cos(angle + angle2)), Yend + (length * System.Math.Sin(angle + angle2)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				origin = new Point(Xend + (length * System.Math.Cos(angle - angle2 - angle3)), Yend + (length * System.Math.Sin(angle - angle2 - angle3)));
				end2 = new Point(Xend + (length * System.Math.Cos(angle + angle3)), Yend + (length * System.Math.Sin(angle + angle3)));
				origin = FromCartesian(origin);
				end2 = FromCartesian(end2);
				dc.DrawLine(pen, origin, end2);
				line1.TextAlignment = System.Windows.TextAlignment.Center;
				origin = new Point(Xstart + ((Xend - Xstart) / 2) + (line1.Height * System.Math.Cos(angle + angle2)), Ystart + ((Yend - Ystart) / 2) + ((line1.Height + 1) * System.Math.Sin(angle + angle2)));
			}
			// Each branch leaves the text anchor in cartesian space, so it is converted here once.
			origin = FromCartesian(origin);

			// Radians are converted to degrees and negated because Y is flipped. A line rising at
			// π/4 gives -45°, which WPF turns counterclockwise on screen, so the text follows the
			// line.
			RotateTransform tr = new RotateTransform(-(angle * 360) / 6.283185307179586, origin.X, origin.Y);

			// Push and Pop bracket the rotation so it affects only this label.
			dc.PushTransform(tr);
			dc.DrawText(line1, origin);
			dc.Pop();
		}

		public void DrawLabel(ILabel label, float adjustedYLoc, Typeface typeFace, Pen pen)
		{
			// The label must also implement ILabelProperties, or this cast throws
			// InvalidCastException.
			FormattedText line1 = new FormattedText(((ILabelProperties)label).Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight,
				typeFace, FontSizeLabels, System.Windows.Media.Brushes.Black);

			//Horizontal Centering
			line1.TextAlignment = System.Windows.TextAlignment.Center;

			//Convert to report internal units and offset by the text size
			float labelX = ConvertUtils.ConvertDistanceToReportInternal(units, label.TextPoly.BottomLeft().X);
			float labelY = ConvertUtils.ConvertDistanceToReportInternal(units, adjustedYLoc);
			// X comes from the label polygon's bottom-left and Y from adjustedYLoc, both in report
			// units. Adding the text height moves the anchor up after the flip. With centred
			// alignment, the text's centre lands one text width right of labelX.
			Point origin = new Point(labelX + line1.Width, labelY + line1.Height);

			DC.DrawText(line1, FromCartesian(origin));
		}
		
		public void ClearDrawing()
		{
			//Allow for overflow of page margins (without this, background color (white) may be partially transparent when rotated).
			System.Windows.Rect adjRect = visual.Transform.Inverse.TransformBounds(physicalRect);

			// The inverse transform maps the physical rectangle back into drawing space, so the
			// white fill covers the whole page area, margins included. Anything drawn before this
			// call is painted over.
			dc.DrawRectangle(System.Windows.Media.Brushes.White, null, adjRect);
		}

		/// <summary>
		/// Shared by all instances and used by DrawLabel to convert label positions to report
		/// units.
		/// </summary>
		private static Units units = UnitsFactory.DefaultInstance;
	}
}
