using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Woodwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Entity.SheetZones;

namespace Daldaren.Entity
{
	/// <summary>
	/// The primary entity for the WoodWall object.
	/// </summary>
	internal partial class WoodWall
	{
        /// <summary>
        /// Modifies the corner flag dependent on external entities sheathed on the wall
        /// </summary>
        /// <param name="thisWallEnd"></param>
        /// <param name="connWall"></param>
        /// <returns></returns>
        private bool SecondarySidesFormCorner(WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool formsCorner = false;
            FPoint intersect;
            if (this.SecondaryLine.Intersect(connWall.SecondaryLine, out intersect))
            {
                //find the sheathing tolerance range
                float tol = (float)(this.SheathingThickness / Math.Sin(this.SecondaryLine.Angle(connWall.SecondaryLine))) + Units.ToleranceDistance;
				
                bool proceed = true;
                WallInputEnd connWallEnd = WallInputEnd.StartEnd; ;
                // A corner is only considered when connWall points back to this wall at one of its
                // ends. Otherwise the sheathing lines may just cross elsewhere.
                if (connWall.GetConnectingWall(WallInputEnd.StartEnd) == this)
                {
                    connWallEnd = WallInputEnd.StartEnd;
                }
                else if (connWall.GetConnectingWall(WallInputEnd.EndEnd) == this)
                {
                    connWallEnd = WallInputEnd.EndEnd;
                }
                else
                {
                    proceed = false;
                }

                if (proceed)
                {
                    //is the intersection in range of this wall's sheathing
                    if (intersect.Equal(this.SecondaryLineSegment[(int)thisWallEnd], tol) ||
                        //is the intersection in range of the conencting wall's sheathing
                        intersect.Equal(connWall.SecondaryLineSegment[(int)connWallEnd], tol))
                    {
                        formsCorner = true;
                    }
                }
            }

            return formsCorner;
        }

