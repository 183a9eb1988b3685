/*
 * Static geometry and imaging helpers for a report renderer. They sample splines, arcs and
 * ellipses into point arrays, place lines of text and decoration strokes for horizontal and
 * vertical writing modes, and rotate point sets. They also turn page images into System.Drawing
 * images and bitmaps, and work out the shifts that align an image inside its box. CreateSpline
 * passes each span to Segment, which appends samples to one shared list. The clip and no-clip
 * shift methods call per-axis helpers that switch on ImageAlignment and share a set of conversions
 * between points, WPF units (96 per inch), 300-per-inch output pixels and thousandths of an inch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal static class AutodeskDrawHelper
	{
		/// <summary>
		/// Returns null for a null array or one with fewer than two points. Otherwise it builds one
		/// curve span per pair of neighbouring points, passing the points on either side as tangent
		/// controls, and joins the sampled results in order. Segment never emits its start point,
		/// only the points after it, so an open curve's first input point is not in the output.
		/// </summary>
		internal static Point[] CreateSpline(Point[] points, double tension, bool isClosed, double tolerance)
		{
			if (points == null || points.Length < 2)
			{
				return null;
			}
			List<Point> pointList = new List<Point>(points.Length);
			// With two points and an open curve, each endpoint is repeated as its own outer
			// neighbour, giving tangents of tension times (p1 - p0) at both ends. With a closed
			// curve both tangents come out zero, so the two spans run straight from p0 to p1 and
			// back.
			if (points.Length == 2)
			{
				if (!isClosed)
				{
					AutodeskDrawHelper.Segment(pointList, points[0], points[0], points[1], points[1], tension, tension, tolerance);
				}
				else
				{
					AutodeskDrawHelper.Segment(pointList, points[1], points[0], points[1], points[0], tension, tension, tolerance);
					AutodeskDrawHelper.Segment(pointList, points[0], points[1], points[0], points[1], tension, tension, tolerance);
				}
			}
			else
			{
				// Each index is the span from points[index] to points[index + 1], except the last
				// index, which is the wrap-around span from the last point to the first and exists
				// only when closed. Length is at least three here, so points[2] in the first span
				// is always valid.
				for (int index = 0; index < points.Length; ++index)
				{
					double T1 = tension;
					double T2 = tension;
					if (index == 0)
					{
						// The first span's previous neighbour is the last point when closed,
						// otherwise points[0] repeated.
						AutodeskDrawHelper.Segment(pointList, isClosed ? points[points.Length - 1] : points[0], points[0], points[1], points[2], T1, T2, tolerance);
					}
					else if (index == points.Length - 2)
					{
						// The last real span's next-next neighbour wraps to points[0] when closed,
						// otherwise points[index + 1] is repeated.
						AutodeskDrawHelper.Segment(pointList, points[index - 1], points[index], points[index + 1], isClosed ? points[0] : points[index + 1], T1, T2, tolerance);
					}
					else if (index == points.Length - 1)
					{
						if (isClosed)
							AutodeskDrawHelper.Segment(pointList, points[index - 1], points[index], points[0], points[1], T1, T2, tolerance);
					}
					else
						AutodeskDrawHelper.Segment(pointList, points[index - 1], points[index], points[index + 1], points[index + 2], T1, T2, tolerance);
				}
			}
			return pointList.ToArray();
		}

		/// <summary>
		/// Evaluates a cubic Hermite span from pt1 to pt2 as a·t³ + b·t² + c·t + d. The start
		/// tangent is T1·(pt2 - pt0) and the end tangent is T2·(pt3 - pt1). At t = 1 the terms add
		/// up to exactly pt2.
		/// </summary>
		private static void Segment(List<Point> pointList, Point pt0, Point pt1, Point pt2, Point pt3, double T1, double T2, double tolerance)
		{
			double num1 = T1 * (pt2.X - pt0.X);
			double num2 = T1 * (pt2.Y - pt0.Y);
			double num3 = T2 * (pt3.X - pt1.X);
			double num4 = T2 * (pt3.Y - pt1.Y);
			// The sample count is the Manhattan distance between the span ends divided by
			// tolerance, truncated. For ends at (0,0) and (10,5) with tolerance 1 it is 15.
			double num5 = (double)((Math.Abs(pt1.X - pt2.X) + Math.Abs(pt1.Y - pt2.Y)) / tolerance);
			double num6 = num1 + num3 + 2.0 * pt1.X - 2.0 * pt2.X;
			double num7 = num2 + num4 + 2.0 * pt1.Y - 2.0 * pt2.Y;
			double num8 = -2.0 * num1 - num3 - 3.0 * pt1.X + 3.0 * pt2.X;
			double num9 = -2.0 * num2 - num4 - 3.0 * pt1.Y + 3.0 * pt2.Y;
			double num10 = num1;
			double num11 = num2;
			double num12 = pt1.X;
			double num13 = pt1.Y;
			int num14 = (int)num5;
			// Samples run from t = 1/(n-1) up to t = 1, skipping t = 0. With n = 15 that gives 14
			// points ending on pt2. With n = 2 only pt2 is added, and with n below 2 the span adds
			// nothing.
			for (int index = 1; index < num14; ++index)
			{
				double num15 = (double)index / (double)(num14 - 1);
				Point point = new Point(num6 * num15 * num15 * num15 + num8 * num15 * num15 + num10 * num15 + num12, num7 * num15 * num15 * num15 + num9 * num15 * num15 + num11 * num15 + num13);
				pointList.Add(point);
			}
		}

		/// <summary>
		/// Steps one degree at a time from startAngle while below the end angle, then always
		/// appends the exact end point. Start 0 with sweep 2.5 gives angles 0, 1, 2 and 2.5. A zero
		/// or negative sweep yields the end point alone.
		/// </summary>
		internal static Point[] CreateArc(Point centre, double radius, double startAngle, double sweepAngle, int tolerance)
		{
			double num = 1.0;
			List<Point> pointList = new List<Point>();
			double num1 = startAngle + sweepAngle;
			for (double angle = startAngle; angle < num1; angle += num)
			{
				pointList.Add(AutodeskDrawHelper.ComputePoint(centre, angle, radius));
			}
			pointList.Add(AutodeskDrawHelper.ComputePoint(centre, num1, radius));
			return pointList.ToArray();
		}

		private static Point ComputePoint(Point centre, double angle, double radius)
		{
			// Degrees to radians (π/180).
			double num1 = 0.017453292519943295 * angle;
			double num2 = radius * Math.Cos(num1);
			double num3 = radius * Math.Sin(num1);
			return new Point(centre.X + num2, centre.Y + num3);
		}

		/// <summary>
		/// Builds an axis-aligned ellipse, returning the point count plus one entry. The last entry
		/// repeats the first, so the outline closes.
		/// </summary>
		internal static Point[] CalculateEllipsePoints(double radiusX, double radiusY, Point center, double angleStep)
		{
			// The segment count is round(360 / angleStep), but never below 90. A step of 10 gives
			// 36, raised to 90, while a step of 1 gives 360.
			int num1 = Math.Max((int)Math.Round(360.0 / angleStep), 90);
			double num2 = 6.283185307179586 / (double)num1;
			double num3 = 0.0;
			Point[] pointArray = new Point[num1 + 1];
			// Scale is applied before Translate, so each unit-circle point is stretched by the
			// radii first and then moved to the centre.
			System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
			matrix.Scale(radiusX, radiusY);
			matrix.Translate(center.X, center.Y);
			for (int index = 0; index < num1; ++index)
			{
				Point point = new Point(Math.Cos(num3), Math.Sin(num3));
				pointArray[index] = matrix.Transform(point);
				num3 += num2;
			}
			pointArray[num1] = pointArray[0];
			return pointArray;
		}

		/// <summary>
		/// Returns the anchor for the zero-based line out of numLines. It returns null when
		/// clipping applies and the line would fall outside the box. In lr_tb mode TextAlign picks
		/// x and VerticalAlign picks y. In other modes the roles swap and lines advance from right
		/// to left.
		/// </summary>
		internal static Point? CalculateLineTextPosition(double left, double right, double top, double bottom, double cellHeightAdjustment, double lineSpacing, StyleInfo styleInfo, bool needsClipping, int numLines, int line)
		{
			bool flag = false;
			double num1 = 0.0;
			double num2 = 0.0;
			needsClipping = needsClipping && line > 0;
			if (styleInfo.WritingMode == WritingModeEnum.lr_tb)
			{
				switch (styleInfo.TextAlign)
				{
					default:
					case TextAlignEnum.Left:
						num1 = left;
						break;
					case TextAlignEnum.Center:
						num1 = (left + right) / 2.0;
						break;
					case TextAlignEnum.Right:
						num1 = right;
						break;
				}
				switch (styleInfo.VerticalAlign)
				{
					default:
					case VerticalAlignEnum.Top:
						// Lines stack down from the top edge plus the adjustment. The line is
						// dropped when its bottom would pass the box bottom.
						num2 = top + cellHeightAdjustment + lineSpacing * (double)line;
						if (needsClipping && num2 + lineSpacing > bottom)
						{
							flag = true;
							break;
						}
						break;
					case VerticalAlignEnum.Middle:
						num2 = (top + bottom) / 2.0;
						if (numLines > 1)
						{
							num2 -= (double)(numLines / 2 - line) * lineSpacing;
							if (numLines % 2 == 0)
							{
								// Even counts shift by half a spacing. For two lines that puts
								// them at centre minus and plus half a spacing.
								double num3 = lineSpacing / 2.0;
								num2 += num3;
								if (needsClipping && (num2 - num3 < top || num2 + num3 > bottom))
								{
									flag = true;
									break;
								}
								break;
							}
							if (needsClipping && (num2 - lineSpacing < top || num2 + lineSpacing > bottom))
							{
								flag = true;
								break;
							}
							break;
						}
						break;
					case VerticalAlignEnum.Bottom:
						// The last line (numLines - 1) sits at bottom minus the adjustment, and
						// earlier lines stack upward one spacing each.
						num2 = bottom - cellHeightAdjustment - lineSpacing * (double)(numLines - (line + 1));
						if (needsClipping && num2 - lineSpacing < top)
						{
							flag = true;
							break;
						}
						break;
				}
			}
			else
			{
				// In vertical writing, TextAlign chooses the position along the top-to-bottom
				// axis.
				switch (styleInfo.TextAlign)
				{
					default:
					case TextAlignEnum.Left:
						num2 = top;
						break;
					case TextAlignEnum.Center:
						num2 = (top + bottom) / 2.0;
						break;
					case TextAlignEnum.Right:
						num2 = bottom;
						break;
				}
				switch (styleInfo.VerticalAlign)
				{
					default:
					case VerticalAlignEnum.Top:
						// Top alignment starts at the right edge and moves left one spacing per
						// line, mirroring the horizontal Top case.
						num1 = right - cellHeightAdjustment - lineSpacing * (double)line;
						if (needsClipping && num1 - lineSpacing < left)
						{
							flag = true;
							break;
						}
						break;
					case VerticalAlignEnum.Middle:
						num1 = (left + right) / 2.0;
						if (numLines > 1)
						{
							num1 += (double)(numLines / 2 - line) * lineSpacing;
							if (numLines % 2 == 0)
							{
								double num3 = lineSpacing / 2.0;
								num1 -= num3;
								if (needsClipping && (num1 - num3 < left || num1 + num3 > right))
								{
									flag = true;
									break;
								}
								break;
							}
							if (needsClipping && (num1 - lineSpacing < left || num1 + lineSpacing > right))
							{
								flag = true;
								break;
							}
							break;
						}
						break;
					case VerticalAlignEnum.Bottom:
						// Bottom alignment puts the last line at the left edge plus the
						// adjustment, with earlier lines further right.
						num1 = left + cellHeightAdjustment + lineSpacing * (double)(numLines - (line + 1));
						if (needsClipping && num1 + lineSpacing > right)
						{
							flag = true;
							break;
						}
						break;
				}
			}
			if (flag)
			{
				return new Point?();
			}
			return new Point(num1, num2);
		}

		/// <summary>
		/// Computes a decoration stroke that runs the text's width along the writing direction,
		/// offset across it by fractions of the font size. The fractions are half, a tenth and a
		/// twentieth. Left starts at the origin, Center straddles it and Right ends at it. For
		/// decorations other than the three handled ones, the stroke stays on the origin's cross
		/// coordinate.
		/// </summary>
		internal static void CalculateTextDecorationPoints(Point textOrigin, double textWidth, StyleInfo styleInfo, out Point startPoint, out Point endPoint)
		{
			double num1 = textWidth / 2.0;
			double num2 = styleInfo.FontSize / 2f;
			double num3 = styleInfo.FontSize / 10f;
			double num4 = num3 / 2.0;
			double num5 = styleInfo.FontSize;
			double x1;
			double y1;
			double x2;
			double y2;
			if (styleInfo.WritingMode == WritingModeEnum.lr_tb)
			{
				switch (styleInfo.TextAlign)
				{
					default:
					case TextAlignEnum.Left:
						x1 = textOrigin.X;
						x2 = textOrigin.X + textWidth;
						break;
					case TextAlignEnum.Center:
						x1 = textOrigin.X - num1;
						x2 = textOrigin.X + num1;
						break;
					case TextAlignEnum.Right:
						x1 = textOrigin.X - textWidth;
						x2 = textOrigin.X;
						break;
				}
				y1 = textOrigin.Y;
				switch (styleInfo.VerticalAlign)
				{
					default:
					case VerticalAlignEnum.Top:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							y1 -= num3;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							// With FontSize 20 and Top alignment, line-through lands 10 - 1 = 9
							// below the origin and underline lands 20 - 2 = 18 below it.
							y1 = y1 + num2 - num4;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							y1 = y1 + num5 - num3;
							break;
						}
						break;
					case VerticalAlignEnum.Middle:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							y1 -= num2;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							y1 += num4;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							y1 += num2;
							break;
						}
						break;
					case VerticalAlignEnum.Bottom:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							y1 = y1 - num5 + num3;
						}
						else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							y1 = y1 - num2 + num3 + num4;
						}
						else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							y1 += num3;
						}
						break;
				}
				// Horizontal text gives a horizontal stroke, so both ends share y.
				y2 = y1;
			}
			else
			{
				switch (styleInfo.TextAlign)
				{
					default:
					case TextAlignEnum.Left:
						y1 = textOrigin.Y;
						y2 = textOrigin.Y + textWidth;
						break;
					case TextAlignEnum.Center:
						y1 = textOrigin.Y - num1;
						y2 = textOrigin.Y + num1;
						break;
					case TextAlignEnum.Right:
						y1 = textOrigin.Y - textWidth;
						y2 = textOrigin.Y;
						break;
				}
				// Vertical text applies the same offsets to x with the signs mirrored, and the
				// stroke is vertical.
				x1 = textOrigin.X;
				switch (styleInfo.VerticalAlign)
				{
					default:
					case VerticalAlignEnum.Top:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							x1 += num3;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							x1 = x1 - num2 + num4;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							x1 = x1 - num5 + num3 + num4;
							break;
						}
						break;
					case VerticalAlignEnum.Middle:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							x1 += num2;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							x1 -= num4;
							break;
						}
						if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							x1 -= num2;
							break;
						}
						break;
					case VerticalAlignEnum.Bottom:
						if (styleInfo.TextDecoration == TextDecorationEnum.Overline)
						{
							x1 = x1 + num5 - num3;
						}
						else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough)
						{
							x1 = x1 + num2 - num3 - num4;
						}
						else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)
						{
							x1 -= num3;
						}
						break;
				}
				x2 = x1;
			}
			startPoint = new Point(x1, y1);
			endPoint = new Point(x2, y2);
		}

		/// <summary>
		/// Converts the angle from degrees once and reuses its cosine and sine for every point. It
		/// returns a new array and leaves the input unchanged, and it throws on a null input
		/// because of the Length access.
		/// </summary>
		internal static Point[] RotatePoints(Point[] pointsIn, Point pivot, double angle)
		{
			double num1 = angle / 180.0 * Math.PI;
			double cos = Math.Cos(num1);
			double sin = Math.Sin(num1);
			Point[] pointArray = new Point[pointsIn.Length];
			for (int index = 0; index < pointsIn.Length; ++index)
			{
				pointArray[index] = AutodeskDrawHelper.RotatePoint(pointsIn[index], pivot, cos, sin);
			}
			return pointArray;
		}

		/// <summary>
		/// Rotates about the pivot by the given cosine and sine, turning +X toward +Y. Point (1,0)
		/// about (0,0) with cos 0 and sin 1 becomes (0,1).
		/// </summary>
		internal static Point RotatePoint(Point point, Point pivot, double cos, double sin)
		{
			double num1 = point.X - pivot.X;
			double num2 = point.Y - pivot.Y;
			double x = cos * num1 - sin * num2 + pivot.X;
			double y = sin * num1 + cos * num2 + pivot.Y;
			return new Point(x, y);
		}

		/// <summary>
		/// The bytes must be in a format System.Drawing can decode, otherwise FromStream throws.
		/// </summary>
		internal static System.Drawing.Image ConvertImageDataToImage(PageImage pageImage)
		{
			// The stream stays open because the returned image reads from it for its whole lifetime.
			MemoryStream memoryStream = new MemoryStream(pageImage.ImageData);
			return System.Drawing.Image.FromStream(memoryStream);
		}

		/// <summary>
		/// Returns null unless ImageObject is a WPF Drawing. Its size comes from W and H in points,
		/// converted to WPF units and rounded up.
		/// </summary>
		internal static System.Drawing.Image ConvertImageObjectToImage(PageImage pageImage)
		{
			if (!(pageImage.ImageObject is System.Windows.Media.Drawing imageObject))
				return null;
			double wpfUnits1 = AutodeskDrawHelper.PointsToWpfUnits(pageImage.W);
			double wpfUnits2 = AutodeskDrawHelper.PointsToWpfUnits(pageImage.H);
			DrawingVisual drawingVisual = new DrawingVisual();
			// The background rectangle is filled before the drawing, so transparent parts show the
			// style's colour at full opacity. Closing the context commits the content, and
			// drawingVisual.Drawing is only read after that.
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				System.Drawing.Color backgroundColor = AutodeskDrawHelper.GetBackgroundColor(pageImage.SI);
				SolidColorBrush cachedBrush = WpfHelper.GetCachedBrush(backgroundColor.R, backgroundColor.G, backgroundColor.B, byte.MaxValue);
				drawingContext.DrawRectangle(cachedBrush, null, new Rect(0.0, 0.0, wpfUnits1, wpfUnits2));
				drawingContext.DrawDrawing(imageObject);
			}
			// The stream stays open because the returned image reads from it for its whole lifetime.
			return System.Drawing.Image.FromStream(new MemoryStream(WpfHelper.DrawingToBitmapData(drawingVisual.Drawing, (int)wpfUnits1, (int)wpfUnits2)));
		}

		/// <summary>
		/// Clears the new bitmap to the background colour and stretches the image over it. With a
		/// source rectangle, only that pixel region of the image is stretched. The Graphics is
		/// disposed here, while the bitmap is returned to the caller.
		/// </summary>
		internal static System.Drawing.Bitmap CreateOutputBitmap(System.Drawing.Image image, System.Drawing.Color backgroundColour, int bitmapWidth, int bitmapHeight, Rect? sourceRectangle)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapWidth, bitmapHeight);
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				graphics.Clear(backgroundColour);
				System.Drawing.RectangleF destRect = new System.Drawing.RectangleF(0f, 0f, (float)bitmapWidth, (float)bitmapHeight);
				if (sourceRectangle.HasValue)
				{
					System.Drawing.RectangleF srcRect = new System.Drawing.RectangleF((float)sourceRectangle.Value.X, (float)sourceRectangle.Value.Y, (float)sourceRectangle.Value.Width, (float)sourceRectangle.Value.Height);
					graphics.DrawImage(image, destRect, srcRect, System.Drawing.GraphicsUnit.Pixel);
				}
				else
					graphics.DrawImage(image, destRect);
			}
			return bitmap;
		}

		/// <summary>
		/// Both axes always go through the drawing-shift helpers, whatever the sign of the shift.
		/// </summary>
		internal static void CalculateNoClipShifts(ImageAlignment alignment, double xShiftInPoints, double yShiftInPoints, out int drawingShiftX, out int drawingShiftY)
		{
			drawingShiftX = AutodeskDrawHelper.CalculateDrawingShiftX(alignment, xShiftInPoints);
			drawingShiftY = AutodeskDrawHelper.CalculateDrawingShiftY(alignment, yShiftInPoints);
		}

		/// <summary>
		/// Per axis, a positive shift moves where the image is drawn and a negative shift crops
		/// into the source. Zero gives no shift. At most one of the source and drawing shifts on an
		/// axis is non-zero.
		/// </summary>
		internal static void CalculateClipShifts(System.Drawing.Image sourceImage, ImageAlignment alignment, double maxSourceWidth, double maxSourceHeight, double xShiftInPoints, double yShiftInPoints, out int sourceShiftX, out int sourceShiftY, out int drawingShiftX, out int drawingShiftY)
		{
			if (xShiftInPoints > 0.0)
			{
				sourceShiftX = 0;
				drawingShiftX = AutodeskDrawHelper.CalculateDrawingShiftX(alignment, xShiftInPoints);
			}
			else if (xShiftInPoints < 0.0)
			{
				sourceShiftX = AutodeskDrawHelper.CalculateSourceShiftX(sourceImage, alignment, maxSourceWidth, xShiftInPoints);
				drawingShiftX = 0;
			}
			else
			{
				sourceShiftX = 0;
				drawingShiftX = 0;
			}
			if (yShiftInPoints > 0.0)
			{
				sourceShiftY = 0;
				drawingShiftY = AutodeskDrawHelper.CalculateDrawingShiftY(alignment, yShiftInPoints);
			}
			else if (yShiftInPoints < 0.0)
			{
				sourceShiftY = AutodeskDrawHelper.CalculateSourceShiftY(sourceImage, alignment, maxSourceHeight, yShiftInPoints);
				drawingShiftY = 0;
			}
			else
			{
				sourceShiftY = 0;
				drawingShiftY = 0;
			}
		}

		/// <summary>
		/// Left alignments never crop. Centre crops by the negated shift in WPF units. Right crops
		/// the source's excess over maxSourceWidth, rounded up, so a width of 500 against 420.3
		/// gives 80.
		/// </summary>
		private static int CalculateSourceShiftX(System.Drawing.Image sourceImage, ImageAlignment alignment, double maxSourceWidth, double xShiftInPoints)
		{
			int num;
			switch (alignment)
			{
				default:
				case ImageAlignment.TopLeft:
				case ImageAlignment.MiddleLeft:
				case ImageAlignment.BottomLeft:
					num = 0;
					break;
				case ImageAlignment.TopCentre:
				case ImageAlignment.Centre:
				case ImageAlignment.BottomCentre:
					num = AutodeskDrawHelper.PointsToWpfUnits(-xShiftInPoints);
					break;
				case ImageAlignment.TopRight:
				case ImageAlignment.MiddleRight:
				case ImageAlignment.BottomRight:
					num = (int)Math.Ceiling((double)sourceImage.Width - maxSourceWidth);
					break;
			}
			return num;
		}

		/// <summary>
		/// The vertical counterpart: top never crops, middle uses the negated shift, and bottom
		/// crops the height excess.
		/// </summary>
		private static int CalculateSourceShiftY(System.Drawing.Image sourceImage, ImageAlignment alignment, double maxSourceHeight, double yShiftInPoints)
		{
			switch (alignment)
			{
				default:
				case ImageAlignment.TopLeft:
				case ImageAlignment.TopCentre:
				case ImageAlignment.TopRight:
					return 0;
				case ImageAlignment.MiddleLeft:
				case ImageAlignment.Centre:
				case ImageAlignment.MiddleRight:
					return AutodeskDrawHelper.PointsToWpfUnits(-yShiftInPoints);
				case ImageAlignment.BottomLeft:
				case ImageAlignment.BottomCentre:
				case ImageAlignment.BottomRight:
					return (int)Math.Ceiling((double)sourceImage.Height - maxSourceHeight);
			}
		}

		/// <summary>
		/// Works in thousandths of an inch. Left gets no offset, centre gets the shift once and
		/// right gets it twice. A shift of 7.227 points gives 100 for centre and 200 for right.
		/// </summary>
		private static int CalculateDrawingShiftX(ImageAlignment alignment, double xShiftInPoints)
		{
			int num;
			switch (alignment)
			{
				default:
				case ImageAlignment.TopLeft:
				case ImageAlignment.MiddleLeft:
				case ImageAlignment.BottomLeft:
					num = 0;
					break;
				case ImageAlignment.TopCentre:
				case ImageAlignment.Centre:
				case ImageAlignment.BottomCentre:
					num = (int)Math.Ceiling(AutodeskDrawHelper.PointsToPage(xShiftInPoints));
					break;
				case ImageAlignment.TopRight:
				case ImageAlignment.MiddleRight:
				case ImageAlignment.BottomRight:
					num = (int)Math.Ceiling(AutodeskDrawHelper.PointsToPage(xShiftInPoints) * 2.0);
					break;
			}
			return num;
		}

		private static int CalculateDrawingShiftY(ImageAlignment alignment, double yShiftInPoints)
		{
			int num;
			switch (alignment)
			{
				default:
				case ImageAlignment.TopLeft:
				case ImageAlignment.TopCentre:
				case ImageAlignment.TopRight:
					num = 0;
					break;
				case ImageAlignment.MiddleLeft:
				case ImageAlignment.Centre:
				case ImageAlignment.MiddleRight:
					num = (int)Math.Ceiling(AutodeskDrawHelper.PointsToPage(yShiftInPoints));
					break;
				case ImageAlignment.BottomLeft:
				case ImageAlignment.BottomCentre:
				case ImageAlignment.BottomRight:
					// This rounds up before doubling, whereas the X version doubles before
					// rounding. For 0.5 page units, X right gives 1 but Y bottom gives 2.
					num = (int)Math.Ceiling(AutodeskDrawHelper.PointsToPage(yShiftInPoints)) * 2;
					break;
			}
			return num;
		}

		internal static double WpfUnitsToPoints(double wpfUnits)
		{
			// Uses 96 WPF units per inch and about 72.27 points per inch.
			return wpfUnits / 96.0 * 72.26999664306641;
		}

		internal static double OutputPixelsToWpfUnits(int pixels)
		{
			// Output pixels are taken at 300 per inch, so 300 pixels map to 96 WPF units.
			return (double)((double)pixels / 300.0 * 96.0);
		}

		internal static int PointsToOutputPixels(double points)
		{
			// Rounds up, so 1 point gives ceil(4.15) = 5 pixels.
			return (int)Math.Ceiling(points * 300.0 / 72.26999664306641);
		}

		internal static int PointsToWpfUnits(double points)
		{
			// Rounds up to a whole unit, so 10 points gives ceil(13.28) = 14.
			return (int)Math.Ceiling(points * 96.0 / 72.26999664306641);
		}

		internal static double PointsToInches(double points)
		{
			return points / 72.26999664306641;
		}

		internal static double PointsToPage(double points)
		{
			// Page units are thousandths of an inch, so 72.27 points gives 1000.
			return points * 1000.0 / 72.26999664306641;
		}

		internal static System.Drawing.Color GetBackgroundColor(StyleInfo styleInfo)
		{
			// A null style or an empty colour falls back to white.
			return styleInfo == null || styleInfo.BackgroundColor.IsEmpty ? System.Drawing.Color.White : styleInfo.BackgroundColor;
		}

		internal static bool IsRotated(PageItem pageItem)
		{
			// A missing angle counts as unrotated.
			return pageItem.ContentAngle.GetValueOrDefault() != 0.0;
		}

		internal static double CalculateCharacterHeightFromStyle(StyleInfo styleInfo)
		{
			Typeface typefaceFromStyleInfo = WpfHelper.TypefaceFromStyleInfo(styleInfo);
			return AutodeskDrawHelper.CalculateCharacterHeightFromFontSize(styleInfo.FontSize, typefaceFromStyleInfo.CapsHeight);
		}

		/// <summary>
		/// Font size times the typeface's cap-height fraction, plus 1 percent. A 10-point font with
		/// a fraction of 0.7 gives 7.07.
		/// </summary>
		internal static double CalculateCharacterHeightFromFontSize(double fontHeightPts, double capsHeight)
		{
			return fontHeightPts * capsHeight * 1.01;
		}
	}
}
