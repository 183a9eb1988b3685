/*
 * Computes values for CDT panel output from wall panel records. It works out how much plate height
 * is removed, how many nails to use and where, where mitered cuts fall and at what angle, where
 * circular drillings go, which vertical members share a header, which nailing lines lie over
 * sheathing, which material index to use and the left sheathing overhang. Every method is static
 * and keeps no state; lengths are compared through Tolerance.Distance and thresholds come from
 * CDTScheme. GetCircleDrillings chains the helpers below: member polygon, angle of its longest
 * side, panel obstructions, one center segment per obstruction, then the polygon's intersections
 * with that segment.
 */
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        #region Private Methods
        /// <summary>
        /// Adds the span between the lowest and highest plates of the given type, used only when at
        /// least two exist, to one thickness per distinct very-plate Y level. Plates are ranked by
        /// their lowest point Y.
        /// </summary>
        private static double GetRemovedPlatesHeight(IEnumerable<IOutputMemberRecord> memberRecords, OutputMemberType plateType)
        {
            // Any plate type other than BottomMemberPlate is paired with TopMemberVeryPlate.
            var veryPlateType = plateType == OutputMemberType.BottomMemberPlate ? OutputMemberType.BottomMemberVeryPlate : OutputMemberType.TopMemberVeryPlate;

            var veryPlateTypeMemberRecords = memberRecords.Where(m => m.MemberIsOfType(new List<OutputMemberType> { veryPlateType }));

            var plateTypeMemberRecords = memberRecords.Where(m => m.MemberIsOfType(new List<OutputMemberType> { plateType }));

            var removedHeight = 0d;

            if (plateTypeMemberRecords.Count() >= 2)
            {
                var lowestY = plateTypeMemberRecords.First();
                var highestY = plateTypeMemberRecords.First();
                var minY = lowestY.Points.Min(p => p.Y);
                var maxY = lowestY.Points.Min(p => p.Y);

                foreach (var record in plateTypeMemberRecords)
                {
                    var newMinY = record.Points.Min(p => p.Y);

                    // Comparisons use tolerance, so a record whose Y is within Tolerance.Distance
                    // of the current extreme does not replace it and the earlier record is kept.
                    if (minY.IsGreaterThan(newMinY, Tolerance.Distance))
                    {
                        lowestY = record;
                        minY = newMinY;
                    }
                    if (maxY.IsLessThan(newMinY, Tolerance.Distance))
                    {
                        highestY = record;
                        maxY = newMinY;
                    }
                }
                if (plateType == OutputMemberType.BottomMemberPlate)
                {
                    // Bottom plates are measured to their top faces. Example: plates at Y 0 and
                    // 38, each 38 thick, give (38 + 38) - (0 + 38) = 38.
                    removedHeight = removedHeight + (maxY + highestY.Thickness) - (minY + lowestY.Thickness);
                }
                else
                {
                    // Top plates are measured between their lowest points only, with no thickness
                    // term.
                    removedHeight = removedHeight + maxY - minY;
                }
            }

            if (veryPlateTypeMemberRecords.Any())
            {
                // Very-plates are grouped by their exact minimum Y, not by tolerance, and each
                // group's first record adds its thickness once.
                foreach (var record in veryPlateTypeMemberRecords.GroupBy(vp => vp.Points.Min(point => point.Y)).Select(g => g.First()))
                {
                    removedHeight = removedHeight + record.Thickness;
                }
            }
            return removedHeight;
        }

        /// <summary>
        /// Thresholds are checked in ascending order and the first that the width does not exceed
        /// decides the count. Example: OneNail 50, TwoNails 100, ThreeNails 150 and width 120 give
        /// 3; anything above ThreeNails gives 4.
        /// </summary>
        public static int GetNumberOfNail(double memberWidth, CDTScheme scheme)
        {
            if (memberWidth.IsLessThanOrEqual(scheme.OneNail, Tolerance.Distance))
            {
                return 1;
            }
            if (memberWidth.IsLessThanOrEqual(scheme.TwoNails, Tolerance.Distance))
            {
                return 2;
            }
            if (memberWidth.IsLessThanOrEqual(scheme.ThreeNails, Tolerance.Distance))
            {
                return 3;
            }
            return 4;
        }

        public static string GetDisplayELMValue(double value)
        {
            // Converts the internal length to millimeters and rounds halves away from zero, so
            // 12.5 shows as "13".
            return Math.Round(OutputUnits.GetExternalValue(value, LengthMeasurementUnit.Millimeters), MidpointRounding.AwayFromZero).ToString();
        }

        /// <summary>
        /// Turns a miter cut into a cut position and angle. Math.Tan takes the miter in radians,
        /// and the offset is how far the angled cut travels across the member width.
        /// </summary>
        public static CDTPanelCut CutPanel(IOutputCut cutFeature, CDTValue minX, CDTValue maxX, CDTValue yPositionValue, double width, CDTPanelCutPosition cutPosition, CDTScheme scheme)
        {
            var miter = cutFeature.Miter;
            CDTValue minCutPosition;
            CDTValue cutOffsetValue = CreateValue(Math.Abs(width * Math.Tan(miter)), scheme);

            // A front face cut starts at minX and moves right by the offset only for a positive
            // miter; any other face starts at maxX and moves left only for a negative miter.
            // Example: width 100 and miter 0.1 give an offset of about 10.03.
            if (cutFeature.Face == PieceFace.Front)
            {
                minCutPosition = minX;
                if (miter > 0)
                    minCutPosition += cutOffsetValue;
            }
            else
            {
                minCutPosition = maxX;
                if (miter < 0)
                    minCutPosition -= cutOffsetValue;
            }
            // The angle is given in degrees from the member axis, so miter 0 gives 90 and miter
            // 0.1 gives about 84.27.
            return new CDTPanelCut(
                minCutPosition,
                yPositionValue,
                90 - miter * RAD_TO_DEG,
                cutPosition);
        }

        /// <summary>
        /// Picks a non-fake member by how the component's ends line up with the bottom plate: start
        /// aligned, plate starting later, end aligned, otherwise plate ending earlier. The branches
        /// are tried in that order, and a later branch runs only when every earlier one failed.
        /// Returns null when no member matches.
        /// </summary>
        public static CDTWoodMember GetFurthestMemberToNail(CDTComponent component, CDTPlate bottomPlate)
        {
            CDTWoodMember closestMember;
            // A member may overhang the plate end by at most a third of its length. Example: a 900
            // long member qualifies with an overhang of up to 300.
            const double shortMemberMinRatio = 3;

            //If the bottom plate starts with the truss
            if (component.MinX.IsEqual(bottomPlate.MinX, Tolerance.Distance))
            {
                closestMember = component.Members.FirstOrDefault(m => !m.IsFake && m.MinX.IsEqual(bottomPlate.MinX, Tolerance.Distance));
            }
            //If the bottom plate is shorter at the start of the truss
            else if (component.MinX.IsLessThan(bottomPlate.MinX, Tolerance.Distance))
            {
                closestMember = component.Members
                    .FirstOrDefault(m => !m.IsFake && m.MinX.IsLessThan(bottomPlate.MinX, Tolerance.Distance)
                        && (bottomPlate.MinX - m.MinX).IsLessThanOrEqual(m.Length / shortMemberMinRatio, Tolerance.Distance));
            }
            //If the bottom plate ends with the truss
            else if (component.MaxX.IsEqual(bottomPlate.MaxX, Tolerance.Distance))
            {
                closestMember = component.Members.FirstOrDefault(m => !m.IsFake && m.MaxX.IsEqual(bottomPlate.MaxX, Tolerance.Distance));
            }
            //If the bottom plate is shorter at the end of the truss
            else
            {

                closestMember = component.Members.FirstOrDefault(m => !m.IsFake && m.MaxX.IsGreaterThan(bottomPlate.MaxX, Tolerance.Distance)
                    && (m.MaxX - bottomPlate.MaxX).IsLessThanOrEqual(m.Length / shortMemberMinRatio, Tolerance.Distance));
            }

            return closestMember;
        }

        public static List<CDTCircleDrilling> GetCircleDrillings(IOutputMemberRecord memberRecord, IOutputWallPanelRecord panelRecord, string inputUnit, CDTValue spacingValue, CDTValidator validator, CDTScheme scheme)
        {
            // Each intersection of the member polygon with an obstruction's center segment
            // produces one drilling. The list is empty when the panel has no lifting points or
            // masking obstructions.
            var circleDrillings = new List<CDTCircleDrilling>();


            var memberPolygon = CommonUtils.GetMemberPolygon(memberRecord, true);
            // The angle is computed once per member and is used only to orient lifting point
            // segments.
            var memberAngleToHorizontalInRadian = GetMemberAngleToHorizontal(memberPolygon); //In Radian

            var panelObstructions = GetPanelObstructionAndLiftingPoints(panelRecord); 
            foreach (var obstruction in panelObstructions)
            {
                var obstructionCenterLineSeg = default(LineSeg);

                if (obstruction.IsLiftingPoint) // To get drilling hole positions against the LiftingPoint 
                    obstructionCenterLineSeg = GetLiftingPointCenterLineSeg(obstruction, memberAngleToHorizontalInRadian);
                else // To get drilling hole positions against the Obstruction.
                    obstructionCenterLineSeg = GetObstructionCenterLineSeg(obstruction);


                foreach (var line in memberPolygon.GetIntersectLineSegments(obstructionCenterLineSeg))
                {
                    if (obstruction.Shape == ObstructionShape.Circle)
                    {
                        circleDrillings.Add(new CDTCircleDrilling(obstruction, line, spacingValue, scheme));
                    }
                    else
                    {
                        var memberCenterX = OutputUnits.GetFormattedDisplayString(line.MidPoint.X, inputUnit, CustomPreciousUnitFormats);                        
                        var memberCenterY = OutputUnits.GetFormattedDisplayString(line.MidPoint.Y, inputUnit, CustomPreciousUnitFormats);
                        validator.NotifyWarning(panelRecord.NameExternal, memberRecord.MemberTypeDisplayName, $"{memberCenterX}, {memberCenterY}"
                        , "Rectangular Holes are not currently supported in the output.");
                    }
                }
            }

            return circleDrillings;
        }

        /// <summary>
        /// Treats the first polygon vertex as the obstruction center.
        /// </summary>
        private static LineSeg GetObstructionCenterLineSeg(IOutputAssemblyObstructionRecord obstructionRecord)
        {
            var obstructionCenterX = obstructionRecord.Polygon.ElementAt(0).X;
            var obstructionCenterY = obstructionRecord.Polygon.ElementAt(0).Y;

            // A holddown yields a vertical segment spanning ShapeHeight; any other obstruction
            // yields a horizontal segment spanning ShapeWidth. Example: center (100, 200) and
            // width 50 give (75, 200) to (125, 200).
            if (obstructionRecord.ObstructionType == ObstructionType.Holddown)
            {
                var holdDownObsTop = new FPoint((float)obstructionCenterX, (float)(obstructionCenterY - (obstructionRecord.ShapeHeight / 2f)));
                var holdDownObsBottom = new FPoint((float)obstructionCenterX, (float)(obstructionCenterY + (obstructionRecord.ShapeHeight / 2f)));

                return new LineSeg(holdDownObsTop, holdDownObsBottom);
            }
            else
            {
                var obsLeft = new FPoint((float)(obstructionCenterX - (obstructionRecord.ShapeWidth / 2f)), (float)obstructionCenterY);
                var obsRight = new FPoint((float)(obstructionCenterX + (obstructionRecord.ShapeWidth / 2f)), (float)obstructionCenterY);


                return new LineSeg(obsLeft, obsRight);
            }
        }

        /// <summary>
        /// Builds a segment ShapeThickness long, centered on the first polygon vertex and offset by
        /// (sin a, cos a) times half the thickness. Example: angle 0 gives a vertical segment from
        /// Y - t/2 to Y + t/2.
        /// </summary>
        private static LineSeg GetLiftingPointCenterLineSeg(IOutputAssemblyObstructionRecord liftingPoint, float memberAngleToHorizontal)
        {
            var liftingPointPolygonX = liftingPoint.Polygon.ElementAt(0).X;
            var liftingPointPolygonY = liftingPoint.Polygon.ElementAt(0).Y;

            var liftingMemberHalfThickness = (liftingPoint.ShapeThickness / 2f); //For shape be a line with a certain member thickness

            var liftingPointTop = new FPoint(
                (float)(liftingPointPolygonX - (liftingMemberHalfThickness * Math.Sin(memberAngleToHorizontal))),
                (float)(liftingPointPolygonY - (liftingMemberHalfThickness * Math.Cos(memberAngleToHorizontal)))
                );

            var liftingPointBottom = new FPoint(
                (float)(liftingPointPolygonX + (liftingMemberHalfThickness * Math.Sin(memberAngleToHorizontal))),
                (float)(liftingPointPolygonY + (liftingMemberHalfThickness * Math.Cos(memberAngleToHorizontal)))
                );

            return new LineSeg(liftingPointTop, liftingPointBottom);
        }

        /// <summary>
        /// Returns the angle of the polygon's longest side, as FindAngleToHorizontal reports it.
        /// </summary>
        public static float GetMemberAngleToHorizontal(PolygonN memberPolygon)
        {
            var iIndexStartOfLongestSide = memberPolygon.iIndexStartOfLongestSide();
            var longestSide = memberPolygon.Side(iIndexStartOfLongestSide);
            var memberAngleToHorizontal = longestSide.FindAngleToHorizontal();
            return memberAngleToHorizontal;
        }

        public static IEnumerable<IOutputAssemblyObstructionRecord> GetPanelObstructionAndLiftingPoints(IOutputWallPanelRecord panelRecord)
        {
            // Only lifting point and masking obstructions are returned; obstructions with any
            // other function get no drilling.
            return panelRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Function == ObstructionFunction.LiftingPoint || o.Function == ObstructionFunction.Masking);
        }

        public static IOutputWallOpeningRecord GetOpeningRecordContainCDTMember(CDTWoodMember member, IEnumerable<IOutputWallOpeningRecord> openingAssemblies)
        {
            // Matches on member id and returns the first opening listing the member, or null when
            // none does.
            return openingAssemblies.FirstOrDefault(o => o.MemberList.Any(m => m.MemberRecordId == member.MemberId));
        }

        /// <summary>
        /// Collects vertical members that hang from the header. Each must have its first side
        /// view's top at the header's MaxY and its X range within the header's X range. Its last
        /// side view's Y range must also lie entirely at or above MaxZ, or at or below MinZ. A null
        /// list yields an empty result.
        /// </summary>
        public static IEnumerable<IOutputMemberRecord> GetMembersSharedWithHeader(CDTWoodMember header, IEnumerable<IOutputMemberRecord> verticalMemberList)
        {
            var membersSharedWithHeader = new List<IOutputMemberRecord>();

            if (verticalMemberList != null)
            {
                foreach (var member in verticalMemberList)
                {
                    // To compare members with header(in header instance)
                    var topOfVerticalPointList = member.SideViews.FirstOrDefault().PointList;
                    var bottomOfVerticalPointList = member.SideViews.LastOrDefault().PointList;

                    if (topOfVerticalPointList.Max(p => p.Y).IsEqual(header.MaxY, Tolerance.Distance))
                    {
                        var verticalMinX = topOfVerticalPointList.Min(p => p.X);
                        var verticalMaxX = topOfVerticalPointList.Max(p => p.X);

                        var verticalLowestY = bottomOfVerticalPointList.Min(p => p.Y);
                        var verticalHighestY = bottomOfVerticalPointList.Max(p => p.Y);

                        if (verticalMinX.IsGreaterThanOrEqual(header.MinX, Tolerance.Distance) &&
                            verticalMaxX.IsLessThanOrEqual(header.MaxX, Tolerance.Distance))
                        {
                            if (verticalLowestY.IsGreaterThanOrEqual(header.MaxZ, Tolerance.Distance) || header.MinZ.IsGreaterThanOrEqual(verticalHighestY, Tolerance.Distance))
                            {
                                membersSharedWithHeader.Add(member);
                            }
                        }
                    }
                }
            }

            return membersSharedWithHeader;
        }

        public static double GetDistanceToNail(CDTWoodMember member, CDTPlate plate)
        {            
            // Returns the X of the middle of the member's overlap with the plate. Example: a
            // member from 0 to 100 over a plate ending at 60 gives 0 + 60 / 2 = 30.
            return member.MinX + GetIntersectionLength(member, plate) / 2;
        }

        private static double GetIntersectionLength(CDTWoodMember member, CDTPlate plate)
        {
            // Only the right end is clipped to the plate; the overlap always starts at the
            // member's MinX.
            if (member.MaxX.IsGreaterThan(plate.MaxX, Tolerance.Distance))
            {
                return plate.MaxX - member.MinX;
            }
            return member.MaxX - member.MinX;
        }
        #endregion
        /// <summary>
        /// Keeps, in input order, each nailing line that crosses or lies inside at least one
        /// sheathing polygon, not merely on its edge. When isExcludeLooseSheathing is set, loose
        /// sheathing does not count.
        /// </summary>
        public static IEnumerable<IOutputNailingLineRecord> FilterNailingLinesOverSheathing(IEnumerable<IOutputNailingLineRecord> nailingLineRecords, IEnumerable<IOutputMemberRecord> sheathingMembers, bool isExcludeLooseSheathing = false)
        {
            var filteredNailingLines = new List<IOutputNailingLineRecord>();

            foreach (var nailingLineRecord in nailingLineRecords)
            {
                var nailingLine = CommonUtils.GetNailingLine(nailingLineRecord);

                foreach (var sheathingMember in sheathingMembers)
                {
                    var sheathingPolygon = CommonUtils.GetMemberPolygon(sheathingMember, true);

                    // The Contains check stops a line that crosses several sheathings from being
                    // added more than once.
                    if (!sheathingPolygon.IsLineIntersectingOrInsideButNotOn(nailingLine, Tolerance.Distance) || filteredNailingLines.Contains(nailingLineRecord))
                        continue;

                    if (isExcludeLooseSheathing && sheathingMember.IsLoose)
                        continue;

                    filteredNailingLines.Add(nailingLineRecord);
                }
            }

            return filteredNailingLines;
        }

        public static int GetMaterialIndex(CDTScheme scheme, string memberMaterialName)
        {
            // Material names are matched exactly. An unknown name falls back to the scheme's
            // default index, or 0 when none is set.
            var jobMaterial = scheme.JobMaterialInfos.FirstOrDefault(m => m.Name == memberMaterialName);

            if (jobMaterial == null)
            {
                return scheme.DefaultMaterialIndex ?? 0;
            }
            return jobMaterial.Index;      
        }

        /// <summary>
        /// Finds the first sheathing that reaches at or past the panel's left edge less
        /// LeftEdgeHoldBack. It returns how much shorter that sheathing is than the smallest
        /// predefined sheathing width that can hold it. Example: length 1150 with widths 1200 and
        /// 2400 gives 50.
        /// </summary>
        public static double GetPredefinedLeftOverhang(IOutputWallPanelRecord panelRecord, CDTScheme scheme)
        {
            var memberList = panelRecord.GetAssemblyAllMemberList().ToList();
            var sheathings = memberList.Where(m => IsSheathing(m)).ToList();

            foreach (var sheathing in sheathings)
            {
                double panelMinX = GetMinX(memberList, true, true);
                double sheathingMinX = MemberUtils.GetMemberMinX(sheathing);
                var sheathingLength = MemberUtils.GetMemberMaxX(sheathing) - sheathingMinX;

                if (sheathingMinX.IsLessThanOrEqual(panelMinX - panelRecord.LeftEdgeHoldBack, Tolerance.Distance))
                {
                    var predefindedOverhangs = scheme.SheathingWidths.Where(l => ((double)l).IsGreaterThanOrEqual(sheathingLength, Tolerance.Distance));
                    // When no predefined width is large enough, the loop moves on to the next
                    // sheathing instead of returning.
                    if (predefindedOverhangs.Any())
                    {
                        var minPredefindedOverhang = predefindedOverhangs.Min();
                        // A sheathing that already matches a predefined width within tolerance has
                        // no overhang.
                        if (sheathingLength.IsNotEqual(minPredefindedOverhang, Tolerance.Distance))
                        {
                            return minPredefindedOverhang - sheathingLength;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }

            // No sheathing reaching the left edge with a fitting width means no overhang.
            return 0;
        }
    }
}
