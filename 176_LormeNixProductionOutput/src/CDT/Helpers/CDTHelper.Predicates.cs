/*
 * Static yes/no tests that classify output member records, compare where members and plates sit
 * along Y and X, and check member sizes against the nailing limits of a CDTScheme, plus a few
 * point-type converters. The methods keep no state: each reads only its arguments and compares
 * through NumericComparisonHelper, mostly within Tolerance.Distance. Plate ranking comes in two
 * forms: one overload pair compares extreme Y values across a member set, and the other walks
 * plate polygons and checks which upper and lower sides overlap. Nailing checks apply only to some
 * CDTVersion values and pass all others.
 */
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.OutputSecurity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        /// <summary>
        /// True when this plate's lowest Y matches, within Tolerance.Distance, the smallest lowest
        /// Y among the records that IsTopPlate accepts. For example, top plates with lowest Y 2400
        /// and 2438 make only the 2400 plate pass. memberRecords must hold at least one top plate,
        /// because Min throws on an empty sequence.
        /// </summary>
        public static bool IsLowestTopPlate(IEnumerable<IOutputMemberRecord> memberRecords, IOutputMemberRecord topPlate)
        {
            var maxOfTopPlateMaxY = memberRecords.Where(m => IsTopPlate(m)).Min(m => m.Points.Min(p => p.Y));

            if (NumericComparisonHelper.IsEqual(topPlate.Points.Min(p => p.Y), maxOfTopPlateMaxY, Tolerance.Distance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of the test above: the plate's highest Y must match the largest highest Y among
        /// the records that IsBottomPlate accepts. At least one bottom plate is needed, for the
        /// same reason.
        /// </summary>
        public static bool IsHighestBottomPlate(IEnumerable<IOutputMemberRecord> memberRecords, IOutputMemberRecord bottomPlate)
        {
            var minOfBottomPlateMaxY = memberRecords.Where(m => IsBottomPlate(m)).Max(m => m.Points.Max(p => p.Y));

            if (NumericComparisonHelper.IsEqual(bottomPlate.Points.Max(p => p.Y), minOfBottomPlateMaxY, Tolerance.Distance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the greatest of the other members' lowest Y values and passes when this member's
        /// MaxY is at or below it. For example, other bottoms at 10 and 30 give 30, so a member
        /// topping out at 25 passes. An empty set returns false.
        /// </summary>
        public static bool IsMemberBelowOtherVerticalMembers(CDTWoodMember memberRecord, IEnumerable<IOutputMemberRecord> otherVerticalMembers)
        {
            if (otherVerticalMembers.Count() == 0)
            {
                return false;
            }

            var minMaxY = otherVerticalMembers.Max(m => m.Points.Min(c => c.Y));

            return NumericComparisonHelper.IsLessThanOrEqual(memberRecord.MaxY, minMaxY, Tolerance.Distance);
        }

        /// <summary>
        /// Takes the smallest of the other members' highest Y values and passes when this member's
        /// MinY is at or above it. An empty set returns false, which matches the Below test.
        /// </summary>
        public static bool IsMemberAboveOtherVerticalMembers(CDTWoodMember memberRecord, IEnumerable<IOutputMemberRecord> otherVerticalMembers)
        {
            if (otherVerticalMembers.Count() == 0)
            {
                return false;
            }

            var maxMinY = otherVerticalMembers.Min(m => m.Points.Max(c => c.Y));

            return NumericComparisonHelper.IsGreaterThanOrEqual(memberRecord.MinY, maxMinY, Tolerance.Distance);
        }

        /// <summary>
        /// The member's vertical extent is taken as MinY + Width rather than MaxY.
        /// </summary>
        public static bool IsMemberTouchTopPlate(CDTWoodMember memberRecord, CDTPlate topPlate)
        {
            // A member whose bottom is at or above the plate's top (plate MinY + Width) cannot sit
            // under it.
            if (NumericComparisonHelper.IsGreaterThanOrEqual(memberRecord.MinY, topPlate.MinY + topPlate.Width, Tolerance.Distance))
            {
                return false;
            }

            // The next two checks reject members with no X overlap with the plate; touching ends
            // within tolerance still count.
            if (NumericComparisonHelper.IsLessThan(memberRecord.MaxX, topPlate.MinX, Tolerance.Distance))
            {
                return false;
            }

            if (NumericComparisonHelper.IsGreaterThan(memberRecord.MinX, topPlate.MaxX, Tolerance.Distance))
            {
                return false;
            }

            // The final match uses a fixed tolerance of 1 instead of Tolerance.Distance. For
            // example, a plate at MinY 100 and a member at MinY 62 with Width 38 gives 100 = 100,
            // which is true.
            if (NumericComparisonHelper.IsEqual(memberRecord.MinY + memberRecord.Width, topPlate.MinY, 1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same steps as the top plate test, reversed: the member must start above the plate's
        /// bottom, overlap it in X, and have MinY within 1 of the plate's top. For example, a plate
        /// at 0 with Width 38 and a member at 38.5 gives true.
        /// </summary>
        public static bool IsMemberTouchBottomPlate(CDTWoodMember memberRecord, CDTPlate bottomPlate)
        {
            if (NumericComparisonHelper.IsGreaterThanOrEqual(bottomPlate.MinY, memberRecord.MinY + memberRecord.Width, Tolerance.Distance))
            {
                return false;
            }

            if (NumericComparisonHelper.IsLessThan(memberRecord.MaxX, bottomPlate.MinX, Tolerance.Distance))
            {
                return false;
            }

            if (NumericComparisonHelper.IsGreaterThan(memberRecord.MinX, bottomPlate.MaxX, Tolerance.Distance))
            {
                return false;
            }

            if (NumericComparisonHelper.IsEqual(memberRecord.MinY, bottomPlate.MinY + bottomPlate.Width, 1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fails only when all three conditions hold: the intersection is shorter than the member's
        /// full Length, the scheme is V4, and the intersection is under MinimumThicknessToNail. A
        /// full-length intersection, or any other version, always passes.
        /// </summary>
        public static bool IsIntersectionAreaMeetMinimumThickness(CDTWoodMember member, CDTPlate plate, CDTScheme scheme)
        {
            var intersectionLength = GetIntersectionLength(member, plate);

            if (NumericComparisonHelper.IsNotEqual(intersectionLength, member.Length, Tolerance.Distance)
                && scheme.Version == CDTVersion.V4
                && NumericComparisonHelper.IsLessThan(intersectionLength, scheme.MinimumThicknessToNail, Tolerance.Distance))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Width is the value compared with MinimumLengthToNail, and only V4 schemes can fail.
        /// </summary>
        public static bool IsMemberLongerThanRequiredLength(CDTWoodMember member, CDTScheme scheme)
        {
            if (scheme.Version == CDTVersion.V4 && NumericComparisonHelper.IsLessThan(member.Width, scheme.MinimumLengthToNail, Tolerance.Distance))
            {
                return false;
            }

            return true;
        }

        public static bool IsMemberThickerThanRequiredThickness(CDTWoodMember member, CDTScheme scheme)
        {
            // A flat member is measured by Thickness and any other member by Length. Every version
            // except Random enforces MinimumThicknessToNail.
            var memberLength = member.Thickness;
            if (!member.IsFlat)
            {
                memberLength = member.Length;
            }

            if (scheme.Version != CDTVersion.Random && NumericComparisonHelper.IsLessThan(memberLength, scheme.MinimumThicknessToNail, Tolerance.Distance))
            {
                return false;
            }

            return true;
        }

        public static bool IsFullSizeSheathing(IOutputMemberRecord sheathing, double realWidth, double realLength)
        {
            // The record must implement IHasPieceMaterial, or this cast throws
            // InvalidCastException. Both width and overall length must match within tolerance.
            if (NumericComparisonHelper.IsEqual(((IHasPieceMaterial)sheathing).Width, realWidth, Tolerance.Distance) &&
                NumericComparisonHelper.IsEqual(sheathing.OverallLength, realLength, Tolerance.Distance))
            {
                return true;
            }

            return false;
        }

        public static bool IsNullOrEmpty<T>(IEnumerable<T> list)
        {
            // The null check comes first, so a null list never reaches Count(). Count() walks the
            // whole sequence when it is not a collection.
            return list == null || list.Count() == 0;
        }

        public static bool IsBuildSingleFlatStudAssembly(IOutputAssemblyRecord assemblyRecord, bool isBuildFlatStudSubcomponent)
        {
            // True only when the caller asks for flat stud subcomponents and the assembly holds
            // exactly one member, of type FlatStud.
            var memberRecords = assemblyRecord.GetAssemblyAllMemberList();
            var flatStudType = new List<OutputMemberType>() { OutputMemberType.FlatStud };
            if (isBuildFlatStudSubcomponent && memberRecords.Count() == 1 && memberRecords.Any(m => m.MemberIsOfType(flatStudType)))
            {
                return true;
            }

            return false;
        }

        public static bool IsMemberVertical(IOutputMemberRecord memberRecord)
        {
            // Uses the bounding box of the first side view only. First() throws when there are no
            // side views.
            var vertexes = memberRecord.SideViews.First().PointList.ToList();
            var maxX = vertexes.Max(p => p.X);
            var minX = vertexes.Min(p => p.X);
            var maxY = vertexes.Max(p => p.Y);
            var minY = vertexes.Min(p => p.Y);

            var widthX = maxX - minX;

            // Height must exceed width by more than Tolerance.Distance, so a square profile counts
            // as not vertical.
            return NumericComparisonHelper.IsGreaterThan(maxY - minY, widthX, Tolerance.Distance);
        }

        public static bool IsFloorDecking(IOutputMemberRecord memberRecord)
        {
            return memberRecord.MemberType == OutputMemberType.FloorFrame;
        }

        /// <summary>
        /// Returns at the first side of poly2 that poly1 reports as intersecting or inside. The
        /// test is one-directional: the sides of poly1 are never checked against poly2.
        /// </summary>
        public static bool IsIntersect(PolygonN poly1, PolygonN poly2)
        {
            foreach (var side in poly2.Sides)
            {
                if (poly1.IsLineIntersectingOrInside(side))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsPacker(IOutputMemberRecord memberRecord)
        {
            var packerType = new List<OutputMemberType>() { OutputMemberType.Packer };
            return memberRecord.MemberIsOfType(packerType);
        }

        public static bool IsHeader(IOutputMemberRecord memberRecord)
        {
            var headerType = new List<OutputMemberType>() { OutputMemberType.Lintel, OutputMemberType.BuiltUpLintel, OutputMemberType.BuiltUpRimboard };
            return memberRecord.MemberIsOfType(headerType);
        }

        /// <summary>
        /// Orders two points around a center. A point in the right half-plane (X ≥ center) comes
        /// before one in the left. On the vertical line through the center, the higher point comes
        /// first when either point is at or above the center, and the lower point otherwise. In all
        /// other cases the sign of the cross product decides. For example, with the center at
        /// (0,0), p1 (1,1) and p2 (1,-1) give det = -2, so the result is true. Collinear points
        /// fall back to distance, with the farther one first.
        /// </summary>
        private static bool IsOnTheRight(FPoint p1, FPoint p2, FPoint center)
        {
            if (p1.X - center.X >= 0 && p2.X - center.X < 0)
            {
                return true;
            }

            if (p1.X - center.X < 0 && p2.X - center.X >= 0)
            {
                return false;
            }

            if (p1.X - center.X == 0 && p2.X - center.X == 0)
            {
                if (p1.Y - center.Y >= 0 || p2.Y - center.Y >= 0)
                {
                    return p1.Y > p2.Y;
                }
                return p2.Y > p1.Y;
            }

            var det = (p1.X - center.X) * (p2.Y - center.Y) - (p2.X - center.X) * (p1.Y - center.Y);

            if (NumericComparisonHelper.IsLessThan(det, 0, Tolerance.Distance))
            {
                return true;
            }

            if (NumericComparisonHelper.IsGreaterThan(det, 0, Tolerance.Distance))
            {
                return false;
            }

            var d1 = p1.Distance(center);
            var d2 = p2.Distance(center);
            return d1 > d2;
        }

        /// <summary>
        /// Degrees to radians; for example, 180 gives π.
        /// </summary>
        private static double ConvertToRadians(double angle)
        {
            return (Math.PI / 180.0) * angle;
        }

        public static bool CanModuleCombine(IEnumerable<IOutputMemberRecord> memberRecords, bool isBeampocket)
        {
            #region check groups
            // A set with no vertical members can always combine, so no touch checks run.
            if (memberRecords.All(m => !IsMemberVertical(m)))
            {
                return true;
            }
            #endregion

            var ungroupedMemberTypes = new List<OutputMemberType>() { OutputMemberType.PackagedStud, OutputMemberType.MicroLamStud };
            var groupedModuleMemberRecords = memberRecords;
            // For beam pockets, packaged and micro-lam studs are left out of the group and need
            // not touch anything. If every member is left out, the loop is empty and the result is
            // true.
            if (isBeampocket)
            {
                groupedModuleMemberRecords = memberRecords.Where(m => !m.MemberIsOfType(ungroupedMemberTypes));
            }
            // Every remaining member must touch at least one member of the same group. The first
            // isolated member makes the whole set fail.
            foreach (var member in groupedModuleMemberRecords)
            {
                if (!IsMemberTouchGroup(member, groupedModuleMemberRecords))
                {
                    return false;
                }
            }

            return true;
        }

        private static Boolean IsMemberTouchGroup(IOutputMemberRecord memberRecord, IEnumerable<IOutputMemberRecord> membersGroup)
        {
            // An empty group counts as touching.
            if (!membersGroup.Any())
            {
                return true;
            }

            var memberPolygon = CommonUtils.GetMemberPolygon(memberRecord, true);
            foreach (var otherMember in membersGroup)
            {
                var otherMemberPolygon = CommonUtils.GetMemberPolygon(otherMember, true);
                if (CommonUtils.CheckPolygonTouch(otherMemberPolygon, memberPolygon))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The quick check compares this plate's lowest Y with the lowest Y over all plates, which
        /// is narrowed to float. Otherwise the scan goes by side contact: this plate's upper side
        /// meeting another plate's lower side marks it as lowest, and its lower side meeting
        /// another plate's upper side means something is under it, so the scan stops with false. A
        /// plate that touches no other plate returns false.
        /// </summary>
        public static bool IsLowestTopPlate(IOutputMemberRecord topPlate, IEnumerable<IOutputMemberRecord> allTopPlates)
        {
            var plateActual = GetMemberPolygon(topPlate, true);
            float minPlateMinY = (float)allTopPlates.Min(bp => bp.Points.Min(p => p.Y));
            if (NumericComparisonHelper.IsEqual(plateActual.Points.Min(p => p.Y), minPlateMinY, Tolerance.Distance))
            {
                return true;
            }

            var boardSide       = GetPlateUpperSide(plateActual);
            var boardOppositeSide   = GetPlateLowerSide(plateActual);

            bool isLowestBoard = false;
            foreach (var otherPlate in allTopPlates)
            {
                // allTopPlates may include the plate itself; it is skipped by MemberRecordId.
                if (topPlate.MemberRecordId != otherPlate.MemberRecordId)
                {
                    var otherPlateActual = GetMemberPolygon(otherPlate, true);
                    var otherBoardSide       = GetPlateUpperSide(otherPlateActual);
                    var otherBoardOppositeSide   = GetPlateLowerSide(otherPlateActual);

                    //Check if has overlap for the LowerSide of One Board and UpperSide of Other Board
                    if (boardSide.Overlap(otherBoardOppositeSide, Tolerance.Distance))
                    {
                        isLowestBoard = true;
                    }
                    else if (boardOppositeSide.Overlap(otherBoardSide, Tolerance.Distance))
                    {
                        isLowestBoard = false;
                        break;
                    }
                }
            }
            return isLowestBoard;
        }

        public static bool IsHighestBottomPlate(IOutputMemberRecord bottomPlate, IEnumerable<IOutputMemberRecord> allBottomPlates)
        {
            var plateActual = GetMemberPolygon(bottomPlate, true);
            // The quick check uses the highest Y over all plates, so the topmost plate passes
            // without any overlap scan. A plate with no contacts returns false.
            float maxPlateMinY = (float)allBottomPlates.Max(bp => bp.Points.Max(p => p.Y));
            if (NumericComparisonHelper.IsEqual(plateActual.Points.Max(p => p.Y), maxPlateMinY, Tolerance.Distance))
            {
                return true;
            }

            var boardSide       = GetPlateUpperSide(plateActual);
            var boardOppositeSide   = GetPlateLowerSide(plateActual);

            bool isHighestBoard = false;
            foreach (var otherPlate in allBottomPlates)
            {
                if (bottomPlate.MemberRecordId != otherPlate.MemberRecordId)
                {
                    var otherPlateActual = GetMemberPolygon(otherPlate, true);
                    var otherBoardSide       = GetPlateUpperSide(otherPlateActual);
                    var otherBoardOppositeSide   = GetPlateLowerSide(otherPlateActual);

                    // As in the top plate check, each test compares a lower side with an upper side:
                    // resting on another plate sets the candidate, and carrying another plate clears
                    // it and ends the scan.
                    if (boardOppositeSide.Overlap(otherBoardSide, Tolerance.Distance))
                    {
                        isHighestBoard = true;
                    }
                    else if (boardSide.Overlap(otherBoardOppositeSide, Tolerance.Distance))
                    {
                        isHighestBoard = false;
                        break;
                    }
                }
            }
            return isHighestBoard;
        }

        private static bool IsFirstRowSheathing(CDTLayerComponent sheathing, double minY)
        {
            // A sheathing piece is in the first row when the bottom of its designed polygon
            // matches minY within tolerance.
            return NumericComparisonHelper.IsEqual((double)sheathing.DesignedPolygon.Bottom(), minY, Tolerance.Distance);
        }

        public static bool HasHoldback(IOutputWallSheetZoneRecord sheetZoneRecord)
        {
            // Any one of the four edge holdbacks being nonzero beyond tolerance is enough.
            return (sheetZoneRecord.TopEdgeHoldBack.IsNotZero(Tolerance.Distance) ||
                sheetZoneRecord.BottomEdgeHoldBack.IsNotZero(Tolerance.Distance) ||
                sheetZoneRecord.RightEdgeHoldBack.IsNotZero(Tolerance.Distance) ||
                sheetZoneRecord.LeftEdgeHoldBack.IsNotZero(Tolerance.Distance));
        }

        public static FPoint ConvertToFPoint(Point2 point)
        {
            // Z is dropped and the coordinates are narrowed to float, so large or precise values
            // round.
            return new FPoint((float)point.X, (float)point.Y);
        }

        public static FPoint ConvertToFPoint(Point3 point)
        {
            return new FPoint((float)point.X, (float)point.Y);
        }

        public static Point2 ConvertToPoint2(FPoint point)
        {
            // Builds a Point2 from the X and Y of the FPoint.
            return new Point2(point.X, point.Y);
        }

        public static Point2 ConvertToPoint2(Point3 point)
        {
            // Drops Z. X and Y pass through float first, so they keep only float precision even
            // though the result is a Point2.
            return new Point2((float)point.X, (float)point.Y);
        }
    }
}
