/*
 * Turns geometry found on the diagram's main shape, and for analog points the analog helper, into
 * dimension points and angle marks added to a Dimension. Most methods follow the same path: build
 * a DimPoint template from the point options, set its tick length, data, line angle in degrees and
 * text orientation, then ask _mainShape for positions. Each position is stored raw as the original
 * position and, in several branches, passed through AlterCoordinate for the drawn position. The
 * template is then cloned into the dimension. Settings are read from PointOptions by string key
 * with defaults, and branches depend on the declared order of DimensionOrientation values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.GraphicsHelperAbstraction;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.Settings.Fonts;
using LormeNix.Reporting.FrameImageHelper.Settings.Outputs;
using LormeNix.Reporting.FrameImageHelper.TypeHelpers;
using LormeNix.Reporting.SystemHelper.Logging;
using LormeNix.Reporting.Utilities.ExtensionMethods.SystemExtensions;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.FrameImageHelper.Extensions;
using LormeNix.Reporting.FrameImageHelper.Settings.FrameImageOptions;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Represents a ReportDiagram.
	/// </summary>
	internal partial class Diagram : ILoggable
	{
		/// <summary>
		/// Adds the joint points.
		/// </summary>
		/// <param name="dimension">The dimension to which these points are attached.</param>
		/// <param name="jointStyle">Describes the joint for which points are to be found.</param>
		/// <param name="memberType">Defines whether we are interested in top chords or the bottom chords.</param>
		/// <param name="dimensionInfo">The dimension information used to control the point output.</param>
		private void AddJointPoints(Dimension dimension,
			JointType jointStyle,
			CutMemberType memberType,
			DimensionPointOptions dimensionInfo,
			Shape.MemberTerminationCheck terminationCheck,
			bool jointSpliceCheck)
		{
			//First locate the member control option overrides for these points.
			DimPoint pa = new DimPoint(dimensionInfo);

			// Update the tick length
			UpdateTickLengths(dimension.Orientation, pa);

			pa.InitialiseData(dimensionInfo);
			pa.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			pa.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			// Filter the joints if needed
			_mainShape.FindJointPoints(dimensionInfo,
				memberType, jointStyle, terminationCheck, jointSpliceCheck, out Vector2Collection joints, out List<String> memberIDs);

			//Now add the dimension points if there are any
			if (joints.Count > 0)
			{
				Vector2 p = joints[0];
				// ProjectToBC defaults to false; when set, each joint's X is used to look up a
				// bottom chord point, and the out value replaces the joint.
				bool projectToBottomChord = dimensionInfo.PointOptions.GetBoolPropertyValue("ProjectToBC", false);
				if (projectToBottomChord)
				{
					_mainShape.TryFindBottomChordIntersect(p.X, false, false, out p);
				}
				// The unaltered joint is kept as the original position, while AlterCoordinate
				// gives the orientation-adjusted position the dimension draws with.
				pa.UpdateOriginalPosition(p, true);
				p = AlterCoordinate(dimension.Orientation, p);
				pa.UpdateCoordinatePosition(p);
				pa.MemberId = memberIDs[0];

				// The mid-text state computed here applies to the first joint only; every later
				// joint has ToggleMidText reset to 0 inside the loop.
				bool textPointOutput = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, pa);

				// This relies on enum order: only orientations declared before LeftStandOff take
				// this branch.
				if (dimension.Orientation < DimensionOrientation.LeftStandOff)
				{
					string thisMemberid = string.Empty;

					// Points are added one step behind the index: each pass adds pa as it stood
					// for joint i-1, then moves pa to joint i. For 3 joints, joints 0 and 1 are
					// added in the loop and joint 2 after it; with one joint the loop never runs.
					for (int i = 1; i < joints.Count; i++)
					{
						dimension.AddPoint(pa.Clone() as DimPoint);
						p = joints[i]; //may look like we are accessing wrongly vector2[0] has more information
						thisMemberid = memberIDs[i];
						pa.MemberId = thisMemberid;
						pa.ToggleMidText = 0;
						if (projectToBottomChord)
						{
							_mainShape.TryFindBottomChordIntersect(p.X, false, false, out p);
						}
						pa.UpdateOriginalPosition(p, true);
						p = AlterCoordinate(dimension.Orientation, p);
						pa.UpdateCoordinatePosition(p);
					}

					// With mid text on, the last joint is added twice, first with ToggleMidText 1
					// and then, below, with 2; otherwise it is added once with its current marker.
					if (textPointOutput)
					{
						pa.ToggleMidText = 1;
						dimension.AddPoint(pa.Clone() as DimPoint);
						pa.ToggleMidText = 2;
					}
					dimension.AddPoint(pa.Clone() as DimPoint);
				}
				else
				{
					// This branch starts again from joints[0], overwriting the position set above.
					// The projection passes true as its second argument, and each point is stored
					// as both original and coordinate position without AlterCoordinate.
					Vector2 p2 = joints[0];
					pa.MemberId = memberIDs[0];
					if (projectToBottomChord)
					{
						_mainShape.TryFindBottomChordIntersect(p2.X, true, false, out p2);
					}
					pa.UpdateOriginalPosition(p2, true);
					pa.UpdateCoordinatePosition(p2);
					// Same one-behind loop as above, so the last joint is added after the loop.
					for (int i = 1; i < joints.Count; i++)
					{
						dimension.AddPoint(pa.Clone() as DimPoint);
						p2 = joints[i];
						pa.ToggleMidText = 0;
						pa.MemberId = memberIDs[i];
						if (projectToBottomChord)
						{
							_mainShape.TryFindBottomChordIntersect(p2.X, true, false, out p2);
						}
						pa.UpdateOriginalPosition(p2, true);
						pa.UpdateCoordinatePosition(p2);
					}

					// Gives the same pair of final points, markers 1 then 2, as the other
					// orientation branch.
					if (textPointOutput)
					{
						pa.ToggleMidText = 1;
						dimension.AddPoint(pa.Clone() as DimPoint);
						pa.ToggleMidText = 2;
					}
					dimension.AddPoint(pa.Clone() as DimPoint);
				}
			}
		}


		/// <summary>
		/// Adds the analog points.
		/// </summary>
		/// <param name="dimension">The dimension to which these points are attached.</param>
		/// <param name="pointStyle">Defines whether we are interested in max, average  or min analog values.</param>
		/// <param name="memberType">Defines whether we are interested in top chords or the bottom chords.</param>
		/// <param name="dimensionInfo">The dimension information used to control the point output.</param>
		private void AddAnalogPoints(Dimension dimension,
			AnalogPointStyle pointStyle,
			CutMemberType memberType,
			DimensionPointOptions dimensionInfo)
		{
			// AnalogPoints defaults to DistanceCornerToCorner and, with the chord type and style,
			// decides which points the analog helper returns.
			AnalogPoints analogPoints = dimensionInfo.PointOptions.GetEnumPropertyValue<AnalogPoints>("AnalogPoints", AnalogPoints.DistanceCornerToCorner);

			//First locate the member control option overrides for these points.
			DimPoint pa = new DimPoint(dimensionInfo);

			// Update the tick length
			UpdateTickLengths(dimension.Orientation, pa);

			pa.InitialiseData(dimensionInfo);
			pa.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			pa.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			// points and memberIDs are read index by index together below, so both lists must be
			// the same length.
			_analog.FindAnalogPoints(_mainShape, analogPoints, memberType, pointStyle, out Vector2Collection points, out List<String> memberIDs);

			//Now add the dimension points if there are any
			if (points.Count > 0)
			{
				Vector2 p = points[0];

				pa.UpdateOriginalPosition(p, true);
				p = AlterCoordinate(dimension.Orientation, p);
				pa.UpdateCoordinatePosition(p);
				pa.MemberId = memberIDs[0];

				bool textPointOutput = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, pa);

				if (dimension.Orientation < DimensionOrientation.LeftStandOff)
				{
					string thisMemberid = string.Empty;

					// Same one-behind loop as in AddJointPoints: each pass adds pa for point i-1
					// and then moves it to point i, so the last point is added after the loop.
					for (int i = 1; i < points.Count; i++)
					{
						dimension.AddPoint(pa.Clone() as DimPoint);
						p = points[i]; //may look like we are accessing wrongly vector2[0] has more information
						thisMemberid = memberIDs[i];
						pa.MemberId = thisMemberid;
						pa.ToggleMidText = 0;
						pa.UpdateOriginalPosition(p, true);
						p = AlterCoordinate(dimension.Orientation, p);
						pa.UpdateCoordinatePosition(p);
					}

					// Unlike joint points, only one final point is added here, and with mid text
					// on it carries marker 2.
					if (textPointOutput)
					{
						pa.ToggleMidText = 2;
					}
					dimension.AddPoint(pa.Clone() as DimPoint);
				}
				else
				{
					// Restarts from points[0] and stores each point unaltered as both coordinate
					// and original position; AlterCoordinate is not applied in this branch.
					Vector2 p2 = points[0];
					pa.MemberId = memberIDs[0];
					pa.UpdateCoordinatePosition(p2);
					pa.UpdateOriginalPosition(p2, true);
					for (int i = 1; i < points.Count; i++)
					{
						dimension.AddPoint(pa.Clone() as DimPoint);
						p2 = points[i];
						pa.ToggleMidText = 0;
						pa.MemberId = memberIDs[i];
						pa.UpdateCoordinatePosition(p2);
						pa.UpdateOriginalPosition(p2, true);
					}

					// The last analog point is added once, with marker 2 when mid text is on.
					if (textPointOutput)
					{
						pa.ToggleMidText = 2;
					}
					dimension.AddPoint(pa.Clone() as DimPoint);
				}
			}
		}

		/// <summary>
		/// Adds the angle points to this dimension.
		/// </summary>
		/// <param name="dimension">The dimension.</param>
		/// <param name="dimensionOptions">The pitch dimensions angles options.</param>
		/// <param name="dimensionInfo">The dimension point options associated with the dimension<see cref="DimensionPointOptions" />.</param>
		private void AddAngles(
			Dimension dimension,
			DimensionOptions dimensionOptions,
			DimensionPointOptions dimensionInfo)
		{
			string fontName = dimensionInfo.FontName;
			double fontHeight = dimensionInfo.FontSize;
			double fontWeight = dimensionInfo.FontWeight;
			TextStyle textStyle = dimensionInfo.TextStyle;
			// One AngleDim is set up with the font, colours and flags below and then cloned once
			// for each member angle.
			AngleDim angleDim = new AngleDim(_options.OutputContext, dimensionOptions);
			dimension.RakedOrientation = RakedPosition.Inside;

			DimensionOrientation orientation = dimension.Orientation;
			// Vertical and Vertical2 count as vertical; the negated flag is passed to the angle
			// search, which returns one PointMember per angle to draw.
			bool isVertical = (orientation is DimensionOrientation.Vertical or DimensionOrientation.Vertical2);
			// Position defaults to DimensionEnd.
			AngleDimensionPosition angleDimensionPosition = dimensionInfo.PointOptions.GetEnumPropertyValue("Position", AngleDimensionPosition.DimensionEnd);

			FindMemberAnglePoints(out List<PointMember> points, angleDimensionPosition, !isVertical);

			if (points.Count > 0)
			{
				// Zero the coordinate that this orientation does not measure.
				if (dimension.Orientation == DimensionOrientation.Horizontal || dimension.Orientation == DimensionOrientation.Vertical)
				{
					for (int i = 0; i < points.Count; i++)
					{
						PointMember pm = points[i];
						pm.Y = 0;
					}
				}
				else if (dimension.Orientation == DimensionOrientation.Left || dimension.Orientation == DimensionOrientation.Right)
				{
					// Left and Right keep only Y; Vertical2 and the other orientations keep both
					// coordinates.
					for (int i = 0; i < points.Count; i++)
					{
						PointMember pm = points[i];
						pm.X = 0;
					}
				}
				// The logical font is adjusted on a local variable and assigned back to angleDim
				// afterwards, so the changes reach the dimension.
				Font logfont = angleDim.LogicalFont;
				logfont.Height = fontHeight;
				logfont.Weight = fontWeight;
				// Normal, Italic and Underline each set their own flag and clear the others. Any
				// other style leaves the flags as the AngleDim's font had them.
				switch (textStyle)
				{
					case TextStyle.Normal:
						logfont.IsItalic = false;
						logfont.IsUnderlined = false;
						logfont.IsStrikeThrough = false;
						break;
					case TextStyle.Bold:
						logfont.IsItalic = false;
						logfont.IsUnderlined = false;
						logfont.IsStrikeThrough = false;
						// Bold raises the weight to at least 700 but keeps a heavier one: a weight
						// of 400 becomes 700, and 800 stays 800.
						if (logfont.Weight < 700)
						{
							logfont.Weight = 700;
						}
						break;
					case TextStyle.Italic:
						logfont.IsItalic = true;
						logfont.IsUnderlined = false;
						logfont.IsStrikeThrough = false;
						break;
					case TextStyle.Underline:
						logfont.IsItalic = false;
						logfont.IsUnderlined = true;
						logfont.IsStrikeThrough = false;
						break;
					default:
						break;
				}

				angleDim.LogicalFont = logfont;
				angleDim.UpdateFontName(fontName);
				angleDim.UpdateTextColour(dimensionInfo.TextColour);
				angleDim.UpdateLineColour(dimensionOptions.LineColour);
				angleDim.UpdateLineThicknessOverride(dimensionOptions.LineThicknessOverride);
				angleDim.IsOpaque = dimension.IsOpaque;
				angleDim.ShowAngleLines = _options.ShowAngleLines;
				angleDim.ShowAngleAccurately = _options.ShowAngleLinesAccurately;
				angleDim.HighPrecisionPitchOutput = _options.HighPrecisionPitchOutput;

				// Each clone carries its member's ID and the angle position found for that member.
				foreach (PointMember point in points)
				{
					angleDim.MemberId = point.Member.Id;
					angleDim.OriginalAnglePosition = point.Point;
					dimension.AddAngle(angleDim.Clone() as AngleDim);
				}
			}
		}


		/// <summary>
		/// Adds the Pitch Break points to this dimension.
		/// </summary>
		/// <param name="dimension">The dimension.</param>
		/// <param name="dimensionInfo">The dimension point options associated with the dimension<see cref="DimensionPointOptions" />.</param>
		private void AddPitchBreakPoints(Dimension dimension,
			DimensionPointOptions dimensionInfo)
		{
			//First locate the member control option overrides for these points.
			DimPoint point = new DimPoint(dimensionInfo);

			// Update the tick length
			UpdateTickLengths(dimension.Orientation, point);

			point.InitialiseData(dimensionInfo);
			point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			// Every pitch break point shares this text setup. Off-line text marks each point as a
			// text spot with marker 0; on-line text uses marker 1 with no spot.
			if (dimensionInfo.DistanceTextLocation != DistanceLocation.OnLine)
			{
				point.TextSpot = true;
				point.ToggleMidText = 0;
			}
			else
			{
				point.TextSpot = false;
				point.ToggleMidText = 1;
			}

			// PitchBreakPointSelection defaults to Any and IncludeExtremities defaults to false;
			// the second flag is used both in the search and in the apex test below.
			PitchBreakPointSelection pointSelection = dimensionInfo.PointOptions.GetEnumPropertyValue("PitchBreakPointSelection", PitchBreakPointSelection.Any);
			bool includeExtremePoints = dimensionInfo.PointOptions.GetBoolPropertyValue("IncludeExtremities", false);

			dimension.RakedOrientation = RakedPosition.Inside;
			var orientation = dimension.Orientation;
			bool isVertical = (orientation is DimensionOrientation.Vertical or DimensionOrientation.Vertical2);

			var pitchBreakPoints = FindPitchBreakPoints(!isVertical, includeExtremePoints);

			if (pitchBreakPoints.Count > 0)
			{
				// Any is resolved from the orientation: Left and LeftStandOff keep points left of
				// the apex, Right and RightStandOff keep points right of it, and every other
				// orientation keeps all pitch breaks.
				if (pointSelection == PitchBreakPointSelection.Any)
				{
					switch (orientation)
					{
						case DimensionOrientation.Left:
						case DimensionOrientation.LeftStandOff:
							pointSelection = PitchBreakPointSelection.TopChordBetweenUpperLeftAndApex;
							break;
						case DimensionOrientation.Right:
						case DimensionOrientation.RightStandOff:
							pointSelection = PitchBreakPointSelection.TopChordBetweenUpperRightAndApex;
							break;
						default:
							pointSelection = PitchBreakPointSelection.AllPitchBreakPoints;
							break;
					}
				}

				List<PointMember> chordPoints;
				if (pointSelection == PitchBreakPointSelection.AllPitchBreakPoints)
				{
					chordPoints = pitchBreakPoints;
				}
				else
				{
					chordPoints = new List<PointMember>();
					Vector2 apex = _mainShape.Apex;
					// Points are kept by their X against the apex X. With the apex at 5000 and
					// points at 2000, 5000 and 8000, the left selection keeps 2000, and also 5000
					// when IncludeExtremities is set. A point exactly at the apex needs exact
					// equality. Any other selection value leaves the list empty.
					foreach (PointMember p in pitchBreakPoints)
					{
						var includePoint = false;

						if (pointSelection == PitchBreakPointSelection.TopChordBetweenUpperLeftAndApex)
						{
							includePoint = p.Point.X < apex.X || (includeExtremePoints && p.Point.X == apex.X);
						}
						else if (pointSelection == PitchBreakPointSelection.TopChordBetweenUpperRightAndApex)
						{
							includePoint = p.Point.X > apex.X || (includeExtremePoints && p.Point.X == apex.X);
						}

						if (includePoint)
						{
							chordPoints.Add(p);
						}
					}
				}

				// A clone is added for each kept point; they differ only in position and member
				// ID.
				foreach (PointMember bearingPoint in chordPoints)
				{
					point.UpdateCoordinatePosition(bearingPoint.Point);
					point.UpdateOriginalPosition(bearingPoint.Point, true);
					point.MemberId = bearingPoint.Member.Id;
					dimension.AddPoint(point.Clone() as DimPoint);
				}
			}
		}

		/// <summary>
		/// Searches member ends limited to stack chords, with no extremity filter.
		/// </summary>
		private void AddMemberEndsStackChords(Dimension dimension,
			DimensionPointOptions dimensionInfo, bool topChord, bool? isScab)
		{
			AddMemberEnds(dimension, dimensionInfo, topChord, isScab, false, true);
		}

		/// <summary>
		/// Searches member ends with the extremity filter set and no stack chord filter.
		/// </summary>
		private void AddExtremeMemberEnds(Dimension dimension,
			DimensionPointOptions dimensionInfo, bool topChord, bool? isScab)
		{
			AddMemberEnds(dimension, dimensionInfo, topChord, isScab, true, false);
		}

		/// <summary>
		/// Shared search for member end points; isScab and the last two flags are passed straight
		/// to the shape search.
		/// </summary>
		private void AddMemberEnds(Dimension dimension,
			DimensionPointOptions dimensionInfo, bool topChord, bool? isScab, bool isExtreme, bool justStackChords)
		{
			//First locate the member control option overrides for these points.
			DimPoint point = new DimPoint(dimensionInfo);

			// Update the tick length
			UpdateTickLengths(dimension.Orientation, point);

			point.InitialiseData(dimensionInfo);
			point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
			CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, point);

			List<PointMember> points;
			DimensionOrientation orientation = dimension.Orientation;
			// MemberEndPoints defaults to ByMemberType; ExtendToNeighbouringMembers and
			// IgnoreSplices default to false.
			MemberEndPoints memberEndPoints = dimensionInfo.PointOptions.GetEnumPropertyValue<MemberEndPoints>("MemberEndPoints", MemberEndPoints.ByMemberType);
			bool extendToNeighbouringMembers = dimensionInfo.PointOptions.GetBoolPropertyValue("ExtendToNeighbouringMembers", false);
			bool ignoreSplices = dimensionInfo.PointOptions.GetBoolPropertyValue("IgnoreSplices", false);

			// Vertical orientations always pass false for the chord flag and ignore topChord; all
			// other orientations pass topChord as given.
			if (orientation is DimensionOrientation.Vertical or DimensionOrientation.Vertical2)
			{
				_mainShape.FindMemberEndPoints(false, isScab, memberEndPoints, extendToNeighbouringMembers, ignoreSplices, dimensionInfo.Part, isExtreme, justStackChords, out points);
			}
			else
			{
				_mainShape.FindMemberEndPoints(topChord, isScab, memberEndPoints, extendToNeighbouringMembers, ignoreSplices, dimensionInfo.Part, isExtreme, justStackChords, out points);
			}

			if (points.Count > 0)
			{
				// The found ends go to AddPointList with the dimension options.
				AddPointList(dimension, dimensionInfo, points);
			}
		}

		private void AddTopChordExtremePoint(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			//First locate the member control option overrides for these points.
			DimPoint point = new DimPoint(dimensionInfo);

			// Update the tick length
			UpdateTickLengths(dimension.Orientation, point);

			point.InitialiseData(dimensionInfo);
			point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			// UseHighEnd, false by default, picks which end of the top chord the shape search
			// returns. If no point is found, nothing is added.
			bool highEnd = dimensionInfo.PointOptions.GetBoolPropertyValue("UseHighEnd", false);
			if (_mainShape.TryFindTopChordExtremePoint(highEnd, out PointMember member))
			{
				// The single result is wrapped in a list so it can go through the same
				// AddPointList path as member ends.
				List<PointMember> points = [member];
				AddPointList(dimension, dimensionInfo, points);
			}
		}


		private void AddExtremeLeftEndPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// Only orientations declared before LeftStandOff get this point; any other orientation
			// adds nothing.
			if (dimension.Orientation < DimensionOrientation.LeftStandOff)
			{

				//First locate the member control option overrides for these points.
				DimPoint point = new DimPoint(dimensionInfo);

				// Update the tick length
				UpdateTickLengths(dimension.Orientation, point);

				point.InitialiseData(dimensionInfo);
				point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
				point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));

				// Same text setup as the pitch break points: off-line text makes a text spot with
				// marker 0, and on-line text uses marker 1.
				if (dimensionInfo.DistanceTextLocation != DistanceLocation.OnLine)
				{
					point.TextSpot = true;
					point.ToggleMidText = 0;
				}
				else
				{
					point.TextSpot = false;
					point.ToggleMidText = 1;
				}

				// Takes top chord point data at index 0, keeping it raw as the original and
				// orientation-adjusted as the coordinate.
				Vector2 p = _mainShape.FindTCPointData(0);
				point.UpdateOriginalPosition(p, true);
				p = AlterCoordinate(dimension.Orientation, p);
				point.UpdateCoordinatePosition(p);
				// The point is newly made on each call, so it is added directly without cloning.
				dimension.AddPoint(point);
			}
		}


		private void AddExtremeRightEndPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			if ((dimension.Orientation < DimensionOrientation.LeftStandOff))
			{
				//First locate the member control option overrides for these points.
				DimPoint point = new DimPoint(dimensionInfo);

				// Update the tick length
				UpdateTickLengths(dimension.Orientation, point);

				point.InitialiseData(dimensionInfo);
				point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
				point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

				if (dimensionInfo.DistanceTextLocation != DistanceLocation.OnLine)
				{
					point.TextSpot = true;
					point.ToggleMidText = 0;
				}
				else
				{
					point.TextSpot = false;
					point.ToggleMidText = 1;
				}

				// The same steps as the left end, but reading top chord point data at index 1.
				Vector2 p = _mainShape.FindTCPointData(1);

				point.UpdateOriginalPosition(p, true);
				p = AlterCoordinate(dimension.Orientation, p);
				point.UpdateCoordinatePosition(p);
				dimension.AddPoint(point);
			}
		}


		/// <summary>
		/// Adds at most one point, at an extremity of the shape, and only for orientations declared
		/// before LeftStandOff.
		/// </summary>
		private void AddExtremePoints(Dimension dimension, ExtremeDiagramPoint extremePointType, DimensionPointOptions dimensionInfo)
		{
			if ((dimension.Orientation < DimensionOrientation.LeftStandOff))
			{
				Vector2 p;
				// The two outside wall variants use the same extremity as plain LeftMost and
				// RightMost; any value not listed falls to the bottommost extremity.
				switch (extremePointType)
				{
					case ExtremeDiagramPoint.LeftMost:
					case ExtremeDiagramPoint.LeftMostOusideWall:
						{
							p = _mainShape.FindExtremity(ExtremityType.Leftmost);
						}
						break;
					case ExtremeDiagramPoint.RightMost:
					case ExtremeDiagramPoint.RightMostOutsideWall:
						{
							p = _mainShape.FindExtremity(ExtremityType.Rightmost);
						}
						break;
					case ExtremeDiagramPoint.TopMost:
						{
							p = _mainShape.FindExtremity(ExtremityType.Topmost);
						}
						break;
					default:
						{
							p = _mainShape.FindExtremity(ExtremityType.Bottommost);
						}
						break;
				}
				bool outputPoint = true;
				// For the outside wall variants, the extremity is compared with the first wall
				// edge for left and the last for right. If no wall points are found, the extremity
				// is always output.
				if (extremePointType == ExtremeDiagramPoint.LeftMostOusideWall || extremePointType == ExtremeDiagramPoint.RightMostOutsideWall)
				{
					// Might not output if the wall is further out
					FindExternalWallPoints(out Vector2Collection wallPoints, WallEdgePoints.TopChordWallEdges, true);
					if (wallPoints.Count > 0)
					{
						Vector2 extWallPnt;
						if (extremePointType == ExtremeDiagramPoint.LeftMostOusideWall)
						{
							extWallPnt = wallPoints[0];
						}
						else
						{
							extWallPnt = wallPoints[wallPoints.Count - 1];
						}
						// Example: a leftmost X of 100 with a wall edge at 50 gives 100 > 50, so
						// the point is dropped. On the right, an extremity whose X is below the
						// wall's X is dropped.
						if (((extremePointType == ExtremeDiagramPoint.LeftMostOusideWall) && (p.X > extWallPnt.X))
							|| ((extremePointType == ExtremeDiagramPoint.RightMostOutsideWall) && (p.X < extWallPnt.X)))
						{
							// Exclude the extremity as the wall is extremer
							outputPoint = false;
						}
					}
				}

				if (outputPoint)
				{
					//First locate the member control option overrides for these points.
					DimPoint dp = new DimPoint(dimensionInfo);

					// Update the tick length
					UpdateTickLengths(dimension.Orientation, dp);

					dp.InitialiseData(dimensionInfo);
					dp.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
					dp.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

					if (dimensionInfo.DistanceTextLocation != DistanceLocation.OnLine)
					{
						dp.TextSpot = true;
						dp.ToggleMidText = 0;
					}
					else
					{
						dp.TextSpot = false;
						dp.ToggleMidText = 1;
					}

					// As elsewhere, the raw extremity is the original position and the
					// orientation-adjusted one is drawn.
					dp.UpdateOriginalPosition(p, true);
					p = AlterCoordinate(dimension.Orientation, p);
					dp.UpdateCoordinatePosition(p);
					dimension.AddPoint(dp);
				}
			}
		}

		private void AddExtremeBearingPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// Uses <=, so unlike the other extreme-point methods LeftStandOff itself is included.
			if (dimension.Orientation <= DimensionOrientation.LeftStandOff)
			{
				//First locate the member control option overrides for these points.
				DimPoint pa = new DimPoint(dimensionInfo);

				// Update the tick length
				UpdateTickLengths(dimension.Orientation, pa);

				pa.InitialiseData(dimensionInfo);
				pa.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
				pa.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
				DimensionOrientation orientation = dimension.Orientation;

				// The orientation type decides both the chord side flag passed to the search and
				// how each bearing is adjusted by FixupBearingPoint.
				DimensionOrientationType orientationType = BearingDimensionOrientationType(orientation);
				// ExtremeBearingPoint defaults to BottomChordExtremeBearing; the chord filter and
				// the support options also come from the point options.
				ExtremeBearingPoint extremeBearingPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<ExtremeBearingPoint>("ExtremeBearingPoint", ExtremeBearingPoint.BottomChordExtremeBearing);
				var cutMemberType = GetBearingChordFilter(dimensionInfo);
				GetBearingPointOptions(dimensionInfo, out BearingSupportFilter supportFilter, out bool useRafterHeuristic);

				// Filter the joints if needed
				DefineExtremeBearingPoints(extremeBearingPoint, orientationType != DimensionOrientationType.LeftOrRight, cutMemberType, supportFilter, useRafterHeuristic, out Vector2Collection bearings, out List<Member> members);

				//Now add the dimension points if there are any
				if (bearings.Count > 0)
				{
					// Only horizontal dimensions need one member per bearing; other orientation
					// types carry on, and SafeMemberAccess gives null for bearings without a
					// member, leaving MemberId null.
					if (members.Count != bearings.Count && orientationType == DimensionOrientationType.Horizontal)
					{
						// Should not have happened
						return;
					}

					// Each bearing is passed through FixupBearingPoint with its matching member
					// and is then stored as both coordinate and original position.
					Vector2 p = FixupBearingPoint(bearings[0], orientationType, SafeMemberAccess(members, 0));
					pa.UpdateCoordinatePosition(p);
					pa.UpdateOriginalPosition(p, true);
					pa.MemberId = SafeMemberAccess(members, 0)?.Id;

					bool textPointOutput = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, pa);

					if (bearings.Count > 0)
					{

						// Same one-behind pattern: each pass adds the previous bearing and then
						// moves pa on, so the last bearing is added after the loop.
						for (int i = 1; i < bearings.Count; i++)
						{
							dimension.AddPoint(pa.Clone() as DimPoint);
							p = FixupBearingPoint(bearings[i], orientationType, SafeMemberAccess(members, i));
							pa.ToggleMidText = 0;

							pa.UpdateCoordinatePosition(p);
							pa.UpdateOriginalPosition(p, true);
							pa.MemberId = SafeMemberAccess(members, i)?.Id;
						}
						// Marker 2 is applied only when there is more than one bearing; a single
						// bearing keeps the state from CalculateMidTextStatus.
						if (textPointOutput && bearings.Count > 1)
						{
							pa.ToggleMidText = 2;
						}
						dimension.AddPoint(pa.Clone() as DimPoint);
					}
				}
			}
		}

		// Required as member lists may not be populated

		private Member SafeMemberAccess(List<Member> members, int index)
		{
			// A null list counts as empty, so any index at or past the count returns null instead
			// of throwing.
			if (index < (members?.Count ?? 0))
			{
				return members[index];
			}
			return null;
		}

		/// <summary>
		/// BearingSupportFilter defaults to BearingSupportsOnly and UseHeuristicForRafters defaults
		/// to false when the options hold no value.
		/// </summary>
		private static void GetBearingPointOptions(DimensionPointOptions dimensionInfo, out BearingSupportFilter supportFilter, out bool useRafterHeuristic)
		{
			supportFilter = dimensionInfo.PointOptions.GetEnumPropertyValue<BearingSupportFilter>("BearingSupportFilter", BearingSupportFilter.BearingSupportsOnly);
			useRafterHeuristic = dimensionInfo.PointOptions.GetBoolPropertyValue("UseHeuristicForRafters", false);
		}
	}
}
