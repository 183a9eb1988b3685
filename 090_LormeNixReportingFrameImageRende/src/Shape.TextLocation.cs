/*
 * Works out where and how member labels are anchored when a frame image is drawn, and adds a few
 * lookups over the shape's members and joints. CalculateTextLocation and
 * CalculateTextLocationInside each pick an edge of the member and turn MemberTextSettings into
 * TextAlignment flags and an anchor point. Both then apply the user offsets, converted from points
 * to world units, and return the length of the chosen edge. Both use IsMemberTextRotated, and the
 * inside variant uses CalculateTextOffset and UpdateTextOffsetDelta to centre the label between
 * two edges. CalculateTextLocationInsideJointBlowup clips the member to the zoom frame and anchors
 * the label on the longest clipped edge lying on the frame, which CheckForEdge classifies.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.MathHelper.GeometryTools;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using System;

namespace LormeNix.Reporting.FrameImageRenderer
{
	internal partial class Shape : ILoggable
	{
		#region MemberText
		/// <summary>
		/// Calculates the member text location based on the member type.
		/// </summary>
		private double CalculateTextLocation(OutputContext output, Member member, MemberTextSettings textSettings, out uint textAlignment, out Vector2 textLocation)
		{
			// Out parameters must be assigned on every path; the PosiCenter branch below only
			// overwrites this when its line and intersection succeed, so a failed projection
			// leaves the label at Vector2.Origin.
			textLocation = Vector2.Origin;
			Vector2 start, end;
			// The vertical test is reused later, in the rotated offset branches, to flip which way
			// the perpendicular Y or X shift goes.
			bool isVerticalMember = member.IsVertical(false);
			if (isVerticalMember)
			{
				// Inside text on a vertical member runs between the two FindLineEnd points and is
				// centred vertically. Outside text uses the edge chosen by
				// FindFurthestEdgeFromApex, with true mapping to Bottom.
				if (!_options.MemberTextOnOutside)
				{
					start = member.FindLineEnd(0, false);
					end = member.FindLineEnd(1, false);
					textAlignment = TextAlignment.VerticalCenter;
				}
				else
				{
					// For vertical members a true result from FindFurthestEdgeFromApex means
					// Bottom; the general non-vertical case further down maps true to Top instead.
					textAlignment = FindFurthestEdgeFromApex(member, out start, out end) ? TextAlignment.Bottom : TextAlignment.Top;
				}
			}
			else if (member.MemberType == CutMemberType.TopChord)
			{
				// A top chord takes this branch whatever MemberTextOnOutside says, always using
				// FindLineEnd with false and bottom alignment.
				start = member.FindLineEnd(0, false);
				end = member.FindLineEnd(1, false);
				textAlignment = TextAlignment.Bottom;
			}
			else if (!_options.MemberTextOnOutside)
			{
				// Other non-vertical members with inside text pass true to FindLineEnd and anchor
				// the text by its top.
				start = member.FindLineEnd(0, true);
				end = member.FindLineEnd(1, true);
				textAlignment = TextAlignment.Top;
			}
			else
			{
				textAlignment = FindFurthestEdgeFromApex(member, out start, out end) ? TextAlignment.Top : TextAlignment.Bottom;
			}
			// Rotation is decided once here and drives both the horizontal alignment flag and how
			// the offsets below are applied.
			bool rotate = IsMemberTextRotated(member, textSettings);
			// PosiCenter on posi material is handled like Center, so the later PosiCenter branch
			// only ever runs for non-posi members.
			if (textSettings.Location == MemberTextLocation.Center || (textSettings.Location == MemberTextLocation.PosiCenter && member.IsMaterialPosi))
			{
				if (rotate)
				{
					textAlignment = textAlignment | TextAlignment.HorizontalCenter;
				}
				else
				{
					// Non-rotated text gets its horizontal flag from the edge's slope and the
					// vertical flag already chosen, not from the location setting.
					textAlignment = SetTextAlignmentForNonRotatedOutsideText(textAlignment, start, end);
				}
				// Midpoint of the edge, e.g. start (0,0) and end (10,4) give (5,2).
				textLocation = (start + end) / 2;
			}
			else if (textSettings.Location == MemberTextLocation.Start)
			{
				if (rotate)
				{
					textAlignment = textAlignment | TextAlignment.HorizontalLeft;
				}
				else
				{
					textAlignment = SetTextAlignmentForNonRotatedOutsideText(textAlignment, start, end);
				}
				// An edge whose ends are within 1 unit in X counts as vertical, so "start" is
				// picked by Y. With bottom alignment the higher-Y end is used, otherwise the
				// lower; e.g. (5,0) and (5,10) under Bottom give (5,10). Other edges use the end
				// with the smaller X.
				if (Tolerance.IsNearEqual(start.X, end.X, 1))
				{
					if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Bottom))
					{
						textLocation = (start.Y > end.Y) ? start : end;
					}
					else
					{
						textLocation = (start.Y < end.Y) ? start : end;
					}
				}
				else
				{
					textLocation = (start.X < end.X) ? start : end;
				}
			}
			else if (textSettings.Location == MemberTextLocation.End)
			{
				if (rotate)
				{
					textAlignment = textAlignment | TextAlignment.HorizontalRight;
				}
				else
				{
					textAlignment = SetTextAlignmentForNonRotatedOutsideText(textAlignment, start, end);
				}
				// Mirror of the Start case: for a near-vertical edge Bottom takes the lower-Y end
				// and other alignments the higher-Y end, otherwise the larger-X end is used.
				if (Tolerance.IsNearEqual(start.X, end.X, 1))
				{
					if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Bottom))
					{
						textLocation = (start.Y < end.Y) ? start : end;
					}
					else
					{
						textLocation = (start.Y > end.Y) ? start : end;
					}
				}
				else
				{
					textLocation = (start.X > end.X) ? start : end;
				}
			}
			else if (textSettings.Location == MemberTextLocation.PosiCenter)
			{
				textAlignment = textAlignment | TextAlignment.HorizontalCenter;
				// The centre of the member's largest panel is projected onto the line through
				// start and end by intersecting that line with its perpendicular through the
				// centre. A positive CalcLinePointPoint2 result is treated as a valid line.
				Vector2 center = FindCentreOfLargestPanel(member);
				LineEquation2 lineEquation = new LineEquation2();
				if (Legacy.CalcLinePointPoint2(ref lineEquation, start, end) > 0)
				{
					LineEquation2 perpendicularLine = new LineEquation2();
					Legacy.CalcLinePerpPoint(ref perpendicularLine, lineEquation, center, 0);
					Vector2 intersect = new Vector2();
					if (Legacy.IntersectLines(ref intersect, lineEquation, perpendicularLine))
					{
						textLocation = intersect;
					}
				}
			}
			// moves the text inside or outside the specified amount
			if (textSettings.Offset != 0)
			{
				// Offset is stored in points and converted to world units before it is added to
				// world coordinates.
				double offsetWU = output.ConvertPointsToWorldUnits(textSettings.Offset);
				if (rotate)
				{
					// Rotated text is shifted perpendicular to the member. The member's first
					// found line is used when available, else a line through start and end. X
					// always grows by |Beta|·offset, while the Y sign flips with the line's
					// quadrant, inverted again for vertical members.
					bool isValid = false;
					LineEquation2 lineEquation = new LineEquation2();
					if (member.HasFoundLines)
					{
						isValid = true;
						lineEquation = member.MemberLines[0].Line;
					}
					else
					{
						isValid = Legacy.CalcLinePointPoint2(ref lineEquation, start, end) > 0;
					}
					if (isValid)
					{
						Legacy.Quadrant quadrant = Legacy.ConvertLineToQuadrant(lineEquation);
						textLocation.X += Math.Abs(lineEquation.Beta) * offsetWU;
						if ((quadrant == Legacy.Quadrant.Quad1 || quadrant == Legacy.Quadrant.Quad3) ^ isVerticalMember)
						{
							textLocation.Y += Math.Abs(lineEquation.Alpha) * offsetWU;
						}
						else
						{
							textLocation.Y -= Math.Abs(lineEquation.Alpha) * offsetWU;
						}
					}
				}
				else
				{
					// Non-rotated text is moved purely along X by the converted offset.
					textLocation.X += offsetWU;
				}
			}
			// moves the text up or down specified amount
			if (textSettings.VerticalOffset != 0)
			{
				// VerticalOffset works like Offset but along the other axis: Y grows by
				// |Alpha|·offset for rotated text with the X sign chosen by quadrant and
				// verticality, and non-rotated text moves purely in Y.
				double vOffsetWU = output.ConvertPointsToWorldUnits(textSettings.VerticalOffset);
				if (rotate)
				{
					bool isValid = false;
					LineEquation2 lineEquation = new LineEquation2();
					if (member.HasFoundLines)
					{
						isValid = true;
						lineEquation = member.MemberLines[0].Line;
					}
					else
					{
						isValid = Legacy.CalcLinePointPoint2(ref lineEquation, start, end) > 0;
					}
					if (isValid)
					{
						Legacy.Quadrant quadrant = Legacy.ConvertLineToQuadrant(lineEquation);
						textLocation.Y += Math.Abs(lineEquation.Alpha) * vOffsetWU;
						if ((quadrant == Legacy.Quadrant.Quad1 || quadrant == Legacy.Quadrant.Quad3) ^ isVerticalMember)
						{
							textLocation.X -= Math.Abs(lineEquation.Beta) * vOffsetWU;
						}
						else
						{
							textLocation.X += Math.Abs(lineEquation.Beta) * vOffsetWU;
						}
					}
				}
				else
				{
					textLocation.Y += vOffsetWU;
				}
			}
			// The returned value is the length of the chosen edge, independent of where the label
			// ended up.
			return Legacy.GetDistPointPoint(start, end);
		}

		/// <summary>
		/// Checks whether member text should be rotated in the overall image.
		/// </summary>
		/// <remarks>
		/// <para>The passed in setting is checked against the diagram options to determine whether the global rotation setting
		///   has been overridden. When the setting is default we retrieve the current global setting from options class.</para>
		///	 <para>If this value is TRUE, the global rotation option setting has been ignored.</para>
		/// </remarks>
		/// <returns>TRUE if text should be rotated. Otherwise false.</returns>
		private bool IsMemberTextRotated(Member member, MemberTextSettings textSettings)
		{
			bool rotate;
			// Global defers to the member's own rule against the diagram options; explicit Rotated
			// and NotRotated override it, and any unlisted value falls back to not rotated.
			switch (textSettings.Orientation)
			{
				case MemberTextOrientation.Global:
					rotate = member.IsTextRotated(_options);
					break;
				case MemberTextOrientation.Rotated:
					rotate = true;
					break;
				case MemberTextOrientation.NotRotated:
					rotate = false;
					break;
				default:
					rotate = false;
					break;
			}
			return rotate;
		}

		/// <summary>
		/// Sets text alignment for non-rotated text.
		/// </summary>
		/// <returns>Updated text alignment flag value.</returns>
		private static uint SetTextAlignmentForNonRotatedOutsideText(uint textAlignment, Vector2 start, Vector2 end)
		{
			// The slope of start→end picks the horizontal flag: a near-zero angle centres the
			// text. A positive angle gives left for bottom-aligned text and right otherwise, and a
			// negative angle reverses that, so the text sits toward the end that rises away from
			// it.
			double angle = Legacy.GetLineAngle(new LineEquation2(start, end));
			if (Tolerance.IsNearEqual(angle, 0.0))
			{
				textAlignment |= TextAlignment.HorizontalCenter;
			}
			else if (angle > 0)
			{
				if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Bottom))
				{
					textAlignment |= TextAlignment.HorizontalLeft;
				}
				else
				{
					textAlignment |= TextAlignment.HorizontalRight;
				}
			}
			else
			{
				if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Bottom))
				{
					textAlignment |= TextAlignment.HorizontalRight;
				}
				else
				{
					textAlignment |= TextAlignment.HorizontalLeft;
				}
			}
			return textAlignment;
		}

		/// <summary>
		/// Calculates the member text location based on the member type.
		/// </summary>
		private double CalculateTextLocationInside(OutputContext output, Member member, string text, MemberTextSettings textSettings, out uint textAlignment, out Vector2 textLocation)
		{
			// The anchor starts at the origin with bottom alignment; the location setting below
			// ORs in a horizontal flag.
			textLocation = Vector2.Origin;
			textAlignment = TextAlignment.Bottom;
			bool rotated = IsMemberTextRotated(member, textSettings);
			// compute text height in world units
			Font font;
			// Text height is measured with the standard font at zero angle and the setting's size.
			// CurrentFont is swapped in only for CalculateTextExtent and then restored, so later
			// drawing keeps the caller's font.
			output.GetFont(out font, FontList.Standard);
			font.Angle = 0.0;
			font.Height = textSettings.TextSize;
			Font org = output.CurrentFont;
			output.CurrentFont = font;
			Size textDim = output.CalculateTextExtent(text);
			output.CurrentFont = org;
			// Extent is in output units; dividing by WorldUnitsScale gives the label height in the
			// member's world coordinates.
			double labelHeightInWU = textDim.Height / output.WorldUnitsScale;

			// determine the location of inside text
			LineEquation2 edge0 = new LineEquation2();
			LineEquation2 edge1 = new LineEquation2();
			LineEquation2 selectedEdge;
			Vector2 start = Vector2.Origin;
			Vector2 end = Vector2.Origin;
			Vector2 offsetDelta = Vector2.Origin;
			// Posi members with found lines use the two stored member lines. Other members build
			// edge0 from the first and last points and edge1 from the pair at End0Points. If
			// neither edge pair can be built, the label is placed at the first point with no
			// centring delta.
			if (member.IsMaterialPosi && member.HasFoundLines)
			{
				edge0 = member.MemberLines[0].Line;
				edge1 = member.MemberLines[1].Line;
				Member.MemberLine memberLine = member.MemberLines[1];
				// The parallel through the start of the second line gives a comparable Distance on
				// edge0's orientation, so the two edges can be measured against each other.
				LineEquation2 parallelLine = edge0.CreateParallelThroughPoint(memberLine.Segment.Start);
				double offset = Shape.CalculateTextOffset(rotated, labelHeightInWU, ref edge0, ref parallelLine);
				// The edge with the larger Distance is chosen, and its segment supplies start and
				// end for the placement below.
				if (edge0.Distance > parallelLine.Distance)
				{
					selectedEdge = edge0;
					memberLine = member.MemberLines[0];
					start = memberLine.Segment.Start;
					memberLine = member.MemberLines[0];
					end = memberLine.Segment.End;
				}
				else
				{
					selectedEdge = edge1;
					memberLine = member.MemberLines[1];
					start = memberLine.Segment.Start;
					memberLine = member.MemberLines[1];
					end = memberLine.Segment.End;
				}
				Shape.UpdateTextOffsetDelta(offset, rotated, labelHeightInWU, selectedEdge, ref offsetDelta);
			}
			else if (Legacy.CalcLinePointPoint2(ref edge0, member.Points[0], member.Points[member.NumberOfPoints - 1]) > 0 &&
				Legacy.CalcLinePointPoint2(ref edge1, member.Points[member.End0Points - 1], member.Points[member.End0Points]) > 0)
			{
				// Half the gap between the two edges, less the label height when rotated, becomes
				// the shift that centres the label between them.
				double offset = Shape.CalculateTextOffset(rotated, labelHeightInWU, ref edge0, ref edge1);
				if (Tolerance.IsNearZero(edge0.Beta))
				{
					if (edge0.Distance > edge1.Distance)
					{
						selectedEdge = edge0;
						start = member.Points[0];
						end = member.Points[member.NumberOfPoints - 1];
					}
					else
					{
						selectedEdge = edge1;
						start = member.Points[member.End0Points - 1];
						end = member.Points[member.End0Points];
					}
				}
				else if (edge0.Distance > edge1.Distance)
				{
					selectedEdge = edge0;
					start = member.Points[0];
					end = member.Points[member.NumberOfPoints - 1];
				}
				else
				{
					selectedEdge = edge1;
					start = member.Points[member.End0Points - 1];
					end = member.Points[member.End0Points];
				}
				Shape.UpdateTextOffsetDelta(offset, rotated, labelHeightInWU, selectedEdge, ref offsetDelta);
			}
			else
			{
				textLocation = member.Points[0];
			}
			// Non-vertical edges are ordered left to right so Start means the left end and End the
			// right end; near-vertical edges keep their order.
			if (!Tolerance.IsNearEqual(start.X, end.X) && start.X > end.X)
			{
				Vector2 temp = start;
				start = end;
				end = temp;
			}

			// Records how far along start→end the anchor lies (0 start, 0.5 centre, 1 end) for the
			// perpendicular vertical-offset step below.
			double textLocationRatio = 0.0;
			if (textSettings.Location == MemberTextLocation.Center || (textSettings.Location == MemberTextLocation.PosiCenter && member.IsMaterialPosi))
			{
				textAlignment = textAlignment | GraphicsHelperTextAlignment.HorizontalCenter;
				textLocation = (start + end) / 2;
				textLocationRatio = 0.5;
			}
			else if (textSettings.Location == MemberTextLocation.Start)
			{
				textAlignment = textAlignment | GraphicsHelperTextAlignment.HorizontalLeft;
				textLocation = start;
			}
			else if (textSettings.Location == MemberTextLocation.End)
			{
				textAlignment = textAlignment | GraphicsHelperTextAlignment.HorizontalRight;
				textLocation = end;
				textLocationRatio = 1.0;
			}
			else if (textSettings.Location == MemberTextLocation.PosiCenter)
			{
				textAlignment = textAlignment | GraphicsHelperTextAlignment.HorizontalCenter;
				Vector2 center = FindCentreOfLargestPanel(member);
				LineEquation2 lineEquation = new LineEquation2();
				if (Legacy.CalcLinePointPoint2(ref lineEquation, start, end) > 0)
				{
					LineEquation2 perpendicularLine = new LineEquation2();
					Legacy.CalcLinePerpPoint(ref perpendicularLine, lineEquation, center, 0);
					Vector2 intersect = new Vector2();
					if (Legacy.IntersectLines(ref intersect, lineEquation, perpendicularLine))
					{
						textLocation = intersect;
					}
				}
			}

			// moves the text inside or outside the specified amount
			if (textSettings.Offset != 0)
			{
				double offsetWU = output.ConvertPointsToWorldUnits(textSettings.Offset);
				LineSegment2 memberLine = new LineSegment2(start, end);
				// Scales the edge direction to a length of offsetWU, so Offset slides the label
				// along the member; e.g. direction (3,4) with offsetWU 10 adds (6,8).
				double parallelScale = offsetWU / memberLine.Direction.Magnitude;
				Vector2 delta = memberLine.Direction * parallelScale;
				textLocation = textLocation + delta;
			}
			// moves the text up or down specified amount
			if (textSettings.VerticalOffset != 0)
			{
				double vOffsetWU = -output.ConvertPointsToWorldUnits(textSettings.VerticalOffset);
				LineSegment2 memberLine = new LineSegment2(start, end);
				// The location is rebuilt from textLocationRatio and the perpendicular distance,
				// replacing the position computed so far, including the Offset slide above.
				textLocation = memberLine.CalculatePerpendicularPoint(textLocationRatio, vOffsetWU);
			}
			// The centring delta between the two edges is added last, after both user offsets.
			textLocation = textLocation + offsetDelta;
			return Legacy.GetDistPointPoint(start, end);
		}

		/// <summary>
		/// Calculates the offset from the edge to the text.
		/// </summary>
		private static double CalculateTextOffset(bool isTextRotated, double labelHeightInWU, ref LineEquation2 edge1, ref LineEquation2 edge2)
		{
			// The Distance difference is scaled by the length of (Alpha, Beta). For example
			// Distances 10 and 4 with Alpha 0 and Beta 1 give 6; rotated text with label height 2
			// then gets (6−2)/2 = 2, non-rotated text gets 3.
			double distance = edge1.Distance - edge2.Distance;
			distance = Math.Sqrt(distance * edge1.Alpha * (distance * edge1.Alpha) + distance * edge1.Beta * (distance * edge1.Beta));
			double offset;
			if (isTextRotated)
			{
				offset = (distance - labelHeightInWU) / 2;
			}
			else
			{
				offset = distance / 2;
			}
			return offset;
		}

		/// <summary>
		/// Updates text offset delta.
		/// </summary>
		private static void UpdateTextOffsetDelta(double offset, bool isTextRotated, double labelHeightInWU, LineEquation2 edgeLine, ref Vector2 delta)
		{
			// The shift is taken along the edge's (Alpha, Beta) direction. Non-rotated text also
			// rises by half its height; e.g. offset 3, Beta 1, label height 2 give (0, 4).
			delta.X = offset * edgeLine.Alpha;
			delta.Y = offset * edgeLine.Beta;
			if (!isTextRotated)
			{
				delta.Y += labelHeightInWU / 2;
			}
		}

		/// <summary>
		/// Calculate text location for a joint blow-up.
		/// </summary>
		private double CalculateTextLocationInsideJointBlowup(OutputContext output, ref ImageTextSettings textSettings, Member member, string text)
		{
			// Starts centred on both axes; this flag remains if no frame edge is found below.
			textSettings.Flag = GraphicsHelperTextAlignment.VerticalCenter | GraphicsHelperTextAlignment.HorizontalCenter;
			output.CalculateTextExtent(text);
			// A clip rectangle narrower or shorter than 0.5 yields 0 with only the default flag
			// set.
			if (Tolerance.IsNearEqual(_clipRectangle.Width, 0.0, 0.5) ||
				Tolerance.IsNearEqual(_clipRectangle.Height, 0.0, 0.5))
			{
				return 0;
			}
			Polygon memberPolygon = new Polygon(member.Points);
			// The zoom rectangle is multiplied by (1, −1) before clipping the member polygon; if
			// clipping fails the method returns 6 and leaves the location untouched.
			Rectangle frameRectangle = _zoomRectangle * new Vector2(1, -1);
			if (!memberPolygon.ClipToRectangle(frameRectangle, out Polygon clippedPoints))
			{
				return 6;
			}
			// calculate text extent
			Font font;
			output.GetFont(out font, FontList.Standard);
			font.Height = textSettings.TextSize;
			// The font is cloned after its height is set so the size change is applied to the copy
			// that becomes CurrentFont; the original font is restored straight after measuring.
			font = font.Clone() as Font;
			Font orgFont = output.CurrentFont;
			output.CurrentFont = font;
			// The width of two characters in world units is the gap kept from the frame edge, and
			// half the text height feeds the rotation corrections.
			Size charSize = output.CalculateTextExtent("XX");
			charSize.Width /= output.WorldUnitsScale;
			charSize.Height /= output.WorldUnitsScale;
			output.CurrentFont = orgFont;
			font = null;
			double widthRatio = charSize.Width;
			double heightRatio = charSize.Height / 2;
			double radAngle = Angle.DegreesToRadians(textSettings.Angle);
			double cos = Math.Cos(radAngle);
			double sin = Math.Sin(radAngle);
			// For text at the given angle, xDiff and yDiff split half the text height into X and Y
			// parts; e.g. 90° gives xDiff = heightRatio and yDiff = 0.
			double xDiff = Math.Abs(heightRatio * sin);
			double yDiff = Math.Abs(heightRatio * cos);
			double maxX;
			double maxY;
			// maxX and maxY are how far the two-character width reaches along each axis at this
			// angle. Near 0° only X is used, near ±90° only Y, and e.g. 45° gives maxX = maxY =
			// widthRatio.
			if (Tolerance.IsNearZero(sin))
			{
				maxX = widthRatio;
				maxY = 0;
			}
			else if (Tolerance.IsNearZero(cos))
			{
				maxX = 0;
				maxY = widthRatio;
			}
			else
			{
				double tan = Math.Tan(radAngle);
				maxX = Math.Abs(widthRatio / tan);
				maxY = Math.Abs(widthRatio * tan);
			}
			// find the best location for the text
			Vector2Collection blPoints = new Vector2Collection(4) { new Vector2(frameRectangle.X, frameRectangle.Y), new Vector2(frameRectangle.ExtremeX, frameRectangle.Y), new Vector2(frameRectangle.X, frameRectangle.ExtremeY), new Vector2(frameRectangle.ExtremeX, frameRectangle.ExtremeY) };
			// corners[i] is true when frame corner i lies within 1 unit of a clipped polygon
			// point. The order is (X,Y), (ExtremeX,Y), (X,ExtremeY), (ExtremeX,ExtremeY), and a
			// set corner skips the maxX or maxY shift for that side below.
			bool[] corners = new bool[blPoints.Count];
			foreach (Vector2 polyPoint in clippedPoints.Points)
			{
				for (int ib = 0; ib < blPoints.Count; ib++)
				{
					if (blPoints[ib].IsNearEqual(polyPoint, 1) && !corners[ib])
					{
						corners[ib] = true;
					}
				}
			}

			Vector2 start = Vector2.Origin;
			Vector2 end = Vector2.Origin;
			double longestLength = 0;
			ObjectPoint foundEdge = ObjectPoint.None;
			// Each clipped edge, including the closing edge from the last point to the first, is
			// tested for lying on the frame. The longest such edge wins; on a tie within 0.0001 a
			// TopRight edge replaces a TopLeft one, but no other tie changes the choice.
			for (int ia = 0; ia < clippedPoints.Points.Count; ia++)
			{
				Vector2 point1 = clippedPoints.Points[ia];
				Vector2 point2;
				if (ia == clippedPoints.Points.Count - 1)
				{
					point2 = clippedPoints.Points[0];
				}
				else
				{
					point2 = clippedPoints.Points[ia + 1];
				}

				double edgeLength;
				ObjectPoint edge = CheckForEdge(point1, point2, blPoints, out edgeLength);
				if (edge != ObjectPoint.None)
				{
					if (Tolerance.IsNearEqual(edgeLength, longestLength, 0.0001))
					{
						if (edge == ObjectPoint.TopRight && foundEdge == ObjectPoint.TopLeft)
						{
							start = point1;
							end = point2;
							foundEdge = edge;
						}
					}
					else if (edgeLength > longestLength)
					{
						start = point1;
						end = point2;
						foundEdge = edge;
						longestLength = edgeLength;
					}
				}
			}
			bool setXYAdjustments = true;
			if (foundEdge != ObjectPoint.None)
			{
				// The label starts at the midpoint of the chosen frame edge and is then pushed
				// inward by the two-character width, with alignment and corner-dependent shifts
				// chosen by which edge it is and the sign of the angle.
				textSettings.Location = (start + end) / 2;
				switch (foundEdge)
				{
					case ObjectPoint.TopLeft:
						textSettings.Flag = GraphicsHelperTextAlignment.VerticalTop;
						textSettings.Location.X += widthRatio;
						if (radAngle >= 0)
						{
							textSettings.Flag |= GraphicsHelperTextAlignment.HorizontalLeft;
							if (!corners[2])
							{
								textSettings.Location.Y -= maxY;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X -= xDiff;
								textSettings.Location.Y -= yDiff;
							}
						}
						else
						{
							textSettings.Flag = GraphicsHelperTextAlignment.VerticalBottom | GraphicsHelperTextAlignment.HorizontalLeft;
							if (!corners[0])
							{
								textSettings.Location.Y += maxY;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X -= xDiff;
								textSettings.Location.Y += yDiff;
							}
						}
						break;
					case ObjectPoint.TopRight:
						textSettings.Flag = GraphicsHelperTextAlignment.HorizontalRight;
						textSettings.Location.X -= widthRatio;
						if (radAngle >= 0)
						{
							textSettings.Flag |= GraphicsHelperTextAlignment.VerticalBottom;
							if (!corners[1])
							{
								textSettings.Location.Y += maxY;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X += xDiff;
								textSettings.Location.Y += yDiff;
							}
						}
						else
						{
							textSettings.Flag |= GraphicsHelperTextAlignment.VerticalTop;
							if (!corners[3])
							{
								textSettings.Location.Y -= maxY;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X += xDiff;
								textSettings.Location.Y -= yDiff;
							}
						}
						break;
					case ObjectPoint.BottomLeft:
						textSettings.Flag = GraphicsHelperTextAlignment.VerticalTop | GraphicsHelperTextAlignment.HorizontalCenter;
						// rotating the text will cause text to cover the edges!!
						textSettings.Location.Y += widthRatio;
						// Exact comparison with zero; any tiny non-zero angle takes one of the
						// rotated branches instead.
						if (radAngle == 0)
						{
							if (setXYAdjustments)
							{
								textSettings.Location.Y -= yDiff;
							}
						}
						else if (radAngle > 0)
						{
							if (!corners[1])
							{
								textSettings.Location.X -= maxX;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X -= xDiff;
								textSettings.Location.Y -= yDiff;
							}
						}
						else if (radAngle < 0)
						{
							// Angles within 0.01 rad of −90° get centred vertical alignment with
							// right alignment instead of top-left.
							if (Tolerance.IsNearEqual(Math.Abs(radAngle), Math.PI / 2, 0.01))
							{
								textSettings.Flag = GraphicsHelperTextAlignment.VerticalCenter | GraphicsHelperTextAlignment.HorizontalRight;
							}
							else
							{
								textSettings.Flag = GraphicsHelperTextAlignment.VerticalTop | GraphicsHelperTextAlignment.HorizontalLeft;
							}
							if (!corners[0])
							{
								textSettings.Location.X += maxX;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X += xDiff;
								textSettings.Location.Y -= yDiff;
							}
						}
						break;
					case ObjectPoint.BottomRight:
						textSettings.Flag = GraphicsHelperTextAlignment.VerticalBottom | GraphicsHelperTextAlignment.HorizontalCenter;
						// rotating the text will cause text to cover the edges!!
						textSettings.Location.Y -= widthRatio;
						if (radAngle == 0)
						{
							if (setXYAdjustments)
							{
								textSettings.Location.Y += yDiff;
							}
						}
						else if (radAngle > 0)
						{
							textSettings.Flag = GraphicsHelperTextAlignment.VerticalBottom;
							if (!corners[2])
							{
								textSettings.Location.X += maxX;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X += xDiff;
								textSettings.Location.Y += yDiff;
							}
						}
						else if (radAngle < 0)
						{
							// As on the other horizontal edge, angles within 0.01 rad of −90°
							// change the alignment flag.
							if (Tolerance.IsNearEqual(Math.Abs(radAngle), Math.PI / 2, 0.01))
							{
								textSettings.Flag = GraphicsHelperTextAlignment.VerticalTop;
							}
							else
							{
								textSettings.Flag = GraphicsHelperTextAlignment.VerticalBottom | GraphicsHelperTextAlignment.HorizontalRight;
							}
							if (!corners[3])
							{
								textSettings.Location.X -= maxX;
							}
							if (setXYAdjustments)
							{
								textSettings.Location.X -= xDiff;
								textSettings.Location.Y += yDiff;
							}
						}
						break;
				}
			}
			// Returns 0 whether or not an edge on the frame was found.
			return 0;
		}

		/// <summary>
		/// Checks the patterns of the edge line for specified zoomPoints.
		/// </summary>
		private static ObjectPoint CheckForEdge(Vector2 point1, Vector2 point2, Vector2Collection zoomPoints, out double edgeLength)
		{
			edgeLength = 0;
			ObjectPoint foundEdge = ObjectPoint.None;
			// Edges within 0.5 in X are vertical and classified by point1's X against the frame's
			// X (TopLeft) or ExtremeX (TopRight). Edges within 0.5 in Y are horizontal and
			// classified by Y against the frame's Y (BottomLeft) or ExtremeY (BottomRight). Only
			// point1 is compared, and an off-frame edge returns None with its length still set.
			if (Tolerance.IsNearEqual(point1.X, point2.X, 0.5))
			{
				edgeLength = Math.Abs(point1.Y - point2.Y);
				if (Tolerance.IsNearEqual(point1.X, zoomPoints[0].X, 0.5))
				{
					foundEdge = ObjectPoint.TopLeft;
				}
				else if (Tolerance.IsNearEqual(point1.X, zoomPoints[3].X, 0.5))
				{
					foundEdge = ObjectPoint.TopRight;
				}
			}
			else if (Tolerance.IsNearEqual(point1.Y, point2.Y, 0.5))
			{
				edgeLength = Math.Abs(point2.X - point1.X);
				if (Tolerance.IsNearEqual(point1.Y, zoomPoints[0].Y, 0.5))
				{
					foundEdge = ObjectPoint.BottomLeft;
				}
				else if (Tolerance.IsNearEqual(point1.Y, zoomPoints[3].Y, 0.5))
				{
					foundEdge = ObjectPoint.BottomRight;
				}
			}
			return foundEdge;
		}

		/// <summary>
		/// Determines whether the passed in member is attached to a joint.
		/// </summary>
		private bool IsMemberPartOfJoint(Member member, int jointId)
		{
			// A joint id with no matching joint reports no overlap rather than failing.
			Joint joint = FindJoint(jointId);
			bool overlap = false;
			if (joint != null)
			{
				overlap = joint.IsPolygonPresent(member);
			}
			return overlap;
		}

		/// <summary>
		/// Tries to find top chord member within joint data for specified side.
		/// </summary>
		private bool TryFindTopChordMember(int side, out string memberId)
		{
			bool found = false;
			Vector2 extremity = Vector2.Origin;
			memberId = string.Empty;
			foreach (Member shapeMember in _members)
			{
				if (shapeMember.MemberType == CutMemberType.TopChord)
				{
					Vector2 shapeExtremity;
					// Side 0 keeps the top chord with the smallest leftmost X; any other side
					// keeps the largest rightmost X. The comparisons let the first member found
					// win ties, and memberId stays empty when there is no top chord.
					switch (side)
					{
						case 0:
							shapeExtremity = shapeMember.GetExtremity(ExtremityType.Leftmost, true);
							if (found && shapeExtremity.X >= extremity.X)
							{
								continue;
							}
							extremity = shapeExtremity;
							memberId = shapeMember.Id;
							found = true;
							break;
						case 1:
						default:
							shapeExtremity = shapeMember.GetExtremity(ExtremityType.Rightmost, true);
							if (found && shapeExtremity.X <= extremity.X)
							{
								continue;
							}
							extremity = shapeExtremity;
							memberId = shapeMember.Id;
							found = true;
							break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Updates scab connector data.
		/// </summary>
		private void UpdateJointScabData(int jointId, int numberConnectorsInRow, int numberOfRows, double connectorSpacing, double rowSpacing)
		{
			// Non-positive connector or row counts leave every joint unchanged.
			if (numberConnectorsInRow <= 0 || numberOfRows <= 0)
			{
				return;
			}
			foreach (Joint shapeJoint in _joints)
			{
				// Only the first joint with a matching id is initialised; an unknown id changes
				// nothing.
				if (shapeJoint.Id == jointId)
				{
					shapeJoint.InitialiseScabConnectionData(numberConnectorsInRow, numberOfRows, connectorSpacing, rowSpacing);
					return;
				}
			}
		}
	}
}
#endregion
