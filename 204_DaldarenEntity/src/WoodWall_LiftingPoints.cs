/*
 * Picks and checks lifting points for a wood wall panel and reports them through the panel lifting
 * interface. FindValidLocationLiftingPoints keeps one candidate point on each side of the
 * projected centre of gravity. CheckTheValidityOfthePoint then rejects points near the wall ends,
 * over openings, near the centre of gravity, off any sheet, or whose neighbouring studs fall
 * outside the sheathing span. These checks share the stud centre lines from GetStudCentreLines and
 * the sheet extents from CalculateSheetandExtentsInWall. CheckToQualifyToHaveLiftingPoints gates
 * the whole feature: ParentDirection returns a segment only when it passes and a centre of gravity
 * exists.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Daldaren;
using Daldaren.Entity;
using Daldaren.FabricatedItems;
using Daldaren.Geometry;
using Daldaren.Entity.SheetZones;
using Daldaren.Member;
using Daldaren.ModeledWall;
using Daldaren.Resources;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.FramingModel;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.TrussBase;
using Daldaren.Utilities;
using LormeNix.Common;
using LormeNix.BuildingCode;
using LormeNix.MaterialManagement.BusinessInterfaces.Managers;
using LormeNix.DisplayProperties;
using LormeNix.EntityType;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Objects;


namespace Daldaren.Entity
{
    #region WoodWall Class Member(s)...

    partial class WoodWall : CommonWall, IWoodWall, IWoodWallShared, ISimpleWall, IMergeableWall, IRebuildWall,
        ICommonWallShared, IWallGlobalStudReference, IWallPlanCheckerEntity,
        IElevationViewDisplayer, IInteractiveWoodWall
    {
        #region Fields...
        #endregion

        #region Constructors...

        #endregion

        #region Properties...

        /// <summary>
        /// Calculates stud width dimentions for the locations of lifting points
        /// </summary>
        /// <param name="point"></param>
        /// <param name="ply"></param>
        /// <returns></returns>
        private float CalculateLiftingPointStudWidth(FPoint point, List<IWoodWallMember> membersUsedForLiftingPoints, out int ply, out IWoodWallComponent parentComponent, out IWoodWallMember wwm)
        {
            //This is the cirtical stud along the wall direction
            float studWidth = 0.0f;
            // Both outputs start at their empty values so that every return path leaves them
            // assigned.
            ply = 0;
            parentComponent = null;

            // Only the first member whose centre line holds the point is used; with no point or
            // none found, the width and ply stay zero and both outputs stay null.
            wwm = point == null ? null : membersUsedForLiftingPoints.Find(m => m.CenterLine.IsPointOn(point));
            if (wwm != null)
            {
                _ = wwm.Properties;
                parentComponent = wwm.ParentComponent;
                if (parentComponent != null)
                {
                    // For a critical stud, ply counts the members in the component and the width
                    // is the sum of their thin widths, so three 1.5 members give ply 3 and width
                    // 4.5.
                    if (parentComponent.ComponentTypeName == WoodWallComponent.CriticalStud)
                    {
                        foreach (IWoodWallMember member in parentComponent.InternalEntities)
                        {
                            ply++;
                            studWidth += member.Properties.ThinWidth;
                        }
                    }
                    else if (parentComponent.ComponentTypeName == WoodWallComponent.CommonStuds)
                    {
                        // Common studs take their ply from the wall's common stud settings rather
                        // than counting members, and the found member's width is multiplied by it:
                        // a width of 1.5 with ply 2 gives 3. Any other component type leaves width
                        // and ply at zero, though the member and its parent are still returned.
                        ply = Properties.CommonStudProps.StudPly;
                        studWidth = wwm.Properties.ThinWidth * ply;
                    }
                }
            }
            // A zero result means no matching member, no parent component, or a component type
            // other than the two handled above.
            return studWidth;
        }

        /// <summary>
        /// Calculates the elevation offset value for the locations of lifting points
        /// </summary>
        /// <param name="fp"></param>
        /// <returns></returns>
        private float CalculateLiftingPointLocationInWall(FPoint fp, List<IWoodWallMember> membersUsedForLiftingPoints)
        {
            // Stays 0 when no member's local polygon contains the point.
            float returnDim = 0;
            // Each element is cast to WoodWallMember, so the list must hold only that class or the
            // loop throws InvalidCastException. There is no break, so when several polygons
            // contain the point, the last one in the list decides the result.
            foreach (WoodWallMember wallMember in membersUsedForLiftingPoints)
            {
                WallMemberProperties memberProperties = wallMember.Properties;
                if (wallMember.PolyLocal.IsPointInsideConvexPoly(fp))
                {
                    // Flat material lies with its thin width across the wall, so that width is
                    // used; otherwise the thin depth is used.
                    float memberWidth = memberProperties.MaterialPicker.SelectedMaterialIsFlat ? memberProperties.ThinWidth : wallMember.Properties.ThinDepth;
                    if (wallMember.Type == MemberType.SingleKingStud || wallMember.Type == MemberType.DoubleKingStud)
                    {
                        // King studs are centred on half their width, with no fabrication-side
                        // offset.
                        returnDim = memberWidth / 2;
                    }
                    else
                    {
                        float dim = 0;
                        // The offset is measured from the fabrication face. When fabricating from
                        // the other side it is converted to a distance from the primary face: with
                        // Thickness 5.5, offset 1 and width 1.5 this gives 5.5 - 1 - 1.5 = 3.
                        if (memberProperties.FabricateFromPrimarySide)
                        {
                            dim = memberProperties.OffsetFromFabricationSide;
                        }
                        else
                        {
                            dim = Thickness - memberProperties.OffsetFromFabricationSide - memberWidth;
                        }

                        // The result is the member's centre line: in the example above, 3 + 0.75 =
                        // 3.75, or 1 + 0.75 = 1.75 when fabricating from the primary side.
                        returnDim = (memberWidth / 2) + dim;
                    }
                }
            }

            return returnDim;
        }

        /// <summary>
        /// Find valid location of lifting point
        /// </summary>
        /// <param name="reqLiftPoints"></param>
        /// <param name="projGravityPoint"></param>
        /// <returns></returns>
        private List<FPoint> FindValidLocationLiftingPoints(List<FPoint> reqLiftPoints, FPoint projGravityPoint)
        {
            // The list is empty unless a point is found on both sides of the centre of gravity; a
            // single side is never returned alone.
            List<FPoint> finalPoints = new List<FPoint>();
            if (reqLiftPoints.Any())
            {
                //Base on Aspect ratio of the wall(length/height)
                float aspectRatio = WallLength / WallHeight;
                // Candidates must lie within 0.33 of the wall length from their own end. The
                // margin from the ends applies only to long walls, with a length-to-height ratio
                // above 1.5, and is zero otherwise.
                float fourthOfLength = 0.33f * WallLength;
                float tenthOfLength = (aspectRatio > 1.5f) ? (0.1f * WallLength) : 0f;
                // Example: a wall of length 120 and height 60 has ratio 2, so the end margin is
                // 12, the outer limit is 39.6, the centre-of-gravity margin is 12 and the
                // preferred distance is 24. With the centre of gravity at X 60, left candidates
                // need X between 12 and 39.6, and the one nearest 24 wins; right candidates need X
                // between 80.4 and 108, and the one nearest 96 wins.
                float centreOfGravityMargin = 0.1f * WallLength;
                float preferedMargin = 0.2f * WallLength;
                float firstX = LocalStartX;
                float endX = LocalEndX;
                //takes the position of the third point from the both sides and if aspect ratio is greater than one and half (1.5) it takes tenth of the wall length.
                FPoint firstPoint = null;
                FPoint secondPoint = null;
                // A point left of the centre of gravity minus its margin is tested only against
                // the left window, even if it would also fit the right one.
                foreach (FPoint reqLP in reqLiftPoints)
                {
                    if (reqLP.X <= (projGravityPoint.X - centreOfGravityMargin)) //point sits in the left to the centre of gravity
                    {
                        if (reqLP.X >= (firstX + tenthOfLength) && reqLP.X <= (firstX + fourthOfLength))
                        {
                            if (firstPoint != null)
                            {
                                // The strict comparison keeps the earlier point when two
                                // candidates are equally close to the preferred position.
                                if (Math.Abs(firstPoint.X - (firstX + preferedMargin)) > Math.Abs(reqLP.X - (firstX + preferedMargin)))
                                {
                                    firstPoint = reqLP;
                                }
                            }
                            else
                            {
                                firstPoint = reqLP;
                            }
                        }
                    }
                    else if (reqLP.X >= (projGravityPoint.X + centreOfGravityMargin) && reqLP.X <= (endX - tenthOfLength) && reqLP.X >= (endX - fourthOfLength))
                    {
                        if (secondPoint != null)
                        {
                            if (Math.Abs(secondPoint.X - (endX - preferedMargin)) > Math.Abs(reqLP.X - (endX - preferedMargin)))
                            {
                                secondPoint = reqLP;
                            }
                        }
                        else
                        {
                            secondPoint = reqLP;
                        }
                    }
                }
                if (firstPoint != null && secondPoint != null)
                {
                    finalPoints.Add(firstPoint);
                    finalPoints.Add(secondPoint);
                }
            }
            return finalPoints;
        }

        /// <summary>
        ///Checks to see if the given point have the same spacing on its both sides
        /// </summary>
        /// <param name="points">points with same stud spacing</param>
        /// <param name="pointToCheck">point to be checked</param>
        /// <returns>true if same spacing false otherwise</returns>
        private bool PointWithSameStudSpacing(List<FPoint> points, FPoint pointToCheck, List<LineSeg> studCentreLines)
        {
            // DetermineAdjacentStudsLiftingPoint throws when studCentreLines is empty, because it
            // takes Min over the list.
            DetermineAdjacentStudsLiftingPoint(studCentreLines, pointToCheck, out LineSeg edgeStudLineOne, out LineSeg edgeStudLineTwo, out LineSeg nearestStudLine);
            float tol = Units.ToleranceDistance;
            // If any neighbouring stud line is missing, the test is skipped and the method reports
            // true.
            if (edgeStudLineOne != null && edgeStudLineTwo != null && nearestStudLine != null)
            {
                FPoint fp1 = edgeStudLineOne.MidPoint;
                FPoint fp2 = nearestStudLine.MidPoint;
                // First looks for a given point between the first side stud and the nearest stud;
                // failing that, it looks across the whole span between the two side studs. False
                // is returned only when neither range holds a point.
                if (points.Find(reqP => reqP.X.IsBetween(fp1.X, fp2.X, tol)) == null)
                {
                    fp2 = edgeStudLineTwo.MidPoint;
                    if (points.Find(reqP => reqP.X.IsBetween(fp1.X, fp2.X, tol)) == null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Add stud lifting points to final lifting points given 
        /// </summary>
        /// <param name="finalLiftPoints"></param>
        /// <param name="topPlateAndStudPlateLiftingPoints"></param>
        /// <param name="numberOfHoles"></param>
        /// <returns>final lifting points</returns>
        private List<FPoint> AddStudLiftingPoints(List<FPoint> finalLiftPoints, Dictionary<FPoint, KeyValuePair<FPoint, List<FPoint>>> topPlateAndStudPlateLiftingPoints, int numberOfHoles)
        {
            // Dictionary keys are the top plate points; each value pairs a stud point with any
            // further stud points.
            List<FPoint> returnValues = new List<FPoint>();
            foreach (KeyValuePair<FPoint, KeyValuePair<FPoint, List<FPoint>>> tpAndSp in topPlateAndStudPlateLiftingPoints)
            {
                // The key must match a final point with zero tolerance, so top plate points that
                // were moved or rebuilt will not match.
                if (finalLiftPoints.Find(p => tpAndSp.Key.Equal(p, 0f)) != null)
                {
                    // The main stud point is added only if it is not already present. The extra
                    // points are added for more than two holes, with no duplicate check, so
                    // repeats can appear.
                    returnValues.AddUnique(tpAndSp.Value.Key);
                    if (numberOfHoles > 2)
                    {
                        returnValues.AddRange(tpAndSp.Value.Value);
                    }
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Returns true only if every collected point passes all four checks in turn: ends,
        /// openings, centre of gravity, and sheet and stud containment. The first failure returns
        /// false at once.
        /// </summary>
        private bool CheckTheValidityOfthePoint(KeyValuePair<FPoint, KeyValuePair<FPoint, List<FPoint>>> tpAndStudLp, float wallAspectRatio, FPoint centreOfGravityElevPoint,
            List<LineSeg> openingSegColl, bool twoHole)
        {
            bool returnValue = true;
            List<FPoint> colOfPointToCheck = new List<FPoint>();
            colOfPointToCheck.Add(tpAndStudLp.Key);
            // With twoHole set, the stud point and the extra stud points are checked along with
            // the top plate point; otherwise only the top plate point is checked.
            if (twoHole)
            {
                colOfPointToCheck.Add(tpAndStudLp.Value.Key);
                colOfPointToCheck.AddRange(tpAndStudLp.Value.Value);
            }
            // With a wall length of 120, any checked point within 12 of either end of the
            // reference segment, or of the centre of gravity, is rejected. The end test applies
            // only when the aspect ratio exceeds 1.5.
            float tenthOfWallLenth = 0.1f * WallLength;
            if (wallAspectRatio.IsGreaterThan(1.5f))
            {//avoid setting point closer to the ends
                foreach (FPoint point in colOfPointToCheck)
                {
                    if (point.Distance(RefSegment.StartPoint).IsLessThanOrEqual(tenthOfWallLenth) || point.Distance(RefSegment.EndPoint).IsLessThanOrEqual(tenthOfWallLenth))
                    {
                        return false;
                    }
                }
            }
            if (openingSegColl != null && openingSegColl.Count > 0)
            {//avoid setting lifting points over the opening
                float tolerance = Units.ToleranceDistance;
                foreach (FPoint point in colOfPointToCheck)
                {
                    // Openings are compared by X span only, so a point above or below an opening
                    // is still rejected.
                    if (openingSegColl.Find(os => point.X.IsBetween(os.StartPoint.X, os.EndPoint.X, tolerance)) != null)
                    {
                        return false;
                    }
                }
            }

            foreach (FPoint fp in colOfPointToCheck)
            {
                // avoid setting point to centre of gravity
                if (fp.Distance(centreOfGravityElevPoint).IsLessThanOrEqual(tenthOfWallLenth))
                {
                    return false;
                }
            }

            // The stud lines and sheet extents are built once here and reused for every checked
            // point.
            List<LineSeg> studCentreLines = GetStudCentreLines();

            Dictionary<ISheetMember, List<float>> sheetAndExtents = CalculateSheetandExtentsInWall();
            KeyValuePair<ISheetMember, List<float>> sheetExtent = new KeyValuePair<ISheetMember, List<float>>();
            float startX = SheathingStart, endX = SheathingEnd;
            foreach (FPoint fp in colOfPointToCheck)
            {
                // The point must fall inside a sheet polygon. A default pair with a null key means
                // no sheet holds it.
                sheetExtent = GetTheSheetMemberContainingThePoint(fp, sheetAndExtents);
                if (sheetExtent.Key == null)
                {
                    return false;
                }
                else
                {
                    float tol = 0f;
                    DetermineAdjacentStudsLiftingPoint(studCentreLines, fp, out LineSeg sideStudLine1, out LineSeg sideStudLine2, out LineSeg dummy);
                    // Both neighbouring studs must exist and their midpoints must lie within the
                    // sheathing start and end, with zero tolerance. A point at the last stud at
                    // either end therefore fails, because it has a stud on one side only.
                    if (sideStudLine1 == null || sideStudLine2 == null ||
                        (sideStudLine1.MidPoint.X.IsBetween(startX, endX, tol) && sideStudLine2.MidPoint.X.IsBetween(startX, endX, tol)) == false)
                    {
                        return false;
                    }
                }
            }

            return returnValue;
        }

        public Dictionary<Daldaren.Entity.SheetZones.ISheetMember, List<float>> CalculateSheetandExtentsInWall()
        {
            Dictionary<Daldaren.Entity.SheetZones.ISheetMember, List<float>> returnValues = new Dictionary<Daldaren.Entity.SheetZones.ISheetMember, List<float>>();
            //Fin WoodWallSheetMemberComponent
            IEnumerable<Daldaren.Entity.SheetZones.ISheetMember> ewwsc = EntityEnumerableUtilities.Filter(Entities, true, typeof(Daldaren.Entity.SheetZones.ISheetMember)).Cast<Daldaren.Entity.SheetZones.ISheetMember>();
            foreach (Daldaren.Entity.SheetZones.ISheetMember ewwscComp in ewwsc)
            {
                // These start at the opposite extremes, so the first comparison with the polygon's
                // own edge always replaces them.
                float rightSidePosition = float.MinValue;
                float leftSidePosition = float.MaxValue;
                //For right side
                PolygonN swm = ewwscComp.SheetPolygon;
                float right = swm.Right();
                if (right > rightSidePosition)
                {
                    rightSidePosition = right;
                }
                float left = swm.Left();
                if (left < leftSidePosition)
                {
                    leftSidePosition = left;
                }
                List<float> extents = new List<float>();
                extents.Add(leftSidePosition);
                extents.Add(rightSidePosition);
                returnValues.Add(ewwscComp, extents);
            }


            return returnValues;
        }

        public KeyValuePair<Daldaren.Entity.SheetZones.ISheetMember, List<float>> GetTheSheetMemberContainingThePoint(FPoint pointToCheck, Dictionary<Daldaren.Entity.SheetZones.ISheetMember, List<float>> sheetAndExtents)
        {
            // With no match, the default pair is returned, with a null key and a null list;
            // callers test the key for null.
            KeyValuePair<Daldaren.Entity.SheetZones.ISheetMember, List<float>> returnValue = new KeyValuePair<Daldaren.Entity.SheetZones.ISheetMember, List<float>>();
            foreach (KeyValuePair<Daldaren.Entity.SheetZones.ISheetMember, List<float>> pair in sheetAndExtents)
            {
                // The cheap X range test runs before the polygon containment test, and the first
                // sheet that passes both is returned.
                if (pointToCheck.X.IsBetween(pair.Value[0], pair.Value[1], Units.ToleranceDistance))
                {
                    if (pair.Key.SheetPolygon.IsPointInsideConvexPoly(pointToCheck))
                    {
                        returnValue = pair;
                        break;
                    }
                }
            }

            return returnValue;
        }

        private List<LineSeg> GetStudCentreLines()
        {
            // Only vertical members of type Stud or StudRow count. Their centre segments are added
            // once each, keeping the order in which the members are found.
            IEnumerable<IEntity> studMembers = EntityEnumerableUtilities.Filter(Entities, true, new Type[] { typeof(IWoodWallMember) });
            List<LineSeg> studCentreLines = new List<LineSeg>();
            foreach (IWoodWallMember member in studMembers)
            {
                if (member.Type == MemberType.Stud || member.Type == MemberType.StudRow)
                {
                    if (member.IsVertical)
                    {
                        studCentreLines.AddUnique(member.CenterSegment);
                    }
                }
            }

            return studCentreLines;
        }
        /// <summary>
        /// Finds the stud line nearest the point. sideStudLine1 is the nearest other line on the
        /// same side of that stud as the point, and sideStudLine2 is the nearest line on the
        /// opposite side. Either stays null when no line lies on that side.
        /// </summary>
        private void DetermineAdjacentStudsLiftingPoint(List<LineSeg> studCentreLines, FPoint liftingPoint, out LineSeg sideStudLine1, out LineSeg sideStudLine2, out LineSeg nearestStudLine)
        {
            float tol = 0.0f;
            // The list must not be empty: Min over an empty float sequence throws
            // InvalidOperationException.
            float minDistancefromStudLine = studCentreLines.Min(s => s.Distance(liftingPoint));
            LineSeg studLineCloseToLiftingPoint = studCentreLines.Find(s => s.Distance(liftingPoint).IsEqual(minDistancefromStudLine, tol));
            nearestStudLine = studLineCloseToLiftingPoint;
            FPoint centreStudPoint = studLineCloseToLiftingPoint.MidPoint;
            // A point exactly on the nearest stud's X counts as being on its right, because the
            // zero-tolerance less-than test is false.
            bool isLeft = liftingPoint.X.IsLessThan(centreStudPoint.X, tol);
            sideStudLine1 = null;
            sideStudLine2 = null;

            // Lines whose midpoint X equals the nearest stud's X are grouped with the right side.
            // Lines are compared by reference, so an equal but separate segment is still a
            // candidate.
            List<LineSeg> studLines = studCentreLines.FindAll(s => !ReferenceEquals(s, studLineCloseToLiftingPoint) && s.MidPoint.X.IsLessThan(centreStudPoint.X, 0.0f) == isLeft);
            if (studLines.Any())
            {
                minDistancefromStudLine = studLines.Min(o => o.Distance(studLineCloseToLiftingPoint));
                sideStudLine1 = studLines.Find(o => o.Distance(studLineCloseToLiftingPoint).IsEqual(minDistancefromStudLine, tol));
            }
            studLines = studCentreLines.FindAll(s => !ReferenceEquals(s, studLineCloseToLiftingPoint) && s.MidPoint.X.IsLessThan(centreStudPoint.X, 0.0f) == !isLeft);
            if (studLines.Any())
            {
                minDistancefromStudLine = studLines.Min(o => o.Distance(studLineCloseToLiftingPoint));
                sideStudLine2 = studLines.Find(o => o.Distance(studLineCloseToLiftingPoint).IsEqual(minDistancefromStudLine, tol));
            }
        }
        #endregion

        #region Public Methods

        public IEnumerable<Point3D> TopPanelVertices
        {
            get
            {
                // Lifting points from GetLiftingPoints are reduced to their X and Y and kept only
                // if they lie inside the wall's elevation polygon. With no lifting points the
                // result is an empty list, never null.
                PolygonN wallElevPolyN = GetWallElevPolygon();
                List<Point3D> panelVertices = new List<Point3D>();
                GetLiftingPoints(out List<Point3D> liftPoints);
                if (liftPoints != null && liftPoints.Any())
                {
                    foreach (Point3D v in liftPoints)
                    {
                        FPoint lp = new FPoint(v.X, v.Y);
                        if (wallElevPolyN.IsPointInside(lp, true))
                        {
                            panelVertices.Add(v);
                        }
                    }
                }
                return panelVertices;
            }
        }

        // Indiviudal Wall entity which does not have any other components or members in the wall will not have lifting points
        private bool CheckToQualifyToHaveLiftingPoints()
        {
            // All five conditions must hold: length at most 8.5 feet in internal units, at least
            // one sheet zone, no stepped top plates, a closed frame at both ends, and no deep beam
            // pockets. The checks stop at the first one that fails.
            float targetLength = UnitsFactory.DefaultInstance.DistanceToInternal(8.5f, Units.LengthUnits.Feet);
            return Length.IsLessThanOrEqual(targetLength) && EntityEnumerableUtilities.Filter<ISheetZone>(InternalEntities, false).Any() && !HaveSteppedTopPlates() && ClosedWallFrameQualifyForLiftingPoints() && BeamPocketsQualifyForLiftingPoints();
        }

        private bool HaveSteppedTopPlates()
        {
            // A missing top rake, or a single rake segment, cannot step. A list with no segments
            // also returns false, because the loops below do not run.
            if (TopRakeSegments == null || TopRakeSegments.Count == 1)
            {
                return false;
            }

            List<LineSeg> segs = new List<LineSeg>();
            foreach (LineSeg seg in TopRakeSegments)
            {
                segs.Add(seg);
            }

            // The top is treated as stepped as soon as any two rake segments are perpendicular to
            // each other.
            foreach (LineSeg seg in TopRakeSegments)
            {
                if (segs.Find(s => s.IsPerpendicular(seg)) != null)
                {
                    return true;
                }
            }

            return false;
        }

        private bool ClosedWallFrameQualifyForLiftingPoints()
        {
            float tol = Units.ToleranceDistance;
            // The wall's start and end must each fall within some outer stud assembly's extents,
            // tolerance included. Different assemblies may cover the two ends.
            GetElevationExtents(out float localWallStartX, out float localWallEndX);

            bool startX = false;
            bool endX = false;
            
            // There are no stud components to get current extents and do a comparison against start/end extents, would always return true for starting/ending zones.
            // This is why the verification was changed in order to work with WoodWalls in general.
            foreach (OuterStudAssembly emt in EntityEnumerableUtilities.Filter<OuterStudAssembly>(InternalEntities, false))
            {
                emt.Extents(out float extentStart, out float extentEnd);
                // The flags are OR-ed across assemblies, so once an end is found covered it stays
                // covered. The loop stops as soon as both ends are covered.
                startX |= localWallStartX.IsBetweenOrEqual(extentStart, extentEnd, tol);
                endX |= localWallEndX.IsBetweenOrEqual(extentStart, extentEnd, tol);

                if (startX && endX)
                {
                    break;
                }
            }

            // With no outer stud assemblies, both flags stay false and the wall does not qualify.
            return startX && endX;
        }

        private bool BeamPocketsQualifyForLiftingPoints()
        {
            // remove beam pockets that are no, longer applicable, now they can't hit the roller when stacked
            float maxBeamDepth = UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);

            // A wall fails if any beam pocket has a minimum height above 300 mm in internal units;
            // a pocket exactly at 300 mm still passes.
            return !(from BeamPocket bP in EntityEnumerableUtilities.Filter<BeamPocket>(InternalEntities, false)
                     where bP.Properties.MinimumPocketHeight > maxBeamDepth
                     select bP).Any();
        }

        #endregion

        #region IPanelLifting implementation

        #region IPanelLifting Implementation

        /// <summary>
        /// Get or set Lifting Option for WoodWall.<br/>
        /// Shares same meta data model as <see cref="IPanelLifting.DisplayProperties"/>.
        /// </summary>
        IPanelLiftingProperties IPanelLifting.Properties
        {
            get => Properties.WoodWallLiftingPointProps;
            // The value is passed to WoodWallLiftingPointProperties.New after an as-cast, so a
            // value of another properties type reaches New as null.
            set => Properties.WoodWallLiftingPointProps = WoodWallLiftingPointProperties.New(value as WoodWallLiftingPointProperties);
        }

        /// <summary>
        /// A new display wrapper is built on each access, over the wall's current lifting point
        /// properties.
        /// </summary>
        DisplayPropertiesBase IPanelLifting.DisplayProperties => new DisplayWoodWallLiftingPointProperties(Properties.WoodWallLiftingPointProps);

        /// <summary>
        /// The centre of gravity is computed only when the wall qualifies. A null result means the
        /// panel offers no direction and so no lifting.
        /// </summary>
        public LineSeg ParentDirection => CheckToQualifyToHaveLiftingPoints() && CalculateCenterOfGravity() != null ? RefSegment : null;
        
        public float DeckingDepth => 0f;

        /// <summary>
        /// Both transforms are new default Transform objects created on each call.
        /// </summary>
        public Transform GetPanelElevTransform() => new Transform();

        public Transform GetPanelElevReverseTransform() => new Transform();

        public PolygonN PanelPolygon => GetWallElevPolygon();

        /// <summary>
        /// the entities that should be draggable if this entity is dragged.
        /// </summary>
        public IEnumerable<IEntity> AssociatedEntities => InternalEntities;

        /// <summary>
        /// The members which are used to determine the stud spacing for the lifting points.
        /// </summary>
        public List<IWoodWallMember> MembersUsedForLiftingPoints { 
            // The setter stores the caller's list reference without copying it.
            // CalculateLocationInfo searches this list, so later changes to the list are seen
            // there.
            get => _memberUsedForLifting; 
            set => _memberUsedForLifting = value;
        }

        /// <summary>
        /// Get the location information of a specific lifting point <see cref="LiftPointLocationInfo"/>. 
        /// This allows the implementor to specify more specific information about how lifting points are determined/generated.
        /// </summary>
        /// <param name="viewType">the view in which a lifting point is located, an entity is displayed a bit differently in each view.</param>
        /// <param name="point">the lifting point drawn on the panel </param>
        /// <returns></returns>
        public LiftPointLocationInfo CalculateLocationInfo(ViewType viewType, ILiftingPoint point)
        {
            // Location information is produced only for the side view; every other view returns
            // null.
            if (viewType == ViewType.Side)
            {
                LiftPointLocationInfo locInfo = null;
                
                // For walls that start at the right end, X is mirrored back into wall coordinates
                // before matching it against member centre segments.
                FPoint locPoint = StartsAtRightEnd ? new FPoint(MirrorElevation(point.Center.X), point.Center.Y) : new FPoint(point.Center.X, point.Center.Y);

                if (MembersUsedForLiftingPoints != null)
                {
                    // The first member whose centre segment holds the point sets the location on
                    // that member's face. The rotation is the angle perpendicular to that segment,
                    // measured from the horizontal.
                    if (MembersUsedForLiftingPoints.Find(m => m.CenterSegment.PointOn(locPoint)) is IWoodWallMember wwm)
                    {
                        float rotation = wwm.CenterSegment.FindPerpAngleToHorizontal();
                        locInfo = new LiftPointLocationInfo(LiftPointLocationInfo.LocationType.OnMemberFace, wwm, rotation);
                    }
                }

                // Null when the member list is unset or no member's centre segment holds the
                // point.
                return locInfo;
            }

            return null;
        }
        #endregion IPanelLifting Implementation

        #endregion IPanelLifting implementation
    }

    #endregion
}
