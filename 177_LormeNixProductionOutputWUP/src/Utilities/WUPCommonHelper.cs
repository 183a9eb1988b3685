/*
 * Static helpers for wall output: they classify members, plates and openings by their geometry,
 * round and format numbers, look up material indexes and stock lengths, group bundled walls into
 * multi-wall groups, and prune invalid members from a cloned panel. Orientation tests use the sine
 * of a member's position angle or the longest side of its polygon. Plate tests compare long sides
 * and Y extremes within Tolerance.Distance. GetMultiWallGroups walks each bundle name and row and
 * asks CanWallsMerge, which in turn uses the private GetTouchStudPlates, GetMaximumCut and
 * IsPlateLengthInStock, whether the next wall can join the current group.
 * FilterInvalidMemberRecords clones a panel, keeps only included and validated members, and folds
 * dependent opening records into the openings that list them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LormeNix.Production.Output.WUP.Panels;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Utilities
{
    public static class WUPCommonHelper
    {
        /// <summary>
        /// Matched against a lower-cased opening label in IsDoorWay, so these two values must stay
        /// lower case; "door" is tested before "window".
        /// </summary>
        public const string DOOR_LABEL = "door";
        public const string WINDOW_LABEL = "window";
        public const string TRIMMING_NONE_OPTION = "None";
        /// <summary>
        /// Three-way setting: no, yes, or defer to the opening's own setting.
        /// </summary>
        public const int SHEET_OPENINGS_NO = 0;
        public const int SHEET_OPENINGS_YES = 1;
        public const int SHEET_OPENINGS_USE_OPENING_SETTING = 2;
        public const string RECEPTACLE = "Receptacle";
        public const string FLOOR_DECKING = "Floor Decking";
        public const string FLOOR_BEAM = "Beam";
        public const string COSTCATEGORY_NONE = "None";
        /// <summary>
        /// Courtesy cut styles, numbered 0 to 3.
        /// </summary>
        public const int COURTESY_NONE = 0;
        public const int COURTESY_CIRCLE = 1;
        public const int COURTESY_SLOT = 2;
        public const int COURTESY_SAFETY_CUT = 3;
        /// <summary>
        /// Fallback material indexes used by GetMaterialIndex when neither the job material list
        /// nor the scheme default supplies one.
        /// </summary>
        public const int DEFAULT_COMPONENT_INDEX = 0;
        public const int DEFAULT_SHEATHING_INDEX = 30;
        public const string PLACE_INWALL_KEY = "InWall";
        /// <summary>
        /// Angle labels written with two decimals and a degree sign.
        /// </summary>
        public const string ZERO_DEGREE = "0.00°";
        public const string NINETY_DEGREE = "90.00°";
        public const string ONE_EIGHTY_DEGREE = "180.00°";
        public const string TWO_SEVENTY_DEGREE = "270.00°";
        public const string ROUTING_NONE_OPTION = "None";

        /// <summary>
        /// The sine is close to ±1 only for angles near 90° or 270° in radians, so both upward and
        /// downward members count; for example π/2 gives |sin| = 1 and the member is vertical.
        /// </summary>
        public static bool IsMemberVertical(this IOutputMemberRecord memberRecord)
        {
            return NumericComparisonHelper.IsEqual(Math.Abs(Math.Sin(memberRecord.AssemblyPositionAngle)), 1, Tolerance.Angle);
        }

        /// <summary>
        /// Sine near 0 covers angles near 0 and π, so a member pointing either way along X is
        /// horizontal.
        /// </summary>
        public static bool IsMemberHorizontal(IOutputMemberRecord memberRecord)
        {
            return NumericComparisonHelper.IsEqual(Math.Abs(Math.Sin(memberRecord.AssemblyPositionAngle)), 0, Tolerance.Angle);
        }

        /// <summary>
        /// True only when the angle is neither near a multiple of π/2 nor near 0/π, e.g. 45°.
        /// </summary>
        public static bool IsMemberIncline(IOutputMemberRecord memberRecord)
        {
            return !IsMemberVertical(memberRecord) && !IsMemberHorizontal(memberRecord);
        }

        /// <summary>
        ///     get Sheathing vertical
        /// </summary>
        /// <param name="memberRecord"></param>
        /// <returns></returns>
        public static bool IsSheathingMemberVertical(IOutputMemberRecord memberRecord)
        {
            // Orientation comes from the bounding box of the member polygon: its longest side is
            // tested, and if that side is oblique the opposite side is tested instead. The result
            // is true when that side runs vertically, so a tall, narrow sheet returns true and a
            // wide sheet returns false.
            var rect = MemberUtils.GetMemberPolygon(memberRecord).
                                   BoundingBox();
            var longestSide = rect.Side(rect.iIndexStartOfLongestSide());
            if (IsLineOblique(longestSide))
            {
                longestSide = rect.Side(rect.IndexStartOfOppositeSide(rect.iIndexStartOfLongestSide()));
            }
            if (longestSide
                .IsVertical(Tolerance.Distance))
            {
                return true;
            }

            return false;
        }

        public static bool IsLineOblique(LineSeg line)
        {
            if (!line.IsHorizontal(Tolerance.Distance) &&
                !line.IsVertical(Tolerance.Distance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only IOutputCut features count, and only when their angle is non-zero within
        /// Tolerance.Angle. Flat members are judged by Miter and all others by Bevel, so a square
        /// end cut (angle 0) is not a cut feature here.
        /// </summary>
        private static bool IsCutFeature(IOutputPieceFeature pieceFeature, bool isFlatMember)
        {
            var outputCut = pieceFeature as IOutputCut;
            if (outputCut != null)
            {
                var cutAngle = outputCut.Bevel;
                if (isFlatMember)
                {
                    cutAngle = outputCut.Miter;
                }
                if (NumericComparisonHelper.IsZero(cutAngle, Tolerance.Angle))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lowest top plate
        /// </summary>
        /// <param name="topPlate">top plate member record</param>
        /// <param name="allTopPlates">all the top plate in the given panel</param>
        /// <returns></returns>
        public static bool IsLowestTopPlate(IOutputMemberRecord topPlate, IEnumerable<IOutputMemberRecord> allTopPlates)
        {
            // A plate whose minimum Y equals the minimum over all top plates is lowest at once.
            // Otherwise the loop decides by contact between the long sides built by
            // GetPlateUpperSide and GetPlateLowerSide.
            var topPlatePolygon = MemberUtils.GetMemberPolygon(topPlate);
            // The overall minimum is narrowed to float before it is compared with this plate's
            // minimum Y.
            var minYValue = (float)allTopPlates.Min(bp => bp.Points.MinY());
            if (NumericComparisonHelper.IsEqual(topPlatePolygon.Points.MinY(), minYValue, Tolerance.Distance))
            {
                return true;
            }
            var topPlateUpperSide = GetPlateUpperSide(topPlatePolygon);
            var topPlateLowerSide = GetPlateLowerSide(topPlatePolygon);
            var lowestTopPlate = false;
            foreach (var otherTopPlate in allTopPlates)
            {
                if (topPlate.MemberRecordId != otherTopPlate.MemberRecordId)
                {
                    var otherTopPlatePolygon = MemberUtils.GetMemberPolygon(otherTopPlate);
                    var otherTopPlateUpperSide = GetPlateUpperSide(otherTopPlatePolygon);
                    var otherTopPlateLowerSide = GetPlateLowerSide(otherTopPlatePolygon);
                    // Another plate resting on this one's upper side makes this one lower, but the
                    // loop goes on, because a later plate touching from below still overrides it.
                    if (topPlateUpperSide.Overlap(otherTopPlateLowerSide, Tolerance.Distance))
                    {
                        lowestTopPlate = true;
                    }
                    else if (topPlateLowerSide.Overlap(otherTopPlateUpperSide, Tolerance.Distance))
                    {
                        // A plate beneath this one rules it out at once. With no touching plates
                        // at all the result stays false.
                        lowestTopPlate = false;
                        break;
                    }
                }
            }
            return lowestTopPlate;
        }
        /// <summary>
        /// Highest bottom plate
        /// </summary>
        /// <param name="bottomPlate">bottom plate member record</param>
        /// <param name="allBottomPlates">all the bottom plate in the given panel</param>
        /// <returns></returns>
        public static bool IsHighestBottomPlate(IOutputMemberRecord bottomPlate, IEnumerable<IOutputMemberRecord> allBottomPlates)
        {
            // Mirror of IsLowestTopPlate: the plate reaching the largest maximum Y wins directly,
            // and otherwise contact between the long sides decides.
            var bottomPlatePolygon = MemberUtils.GetMemberPolygon(bottomPlate);
            var maxYValue = (float)allBottomPlates.Max(bp => bp.Points.MaxY());
            if (NumericComparisonHelper.IsEqual(bottomPlatePolygon.Points.MaxY(), maxYValue, Tolerance.Distance))
            {
                return true;
            }
            var bottomPlateUpperSide = GetPlateUpperSide(bottomPlatePolygon);
            var bottomPlateLowerSide = GetPlateLowerSide(bottomPlatePolygon);
            var highestBottomPlate = false;
            foreach (var otherBottomPlate in allBottomPlates)
            {
                if (bottomPlate.MemberRecordId != otherBottomPlate.MemberRecordId)
                {
                    var otherBottomPlatePolygon = MemberUtils.GetMemberPolygon(otherBottomPlate);
                    var otherBottomPlateUpperSide = GetPlateUpperSide(otherBottomPlatePolygon);
                    var otherBottomPlateLowerSide = GetPlateLowerSide(otherBottomPlatePolygon);
                    // A plate touching this one's lower side makes it a candidate, but any plate
                    // found on its upper side rules it out and ends the loop.
                    if (bottomPlateLowerSide.Overlap(otherBottomPlateUpperSide, Tolerance.Distance))
                    {
                        highestBottomPlate = true;
                    }
                    else if (bottomPlateUpperSide.Overlap(otherBottomPlateLowerSide, Tolerance.Distance))
                    {
                        highestBottomPlate = false;
                        break;
                    }
                }
            }
            return highestBottomPlate;
        }

        public static bool IsFullLengthStudType(IOutputMemberRecord memberRecord)
        {
            // Builds a new list on each call. Every member whose type is one of these eight counts
            // as a full-length stud type.
            var stuTypes = new List<OutputMemberType>
           {
           OutputMemberType.Stud,
           OutputMemberType.Webbing,
           OutputMemberType.Blocking,
           OutputMemberType.Trimmer,
           OutputMemberType.KingStud,
           OutputMemberType.InWallStrongBack,
           OutputMemberType.RaderDiagonal,
           OutputMemberType.GableStud
           };
            return memberRecord.MemberIsOfType(stuTypes);
        }

        /// <summary>
        /// A label decides first, compared case-insensitively: text containing "door" wins even if
        /// "window" also appears. Without a deciding label the opening is a doorway when its lowest
        /// point is level with the lowest point of the bottom plates in the sheathing layer, i.e.
        /// it reaches the floor line.
        /// </summary>
        public static bool IsDoorWay(IOutputOpeningHole openingHole, IOutputWallPanelRecord panelRecord)
        {
            double bottomPlateMinY;
            if (!string.IsNullOrEmpty(openingHole.Label))
            {
                // ToLower uses the current culture.
                var openingLabel = openingHole.Label.ToLower();
                if (openingLabel.Contains(DOOR_LABEL))
                {
                    return true;
                }
                if (openingLabel.Contains(WINDOW_LABEL))
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(openingHole.Label) &&
               openingHole.Label.ToLower().Contains(DOOR_LABEL))
            {
                return true;
            }
            // Collects bottom plates from every sheathing-layer component of the panel. This query
            // runs on each call, so GetDoorOpeningHoles repeats it for each opening.
            var bottomPlate = panelRecord.GetWallLayerComponents(OutputAssemblyType.SheathingLayer).
                                          SelectMany(l => l.GetAssemblyAllMemberList()).Where(m => WUPTypeSpecification.BottomPlate.Contains(m.MemberType) )
                                         .ToList();
            bottomPlateMinY = bottomPlate.GetMembersMinY();
            var openingHoleMinY = openingHole.CoordinateList.Min(p => p.Y);
            return bottomPlateMinY.IsEqual(openingHoleMinY, Tolerance.Distance);
        }

        public static bool IsAllHoldbacksZero(IOutputWallSheetZoneRecord sheetZoneRecord)
        {
            // True only when all four edge holdbacks are zero within Tolerance.Distance; any
            // single non-zero edge makes it false.
            return NumericComparisonHelper.IsZero(sheetZoneRecord.BottomEdgeHoldBack, Tolerance.Distance) &&
                   NumericComparisonHelper.IsZero(sheetZoneRecord.TopEdgeHoldBack, Tolerance.Distance) &&
                   NumericComparisonHelper.IsZero(sheetZoneRecord.LeftEdgeHoldBack, Tolerance.Distance) &&
                   NumericComparisonHelper.IsZero(sheetZoneRecord.RightEdgeHoldBack, Tolerance.Distance);
        }

        /// <summary>
        /// The obstruction type that counts depends on orientation: Top for vertical members and
        /// Start for every other member, including inclined ones.
        /// </summary>
        public static bool IsDrillHoleBOY(IOutputAssemblyObstructionRecord obstructionRecord, IOutputMemberRecord memberRecord)
        {
            var isVerticalMember = IsMemberVertical(memberRecord);
            return (isVerticalMember && obstructionRecord.ObstructionType == ObstructionType.Top) ||
                   (!isVerticalMember && obstructionRecord.ObstructionType == ObstructionType.Start);
        }

        /// <summary>
        /// Rounds to 0 or 1 decimal place with midpoint values away from zero: 2.5 becomes 3
        /// without decimals, and 2.25 becomes 2.3 with decimals. A rounded result within
        /// Tolerance.Distance of zero comes back as a plain 0, so tiny negative values give no
        /// signed zero.
        /// </summary>
        public static double RoundNumber(double value, bool isIncludeDecimals)
        {
            int numOfDecimals = 0;
            if (isIncludeDecimals)
            {
                numOfDecimals = 1;
            }
            if (NumericComparisonHelper.IsZero(Math.Round(value, numOfDecimals, MidpointRounding.AwayFromZero), Tolerance.Distance))
            {
                return 0;
            }
            return Math.Round(value, numOfDecimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The invariant culture keeps '.' as the decimal separator whatever the machine locale.
        /// PadLeft adds leading spaces up to padLeft characters and never shortens a longer string.
        /// </summary>
        public static string ConvertRoundNumberToString(double value, bool isIncludeDecimals, int padLeft)
        {
            return RoundNumber(value, isIncludeDecimals).ToString(CultureInfo.InvariantCulture).PadLeft(padLeft);
        }

        /// <summary>
        /// The factor is the scale, not a decimal count: 1 keeps whole numbers and 10 keeps one
        /// decimal. Truncation goes toward zero, so 3.79 gives 3.7 and -3.79 gives -3.7 with
        /// decimals, and 3 and -3 without them.
        /// </summary>
        public static double TruncateNumber(double value, bool isIncludeDecimals)
        {
            int numOfDecimals = 1;
            if (isIncludeDecimals)
            {
                numOfDecimals = 10;
            }
            return Math.Truncate(value * numOfDecimals) / numOfDecimals;
        }

        public static string ConvertTruncateNumberToString(double value, bool isIncludeDecimals, int padLeft)
        {
            return TruncateNumber(value, isIncludeDecimals).ToString(CultureInfo.InvariantCulture).PadLeft(padLeft);
        }

        /// <summary>
        /// Degrees to radians, e.g. 90 gives π/2.
        /// </summary>
        public static double ConvertToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }

        /// <summary>
        /// Sums the widths of false panels in the same bundle row whose positions lie strictly
        /// between start and end. With start 2 and end 5 only positions 3 and 4 count. Adjacent
        /// positions (difference 1) and an empty false-panel list return 0, and so does an end at
        /// or below the start, because no position can fall between them.
        /// </summary>
        public static double GetFalsePanelSpacing(WUPScheme scheme, int bundleRow, int startPosition, int endPosition)
        {
            var falsePanelSpacing = 0.0;
            if (scheme.FalsePanelList.Count > 0 && (endPosition - startPosition) != 1)
            {
                var falsePanels = scheme.FalsePanelList.Where(p => p.BundleRow == bundleRow && 
                                                                   p.BundlePosition > startPosition && 
                                                                   p.BundlePosition < endPosition);
                foreach (var falsePanel in falsePanels)
                {
                    falsePanelSpacing += falsePanel.Width;
                }
            }
            return falsePanelSpacing;
        }

        /// <summary>
        /// Get available stock length
        /// </summary>
        /// <param name="actualLength">actual length</param>
        /// <param name="materialId">material id</param>
        /// <returns></returns>
        public static double GetAvailableStockLength(double actualLength, string materialId, WUPScheme scheme)
        {
            // Picks the shortest stock length for the material that is at least actualLength
            // within Tolerance.Distance; with stock lengths 8, 10 and 12 and an actual length of
            // 9.5 it returns 10. If the material is not listed, or no stock length is long enough,
            // actualLength is returned unchanged.
            var material = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == materialId);
            if (material != null)
            {
                if (material.Lengths.OrderBy(l => l).Any(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, actualLength, Tolerance.Distance)))
                {
                    return material.Lengths.OrderBy(l => l).First(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, actualLength, Tolerance.Distance));
                }
            }
            return actualLength;
        }

        public static double GetLeftOverhang(this IOutputWallPanelRecord panelRecord)
        {
            // The left overhang is how far the bottom plates touching studs start to the right of
            // the leftmost member of the whole panel. Without such plates, the panel's own members
            // are measured with the same sheathing specification instead.
            var allPanelsMemberRecords = panelRecord.GetAssemblyAllMemberList();
            var bottomPlates = WUPGeometryHelper.GetTouchStudPlates(allPanelsMemberRecords.Where(m => m.MemberIsOfType(WUPTypeSpecification.BottomPlate)), allPanelsMemberRecords);
            double leftOverhang = 0;
            if (bottomPlates.Any())
            {
                leftOverhang = bottomPlates.GetMembersMinX(WUPTypeSpecification.Sheathing) - allPanelsMemberRecords.GetMembersMinX();
            }
            else
            {
                leftOverhang = allPanelsMemberRecords.GetMembersMinX(WUPTypeSpecification.Sheathing) - allPanelsMemberRecords.GetMembersMinX();
            }
            // Negative results become 0. Values slightly below zero but within tolerance pass the
            // check and are returned as they are.
            if (NumericComparisonHelper.IsGreaterThanOrEqual(leftOverhang, 0, Tolerance.Distance))
            {
                return leftOverhang;
            }
            return 0;
        }

        public static double GetRightOverhang(this IOutputWallPanelRecord panelRecord)
        {
            // Mirror of GetLeftOverhang: the panel's rightmost X minus the right edge of the
            // stud-touching bottom plates, falling back to all members.
            var allPanelsMemberRecords = panelRecord.GetAssemblyAllMemberList();
            var bottomPlates = WUPGeometryHelper.GetTouchStudPlates(allPanelsMemberRecords.Where(m => m.MemberIsOfType(WUPTypeSpecification.BottomPlate)), allPanelsMemberRecords);
            double rightOverhang = 0;
            if (bottomPlates.Any())
            {
                rightOverhang = allPanelsMemberRecords.GetMembersMaxX() - bottomPlates.GetMembersMaxX(WUPTypeSpecification.Sheathing);
            }
            else
            {
                rightOverhang = allPanelsMemberRecords.GetMembersMaxX() - allPanelsMemberRecords.GetMembersMaxX(WUPTypeSpecification.Sheathing);
            }
            if (NumericComparisonHelper.IsGreaterThanOrEqual(rightOverhang, 0, Tolerance.Distance))
            {
                return rightOverhang;
            }
            return 0;
        }

        /// <summary>
        /// Counts angled cuts on the start face and on the end face separately and returns the
        /// larger count; two start cuts and one end cut give 2. CanWallsMerge needs 0 for both
        /// sample plates.
        /// </summary>
        public static int GetMaximumCut(IOutputMemberRecord memberRecord)
        {
            var startCuts = memberRecord.PieceFeatures.OfType<IOutputCut>().Count(f => f.Face == PieceFace.Start && IsCutFeature(f, memberRecord.IsFlat));
            var endCuts = memberRecord.PieceFeatures.OfType<IOutputCut>().Count(f => f.Face == PieceFace.End && IsCutFeature(f, memberRecord.IsFlat));
            return Math.Max(startCuts, endCuts);
        }

        /// <summary>
        /// Takes the polygon's longest side unless one of its end points sits at the polygon's
        /// minimum Y; in that case it takes the side opposite the longest. The result is the long
        /// side away from minimum Y. The direction is set to one fixed orientation so that Overlap
        /// compares upper and lower sides the same way.
        /// </summary>
        private static LineSeg GetPlateUpperSide(PolygonN platePolygon)
        {
            var minYValue = platePolygon.Points.MinY();
            var side = platePolygon.Side(platePolygon.iIndexStartOfLongestSide());
            if (NumericComparisonHelper.IsEqual(minYValue, side.StartPoint.Y, Tolerance.Distance) ||
                NumericComparisonHelper.IsEqual(minYValue, side.EndPoint.Y, Tolerance.Distance))
            {
                side = platePolygon.Side(platePolygon.iIndexStartOfSideOppLongest());
            }
            side.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
            return side;
        }

        /// <summary>
        /// The reverse choice: the long side that touches minimum Y, switching to the opposite side
        /// when the longest side does not reach it.
        /// </summary>
        private static LineSeg GetPlateLowerSide(PolygonN platePolygon)
        {
            var minYValue = platePolygon.Points.MinY();
            var side = platePolygon.Side(platePolygon.iIndexStartOfLongestSide());
            if (NumericComparisonHelper.IsNotEqual(minYValue, side.StartPoint.Y, Tolerance.Distance) &&
                NumericComparisonHelper.IsNotEqual(minYValue, side.EndPoint.Y, Tolerance.Distance))
            {
                side = platePolygon.Side(platePolygon.iIndexStartOfSideOppLongest());
            }
            side.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
            return side;
        }

        /// <summary>
        /// Width from the smallest X to the largest X over every member's points, e.g. 0 to 240
        /// gives 240.
        /// </summary>
        public static double GetPanelSpan(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var minX = memberRecords.Min(m => m.Points.MinX());
            var maxX = memberRecords.Max(m => m.Points.MaxX());
            return maxX - minX;
        }

        public static IEnumerable<IOutputOpeningHole> GetDoorOpeningHoles(this IOutputWallPanelRecord panelRecord)
        {
            var doorOpeningHoles = new List<IOutputOpeningHole>();
            // Runs IsDoorWay on each opening hole of the panel, so label-less openings are judged
            // by their height above the bottom plates.
            var openingHoles = panelRecord.AssemblyFeatures.OfType<IOutputOpeningHole>();
            foreach (var openingHole in openingHoles)
            {
                if (IsDoorWay(openingHole, panelRecord))
                {
                    doorOpeningHoles.Add(openingHole);
                }
            }
            return doorOpeningHoles;
        }

        public static int GetMaterialIndex(WUPScheme scheme, IOutputMemberRecord memberRecord)
        {
            // The lookup is by exact material name. When no entry matches, the scheme's default
            // index is used if it has one, and otherwise 30 for sheathing members and 0 for other
            // members.
            var materialInfo = scheme.JobMaterialInfos.FirstOrDefault(m => m.Name == memberRecord.MaterialName);
            if (materialInfo == null)
            {
                if (!scheme.DefaultMaterialIndex.HasValue)
                {
                    return memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing) ? DEFAULT_SHEATHING_INDEX : DEFAULT_COMPONENT_INDEX;
                }
                return scheme.DefaultMaterialIndex.Value;
            }
            return materialInfo.Index;
        }

        public static IOutputMemberRecord GetWallSamplePlate(this IOutputWallPanelRecord wallPanelRecord, bool isTopPlate)
        {
            // Returns null when the panel has no plate of the requested type; CanWallsMerge treats
            // that as "cannot merge".
            var plates = GetTouchStudPlates(wallPanelRecord, isTopPlate);
            return plates.FirstOrDefault();
        }

        public static bool IsExcludedMember(this IOutputMemberRecord memberRecord)
        {
            // Rough openings of these four types count as excluded members.
            var excludedMembers = new List<OutputMemberType>
            {
                OutputMemberType.RoughWindowOpening,
                OutputMemberType.RoughDoorOpening,
                OutputMemberType.RoughBeampocketOpening,
                OutputMemberType.RoughNarrowWindowOpening
            };
            return memberRecord.MemberIsOfType(excludedMembers);
        }

        private static List<IOutputMemberRecord> GetTouchStudPlates(IOutputWallPanelRecord wallPanelRecord, bool isTopPlate)
        {
            /*
             * This detect the plate that is touching the truss studs(King Studs/RaderDiagonal) and not the kickers.
             */
            var plateType = isTopPlate ? OutputMemberType.TopPlate : OutputMemberType.BottomPlate;
            // Matches MemberType exactly rather than through MemberIsOfType. For top plates it
            // keeps those whose minimum Y equals the lowest value from WUPGeometryHelper.GetMinY;
            // for bottom plates, those whose maximum Y equals WUPGeometryHelper.GetMaxY. With no
            // plates of the type it returns an empty list.
            var plates = wallPanelRecord.GetAssemblyAllMemberList().Where(p => p.MemberType == plateType);
            if (plates.Any())
            {
                if (isTopPlate)
                {
                    var compareValue = WUPGeometryHelper.GetMinY(plates, false);
                    return plates.Where(plate => NumericComparisonHelper.IsEqual(plate.Points.MinY(), compareValue, Tolerance.Distance)).ToList();
                }
                else
                {
                    var compareValue = WUPGeometryHelper.GetMaxY(plates, false);
                    return plates.Where(plate => NumericComparisonHelper.IsEqual(plate.Points.MaxY(), compareValue, Tolerance.Distance)).ToList();
                }
            }
            return plates.ToList();
        }

        public static List<string> GetBundleNames(IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
        {
            // Only records that also implement IOutputWallPanelBundleDataRecord take part; other
            // panels are silently left out of bundling.
            return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().
                                    Select(w => w.BundleName).Distinct().ToList();
        }

        public static List<int> GetBundleRows(IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
        {
            return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().
                                    Select(w => w.BundleRow).Distinct().ToList();
        }

        public static List<IOutputWallPanelBundleDataRecord> GetWallByBundleName(string bundleName, IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
        {
            return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Where(w => w.BundleName == bundleName).ToList();
        }

        public static List<IOutputWallPanelBundleDataRecord> GetWallByBundleRow(int bundleRow, IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
        {
            return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Where(w => w.BundleRow == bundleRow).ToList();
        }

        public static List<WUPMultiWallGroup> GetMultiWallGroups(IEnumerable<IOutputWallPanelRecord> wallPanelRecords, WUPScheme scheme, WUPValidator validator)
        {
            var multiWallGroups = new List<WUPMultiWallGroup>();
            var bundleNames = GetBundleNames(wallPanelRecords);
            // Groups never cross bundle names or rows. Within a row, walls are taken from the
            // highest BundlePosition down.
            foreach (var bundle in bundleNames)
            {
                var wallByBundleName = GetWallByBundleName(bundle, wallPanelRecords);
                var bundleRows = GetBundleRows(wallByBundleName);
                foreach (var bundleRow in bundleRows)
                {
                    var wallByBundleRow = GetWallByBundleRow(bundleRow, wallByBundleName).OrderByDescending(r => r.BundlePosition);
                    var currentGroup = new WUPMultiWallGroup(bundle, bundleRow, scheme);
                    foreach (var wall in wallByBundleRow)
                    {
                        // A raked wall always gets a group of its own and is added to the output
                        // at once, while the current group stays open. With positions 3, 2 and 1
                        // where 2 is raked, the output lists 2 first, and 3 and 1 can still end up
                        // together.
                        if (wall.IsRaked)
                        {
                            var raked = new WUPMultiWallGroup(bundle, bundleRow, scheme);
                            raked.AddWall(wall, scheme);
                            multiWallGroups.Add(raked);
                        }
                        else if (CanWallsMerge(currentGroup, wall, scheme, validator))
                        {
                            currentGroup.AddWall(wall, scheme);
                        }
                        else
                        {
                            // A wall that cannot merge closes the current group and starts a new
                            // one, so each wall lands in exactly one group.
                            multiWallGroups.Add(currentGroup);
                            currentGroup = new WUPMultiWallGroup(bundle, bundleRow, scheme);
                            currentGroup.AddWall(wall, scheme);
                        }
                    }
                    // Flushes the last open group of the row; a row holding only raked walls
                    // leaves it empty, and it is then dropped.
                    if (currentGroup.WallPanels.Count > 0)
                    {
                        multiWallGroups.Add(currentGroup);
                    }
                }
            }
            return multiWallGroups;
        }

        private static bool CanWallsMerge(WUPMultiWallGroup group, IOutputWallPanelBundleDataRecord wallPanelRecord, WUPScheme scheme, WUPValidator validator)
        {
            // An empty group accepts any wall, so the first wall of a group is never checked, not
            // even for plates.
            if (group.WallPanels.Count == 0)
            {
                return true;
            }
            var wallSampleTopPlate = GetWallSamplePlate(wallPanelRecord, true);
            var wallSampleBottomPlate = GetWallSamplePlate(wallPanelRecord, false);
            if (wallSampleTopPlate == null || wallSampleBottomPlate == null)
            {
                return false;
            }
            // The combined plate length, including the scheme's multi-wall spacing, must fit some
            // stock length of the top plate's material. When it does not, a warning keyed by
            // "bundle_row" is raised before the wall is refused.
            var possibleStockLength = group.GetPossiblePlateLength(wallPanelRecord) + scheme.MultiWallSpacing;
            if (!IsPlateLengthInStock(possibleStockLength, wallSampleTopPlate.MaterialId.ToString(), scheme))
            {
                validator.NotifyWarning($"{group.BundleName}_{group.BundleRow}", string.Empty, string.Empty, "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.");
                return false;
            }
            // The wall also needs the group's stud height, no angled cuts on either sample plate,
            // and the group's top and bottom plate materials.
            if (NumericComparisonHelper.IsEqual(wallPanelRecord.StudHeight, group.WallStudHeight, Tolerance.Distance) &&
                GetMaximumCut(wallSampleTopPlate) == 0 && GetMaximumCut(wallSampleBottomPlate) == 0 && 
                wallSampleTopPlate.MaterialId == group.TopPlateMaterialId && wallSampleBottomPlate.MaterialId == group.BottomPlateMaterialId)
            {
                return true;
            }
            return false;
        }

        public static bool IsPlateLengthInStock(double possibleStockLength, string topPlateMaterialId, WUPScheme scheme)
        {
            // A missing material id fails. A cost category of "None" skips the stock check and
            // passes. Otherwise at least one stock length of that material must reach
            // possibleStockLength, so lengths 144 and 192 against 200 fail, and a material absent
            // from the stock list fails too.
            if (topPlateMaterialId == null || topPlateMaterialId == string.Empty)
            {
                return false;
            }
            if (scheme.CostCategory == COSTCATEGORY_NONE)
            {
                return true;
            }
            var material = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == topPlateMaterialId);
            if (material != null)
            {
                if (material.Lengths.OrderBy(l => l).Any(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, possibleStockLength, Tolerance.Distance)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each cut must be an OutputCutFeature, or the cast throws. The faces are changed on the
        /// same cut objects the caller passed in, and the returned list holds those same objects;
        /// faces other than Start and End are left as they are.
        /// </summary>
        public static List<IOutputCut> SwapCutsEnd(this List<IOutputCut> cuts)
        {
            var swappedEndCuts = new List<IOutputCut>();
            foreach (var cut in cuts.Cast<OutputCutFeature>())
            {
                if (cut.Face == PieceFace.Start)
                {
                    cut.Face = PieceFace.End;
                }
                else if (cut.Face == PieceFace.End)
                {
                    cut.Face = PieceFace.Start;
                }
                swappedEndCuts.Add(cut);
            }
            return swappedEndCuts;
        }

        public static int GetWallMarkerWeight(string marker)
        {
            // The comparison is exact and case-sensitive; any other marker, including null, weighs
            // 3.
            if (marker == "QS")
            {
                return 1;
            }
            if (marker == "LS")
            {
                return 2;
            }
            return 3;
        }

        public static int GetFloorMarkerWeight(string marker)
        {
            // Same weights as GetWallMarkerWeight with the first two markers swapped.
            if (marker == "LS")
            {
                return 1;
            }
            if (marker == "QS")
            {
                return 2;
            }
            return 3;
        }

        public static List<IOutputMemberRecord> GetValidMemberRecords(IEnumerable<IOutputMemberRecord> inputMemberRecords, string panelName, WUPValidator validator, WUPScheme scheme)
        {
            // Filters by the scheme's included types first, so the validator only ever sees
            // included members.
            return inputMemberRecords.Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).Where(m => validator.ValidateMemberRecord(m, panelName)).ToList();
        }

        public static List<IOutputMemberRecord> GetValidMemberRecords(IEnumerable<IOutputMemberRecord> inputMemberRecords, WUPScheme scheme)
        {
            // Uses the static validation method, which takes no panel name.
            return inputMemberRecords.Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).Where(WUPValidator.ValidateMemberRecord).ToList();
        }

        public static List<IOutputMemberRecord> GetValidMemberRecords(IOutputAssemblyRecord assemblyRecord, string panelName, WUPValidator validator, WUPScheme scheme)
        {
            return GetValidMemberRecords(assemblyRecord.GetAssemblyAllMemberList(), panelName, validator, scheme);
        }

        public static List<IOutputMemberRecord> GetValidMemberRecords(IOutputAssemblyRecord assemblyRecord, WUPScheme scheme)
        {
            return GetValidMemberRecords(assemblyRecord.GetAssemblyAllMemberList(), scheme);
        }

        public static List<IOutputMemberRecord> GetValidMemberRecords(IOutputWallPanelRecord panelRecord, WUPValidator validator, WUPScheme scheme)
        {
            return GetValidMemberRecords(panelRecord.GetAssemblyAllMemberList(), panelRecord.NameExternal, validator, scheme);
        }

        public static IOutputWallPanelRecord FilterInvalidMemberRecords(IOutputWallPanelRecord basePanelRecord, WUPValidator validator, WUPScheme scheme)
        {
            // The clone's AssemblyList is replaced by a deferred Select, so the recursive
            // filtering and cloning run again each time that list is enumerated; it is enumerated
            // twice below.
            var panelRecord = basePanelRecord.Clone() as OutputWallPanelRecord;
            panelRecord.AssemblyList = panelRecord.AssemblyList.
                                                   Select(a => FilterInvalidMemberRecords(a, basePanelRecord.NameExternal, validator, scheme));
            // Takes the first sheathing layer; First throws if the panel has none.
            var assemblyRecord = panelRecord.AssemblyList.First(a => a.AssemblyType == OutputAssemblyType.SheathingLayer).Clone() as OutputAssemblyRecord;
            //Seperating the opening records and other records from assembly list which contains sheeting+window+windowrough openings.
            var assemblies = new List<IOutputAssemblyRecord>();
            // Grouped opening records go first in the new child list, followed by every
            // non-opening assembly in its original order.
            assemblies.AddRange(GroupOpeningRecords(assemblyRecord.AssemblyList.OfType<IOutputWallOpeningRecord>()));
            assemblies.AddRange(assemblyRecord.AssemblyList.Where(a => !(a is IOutputWallOpeningRecord)));
            assemblyRecord.AssemblyList = assemblies;
            var assemblyList = new List<IOutputAssemblyRecord> { assemblyRecord };
            // The rebuilt sheathing layer goes first, followed by every non-sheathing assembly
            // from the filtered list.
            assemblyList.AddRange(panelRecord.AssemblyList.Where(a => !(a.AssemblyType == OutputAssemblyType.SheathingLayer)));
            panelRecord.AssemblyList = assemblyList;
            return panelRecord;
        }

        /// <summary>
        /// Filters invalid rough openings
        /// </summary>
        /// <param name="openingRecords"></param>
        /// <returns></returns>
        private static List<IOutputWallOpeningRecord> GroupOpeningRecords(IEnumerable<IOutputWallOpeningRecord> openingRecords)
        {
            // A record that lists dependent opening ids takes over the members of those
            // dependents, after its own members, and stays in the result. A record named as a
            // dependent by another record is left out, since its members now live in its parent.
            // Records with neither role are kept as they are. For example, a window W listing
            // rough opening R yields W carrying both W's and R's members, and R is dropped.
            var cachedOpeningRecords = new List<IOutputWallOpeningRecord>();
            foreach (var openingRecord in openingRecords.Cast<OutputWallOpeningRecord>())
            {
                if (openingRecord.DependentOpeningIds != null && openingRecord.DependentOpeningIds.Count > 0)
                {
                    //Combine the window opening attributes and rough window opening attributes.
                    var memberList = openingRecords.Where(a => openingRecord.DependentOpeningIds.Contains(a.OpeningId)).SelectMany(a => a.GetAssemblyAllMemberList()).ToList();
                    var memberList2 = new List<IOutputMemberRecord>(openingRecord.GetAssemblyAllMemberList());
                    memberList2.AddRange(memberList);
                    // MemberList is replaced on the record passed in, not on a copy.
                    openingRecord.MemberList = memberList2;
                    cachedOpeningRecords.Add(openingRecord);
                }
                else if (!openingRecords.Any(o => o.DependentOpeningIds != null && o.DependentOpeningIds.Contains(openingRecord.OpeningId)))
                {
                    cachedOpeningRecords.Add(openingRecord);
                }
            }
            return cachedOpeningRecords;
        }

        private static OutputAssemblyRecord FilterInvalidMemberRecords(IOutputAssemblyRecord baseAssemblyRecord, string panelName, WUPValidator validator, WUPScheme scheme)
        {
            // Works recursively: each child assembly is filtered by this same method through a
            // deferred Select. Members are kept only when their type is in the scheme's included
            // list and the validator accepts them for this panel name.
            var assemblyRecord = baseAssemblyRecord.Clone() as OutputAssemblyRecord;
            assemblyRecord.AssemblyList = baseAssemblyRecord.AssemblyList.
                                                             Select(a => FilterInvalidMemberRecords(a, panelName, validator, scheme));
            var memberList = new List<IOutputMemberRecord>();
            foreach (var memberRecord in baseAssemblyRecord.MemberList)
            {
                if (memberRecord.MemberIsOfType(scheme.IncludedMemberList) && validator.ValidateMemberRecord(memberRecord, panelName))
                {
                    memberList.Add(memberRecord);
                }
            }
            assemblyRecord.MemberList = memberList;
            return assemblyRecord;
        }

        public static List<IOutputOpeningHole> GetOpeningHoles(List<IOutputAssemblyLayerRecord> layerRecords, IOutputWallPanelRecord panelRecord)
        {
            // Holes on the layer records take priority; the panel's own assembly features are used
            // only when the layers yield none.
            var openingHoles = layerRecords.SelectMany(l => l.GetOpeningHoleList()).ToList();
            if (openingHoles.Count > 0)
            {
                return openingHoles;
            }
            return panelRecord.AssemblyFeatures.OfType<IOutputOpeningHole>().ToList();
        }

        public static List<PolygonN> GetBeampocketHoles(IEnumerable<IOutputAssemblyLayerRecord> layerRecords, IOutputWallPanelRecord panelRecord, double topPlateMinY, double bottomPlateMaxY)
        {
            // Layer beampocket holes are converted to float polygons. Only when there are none are
            // beampockets rebuilt from the first sheathing-layer component, and only in that
            // fallback do topPlateMinY and bottomPlateMaxY bound the hole shapes.
            var beampocketHoles = layerRecords.SelectMany(l => l.GetBeampocketHoleList());
            var beampocketPolygons = new List<PolygonN>(); 
            if (beampocketHoles.Any())
            {
                beampocketPolygons.AddRange(beampocketHoles.Select(h => new PolygonN(h.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y)))));
            }
            else
            {
                var componentLayerRecord = panelRecord.GetWallLayerComponents(OutputAssemblyType.SheathingLayer).First().
                                                       AssemblyList.Where(a => a.AssemblyType == OutputAssemblyType.Beampocket);
                foreach (var beampocketRecord in componentLayerRecord)
                {
                    beampocketPolygons.AddRange(WUPGeometryHelper.GetBeampocketHoles(beampocketRecord, topPlateMinY, bottomPlateMaxY));
                }
            }
            return beampocketPolygons;
        }

        public static List<PolygonN> GetHoldownPolygons(IOutputWallPanelRecord panelRecord)
        {
            var holdownHoles = panelRecord.GetHoldownHoleList();
            // Coordinates are narrowed from double to float for PolygonN.
            var holdownPolygons = holdownHoles.Select(h => new PolygonN(h.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y)))).ToList();
            return holdownPolygons;
        }

        public static List<IOutputReceptacleRecord> GetReceptacleRecords(IOutputWallPanelRecord panelRecord)
        {
            return panelRecord.AssemblyFeatures.OfType<IOutputReceptacleRecord>().ToList();
        }

        /// <summary>
        /// Get the receptacle holes from the input file.
        /// </summary>
        /// <param name="panelRecord"></param>
        /// <returns></returns>
        [Obsolete]
        public static List<IOutputAssemblyObstructionRecord> GetReceptacleRecords_Old(IOutputWallPanelRecord panelRecord)
        {
            //Round off holes could be receptacle or temperory brace connection wood.
            return panelRecord.GetWallTierOneComponentList().First(a => a.AssemblyType == OutputAssemblyType.SheathingLayer).AssemblyList.
                               SelectMany(a => a.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()).
                               Where(a => a.Function == ObstructionFunction.RoundOff).ToList();
        }

        /// <summary>
        /// Checks if the Nailing Line is place in the  member Polygon
        /// </summary>
        /// <param name="memberRecord"></param>
        /// <param name="nailingLineRecord"></param>
        /// <returns></returns>
        public static bool IsNailLineInMember(IOutputMemberRecord memberRecord, IOutputNailingLineRecord nailingLineRecord)
        {
            // The nail line is narrowed to float coordinates. It counts as in the member when it
            // crosses the member polygon or lies inside it.
            var memberPolygon = MemberUtils.GetMemberPolygon(memberRecord);
            var startPoint = new FPoint((float)nailingLineRecord.NailLine.StartPoint.X, (float)nailingLineRecord.NailLine.StartPoint.Y);
            var endPoint = new FPoint((float)nailingLineRecord.NailLine.EndPoint.X, (float)nailingLineRecord.NailLine.EndPoint.Y);
            var nailingLine = new LineSeg(startPoint, endPoint);
            if (memberPolygon.IsLineIntersectingOrInside(nailingLine))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each coordinate snaps to the first listed value within Tolerance.Distance of it. With
        /// nearXValues {10, 50}, a point at x = 10.0004 becomes 10 when that difference is within
        /// tolerance, and coordinates near no listed value stay unchanged.
        /// </summary>
        private static PolygonN AdjustPolygon(PolygonN polygon, List<float> nearXValues, List<float> nearYValues)
        {
            var points = new List<FPoint>();
            foreach (var point in polygon.Points)
            {
                var xValue = point.X;
                if (nearXValues.Any(v => NumericComparisonHelper.IsEqual(xValue, v, Tolerance.Distance)))
                {
                    xValue = nearXValues.FirstOrDefault(v => NumericComparisonHelper.IsEqual(xValue, v, Tolerance.Distance));
                }
                var yValue = point.Y;
                if (nearYValues.Any(v => NumericComparisonHelper.IsEqual(yValue, v, Tolerance.Distance)))
                {
                    yValue = nearYValues.FirstOrDefault(v => NumericComparisonHelper.IsEqual(yValue, v, Tolerance.Distance));
                }
                points.Add(new FPoint(xValue, yValue));
            }
            return new PolygonN(points);
        }

        /// <summary>
        /// A tolerance-aware Distinct that keeps the first value of each cluster in input order, so
        /// 10, 10.0004 and 20 give 10 and 20 when 0.0004 is within Tolerance.Distance.
        /// </summary>
        private static List<float> Union(IEnumerable<float> values)
        {
            var uniqueValues = new List<float>();
            foreach (var value in values)
            {
                if (!uniqueValues.Any(v => NumericComparisonHelper.IsEqual(value, v, Tolerance.Distance)))
                {
                    uniqueValues.Add(value);
                }
            }
            return uniqueValues;
        }

        /// <summary>
        /// Reshape the polygon to minus out on the respective X/Y coordinates.
        /// </summary>
        /// <param name="biggerPoly"></param>
        /// <param name="smallerPoly"></param>
        public static void AdjustMinusPolygons(ref PolygonN biggerPoly, ref PolygonN smallerPoly)
        {
            // Both polygons are snapped to the bigger polygon's distinct X and Y values, so a
            // smaller polygon's edges that nearly touch the bigger one's edges become exactly
            // equal. The bigger polygon is rewritten as well, and its near-duplicate coordinates
            // collapse to the first one seen.
            var allXValues = Union(biggerPoly.Points.Select(p => p.X));
            var allYValues = Union(biggerPoly.Points.Select(p => p.Y));
            biggerPoly = AdjustPolygon(biggerPoly, allXValues, allYValues);
            smallerPoly = AdjustPolygon(smallerPoly, allXValues, allYValues);
        }

        public static List<T> RotateListLeft<T>(List<T> list, int rotationOffset)
        {
            // Null or empty input gives a new empty list, never the input itself.
            if (list == null || list.Count == 0)
            {
                return new List<T>();
            }
            // The offset must be zero or positive: a negative value stays negative after % and
            // GetRange then throws. Otherwise, [a, b, c, d] rotated by 5 uses offset 1 and gives
            // [b, c, d, a].
            rotationOffset %= list.Count;
            var adjustedList = new List<T>();
            adjustedList.AddRange(list.GetRange(rotationOffset, list.Count - rotationOffset));
            adjustedList.AddRange(list.GetRange(0, rotationOffset));
            return adjustedList;
        }
    }
}