        /// <summary>
        /// Returns a list of segments representing the actual top or bottom segments of the wall between two positions on the wall.
        /// </summary>
        /// <param name="left"> Left position to start calculating segments.</param>
        /// <param name="right">Right position to end calculating segments.</param>
        /// <param name="isTop">Whether to grab the top or bottom line segments of the wall.</param>
        /// <returns>List of LineSegs</returns>
        public List<LineSeg> GetActualWallSegments(float left, float right, bool isTop)
        {
            List<LineSeg> ret = new List<LineSeg>();
            FPointArray pts = new FPointArray();

            // Regions must come back in left-to-right order, because the points are linked in
            // sequence.
            foreach (Region2D r in this.WallRegions.GetEverythingBetween(left, right))
            {
                LineSeg seg = isTop ? r.TopSeg : r.BtmSeg;
                pts.Add(seg.StartPoint);
                pts.Add(seg.EndPoint);
            }
            // Joins consecutive points, which includes the link from one region's end to the next
            // region's start. Equal points give no segment, and a height jump between regions
            // becomes a vertical segment.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                FPoint pt1 = pts[i];
                FPoint pt2 = pts[i + 1];
                if (pt1 != pt2)
                {
                    ret.Add(new LineSeg(pt1, pt2, LINE_SEG_TOL));
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets a polygon that traces the full perimeter of the wall between two positions.
        /// </summary>
        /// <param name="left">The position left of the wall to start calculating.</param>
        /// <param name="right">The position right of the wall to end calculating.</param>
        /// <returns>The polygon of the wall.</returns>
        public PolygonN CalcFullHeightPolygon(float left, float right)
        {
            List<LineSeg> top = GetActualWallSegments(left, right, true); //true = trace the top
            List<LineSeg> bottom = GetActualWallSegments(left, right, false); //false = trace the bottom
            FPointArray pa = new FPointArray();
            //start end is made out of the TOP points of the region of the wall. Right from left.
            for (int i = 0; i < top.Count; i++)
            {
                pa.Add(top[i].StartPoint);
                pa.Add(top[i].EndPoint);
            }
            //end end is made out of the BOTTOM points of the region of the wall. Right from left.
            for (int i = bottom.Count - 1; i >= 0; i--)
            {
                pa.Add(bottom[i].EndPoint);
                pa.Add(bottom[i].StartPoint);
            }
            //stomp out any nastiness and return a PolygonN
            pa = pa.RemoveCollinearPoints(Units.ToleranceDistance);
            // RemoveCollinearPoints can return null, for example when nothing lies between left
            // and right. An empty polygon is returned then instead of throwing.
            if (pa != null)
            {
                return new PolygonN(pa);
            }
            else
            {
                return new PolygonN();
            }
        }

        /// <summary>
        /// Removes the openings in the wall from a polygon vertically.
        /// </summary>
        /// <param name="poly">The polygon to remove openings from.</param>
        /// <returns>List of polygons to represent what is left.</returns>
        public List<PolygonN> RemoveWallOpeningsVerticallyFromPolygon(PolygonN poly)
        {
            List<PolygonN> ret = new List<PolygonN>();

            //Add the original polygon to the return. Something must be in the list in order to cut off openings.
            ret.Add(poly);
            //get all the openings in the wall
            foreach (var entity in EntityEnumerableUtilities.GetAllEntitiesOfType(
                this, typeof(IContainRoughOpenings), false))
            {
                foreach (var opening in ((IContainRoughOpenings)entity).ContainedRoughOpenings)
                {
                    PolygonN opPoly = opening.CalcOpeningElevProjPolygon(true, this);
                    // Opening polygons are in elevation coordinates and are mirrored to match
                    // walls that start at the right end.
                    if (this.StartsAtRightEnd)
                    {
                        opPoly = MirrorElevation(opPoly);
                    }
                    //get the left and right lines of the opening
                    LineEq oLineLeft = new LineEq(new FPoint(opPoly.Left(), 0), new FPoint(opPoly.Left(), 100));
                    LineEq oLineRight = new LineEq(new FPoint(opPoly.Right(), 0), new FPoint(opPoly.Right(), 100));

                    List<PolygonN> temp = new List<PolygonN>();
                    // Iterates backwards so RemoveAt(i) does not shift the items still to be
                    // visited. New pieces go into temp, so an opening never recuts its own output.
                    for (int i = ret.Count - 1; i >= 0; i--)
                    {
                        PolygonN p = ret[i];

                        //determine whether the opening left cut the polygon
                        var leftCut = p.BreakAlongLine(oLineLeft);

                        foreach (PolygonN r in leftCut)
                        {
                            //if the polygon in question is on the left of the line, keep it. 
                            //this keeps the part of the wall just left of the opening. 
                            //toss the part that the opening takes up
                            if (oLineLeft.Fsign(r.Centre()) < 0)
                            {
                                temp.Add(r);
                            }
                        }

                        //determine whether the opening right cut the polygon
                        var rightCut = p.BreakAlongLine(oLineRight);

                        foreach (PolygonN r in rightCut)
                        {
                            //if the polygon in question is on the right of the line, keep it. 
                            //this keeps the part of the wall just right of the opening. 
                            //toss the part that the opening takes up
                            if (oLineRight.Fsign(r.Centre()) > 0)
                            {
                                temp.Add(r);
                            }
                        }
                        //remove point in list because we are done with it
                        ret.RemoveAt(i);
                    }
                    //add all the cut up polygons back into the list to be further cut by different openings (or returned as is)
                    ret.AddRange(temp);
                }
            }
            //return the cut polygons
            return ret;
        }

        /// <summary>
        /// Calcultes the polygon for the sheathing of the wall.
        /// </summary>
        /// <param name="startHoldback">The hold back length at the start of the wall.</param>
        /// <param name="endHoldback">The hold back length at the end of the wall.</param>
        /// <param name="btmHoldback">The hold back at the bottom of the wall.</param>
        /// <param name="topHoldback">The holdback at the top of the wall.</param>
        /// <param name="overlapSteppedEdges">Whether or not to overlap stepped edges.</param>
        /// <param name="layer">Optional layer parameter to calculate for layers specifically.</param>
        /// <returns>The polygon of the wall.</returns>
        public PolygonN CalcSheathingPolygon(float startHoldback, float endHoldback, float btmHoldback, float topHoldback, bool overlapSteppedEdges, IMaterialLayer layer = null)
        {
            FPointArray pa = new FPointArray();

            FPoint pt;
            LineEq lineEq = null;
            LineEq lastEq;

            //if there is a layer available, take into account the zones at the element level that the wall panel may have.
            LineSeg primarySheathingLineSegment = layer == null ? PrimaryFabricatedLineSegment : new LineSeg(layer.PlanPolygon[0], layer.PlanPolygon[1]);

            // Converts the plan line into wall-local coordinates, so X is the position along the
            // wall and matches WallRegions.
            LineSeg sheathingSegment = this.PlanViewTransformer.Reverse(primarySheathingLineSegment);

            float sheathingStart = sheathingSegment[0].X;
            float sheathingEnd = sheathingSegment[1].X;

            //get the top and bottom segments of the wall. All of it. 
            List<LineSeg> top = new List<LineSeg>();
            List<LineSeg> bottom = new List<LineSeg>();
            
            // With a layer, the layer's plan line can lie entirely before StartMostX or after
            // EndMostX. GetEverythingBetween would then return nothing and top[0] would fail, so
            // the nearest end region's edges are extended across the layer span instead.
            bool invalidBottomAndTopSegmentRange = layer == null ? 
                false :
                sheathingEnd.IsLessThanOrEqual(WallRegions.StartMostX, Units.ToleranceDistance) ||
                    sheathingStart.IsGreaterThanOrEqual(WallRegions.EndMostX, Units.ToleranceDistance);
            if (invalidBottomAndTopSegmentRange)
            {
                Region2D r = sheathingEnd.IsLessThanOrEqual(WallRegions.StartMostX, Units.ToleranceDistance) ?
                    WallRegions.First() : WallRegions.Last();

                LineEq topRangeEq = new LineEq(r.TopSeg);
                LineEq btmRangeEq = new LineEq(r.BtmSeg);

                // GetASegment starts from x = sheathingStart with length end minus start. For
                // example, a layer from 100 to 400 gives a 300-long piece of the first or last
                // region's top line.
                top.Add(topRangeEq.GetASegment(new FPoint(sheathingStart, 0), sheathingEnd - sheathingStart));
                bottom.Add(btmRangeEq.GetASegment(new FPoint(sheathingStart, 0), sheathingEnd - sheathingStart));
            }
            else
            {
                top = GetActualWallSegments(sheathingStart, sheathingEnd, true); //true = trace the top
                bottom = GetActualWallSegments(sheathingStart, sheathingEnd, false); //false = trace the bottom
            }

            // Holdbacks are applied only after the top and bottom segments are fetched, so the
            // wall range is taken from the unheld-back sheathing extent. A positive startHoldback
            // extends the sheet past the start; a negative one pulls it in.
            sheathingStart -= startHoldback;
            sheathingEnd += endHoldback;

            //anywhere that has a stepped rake will force the sheathing lines all the way to the top 
            //or bottom of the wall instead of following the step
            if (overlapSteppedEdges)
            {
                // Only pure stepped edges are flattened; an edge that also has a sloped rake keeps
                // its traced segments. The 0 to 10 segment only sets a level line. Its x range
                // does not matter, because the outline points are evaluated at sheathingStart and
                // sheathingEnd.
                if (this.ContainsSteppedRakeSeg(true) && !this.ContainsSlopedRakeSeg(true))
                {
                    //clear all existing top segments
                    top.Clear();

                    //add in a segment on the top of the wall from x = 0 to x = 10
                    float topWallHeight = this.TopHeightLocal();
                    top.Add(new LineSeg(0, topWallHeight, 10, topWallHeight, Units.ToleranceDistance));
                }
                if (this.ContainsSteppedRakeSeg(false) && !this.ContainsSlopedRakeSeg(false))
                {
                    //clear all existing bottom segments
                    bottom.Clear();

                    //add in a segment on the bottom of the wall from x = 0 to x = 10
                    float topWallHeight = this.BottomHeightLocal();
                    bottom.Add(new LineSeg(0, topWallHeight, 10, topWallHeight, Units.ToleranceDistance));
                }
            }

            lineEq = new LineEq(top[0]);
            lineEq = lineEq.ParallelDis(topHoldback);
            // The first top point is the top line, offset by topHoldback, evaluated at the
            // held-back start x: y = -(A*x + C)/B. This assumes the first top segment is not
            // vertical; if it were, B would be zero.
            pa.Add(new FPoint(sheathingStart, -(sheathingStart * lineEq.A + lineEq.C) / lineEq.B));
            lastEq = lineEq;
            for (int i = 1; i < top.Count; i++)
            {
                LineSeg s = new LineSeg(top[i]);
                lineEq = new LineEq(s);
                // Vertical steps are kept at their own x and never offset, so a step in the top
                // edge stays where it is while the sloped or level runs on either side move by the
                // holdback.
                if (!s.IsVertical(Units.ToleranceAngle))
                {
                    lineEq = lineEq.ParallelDis(topHoldback);
                }

                // Each new vertex is where the previous offset line meets the next one. Parallel
                // neighbours give no intersection and add no point, so a run of collinear segments
                // becomes a single edge.
                if ((lastEq.Intersect(lineEq, out pt)))
                {
                    pa.Add(pt);
                }
                lastEq = lineEq;
            }
            // lineEq now holds the last top segment, so the end x is evaluated on that line. A
            // vertical last segment would give B of zero here.
            pa.Add(new FPoint(sheathingEnd, -(sheathingEnd * lineEq.A + lineEq.C) / lineEq.B));

            // Walks the bottom edge from the end back to the start, so the outline continues
            // clockwise from the top-right corner; btmHoldback is negated so the offset moves the
            // line up into the wall while topHoldback moves the top line down.
            lineEq = new LineEq(bottom[bottom.Count - 1]);
            lineEq = lineEq.ParallelDis(-btmHoldback);
            pa.Add(new FPoint(sheathingEnd, -(sheathingEnd * lineEq.A + lineEq.C) / lineEq.B));
            lastEq = lineEq;
            for (int i = bottom.Count - 2; i >= 0; i--)
            {
                LineSeg s = bottom[i];
                lineEq = new LineEq(s);
                if (!s.IsVertical(Units.ToleranceAngle))
                {
                    lineEq = lineEq.ParallelDis(-btmHoldback);
                }

                if ((lastEq.Intersect(lineEq, out pt)))
                {
                    pa.Add(pt);
                }
                lastEq = lineEq;
            }
            // Closes the outline on the first bottom line at the start x. The polygon has top
            // points from left to right followed by bottom points from right to left.
            pa.Add(new FPoint(sheathingStart, -(sheathingStart * lineEq.A + lineEq.C) / lineEq.B));

            PolygonN result = new PolygonN(pa);
            // CleanUp at ToleranceDistance removes degenerate points left where adjacent offsets
            // nearly coincide.
            return result.CleanUp(Units.ToleranceDistance);
        }

        /// <summary>
        /// Sets up the machining at a corner with the reference wall.
        /// </summary>
        /// <param name="end">The end to create the corner at.</param>
        /// <param name="otherWall">The potential other wall.</param>
        /// <param name="wallInput">Whether the corner is being created during wall input.</param>
        /// <param name="reverseCorner">Whether we are reversing the corner.</param>
        /// <returns>If we successfully created a corner.</returns>
        protected override bool Butt(WallInputEnd end, IWall otherWall, bool wallInput, bool reverseCorner)
        {
            bool success = false;

            // Parallel walls cannot meet at a corner, so they are excluded before any intersection
            // test.
            bool processMeeting = otherWall != null && !this.LeftSegment.IsParallel(otherWall.LeftSegment, PARALLEL_SEG_TOL);

            //Need this for robot drawing the corners correctly. Reverse corner does not work for the robot entry.
            if (processMeeting && !wallInput && !reverseCorner)
			{
				//Determine if there's even a meeting of line segs
				//Figuring out which end's proximity to the meeting wallsegment is less. 
				//Then creating the linear machining apporpriately.
				var thisWallLeftLineEq = new LineEq(this.LeftLine);
				var thisWallRightLineEq = new LineEq(this.RightLine);
				var otherWallLeftSeg = otherWall.LeftSegment;
				var otherWallRightSeg = otherWall.RightSegment;

				// A negative tolerance requires the intersection to fall inside the other wall's
				// segment rather than near its ends.
				float tolerance = -Units.ToleranceDistance;
				FPoint intersection;

				//find the left LE, left LS intersection. 
				//if that doesn't exist find the left LE, right LS. 
				//if that doesn't exist, then find the right LE, left LS. then the right LE, right LS intersection.
				processMeeting =
					otherWallLeftSeg.Intersect(thisWallLeftLineEq, tolerance, out intersection) ||
					otherWallLeftSeg.Intersect(thisWallRightLineEq, tolerance, out intersection) ||
					otherWallRightSeg.Intersect(thisWallLeftLineEq, tolerance, out intersection) ||
					otherWallRightSeg.Intersect(thisWallRightLineEq, tolerance, out intersection);
			}

			if (processMeeting)
            {
                int endint = (int)end;
                // refPoint is the opposite end of this wall's reference segment. It shows which
                // face of the other wall this wall approaches from.
                FPoint refPoint = this.RefSegment[1 - endint];

                LineEq otherSheathingLineEq = otherWall.SecondarySheathingLine;

                //Check for the "Auto Sheathing" method
                var otherCustomWall = otherWall as WoodWall;
                if (otherCustomWall != null &&
                   otherCustomWall.AutoSheetZone != null &&
                   this.Properties.MaterialLayersPropertiesList.Any())
                {
                    otherSheathingLineEq = ((ISimpleWall)otherWall).SecondaryLine;
                }

                var fakeWalls = otherWall.GetAllEntitiesOfType(typeof(IFakeSheathing), false);
                if (fakeWalls.Count > 0)
                {
                    var fS = fakeWalls[0] as IFakeSheathing;
                    if (Math.Abs(fS.PrevThickness - fS.Thickness) > Units.ToleranceDistance)
                    {
                        if (((ISimpleWall)otherWall).SecondaryLine.Distance(this.PrimaryLineSegment[endint]) < Units.ToleranceDistance)
                        {
                            otherSheathingLineEq = ((ISimpleWall)otherWall).SecondaryLine;
                        }
                    }
                }

                // When this wall lies on the primary side of the other wall, the sheathing-side
                // line does not apply, and one of the other wall's own lines is chosen below.
                if (otherWall.PrimaryLineSegment.DistanceSq(refPoint) < otherWall.SecondarySheathingSeg.DistanceSq(refPoint))
                {
                    var otherWwWall = otherWall as WoodWall;
                    if (otherWwWall != null)
                    {
                        if (otherWwWall.Properties.MaterialLayersPropertiesList.Any() ||
							otherWwWall.AutoSheetZone == null)
                        {
                            otherSheathingLineEq = otherWwWall.PrimaryLine;
                        }
                        else
                        {
                            otherSheathingLineEq = otherWwWall.AutoSheathingLine;
                        }

						// For perpendicular internal corners against an auto-sheathed wall, the
						// outermost sheet zone edge crossing this wall is used. Without one, it
						// falls back to the auto sheathing line.
						if (this.Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.WallSheathingLinePerp &&
							this.IsInternalSheathingCorner(end, otherWwWall) && otherWwWall.Properties.SheathingProps.AutoSheathingActive)
						{
							LineSeg sheetZoneOutsideSegment;
							if (otherWwWall.IsSheetZoneAtButtingWall(this, out sheetZoneOutsideSegment))
							{
								otherSheathingLineEq = new LineEq(sheetZoneOutsideSegment);
							}
							else
							{
								otherSheathingLineEq = otherWwWall.AutoSheathingLine;
							}
						}
						else if (this.IsStartCornerButtedBy(otherWwWall) ||
							this.IsEndCornerButtedBy(otherWwWall) ||
							otherWall.IsEndCornerButtedBy(this) ||
							otherWwWall.IsStartCornerButtedBy(this))
                        {
                            otherSheathingLineEq = otherWwWall.PrimaryLine;
						}
						else if (!wallInput)
						{
							LineSeg s;
							// && binds tighter than ||, so each end segment is tested as one pair:
							// it overlaps the other wall's line and spans the whole end.
							if (this.EndSegment.Overlap(otherWall.PrimaryLineSegment, Units.ToleranceDistance, out s, .0025f) &&
								s.EquivalentSegment(this.EndSegment, Units.ToleranceDistance) ||
								this.StartSegment.Overlap(otherWall.PrimaryLineSegment, Units.ToleranceDistance, out s, .0025f) &&
								s.EquivalentSegment(this.StartSegment, Units.ToleranceDistance))
                            {
                                otherSheathingLineEq = otherWwWall.PrimaryLine;
                            }
                            else if (this.EndSegment.Overlap(otherWall.SecondaryLineSegment, Units.ToleranceDistance, out s, .0025f) &&
								s.EquivalentSegment(this.EndSegment, Units.ToleranceDistance) ||
								this.StartSegment.Overlap(otherWall.SecondaryLineSegment, Units.ToleranceDistance, out s, .0025f) &&
								s.EquivalentSegment(this.StartSegment, Units.ToleranceDistance))
                            {
                                otherSheathingLineEq = otherWwWall.SecondaryLine;
                            }
                        }
                    }
                }
                success = FormEnd(end, otherSheathingLineEq, otherWall);
            }
            return success;
        }

        private bool IsSheetZoneAtButtingWall(WoodWall buttingWall, out LineSeg sheetZoneOutsideSegment)
        {
            sheetZoneOutsideSegment = null;

            LineEq sheathingLine = buttingWall.SheathingLine;
            LineEq secondaryLine = buttingWall.SecondaryLine;
            LineEq primaryLine = this.PrimaryLine;

            //Find the sheet zone segment at the longest distance perpendicularly
            float sqTol = Units.ToleranceDistance * Units.ToleranceDistance;
            foreach (LineSeg seg in this.SheetZoneSegments)
            {
                FPoint intersection, secondIntersection;
                // A sheet zone segment qualifies only if the butting wall's sheathing or secondary
                // line crosses it strictly inside, away from both ends by more than the tolerance.
                // Of those, the one farthest from this wall's primary line wins.
                if ((sheathingLine.Intersect(seg, out intersection) && intersection.DistanceSq(seg[0]) >= sqTol && intersection.DistanceSq(seg[1]) >= sqTol) ||
                    (secondaryLine.Intersect(seg, out secondIntersection) && secondIntersection.DistanceSq(seg[0]) >= sqTol && secondIntersection.DistanceSq(seg[1]) >= sqTol)
                    )
                {
                    if (sheetZoneOutsideSegment == null ||
                    new LineEq(seg).ParallelDist(primaryLine) > new LineEq(sheetZoneOutsideSegment).ParallelDist(primaryLine))
                    {
                        sheetZoneOutsideSegment = seg;
                    }
                }
            }
            return sheetZoneOutsideSegment != null;
        }

        /// <summary>
        /// Gets the line equation that describes the sheathing line of the wall.
        /// </summary>
        public override LineEq SheathingLine
        {
            get
            {
                // The offset direction flips for walls that start at the right end and again for
                // the viewing side, so the thickness is applied toward the sheathed face.
                float multiplier = this.StartsAtRightEnd ? -1 : 1;
                float facingDir = this.ProgramSettings.WallElevationViewSide == GenericWallReferenceSide.External ? multiplier : -multiplier;

                float sheathingThickness = 0;

                bool containsUserDefinedSheetZones = false;
                foreach (ISheetZone sz in this.GetAllEntitiesOfType(typeof(ISheetZone), false))
                {
                    containsUserDefinedSheetZones |= !sz.SystemGenerated;
                }

                AutoSheetZoneProperties sheathingProps = null;
                if (this.AutoSheetZone != null)
                {
                    sheathingProps = this.AutoSheetZone.AutoSheetZoneProps;
                }
                else
                {
                    sheathingProps = this.Properties.SheathingProps;
                }

                // Thickness precedence is the user-defined value, then the total of the sheet
                // zones, then the default zone thickness. The last applies only if primary
                // material exists and the zone is not rebated; otherwise the offset is 0 and the
                // line equals PrimaryLine.
                if (sheathingProps.HasUserDefinedSheathingThickness(containsUserDefinedSheetZones))
                {
                    sheathingThickness = ((CommonWallProperties)this.properties).SheathingThickness;
                }
                else if (TotalSheetZoneThickness > Units.ToleranceDistance)
                {
                    sheathingThickness = TotalSheetZoneThickness;
                }
                else
                {
                    var szProp = this.Properties.SheathingProps.SheetZoneProps;
                    if (!IsPrimaryMaterialsIsNone &&
                        !szProp.IsZoneRebated)
                    {
                        sheathingThickness = szProp.SheetZoneThickness;
                    }
                }

                return this.PrimaryLine.ParallelVectorDis(sheathingThickness * facingDir);
            }
        }

        protected override bool Overlap(WallInputEnd end, IWall otherWall)
        {
            bool success = false;

            if (otherWall != null  && !this.LeftSegment.IsParallel(otherWall.LeftSegment, PARALLEL_SEG_TOL))
            {
                int endint = (int)end;
                FPoint refPoint = this.RefSegment[1 - endint];

                LineEq otherSheathingLineEq = ((ISimpleWall)otherWall).SecondaryLine;

                // Reversed compared with Butt: when refPoint is nearer the secondary side, the
                // other wall's primary line bounds this end.
                if (otherWall.PrimaryLineSegment.DistanceSq(refPoint) > otherWall.SecondaryLineSegment.DistanceSq(refPoint))
                {
                    otherSheathingLineEq = ((ISimpleWall)otherWall).PrimaryLine;
                    if (otherWall is WoodWall && Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.AutoSheatheCornerArea)
                    {
                        var otherWwWall = otherWall as WoodWall;
                        if (IsExternalSheathingCorner(end, otherWwWall) && otherWwWall.Properties.SheathingProps.AutoSheathingActive)
                        {
                            otherSheathingLineEq = otherWwWall.SheathingLine;
                        }
                    }
                }

                success = FormEnd(end, otherSheathingLineEq, otherWall);
            }
            return success;
        }

        /// <summary>
        /// Gets whether the given segment overlaps a section of sheathing.
        /// </summary>
        /// <param name="sectionSeg">The segment to be checking for.</param>
        /// <returns>Whether the given segment overlaps a section of sheathing.</returns>
        public bool SegmentOverlapsSheathing(LineSeg sectionSeg)
        {
            LineSegArray overlaps = new LineSegArray();
            //build a list of all line segments in the top and bottom plates together
            //gets all sheetmembers in each field zone
            foreach (IEntity firstentity in this.Entities.Filter(false, new Type[] { typeof(ISheetZone) }))
            {
                foreach (IEntity secondEntity in ((IEntityParent)firstentity).Entities.Filter(false, new Type[] { typeof(ISheetMember) }))
                {
                    PolygonN sp = ((ISheetMember)secondEntity).SheetPolygon;
                    // Only the horizontal extent of each sheet matters, so sheets are flattened
                    // onto y = 0 before merging.
                    LineSeg toAdd = new LineSeg(sp.Left(), 0, sp.Right(), 0, Units.ToleranceDistance);
                    overlaps.Add(toAdd);
                }
            }
            //combine all the line segments into chunks by extending them until they are no longer collinear
            overlaps = overlaps.MergeSegments();
            foreach (LineSeg seg in overlaps)
            {
                LineSeg s;
                // One overlapping merged run is enough; with no sheets, the result is false.
                if (seg.Overlap(sectionSeg, Units.ToleranceDistance, out s, .0025f))
                {
                    //only one overlap is enough to return true
                    return true;
                }
            }

            return false;
        }

        private bool IsButtingWallAtEnd(WoodWall buttingWall, LineSeg sheetZoneSeg, WallInputEnd end)
        {
            LineEq sheathingLine = buttingWall.SheathingLine;
            LineEq secondaryLine = buttingWall.SecondaryLine;

            float tol = Units.ToleranceDistance;
            LineEq seg = new LineEq(sheetZoneSeg);

            //Check to see if there is intersection in range of the end for both surfaces.
            FPoint intersection, secondIntersection;
            if (sheathingLine.Intersect(seg, out intersection) &&
                secondaryLine.Intersect(seg, out secondIntersection))
            {
                // The allowed distance from the end is the gap between the two faces plus
                // tolerance, so both faces of the butting wall must sit at the segment end.
                float range = intersection.Distance(secondIntersection) + tol;
                if (intersection.Distance(sheetZoneSeg[(int)end]) <= range &&
                    secondIntersection.Distance(sheetZoneSeg[(int)end]) <= range)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets whether the given segment contains all the sheet zones' polygons of the wallpanel.
        /// </summary>
        /// <param name="refSeg">The segment to be containing sheet zones.</param>
        /// <returns>Whether the given segment contains all the sheet zones' polygons of the wallpanel.</returns>
        public bool SegmentContainsAllSheetZones(LineSeg refSeg)
        {
            LineSegArray overlaps = new LineSegArray();
            //build a list of all line segments in the top and bottom plates together
            //gets all sheetmembers in each field zone
            foreach (IEntity firstentity in this.Entities.Filter(false, new Type[] { typeof(ISheetZone) }))
            {
                foreach (IEntity secondEntity in ((IEntityParent)firstentity).Entities.Filter(false, new Type[] { typeof(ISheetMember) }))
                {
                    PolygonN sp = ((ISheetMember)secondEntity).SheetPolygon;
                    LineSeg toAdd = new LineSeg(sp.Left(), 0, sp.Right(), 0, Units.ToleranceDistance);
                    overlaps.Add(toAdd);
                }
            }
            //combine all the line segments into chunks by extending them until they are no longer collinear
            overlaps = overlaps.MergeSegments();
            foreach (LineSeg seg in overlaps)
            {
                // Every merged run must lie wholly on refSeg. With no sheets at all, this returns
                // true.
                if (!refSeg.PointOn(seg[0]) || !refSeg.PointOn(seg[1]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes all system generated and user defined sheet zones from the wall
        /// </summary>
        public void RemoveAllSheetZones()
        {
            // make a copy of the existing list and iterate over that
            foreach (ISheetZone sz in this.GetAllEntitiesOfType(typeof(ISheetZone), true))
            {
                ((ISimpleModify)sz).Delete();
            }
        }

        /// <summary>
        /// Modifies the tee flag dependent on external entities sheathed on the wall.
        /// </summary>
        /// <param name="connWall">The wall the forms a tee.</param>
        /// <returns>Whether the sides form a tee.</returns>
        private bool PrimarySidesFormTee(WoodWall connWall)
        {
            bool formsTee = false;
            FPoint intersect;
            if (this.PrimaryLine.Intersect(connWall.PrimaryLine, out intersect))
            {
                //find the sheathing tolerance range
                float tol = Math.Max(this.SheathingThickness, connWall.SheathingThickness) + Units.ToleranceDistance;

                //is the intersection in range of the primary segment of the other wall
                if (connWall.PrimaryLineSegment.PointOn(intersect, tol))
                {
                    formsTee = true;
                }
            }

            return formsTee;
        }

        private bool IsInternalSheathingTee(LineSeg refSeg, WallInputEnd thisWallEnd, WoodWall connWall)
        {
            bool internalTee = false;
            if (PrimarySidesFormTee(connWall))
            {
                FPoint connPt = refSeg[1 - (int)thisWallEnd];
                //Compare which sheathing line the end point is farthest from. If this wall's sheathing line is farther than there is no back off.
                if (connWall.SecondaryLine.DistanceSq(connPt) > connWall.PrimaryLine.DistanceSq(connPt))
                {
                    internalTee = true;
                }
            }
            return internalTee;
        }

        public float HoldBackAtSegmentEnd(LineSeg refSeg, WallInputEnd end, IWoodWall iWall)
        {
            WoodWall wall = (WoodWall)iWall;
            float backOff = 0;
            //If the wall formed a corner at the end, back off the wall's sheathing line by the connecting wall's sheathing thickness.
            if (IsButtingWallAtEnd(wall, refSeg, end) && IsInternalSheathingTee(refSeg, end, wall))
            {
                //Calculate the difference in lengths because of the angle.
                float innerExtension = 0;
                FPoint intersect;
                if (this.PrimaryLine.Intersect(wall.PrimaryLine, out intersect))
                {
                    LineEq refEq = new LineEq(refSeg);
                    FPoint endPoint = refEq.Project(intersect);
                    // innerExtension is how far refSeg runs past the projected primary-line
                    // intersection. For example, a segment of length 1000 whose projection lies
                    // 980 from the far end gives 20. The backoff then also removes that overrun.
                    innerExtension = refSeg[1 - (int)end].Distance(refSeg[(int)end]) - refSeg[1 - (int)end].Distance(endPoint);
                }

                switch (Properties.SheathingProps.InternalCornerMethod)
                {
                    // The perpendicular method handles the corner through the sheet zone line in
                    // Butt, so no backoff is added here.
                    case InternalCornerSheathingMethod.WallSheathingLinePerp:
                        break;
                    case InternalCornerSheathingMethod.Relative:
                        backOff = -Properties.SheathingProps.InternalCornerHoldback - innerExtension;
                        break;
                    case InternalCornerSheathingMethod.WallBased:
                        backOff = -wall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback - innerExtension;
                        break;
                    // None backs off the same amount as WallBased.
                    case InternalCornerSheathingMethod.None:
                        backOff = -wall.SheathingThickness - Properties.SheathingProps.InternalCornerHoldback - innerExtension;
                        break;
                }
            }
            return backOff;
        }

        public IBrickwork AutoBrickwork
        {
            get
            {
                EntityCollection eColl = this.GetAllEntitiesOfType(typeof(IBrickwork), false);
                // Returns null both when there is no brickwork and when there is more than one.
                if (eColl.Count == 1)
                {
                    return eColl[0] as IBrickwork;
                }
                return null;
            }
        }

    }
}
