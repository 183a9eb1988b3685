using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Daldaren.Entity.Plugin;
using Daldaren.Entity.SheetZones;
using Daldaren.Framing;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Member.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Imports.EW9;
using Daldaren.Shared.Streaming;
using static Daldaren.Shared.Units;
using Daldaren.Woodwall.Utilities;


namespace Daldaren.Entity {
	internal partial class WoodWall : CommonWall,
                              IWoodWall,
                              ISelectableEx,
                              IReviewable {
		#region Private/Internal Members

		/// <summary>
		/// Returns the height (offset to begin drawing the wall polygon for the bottom plate view)
		/// </summary>
		/// <returns></returns>
		private float GetBottomPlateViewStartHeight() {
			// The start height is the lowest Y found over the wall polygon, the members, the
			// sheets, the sheet-zone snap points and the elevation dimensions, before any offsets
			// are subtracted.
			float height = GetWallElevPolygon(0).Bottom();
			foreach (IEntity entity in Entities.Filter(true, typeof(IWallMember))) {
				IWallMember wm = (IWallMember)entity;
				float candidateHeightZero = wm.BottomHeight;
				if (candidateHeightZero < height) {
					height = candidateHeightZero;
				}
			}
			foreach (IEntity entity in Entities.Filter(true, typeof(ISheetMember))) {
				ISheetMember sheetMember = (ISheetMember)entity;
				float candidateHeight = sheetMember.SheetPolygon.Bottom();
				if (candidateHeight < height) {
					height = candidateHeight;
				}
			}

			//Get a Min from the SheetZone SnapPoints(highest)
			foreach (IEntity entity in Entities.Filter(true, typeof(ISheetZoneSnapPointsEntity))) {
				ISheetZoneSnapPointsEntity sheetZoneSnapPointsEntity = (ISheetZoneSnapPointsEntity)entity;
				foreach (FPoint p in sheetZoneSnapPointsEntity.ElevationSnapPoints) {
					if (p.Y < height) {
						height = p.Y;
					}
				}
			}

			foreach (var dim in Entities.Filter(true, typeof(IDimensionInfo))) {
				if (dim is IDraw && dim is IEntity &&
					(dim as IEntity).ViewTypeCreatedIn == ViewType.Elevation) {
					// The buffer from the last draw is used when there is one. Only when it is
					// null or empty is the dimension drawn again to get its bounds.
					var buffer = (dim as IDraw).LastDrawnPrimitives.GetBuffer(ViewType.Elevation);

					if (buffer == null || buffer.Count == 0) {
						buffer = (dim as IDraw).GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default);
					}
					// Top is used here because the comparison wants the lowest extent of the
					// dimension's drawn bounds.
					var height1 = buffer.WorldBounds.Top;
					if (height1 < height) {
						height = height1;
					}
				}
			}

			//Determine the largestlabelwidth and largestlabelcount (could be multiple tiers)
			int largestLabel = 0;
			float labelOffset = 0.0f;
			foreach (IContainsMultipleLabels entity in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IContainsMultipleLabels), false)) {
				// The Work_Zone sheet zone label is left out of the label room.
				if (entity is ISheetZone &&
					(entity as ISheetZone).Properties.ZoneType == SheetZoneType.Work_Zone) {
					//Do Nothing (Cutting Diagram Label needs to be excluded)
				}
				else {
					OpeningAssembly oa = entity as OpeningAssembly;
					if (oa != null) {
						// Tiers are zero-based, so a tier index of 2 means three stacked labels.
						int tier = 	oa.BottomPlateViewStackedLabelTier();
						largestLabel = Math.Max(largestLabel, tier + 1);
					}
					else {
						largestLabel = Math.Max(largestLabel, 1);
					}

					// The text height is the size that matters here, because the labels stack
					// vertically below the wall.
					float width = ((IEntityLabel)entity).Label.CalculateWorldTextSize().Height;

					labelOffset = Math.Max(labelOffset, width + BottomPlateViewLabelOffsetAdjustment);

				}
			}

			// Each label tier takes one full label height; e.g. two tiers of 3 in. labels (offset
			// adjustment included) give 6 in., and the next line adds 2 in. per extra tier, for 8
			// in.
			labelOffset *= largestLabel;
			labelOffset += largestLabel > 1 ?(largestLabel - 1) * UnitsFactory.DefaultInstance.DistanceToInternal(2.0f, LengthUnits.Inches) : 0f;

			// With UseConstruction the sides are swapped, so the side facing the elevation is the
			// secondary construction side.
			WallPrimarySide primarySideOfElev = ProgramSettings.WallBottomPlateViewSide == BottomPlateViewSide.UseConstruction ? SecondarySide : PrimarySide;
			WallPrimarySide secondarySideOfElev = ProgramSettings.WallBottomPlateViewSide == BottomPlateViewSide.UseConstruction ? PrimarySide : SecondarySide;
			foreach(ConnectionObject co in ConnectionObjects) {
				CommonWall connWall;
				// A connecting wall butted against the far side of the elevation is skipped,
				// because its label sits on the other side of the plate view and needs no room
				// here.
				if (DrawConnectingWallInBottomPlateView(co, out connWall) && !IsSideButtedBy(connWall, secondarySideOfElev)){
					float size = connWall.Label.CalculateWorldTextSize().Height + BottomPlateViewConnWallInflation;
					if (IsSideButtedBy(connWall, primarySideOfElev))
						labelOffset = Math.Max(labelOffset, size);
					else if (Butts(connWall) || ButtsEnd(connWall)) {
						LineSeg primarySeg = SideSegment(primarySideOfElev);
						LineSeg secondarySeg = SideSegment(secondarySideOfElev);
						LineSeg connRefSeg = null;
						if (ReferenceEquals(connWall.GetConnectingWall(WallInputEnd.Start), this) ||
							 connWall.IsStartCornerButtedBy(this))
							connRefSeg = connWall.EndSegment;
						else if (ReferenceEquals(connWall.GetConnectingWall(WallInputEnd.End), this)||
							 connWall.IsEndCornerButtedBy(this))
							connRefSeg = connWall.StartSegment;
						// If neither end of the connecting wall can be tied to this wall, room for
						// its label is reserved anyway.
						if (connRefSeg == null)
							labelOffset = Math.Max(labelOffset, size);
						else {
							// The far end of the connecting wall is compared with this wall's
							// primary face and with the matching point on its secondary face. Room
							// is only reserved when that end is nearer the primary face, which
							// means the connecting wall reaches out past the side facing the
							// elevation.
							var fromPrim = connRefSeg.DistanceSq(primarySeg.MidPoint);
							var fromSec = connRefSeg.DistanceSq(secondarySeg.PerpPoint(primarySeg.MidPoint));
							if (fromPrim < fromSec)
								labelOffset = Math.Max(labelOffset, size);
						}
					}
				}
			}

			// Y decreases going down the elevation, so each subtraction moves the start lower.
			// Labels come first, then the plate depth, then the wall and sheathing thickness, so
			// the plate-view polygon clears everything drawn above it.
			height -= labelOffset;

			height -= (float)Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
			height -= BottomPlateViewWallPrimitiveThickness;
			return height;
		}

		/// <summary>
		/// Gets the mirror line that is oriented vertically. It goes through the middle of the wall polygon in the bottom plate view mode.
		/// </summary>
		/// <returns>The mirror line.</returns>
		private LineEq BottomPlateViewMirrorLine {
			get {
				var wallPoly = BottomPlateViewWallPolygon;

				// The line is vertical through the midpoint of the top edge of the plate-view
				// polygon.
				return wallPoly.TopLeft().Average(wallPoly.TopRight()).VerticalLine();
			}
		}

		#region connecting wall

		/// <summary>
		/// Gets the extra thickness required for the bottom plate view.
		/// </summary>
		/// <remarks>Used for the sheathing and any labels associated with the wall.</remarks>
		/// <value>The extra thickness required for the bottom plate view.</value>
		private float BottomPlateViewWallPrimitiveThickness {
			get {
				return Thickness + Properties.SheathingThickness;
			}
		}

		#endregion

		#region connection

		private bool DrawConnectingWallInBottomPlateView(ConnectionObject co, out CommonWall connWall) {
			// Whichever side of the connection this wall is on, the other party is the candidate
			// wall.
			var but = (co.Supporter == this) ? co.Supported : co.Supporter;
			connWall = but as CommonWall;

			//The wall is butted a common wall.
			//We only want to draw the wall in Bottom Plate mode if it's perpendicular and if there is a butting location
			if (connWall != null && (co.IsPlanar() || co.IsVoluminous()) &&
				 !connWall.RefSegment.IsParallel(RefSegment) && !IsConnectionAreaLessThanTolerance(co, Units.ToleranceDistance))
				return true;

			// connWall is cleared so callers never see a wall that failed the test.
			connWall = null;
			return false;
		}

		#endregion

		/// <summary>
		/// Adds top plate dimension segments to the specified groupPrimitive.
		/// </summary>
		/// <remarks>If the top plates are not rakes, nothing is added.</remarks>
		/// <param name="groupPrimitive">The group to add the dimensions to.</param>
		/// <param name="mt">Identifies what member dimensions should be added for.</param>
		/// <param name="layerProps">Properties for a sheathing layer. For TopPlate and BottomPlate members, this should be null.</param>
		private void AddSlopedPlateDimensions(GroupPrimitive groupPrimitive, MemberType mt, MaterialLayerProperties layerProps) {
			OptiFont tickFont = TickDimensionFont;

			// This stays zero for a member type other than TopPlate or BottomPlate when no layer
			// is given.
			Mask mask = 0;
			if (layerProps == null) {
				switch (mt) {
					case MemberType.TopPlate:
						mask = Types.MaskDetail(FamilyType.ElevationViewProperties, ElevationPlateDimensionLineID.EV_TopPlateDimensions_InDimensionsCategory);
						break;
					case MemberType.BottomPlate:
						mask = Types.MaskDetail(FamilyType.ElevationViewProperties, ElevationPlateDimensionLineID.EV_BottomPlateDimensions_InDimensionsCategory);
						break;
				}
			}
			else {
				mask = (AutoSheetZone as SheetZone).MaterialLayerDimensionMask(layerProps);
			}

			// These start out inverted, so if no member of the type is found they stay at MaxValue
			// and MinValue and the intersections that extend the segment ends use those extremes.
			float startMostX = float.MaxValue;
			float endMostX = float.MinValue;
			// Top plates slide down into the wall by their total depth and bottom plates slide up,
			// so the reference line is the interior face of the plates.
			float slideOffDistance = mt == MemberType.TopPlate ? -TotalDepthOfTopPlates : TotalDepthOfBottomPlates;

			ArrayList rakeSegs = new ArrayList();
			if (layerProps != null) {
				// Top-plate dimensions for a layer use interior strapping, and anything else uses
				// exterior strapping.
				StrappingEntity.StrappingLocation StrappingType = mt == MemberType.TopPlate ? StrappingEntity.StrappingLocation.Interior : StrappingEntity.StrappingLocation.Exterior;

				foreach (StrappingEntity strapping in Entities.Filter(true, typeof(StrappingEntity))) {
					if (strapping.StrappingType == StrappingType) {
						var regions = strapping.Regions;
						float regionsStartMostX = regions.StartMostX;
						if (regionsStartMostX < startMostX)
							startMostX = regionsStartMostX;
						regionsStartMostX = regions.EndMostX;
						if (regionsStartMostX > endMostX)
							endMostX = regionsStartMostX;
					}
				}

				rakeSegs = LayerRakeSegments(layerProps, StrappingType);
				// Because the offset is zero, layer dimensions are measured on the rake line
				// itself.
				slideOffDistance = 0.0f; // set to zero because this code uses displacement from crown coordinates, which we don't have for layers
			}
			else {
				foreach (IWoodWallMember stud in Entities.Filter(true, typeof(IWoodWallMember))) {
					if (stud.Type == mt) {
						var regions = stud.Regions;
						float regionsStartMostX = regions.StartMostX;
						if (regionsStartMostX < startMostX)
							startMostX = regionsStartMostX;
						regionsStartMostX = regions.EndMostX;
						if (regionsStartMostX > endMostX)
							endMostX = regionsStartMostX;
					}
				}

				rakeSegs = (mt == MemberType.TopPlate) ? TopRakeSegments : BottomRakeSegments;
			}

			foreach (LineSeg rakeSeg in rakeSegs) {
				// find rake segs
				if (!rakeSeg.IsHorizontal(Units.ToleranceAngle) &&
					!rakeSeg.IsVertical(Units.ToleranceAngle)) {

					//Extend the rake segs
					var lineSeg = new LineSeg(rakeSeg);
					var interiorPlateLine = new LineEq(lineSeg).ParallelDis(slideOffDistance);
					// IndexOf relies on reference equality of items in the ArrayList. Only the
					// first and last rake segments are extended to the outermost members.
					var rakeSegIndex = rakeSegs.IndexOf(rakeSeg);
					FPoint intersection;
					if (rakeSegIndex == 0 && new LineEq(lineSeg).Intersect(new FPoint(startMostX, 0).VerticalLine(), out intersection))
						lineSeg[0] = intersection;	// Extend left end to start at the leftmost member

					if (rakeSegIndex == rakeSegs.Count - 1 && new LineEq(lineSeg).Intersect(new FPoint(endMostX, 0).VerticalLine(), out intersection))
						lineSeg[1] = intersection;	// Extend right end to end at the rightmost member

					FPoint measureFromPoint;
					if (FindMeasureFromPoint(lineSeg, interiorPlateLine, AutoDimensionProps, StartsAtRightEnd, out measureFromPoint)) {
						// add dimensions
						List<FPoint> measureToPoints = new List<FPoint>();
						foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true)) {
							// Plates ignore strapping, layers only take their own matching
							// strapping, and each layer is matched on primary flag and layer
							// number.
							if (member.Type == MemberType.Strapping && layerProps == null) {
								// Strappings are not considered for plates
								continue;
							}
							if (member.Type != MemberType.Strapping && layerProps != null) {
								// Plate members are not considered for layers
								continue;
							}
							if (member.Type == MemberType.Strapping && layerProps != null) {
								StrappingEntity strapping = member as StrappingEntity;
								if (strapping.IsPrimaryLayer != layerProps.IsPrimaryLayer ||
									strapping.LayerNumber != layerProps.LayerNumber) {
									// Only the matching strapping for a layer
									continue;
								}
							}

							FPoint measureToPoint;
							if (FindMeasureToPoint(member, lineSeg, interiorPlateLine, StartsAtRightEnd, AutoDimensionProps, out measureToPoint)) {
								// A member that sits on the measure-from point would give a
								// zero-length dimension, so it is dropped.
								if (!measureFromPoint.Equal(measureToPoint, Units.ToleranceDistance))
									measureToPoints.Add(measureToPoint);
							}
						}

						// Points are found in left-to-right terms and then mirrored about the
						// elevation centre when the wall starts at the right end. The interior
						// line is rebuilt from the mirrored segment so that it stays consistent
						// with it.
						if (StartsAtRightEnd) {
							LineEq elevationCenterLine = CenterElevationLine();

							measureFromPoint = elevationCenterLine.GetMirrorPoint(measureFromPoint);

							for (int ii = 0; ii < measureToPoints.Count; ii++)
								measureToPoints[ii] = elevationCenterLine.GetMirrorPoint(measureToPoints[ii]);

							lineSeg[0] = elevationCenterLine.GetMirrorPoint(lineSeg[0]);
							lineSeg[1] = elevationCenterLine.GetMirrorPoint(lineSeg[1]);

							interiorPlateLine = new LineEq(lineSeg).ParallelDis(slideOffDistance);
						}

						//Start adding the dimensions; start with the ripping point circle.
						FPoint Right = new FPoint(1.0f, 0.0f);
						FPoint Up = new FPoint(0.0f, 1.0f);
						// The circle radius is half the distance from the rake to the interior
						// plate line. The cross arms run at 45 degrees and end on the circle; e.g.
						// radius 2 gives arm offsets of about 1.414 in X and in Y.
						float radius = interiorPlateLine.Distance(lineSeg.StartPoint) * 0.5f;
						float distAlongCross = (float)(Math.Cos(Math.PI / 4)) * radius;
						PointF[] ctrClrPoints =
							{
							 (PointF)(measureFromPoint + (Right * distAlongCross) + Up * distAlongCross),
							 (PointF)(measureFromPoint + (Right * distAlongCross) - Up * distAlongCross),
							 (PointF)(measureFromPoint - (Right * distAlongCross) - Up * distAlongCross),
							 (PointF)(measureFromPoint - (Right * distAlongCross) + Up * distAlongCross)
							};

						Primitive prim = new Daldaren.Shared.DrawingPrimitives.Line(mask, ctrClrPoints[0], ctrClrPoints[2]);
						prim.ColorMask = DrawingMaskCache.HeaderLabelsColor;
						prim.DrawOrderHint = Primitive.DrawingOrderHint.Sixth;
						groupPrimitive.Primitives.Add(prim);

						prim = new Daldaren.Shared.DrawingPrimitives.Line(mask, ctrClrPoints[1], ctrClrPoints[3]);
						prim.ColorMask = DrawingMaskCache.HeaderLabelsColor;
						prim.DrawOrderHint = Primitive.DrawingOrderHint.Sixth;
						groupPrimitive.Primitives.Add(prim);


						prim = new Daldaren.Shared.DrawingPrimitives.Circle(mask, (PointF)measureFromPoint, radius);
						prim.ColorMask = DrawingMaskCache.HeaderLabelsColor;
						prim.DrawOrderHint = Primitive.DrawingOrderHint.Sixth;
						groupPrimitive.Primitives.Add(prim);

						// sort left to right
						measureToPoints.Sort((pt1, pt2) => pt1.X.CompareTo(pt2.X));
						for (int ii = measureToPoints.Count - 1; ii >= 1; --ii) {
							if (measureToPoints[ii].Equal(measureToPoints[ii - 1], Units.ToleranceDistance))
								measureToPoints.RemoveAt(ii);
						}
						var dims = CreateSlopedDimensions(measureFromPoint, measureToPoints, new LineEq(lineSeg), mt, AutoDimensionProps, tickFont, mask);

						// Collisions are resolved before the primitives are added, so the text
						// positions are final when they are added.
						ResolveSlopedDimensionCollisions(dims);

						foreach (SlopedDimension row in dims) {
							groupPrimitive.Primitives.Add(row.DimensionText);
							groupPrimitive.Primitives.Add(row.LeaderLine);
						}
					}
				}
			}
		}

		private ArrayList LayerRakeSegments(MaterialLayerProperties layerProps, StrappingEntity.StrappingLocation strappingType) {
			List<LineSeg> rakeSegs = new List<LineSeg>();

			// collect all the rake segs for the layer strappings
			foreach (StrappingEntity stud in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(StrappingEntity), true)) {
				if (stud.IsPrimaryLayer == layerProps.IsPrimaryLayer &&
					stud.LayerNumber == layerProps.LayerNumber &&
					stud.StrappingType == strappingType &&
					!stud.IsHorizontal && !stud.IsVertical) {
					// find rake segs
					LineSeg rakeSeg = stud.LeftSegment.StartPoint.Y < stud.RightSegment.StartPoint.Y ? stud.LeftSegment : stud.RightSegment;

					// Each segment is kept running left to right, so StartPoint is always the left
					// end; the sort and the end extension depend on this.
					if (rakeSeg.StartPoint.X > rakeSeg.EndPoint.X) {
						rakeSeg = rakeSeg.GetReversedSegment();
					}

					rakeSegs.Add(rakeSeg);
				}
			}

			// sort rakes left to right
			rakeSegs.Sort(delegate (LineSeg line1, LineSeg line2) { return line1.StartPoint.X.CompareTo(line2.StartPoint.X); });

			return new ArrayList(rakeSegs);
		}


		// only vertical or interior strapping members should call this function
		/// <summary>Finds the measure from point.</summary>
		/// <param name="rakeSeg">The rake seg.</param>
		/// <param name="interiorPlateLine">The interior plate line.</param>
		/// <param name="props">The properties.</param>
		/// <param name="startsAtRightEnd">if set to <c>true</c> [starts at right end].</param>
		/// <param name="measureFromPoint">The measure from point.</param>
		/// <returns></returns>
		private static bool FindMeasureFromPoint(LineSeg rakeSeg, LineEq interiorPlateLine, WallAutoDimensionProperties props, bool startsAtRightEnd, out FPoint measureFromPoint) {

			// With EachRake, both the TopLeft and TopRight choices swap ends when the wall starts
			// at the right end, because the points are mirrored later.
			switch (props.SlopedPlateMeasureFrom) {
				case SlopedPlateDimensionEnd.MeasureFrom_EachRake_TopLeft:
					if (startsAtRightEnd) measureFromPoint = rakeSeg.EndPoint;
					else measureFromPoint = rakeSeg.StartPoint;

					break;

				case SlopedPlateDimensionEnd.MeasureFrom_EachRake_TopRight:
					if (startsAtRightEnd) measureFromPoint = rakeSeg.StartPoint;
					else measureFromPoint = rakeSeg.EndPoint;

					break;

				default:
					// The rake counts as left-high only when its left end is above its right end
					// by more than the tolerance.
					bool isLeftHighRakeSeg = (rakeSeg.StartPoint.Y - rakeSeg.EndPoint.Y) > Units.ToleranceDistance;

					// BothRakes_Top measures from the higher end of the rake. The other choice in
					// this branch measures from the lower end.
					if (props.SlopedPlateMeasureFrom != SlopedPlateDimensionEnd.MeasureFrom_BothRakes_Top) {
						if (isLeftHighRakeSeg) measureFromPoint = rakeSeg.EndPoint;
						else measureFromPoint = rakeSeg.StartPoint;
					}
					else {
						if (isLeftHighRakeSeg) measureFromPoint = rakeSeg.StartPoint;
						else measureFromPoint = rakeSeg.EndPoint;
					}

					break;
			}

			if (measureFromPoint != null) {
				// The chosen point is dropped vertically onto the interior plate line, so all
				// distances are taken along that line.
				measureFromPoint = interiorPlateLine.VerticallyProject(measureFromPoint);
			}

			return measureFromPoint != null;
		}

		// When finding the measure to point do not filter for edit boxes.  We need the point for all members, regardless of
		// whether the member is enabled or disabled for editing.
		private static bool FindMeasureToPoint(IWallMember member, LineSeg rakeSeg, LineEq interiorPlateLine, bool startsAtRightEnd, WallAutoDimensionProperties props, out FPoint measureToPoint) {
			measureToPoint = null;

			if (member.IsVertical || member.Type == MemberType.Strapping) {
				FPoint leftIntersection, rightIntersection;

				// A member only counts if both of its side lines cross the rake and one of its
				// sides reaches the interior plate line.
				if (rakeSeg.Intersect(member.LeftLine, Units.ToleranceDistance, out leftIntersection) &&
					rakeSeg.Intersect(member.RightLine, Units.ToleranceDistance, out rightIntersection)) {
					FPoint tempPoint;
					if (member.LeftSegment.Intersect(interiorPlateLine, Units.ToleranceDistance, out tempPoint) ||
						member.RightSegment.Intersect(interiorPlateLine, Units.ToleranceDistance, out tempPoint)) {
						// This puts the two crossing points in left-to-right order, whatever the
						// member's side naming.
						if (rightIntersection.X < leftIntersection.X)
						{
							FPoint tempPoint2 = rightIntersection;

							rightIntersection = leftIntersection;
							leftIntersection = tempPoint2;
						}

						switch (props.SlopedPieceMeasureTo) {
							case SlopedPieceDimensionSide.MeasureTo_TopLeft:
								if (startsAtRightEnd) measureToPoint = rightIntersection;
								else measureToPoint = leftIntersection;
								break;

							case SlopedPieceDimensionSide.MeasureTo_TopRight:
								if (startsAtRightEnd) measureToPoint = leftIntersection;
								else measureToPoint = rightIntersection;
								break;

							default:
								LineEq rakeLine = new LineEq(rakeSeg);
								LineSeg leftSeg = member.LeftSegment;
								LineSeg rightSeg = member.RightSegment;

								// For each side, the end nearer the rake line is taken, which is
								// the end of the member that meets the plate.
								FPoint leftPt = rakeLine.DistanceSq(leftSeg.StartPoint) < rakeLine.DistanceSq(leftSeg.EndPoint) ? leftSeg.StartPoint : leftSeg.EndPoint;
								FPoint rightPt = rakeLine.DistanceSq(rightSeg.StartPoint) < rakeLine.DistanceSq(rightSeg.EndPoint) ? rightSeg.StartPoint : rightSeg.EndPoint;

								//If the two ends of the piece are (relatively) parallel, fall-back to old methods (left or right)
								//Otherwise, determine which one is correct per the following diagram.

								//			  / <============ Therefore, this should be to the Bottom Right
								//			 / 
								//	  ___	/ 
								//________/_/

								//Therefore, compare the rake seg to either the left or right segment (based on which is more vertical)
								//From that line, determine which point is higher or lower and finally which side it is opposite of

								if (Math.Abs(leftPt.Y - rightPt.Y) < Units.ToleranceDistance) {
									// When the two ends are level within tolerance the cut is
									// square, so NonSlopedPieceMeasureTo decides between the plain
									// left and right cases.
									if (props.NonSlopedPieceMeasureTo == LeftOrRight.Left)
										goto case SlopedPieceDimensionSide.MeasureTo_TopLeft;
									else
										goto case SlopedPieceDimensionSide.MeasureTo_TopRight;
								}

								// The sign says which side of the rake line the left end lies on.
								// Together with which end is higher, it picks the crossing point
								// on the side of the cut.
								float fSign = rakeLine.Fsign(leftPt);

								bool isMeasureToRightNotLeft = props.SlopedPieceMeasureTo == SlopedPieceDimensionSide.MeasureTo_BothLeftAndRight;

								if (fSign < 0) {
									if (leftPt.Y > rightPt.Y)
										measureToPoint = isMeasureToRightNotLeft ? leftIntersection : rightIntersection;
									else
										measureToPoint = isMeasureToRightNotLeft ? rightIntersection : leftIntersection;
								}
								else {
									if (leftPt.Y < rightPt.Y)
										measureToPoint = isMeasureToRightNotLeft ? leftIntersection : rightIntersection;
									else
										measureToPoint = isMeasureToRightNotLeft ? rightIntersection : leftIntersection;
								}
								break;
						}
					}
				}
			}

			if (measureToPoint != null) {
				measureToPoint = interiorPlateLine.VerticallyProject(measureToPoint);
			}

			return measureToPoint != null;
		}



		internal OptiFont TickDimensionFont
		{
			get
			{
				var settingsType = DimensionUtilities.GetDimensionLabelSettingsType(DimensionFormat.Tick, ViewType.Elevation, LabelSettingCategory.Dimensions);
				var ls = ContainingJob.CreatePropertiesFromType(settingsType) as ILabelSettings;
				return ls.ContainedProps.Font;
			}
		}

		internal OptiFont OffsetDimensionFont
		{
			get
			{
				var settingsType = DimensionUtilities.GetDimensionLabelSettingsType(DimensionFormat.Offset, ViewType.Elevation, LabelSettingCategory.Dimensions);
				var ls = ContainingJob.CreatePropertiesFromType(settingsType) as ILabelSettings;
				return ls.ContainedProps.Font;
			}
		}

		internal float TickDimensionLeaderLength {
			// For example, a 10-unit font gives a 15-unit leader.
			get { return TickDimensionFont.Size * 1.5f; }
		}

		private List<SlopedDimension> CreateSlopedDimensions(FPoint measureFromPoint, List<FPoint> measureToPoints, LineEq leaderStartLine, MemberType plateType, WallAutoDimensionProperties properties, OptiFont tickFont, Mask switchMask) {
			List<SlopedDimension> slopedDimensions = new List<SlopedDimension>();
			foreach (FPoint measureToPoint in measureToPoints) {
				var slopedDimension = CreateSlopedDimension(measureFromPoint, measureToPoint, leaderStartLine, plateType, properties, tickFont, switchMask);
				slopedDimensions.Add(slopedDimension);
			}
			return slopedDimensions;
		}
		private SlopedDimension CreateSlopedDimension(FPoint measureFromPoint, FPoint measureToPoint, LineEq leaderStartLine, MemberType plateType, WallAutoDimensionProperties properties, OptiFont tickFont, Mask switchMask) {
			var leaderLine = CreateLeaderPrimitive(measureToPoint, new LineEq(leaderStartLine), plateType, switchMask);
			var dims = CreateDimensionText(measureToPoint.Distance(measureFromPoint), leaderLine, plateType, properties, tickFont);
			return new SlopedDimension(leaderLine, dims);
		}

		#endregion Private/Internal Members

	}
}
