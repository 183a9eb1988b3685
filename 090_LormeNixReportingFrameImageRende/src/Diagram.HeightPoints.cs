/*
 * Adds dimension points to a Dimension for several measurements on the truss diagram: toe-to-toe
 * spans across the wall, collar and web, room height, attic wall height, the apex, the bearing
 * height and joiner plate positions. Most methods follow the same pattern. They build one DimPoint
 * from the options, set its tick lengths, data, angle and text style, and then look up geometry
 * through _mainShape, _atticRoomAnnotation, _annotations or _members. They move that DimPoint to
 * each position, adding a clone for earlier positions. A DimensionLineAngle stored in radians by
 * one method is read back by others, and _isRoomHeightDimensionAdded carries state between room
 * height calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Helpers;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Enumerations = LormeNix.Reporting.FrameImageHelper.Enumerations;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;
using Legacy = LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    using MathHelper = LormeNix.Reporting.Utilities.MathHelper;
	/// <summary>
	/// Diagram that holds important Truss Information such as: Shape, Members, Panels, Folding, Notches, TextBoxes, Dimensions and Annotations
	/// </summary>
	internal partial class Diagram : ILoggable
	{
		#region Methods

		/// <summary>
		/// Adds extreme ToeToe positions onto the Wall
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddExtremeTCToWallPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// Only a TopMost dimension gets wall points; any other orientation leaves the
			// dimension unchanged.
			if (dimension.Orientation == Enumerations.DimensionOrientation.TopMost)
			{
				DimPoint dimPoint = new DimPoint(dimensionInfo);
				UpdateTickLengths(dimension.Orientation, dimPoint);
				dimPoint.InitialiseData(dimensionInfo);
				dimPoint.UpdateAngle(0.0);
				dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

				FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side",
					FrameSide.Left);
				bool interiorPoints = dimensionInfo.PointOptions.GetBoolPropertyValue("InteriorPoints",
					false);

				Vector2Collection points;
				double tubeDist;
				// The side option is reduced to a bool (Right or not), and the lookup also returns
				// tubeDist, the distance used below to shift both ends along the line.
				if (_mainShape.TryFindWallPerpendicularTCPoints(side == FrameSide.Right, interiorPoints, out points, out tubeDist))
				{
					Vector2 pStart = points[0];
					Vector2 pEnd = points[points.Count - 1];
					// Only the first and last points are used, so any points between them have no
					// effect on the line or its angle.
					double beamAngle = Legacy.GetLsegAngle(pStart, pEnd);

					// The DimPoint angle is set in degrees, while DimensionLineAngle keeps the
					// radians, which AddEngineeringApex, AddPosiVertHeight and AddJoinerPlate
					// later convert back.
					dimPoint.UpdateAngle(MathHelper.Angle.RadiansToDegrees(beamAngle));
					dimension.DimensionLineAngle = beamAngle;

					Vector2 pLeft = default(Vector2);
					Vector2 pRight = default(Vector2);
					// Each end is shifted along the line by tubeDist, with the start and end
					// arguments swapped so that the two shifts mirror each other.
					Legacy.ShiftPointAlongLine(ref pLeft, pStart, pEnd, tubeDist);
					Legacy.ShiftPointAlongLine(ref pRight, pEnd, pStart, tubeDist);

					// For the right side the two ends trade places, so the first point added is
					// the one derived from pEnd.
					if (side == FrameSide.Right)
					{
						Vector2 pTemp = pLeft;
						pLeft = pRight;
						pRight = pTemp;
					}

					// When mid text applies, the first point is marked 1 and the second 2, so the
					// dimension can tell the two ends of the span apart.
					bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);
					if (hasMidText)
					{
						dimPoint.ToggleMidText = 1;
					}

					dimPoint.UpdateCoordinatePosition(pLeft);
					dimPoint.UpdateOriginalPosition(pLeft, true);

					// A clone is added because dimPoint is then moved to the second position and
					// added itself.
					dimension.AddPoint(dimPoint.Clone() as DimPoint);

					dimPoint.UpdateCoordinatePosition(pRight);
					dimPoint.UpdateOriginalPosition(pRight, true);

					if (hasMidText)
					{
						dimPoint.ToggleMidText = 2;
					}

					dimension.AddPoint(dimPoint);
				}
			}
		}


		/// <summary>
		/// Adds extreme ToeToe positions onto the Collar.
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddExtremeTCToCollarPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// Collar points are added only for a TopMost dimension on a mono concrete-floor attic,
			// or on a two-part one when the frame has more than one part.
			if (dimension.Orientation == Enumerations.DimensionOrientation.TopMost
				&& (_mainShape.IsMonoConcreteFloorAttic(_trussApplication)
					|| (_numberOfParts > 1 && _mainShape.Is2MonoConcreteFloorAttic(_trussApplication))))
			{
				DimPoint dimPoint = new DimPoint(dimensionInfo);
				UpdateTickLengths(dimension.Orientation, dimPoint);
				dimPoint.InitialiseData(dimensionInfo);
				dimPoint.UpdateAngle(0.0);
				dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

				bool useLowEnds = dimensionInfo.PointOptions.GetBoolPropertyValue("UseLowEnds",
					false);
				FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side",
					FrameSide.Left);

				Vector2Collection points;
				double tubeDist;
				// Unlike the wall version, the side is passed to the lookup but the ends are never
				// swapped, and only the second point gets a mid text mark.
				if (_mainShape.TryFindCollarPerpendicularTCPoints(useLowEnds, side == FrameSide.Right, out points, out tubeDist))
				{

					Vector2 pStart = points[0];
					Vector2 pEnd = points[points.Count - 1];
					double beamAngle = Legacy.GetLsegAngle(pStart, pEnd);

					dimPoint.UpdateAngle(MathHelper.Angle.RadiansToDegrees(beamAngle));
					dimension.DimensionLineAngle = beamAngle;

					Vector2 pLeft = default(Vector2);
					Vector2 pRight = default(Vector2);
					Legacy.ShiftPointAlongLine(ref pLeft, pStart, pEnd, tubeDist);
					Legacy.ShiftPointAlongLine(ref pRight, pEnd, pStart, tubeDist);

					bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

					dimPoint.UpdateCoordinatePosition(pLeft);
					dimPoint.UpdateOriginalPosition(pLeft, true);

					dimension.AddPoint(dimPoint.Clone() as DimPoint);

					dimPoint.UpdateCoordinatePosition(pRight);
					dimPoint.UpdateOriginalPosition(pRight, true);
					if (hasMidText)
					{
						dimPoint.ToggleMidText = 2;
					}

					dimension.AddPoint(dimPoint);
				}
			}
		}


		/// <summary>
		/// Adds extreme ToeToe positions onto the Web.
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddExtremeTCToWebPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			if (dimension.Orientation == Enumerations.DimensionOrientation.TopMost)
			{
				// Find TC-TC-Toeoints for the web.
				double tubeDist;
				List<PointMember> endPoints;
				if (_mainShape.TryFindWebPerpendicularTCPoints(dimensionInfo.Part, out endPoints, out tubeDist))
				{
					// At least two end points are needed to define a line; with fewer, nothing is
					// added.
					if (endPoints.Count > 1)
					{
						// Sort the TC-TC-Toe points. Set the DimensionLineAngle by using the left and the right point.
						endPoints.Sort(FptMemberLeftToRight.Instance);
						PointMember pStartMember = endPoints[0];
						PointMember pEndMember = endPoints[endPoints.Count - 1];

						Vector2 pStart = pStartMember.Point;
						Vector2 pEnd = pEndMember.Point;

						// This angle is stored in radians, as in the wall and collar versions. Later
						// steps that convert it with RadiansToDegrees expect radians.
						dimension.DimensionLineAngle = Legacy.GetLsegAngle(pStart, pEnd);

						// Extend the points away from the web, dramatically improving spacing between TC-TC-Toe dimensions.
						Vector2 pTemp = pStartMember.Point;
						Legacy.ShiftPointAlongLine(ref pTemp, pStart, pEnd, tubeDist);
						pStartMember.Point = pTemp;
						pTemp = pEndMember.Point;
						Legacy.ShiftPointAlongLine(ref pTemp, pEnd, pStart, tubeDist);
						pEndMember.Point = pTemp;

						// The list, with its shifted first and last members, is handed to
						// AddPointList, which creates the DimPoints here instead of this method.
						AddPointList(dimension, dimensionInfo, endPoints);
					}
				}
			}
		}


		/// <summary>
		/// Adds the room height dimension DimPoints
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddRoomHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// UseUnderSides changes where the lower end of the height comes from. RoomHeightPoints
			// falls back to the setting constant when the option is absent.
			bool useUnderSides = dimensionInfo.PointOptions.GetBoolPropertyValue("UseUnderSides",
					false);
			RoomHeightPoints roomHeightPoints = dimensionInfo.PointOptions.GetEnumPropertyValue("RoomHeightPoints",
					(RoomHeightPoints)SettingConstants.RoomHeightPointsDefault);

			Enumerations.DimensionOrientation orientation = dimension.Orientation;

			// Room height is drawn only for TopMost, Interior or TopLeftMost dimensions, as a
			// vertical (90 degree) height value.
			if (orientation == Enumerations.DimensionOrientation.TopMost
				|| orientation == Enumerations.DimensionOrientation.Interior
				|| orientation == Enumerations.DimensionOrientation.TopLeftMost)
			{
				DimPoint dimPoint = new DimPoint(dimensionInfo);

				bool foundPathForHeight = false;
				UpdateTickLengths(dimension.Orientation, dimPoint);

				dimPoint.InitialiseData(dimensionInfo);
				dimPoint.DisplayValue = Enumerations.DistanceValue.Height;
				dimPoint.UpdateAngle(90.0);
				dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

				Vector2Collection heightPoints = new Vector2Collection();
				Vector2Collection otherPoints = new Vector2Collection();

				bool doRoomHeightTop = true;
				bool doRoomHeightBottom = true;

				// Interior and Top count as top dimensions and skip the attic-room lookups below.
				// Bottom and AtticRoom_PlateToCeiling turn off both the ceiling step and the floor
				// step.
				bool topDimension = (roomHeightPoints == RoomHeightPoints.Interior || roomHeightPoints == RoomHeightPoints.Top);

				if (roomHeightPoints == RoomHeightPoints.Bottom || roomHeightPoints == RoomHeightPoints.AtticRoom_PlateToCeiling)
				{
					doRoomHeightTop = doRoomHeightBottom = false;
				}

				if (!topDimension)
				{
					// Plate-to-ceiling uses the wall plate's mid point and then its top. Other
					// non-top values use the plate top and then the plate bottom.
					if (roomHeightPoints == RoomHeightPoints.AtticRoom_PlateToCeiling)
					{
						Vector2Collection midPoints = null;
						Vector2Collection topPoints = null;

						// heightPoints -> MIDPOINT --> ENDPOINT
						foundPathForHeight = _atticRoomAnnotation.TryFindPoints(AtticPoint.CathedralHelperCTopWallPlateTopMid, 0, out midPoints)
							&& _atticRoomAnnotation.TryFindPoints(AtticPoint.CathedralHelperCTopWallPlateTop, 0, out topPoints);

						// The second lookup runs only if the first succeeds, so its collection can
						// stay null. Whatever non-null points were found are appended even when
						// foundPathForHeight is false.
						if (midPoints != null)
						{
							heightPoints.AddRange(midPoints);
						}

						if (topPoints != null)
						{
							heightPoints.AddRange(topPoints);
						}
					}
					else
					{
						Vector2Collection topPoints = null;
						Vector2Collection botPoints = null;

						// heightPoints -> TOPPOINT -> BOTTOMPOINT
						foundPathForHeight = _atticRoomAnnotation.TryFindPoints(AtticPoint.CathedralHelperCTopWallPlateTop, 0, out topPoints)
							&& _atticRoomAnnotation.TryFindPoints(AtticPoint.CathedralHelperCTopWallPlateBottom, 0, out botPoints);

						if (topPoints != null)
						{
							heightPoints.AddRange(topPoints);
						}

						if (botPoints != null)
						{
							heightPoints.AddRange(botPoints);
						}
					}
				}

				// For any value other than Bottom and AtticRoom_PlateToCeiling, the ceiling points
				// are appended, and their result replaces any earlier foundPathForHeight.
				if (doRoomHeightTop)
				{
					bool foundRoomPlateTCPoints = _mainShape.TryFindCeilingPoints(roomHeightPoints, out var points);
					heightPoints.AddRange(points);

					foundPathForHeight = foundRoomPlateTCPoints;
				}

				// The lower end is sought only when the ceiling step succeeded. It goes into
				// otherPoints so that it is added before the height points.
				if (foundPathForHeight && doRoomHeightBottom)
				{
					Vector2 extreme = Vector2.Origin;
					bool foundExtreme = false;
					// With UseUnderSides on a truss type other than ATTCONC (compared
					// case-insensitively), the lower end is taken from the apex points even if no
					// floor annotation exists.
					if (useUnderSides && string.Compare(_trussType, "ATTCONC", true) != 0)
					{
						foundExtreme = true;
					}

					// Every floor outline or floor panel overwrites extreme, so the last matching
					// annotation in _annotations wins.
					foreach (Annotation annotation in _annotations)
					{
						if (annotation.Type == FrameData.AnnotationType.FloorOutline
							|| annotation.Type == FrameData.AnnotationType.FloorPanel)
						{
							extreme = annotation.FindExtremity(ExtremityType.Topmost);
							foundExtreme = true;
						}
					}

					if (foundExtreme)
					{
						// Without under sides, the top of the floor annotation is used. With under
						// sides, the top chord apex is used, or the top outside apex if that is
						// not found.
						if (!useUnderSides)
						{
							otherPoints.Add(extreme);
						}
						else
						{
							// Top Chord Apex??!?! Really???
							if (!_mainShape.TryFindPoint(out Vector2 floorPoint, out string _, TrussPoint.TopChordApex, 0))
							{
								_mainShape.TryFindPoint(out floorPoint, out string _, TrussPoint.TopOutsideApex, 0);
							}

							otherPoints.Add(floorPoint);
						}

					}
					else
					{
						// When no floor annotation was found, the main shape's floor points are
						// tried first. Under sides, or a failure there, fall back to the top left
						// panel point and then the top outside apex.
						if (!useUnderSides)
						{
							foundPathForHeight = _mainShape.TryFindFloorPoints(out otherPoints);
						}

						if (useUnderSides || foundPathForHeight == false)
						{
							foundPathForHeight = _mainShape.TryFindPoint(out Vector2 floorPoint, out string _, TrussPoint.TopLeftPanelPoint, 0);
							if (!foundPathForHeight)
							{
								foundPathForHeight = _mainShape.TryFindPoint(out floorPoint, out string _, TrussPoint.TopOutsideApex, 0);
							}
							if (foundPathForHeight)
							{
								otherPoints.Add(floorPoint);
							}
						}
					}
				}

				if (foundPathForHeight)
				{
					double textShift;

					// The first room height sits 200 left of the apex. A later one moves to 200
					// right, or 400 left on a left mono. For example, with the apex at X = 5000
					// the positions are 4800, then 5200, or 4600 on a left mono.
					if (_isRoomHeightDimensionAdded)
					{
						if (_mainShape.ShapeDefinition == ShapeDefinition.LeftMono)
						{
							textShift = -400.0;
						}
						else
						{
							textShift = 200.0;
						}
					}
					else
					{
						textShift = -200.0;
					}

					double xAxis;


					// Plate-to-ceiling keeps the X of its first height point, which requires the
					// attic lookups to have returned at least one point.
					if (roomHeightPoints == RoomHeightPoints.AtticRoom_PlateToCeiling)
					{
						Vector2 p = heightPoints[0];
						xAxis = p.X;
					}
					else
					{
						xAxis = _mainShape.Apex.X + textShift;
					}
					bool drawnFirst = false;
					bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

					// The floor point is added first, as a clone, with its X forced onto the
					// shared axis so that the dimension stays vertical.
					if (otherPoints.Count > 0)
					{
						Vector2 p = otherPoints[0];   // Find the first point, usually the point immediately above the top chord (wall or floor)
						p.X = xAxis;

						dimPoint.UpdateCoordinatePosition(p);
						dimPoint.UpdateOriginalPosition(p, true);

						dimension.AddPoint(dimPoint.Clone() as DimPoint);     // No "hasMidtext" to consider here, since it is NOT the offset point
						drawnFirst = true;
					}

					// Each height point is moved onto the same X axis before it is passed to
					// AddPoint. Points after the first drawn point get mid text mark 2 when mid
					// text applies.
					foreach (Vector2 heightPoint in heightPoints)
					{
						Vector2 p = heightPoint;
						p.X = xAxis;

						dimPoint.UpdateCoordinatePosition(p);
						dimPoint.UpdateOriginalPosition(p, true);

						if (hasMidText && drawnFirst)
						{
							dimPoint.ToggleMidText = 2;
						}

						dimension.AddPoint(dimPoint);
						drawnFirst = true;
					}

					// Plate-to-ceiling dimensions do not set the flag, so they never push later
					// room heights to the second offset.
					if (roomHeightPoints != RoomHeightPoints.AtticRoom_PlateToCeiling)
					{
						_isRoomHeightDimensionAdded = true;
					}
				}
			}
		}

		/// <summary>
		/// Adds the given frame height dimension onto the given side. 
		/// This will create height dimension from the side's eave to the side floor or corresponding top chord by angle
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddAtticWallHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			Enumerations.DimensionOrientation orientation = dimension.Orientation;
			if (orientation == Enumerations.DimensionOrientation.TopMost
				|| orientation == Enumerations.DimensionOrientation.Interior
				|| orientation == Enumerations.DimensionOrientation.TopLeftMost)
			{
				DimPoint dimPoint = new DimPoint(dimensionInfo);

				bool foundPathForHeight = false;
				UpdateTickLengths(dimension.Orientation, dimPoint);

				dimPoint.InitialiseData(dimensionInfo);
				dimPoint.DisplayValue = Enumerations.DistanceValue.Height;
				dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

				FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side",
					FrameSide.Left);
				bool useConcreteFloor = dimensionInfo.PointOptions.GetBoolPropertyValue("UseConcreteFloor",
					false);

				Vector2Collection eaveWallPoints;
				Vector2Collection tcWallPoints = null;
				// Both the eave and the top chord wall heights must be found; if the eave lookup
				// fails, the top chord lookup is skipped.
				foundPathForHeight = _mainShape.CalculatesWallHeights(side, false, out eaveWallPoints);
				if (foundPathForHeight)
				{
					foundPathForHeight = _mainShape.CalculatesWallHeights(side, true, out tcWallPoints);
				}

				if (foundPathForHeight)
				{
					// Offset the dimension
					double textShift = 0;

					// The left side is offset 100 to the right and drawn at 90 degrees; the right
					// side is offset 100 to the left at 270. Any other side keeps a zero shift and
					// the angle set by InitialiseData.
					if (side == FrameSide.Left)
					{
						textShift = 100.0;
						dimPoint.UpdateAngle(90.0);
					}
					else if (side == FrameSide.Right)
					{
						textShift = -100.0;
						dimPoint.UpdateAngle(270.0);
					}

					// EAVE
					Vector2 eavePoint = eaveWallPoints[0];
					// Only the first point of each collection is used. For example, an eave at X =
					// 0 on the left side is drawn at X = 100.
					eavePoint.X += textShift;
					bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

					dimPoint.UpdateCoordinatePosition(eavePoint);
					dimPoint.UpdateOriginalPosition(eavePoint, true);

					// The eave and top chord points are both added as clones, so that dimPoint can
					// still be moved to the optional floor point.
					dimension.AddPoint(dimPoint.Clone() as DimPoint);

					// TOP CHORD
					Vector2 topPoint = tcWallPoints[0];
					topPoint.X += textShift;

					dimPoint.UpdateCoordinatePosition(topPoint);
					dimPoint.UpdateOriginalPosition(topPoint, true);

					if (hasMidText)
					{
						dimPoint.ToggleMidText = 2;
					}

					dimension.AddPoint(dimPoint.Clone() as DimPoint);

					// CONCRETE FLOOR
					if (useConcreteFloor)
					{
						// Here the first FloorPanel annotation is used and the loop stops. Floor
						// outlines are ignored, unlike in AddRoomHeight.
						Vector2 floorPoint = Vector2.Origin;
						bool foundFloorPoint = false;
						foreach (Annotation annotation in _annotations)
						{
							if (annotation.Type == FrameData.AnnotationType.FloorPanel)
							{
								floorPoint = annotation.FindExtremity(ExtremityType.Topmost);
								foundFloorPoint = true;
								break;
							}
						}

						if (foundFloorPoint)
						{
							// The floor point takes the already shifted X of the top chord point,
							// so all three points line up vertically.
							floorPoint.X = topPoint.X;

							dimPoint.UpdateCoordinatePosition(floorPoint);
							dimPoint.UpdateOriginalPosition(floorPoint, true);

							// The floor point is always marked with mid text 1, whatever the text
							// location option.
							dimPoint.ToggleMidText = 1;
							dimension.AddPoint(dimPoint);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the apex position onto the dimension.
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddEngineeringApex(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			// No orientation check is made here, so the apex point is added to any dimension.
			DimPoint dimPoint = new DimPoint(dimensionInfo);
			UpdateTickLengths(dimension.Orientation, dimPoint);
			dimPoint.InitialiseData(dimensionInfo);
			// DimensionLineAngle is read as radians, so any value set earlier on this dimension
			// must also be in radians.
			dimPoint.UpdateAngle(MathHelper.Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);
			// A single point is placed at the diagram's stored _apex.
			dimPoint.UpdateCoordinatePosition(_apex);
			dimPoint.UpdateOriginalPosition(_apex, true);
			dimension.AddPoint(dimPoint);

			if (hasMidText)
			{
				dimPoint.ToggleMidText = 2;
			}
		}

		/// <summary>
		/// Sets the positive vertical height to the dimension. The Dimension must contain a Part.
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddPosiVertHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			DimPoint dimPoint = new DimPoint(dimensionInfo);
			UpdateTickLengths(dimension.Orientation, dimPoint);
			dimPoint.InitialiseData(dimensionInfo);
			dimPoint.UpdateAngle(MathHelper.Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			// The bearing height is looked up at the X of the bottom chord bearing. The results of
			// both lookups are ignored, so the out values are used as they come back.
			_mainShape.TryFindPoint(out Vector2 member, out string _, TrussPoint.BottomChordBearing, 0);
			_mainShape.TryFindBearingHeight(member.X, false, false, out Vector2 p);

			bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

			dimPoint.UpdateCoordinatePosition(member);
			dimPoint.UpdateOriginalPosition(member, true);
			// The bearing point is added as a clone, and the same DimPoint is then moved to the
			// bearing height point and added.
			dimension.AddPoint(dimPoint.Clone() as DimPoint);

			if (hasMidText)
			{
				dimPoint.ToggleMidText = 2;
			}

			dimPoint.UpdateCoordinatePosition(p);
			dimPoint.UpdateOriginalPosition(p, true);
			dimension.AddPoint(dimPoint);
		}

		/// <summary>
		/// Adds the selected Joiner Plate position onto the Dimension
		/// </summary>
		/// <param name="dimension">Dimension</param>
		/// <param name="dimensionInfo">Dimension Info Options</param>
		private void AddJoinerPlate(Dimension dimension, DimensionPointOptions dimensionInfo)
		{
			DimPoint dimPoint = new DimPoint(dimensionInfo);
			UpdateTickLengths(dimension.Orientation, dimPoint);
			dimPoint.InitialiseData(dimensionInfo);
			dimPoint.UpdateAngle(MathHelper.Angle.RadiansToDegrees(dimension.DimensionLineAngle));
			dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

			Member joinerPlateLeft = null;
			Member joinerPlateRight = null;

			// Among the joiner plate members, the leftmost one by left edge becomes the left
			// plate, and the one with the largest right edge among the others becomes the right
			// plate.
			foreach (PolygonContainer container in _members)
			{
				if (container.Member.MemberType == FrameData.CutMemberType.JoinerPlate)
				{
					// The first joiner plate found becomes the left plate. With only one joiner
					// plate, the right plate stays null and the Right options find nothing.
					if (joinerPlateLeft == null)
					{
						joinerPlateLeft = container.Member;
					}
					else if (container.Member.GetExtremity(ExtremityType.Leftmost, true).X < joinerPlateLeft.GetExtremity(ExtremityType.Leftmost, true).X)
					{
						// A plate further left than the current left plate takes its place. The
						// old left plate becomes the right plate only if no right plate exists
						// yet.
						if (joinerPlateRight == null)
						{
							joinerPlateRight = joinerPlateLeft;
						}
						joinerPlateLeft = container.Member;
					}
					else
					{
						// Any other plate replaces the right plate only if its right edge lies
						// further right. For example, a plate with right edge 300 replaces one
						// with right edge 250.
						if (joinerPlateRight != null)
						{
							if (container.Member.GetExtremity(ExtremityType.Rightmost, true).X > joinerPlateRight.GetExtremity(ExtremityType.Rightmost, true).X)
							{
								joinerPlateRight = container.Member;
							}
						}
						else
						{
							joinerPlateRight = container.Member;
						}
					}
				}
			}

			Vector2 p = Vector2.Origin;
			string memberId = string.Empty;
			// JoinerPlatePoint selects the plate and its extremity, and defaults to the top of the
			// left plate.
			JoinerPlatePoint joinerPlatePoint = dimensionInfo.PointOptions.GetEnumPropertyValue("JoinerPlatePoint",
				JoinerPlatePoint.Left_Top);
			bool isPointFound = false;
			switch (joinerPlatePoint)
			{
				case JoinerPlatePoint.Left_Top:
					{
						if (joinerPlateLeft != null)
						{
							isPointFound = true;
							p = joinerPlateLeft.GetExtremity(ExtremityType.Topmost, true);
						}
					}
					break;

				case JoinerPlatePoint.Right_Top:
					{
						if (joinerPlateRight != null)
						{
							isPointFound = true;
							p = joinerPlateRight.GetExtremity(ExtremityType.Topmost, true);
						}
					}
					break;

				case JoinerPlatePoint.Left_Bottom:
					{
						if (joinerPlateLeft != null)
						{
							isPointFound = true;
							p = joinerPlateLeft.GetExtremity(ExtremityType.Bottommost, true);
						}
					}
					break;

				case JoinerPlatePoint.Right_Bottom:
					{
						if (joinerPlateRight != null)
						{
							isPointFound = true;
							p = joinerPlateRight.GetExtremity(ExtremityType.Bottommost, true);
						}
					}
					break;

				case JoinerPlatePoint.Left_Left:
					{
						if (joinerPlateLeft != null)
						{
							isPointFound = true;
							p = joinerPlateLeft.GetExtremity(ExtremityType.Leftmost, true);
						}
					}
					break;

				case JoinerPlatePoint.Right_Left:
					{
						if (joinerPlateRight != null)
						{
							isPointFound = true;
							p = joinerPlateRight.GetExtremity(ExtremityType.Leftmost, true);
						}
					}
					break;

				case JoinerPlatePoint.Left_Right:
					{
						if (joinerPlateLeft != null)
						{
							isPointFound = true;
							p = joinerPlateLeft.GetExtremity(ExtremityType.Rightmost, true);
						}
					}
					break;

				case JoinerPlatePoint.Right_Right:
					{
						if (joinerPlateRight != null)
						{
							isPointFound = true;
							p = joinerPlateRight.GetExtremity(ExtremityType.Rightmost, true);
						}
					}
					break;

				// The bearing variants take the plate's outer edge X and replace p with the
				// bearing height at that X. They also capture the member id, and count as found
				// whatever the lookup returns.
				case JoinerPlatePoint.Left_BearingTop:
					{
						if (joinerPlateLeft != null)
						{
							isPointFound = true;
							p = joinerPlateLeft.GetExtremity(ExtremityType.Leftmost, true);
							_mainShape.TryFindBearingHeight(p.X, false, false, out p, out memberId);
						}
					}
					break;

				case JoinerPlatePoint.Right_BearingTop:
					{
						if (joinerPlateRight != null)
						{
							isPointFound = true;
							p = joinerPlateRight.GetExtremity(ExtremityType.Rightmost, true);
							_mainShape.TryFindBearingHeight(p.X, false, false, out p, out memberId);
						}
					}
					break;

				// An unrecognised option adds no point.
				default:
					isPointFound = false;
					break;
			}

			if (isPointFound)
			{
				bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

				dimPoint.UpdateCoordinatePosition(p);
				dimPoint.UpdateOriginalPosition(p, true);
				// memberId stays empty except for the bearing variants.
				dimPoint.MemberId = memberId;
				dimension.AddPoint(dimPoint);

				if (hasMidText)
				{
					dimPoint.ToggleMidText = 2;
				}
			}
		}

        #endregion Methods
    }
}
