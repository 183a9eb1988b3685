/*
 * Computes edge holdbacks and the geometry of holes and cut paths for wall panels in the CDT
 * output. The holdback methods measure how far the members found by GetMinX and GetMaxX differ at
 * each end of the panel. When predefined sheathing sizes are in use, they add an overhang that
 * rounds a sheathing piece up to a listed width, and they fall back to zero when the total passes
 * the scheme's limit. Beam pocket holes, opening holes and receptacles each come from a primary
 * list on the record, with a fallback source used only when that list is empty.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {   
        /// <summary>
        /// Returns the extra length needed to bring a spanning sheathing piece up to the smallest
        /// listed width that fits it. Only sheathing that starts right of the plates' left end less
        /// the panel's LeftEdgeHoldBack, and ends at or past the right end plus RightEdgeHoldBack,
        /// counts. The first such piece with a fitting width decides the result. Example: a piece
        /// from 0 to 47 with widths {48, 96} returns 1, and a piece of exactly 48 returns 0.
        /// </summary>
        public static double GetPredefinedRightOverhang(IOutputWallPanelRecord panelRecord, CDTScheme scheme)
        {
            // The list is not filtered by the scheme here, so the plate extents below come from
            // every member of the assembly.
            var topMemberList = panelRecord.GetAssemblyAllMemberList().ToList();

            foreach (var topMemberRecord in topMemberList.Where(m => IsSheathing(m)).ToList())
            {
                var plateMinX = GetMinX(topMemberList, true, true);
                var plateMaxX = GetMaxX(topMemberList, true, true);
                var memberMinX = MemberUtils.GetMemberMinX(topMemberRecord);
                var memberMaxX = MemberUtils.GetMemberMaxX(topMemberRecord);
    
                var sheathingLength = memberMaxX - memberMinX;

                if (NumericComparisonHelper.IsGreaterThan(memberMinX, plateMinX - panelRecord.LeftEdgeHoldBack) && NumericComparisonHelper.IsGreaterThanOrEqual(memberMaxX , plateMaxX + panelRecord.RightEdgeHoldBack))
                {
                    // An empty result, meaning the piece is longer than every listed width, skips
                    // this piece and moves on to the next one instead of returning.
                    var matchingWidths = scheme.SheathingWidths.Where(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, sheathingLength));

                    if (matchingWidths.Any())
                    {
                        var optimumSheathingLength = matchingWidths.Min();
                        if (NumericComparisonHelper.IsNotEqual(sheathingLength, optimumSheathingLength))
                        {
                            return optimumSheathingLength - sheathingLength;
                        }

                        return 0;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// The holdback is the difference between GetMinX with its second argument true and with it
        /// false, over the members the scheme includes. For example, 10 minus 8 gives 2, while a
        /// negative difference is clamped to 0.
        /// </summary>
        public static double GetLeftEdgeHoldback(IOutputWallPanelRecord panelRecord, CDTScheme scheme)
        {
            var memberList = panelRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).ToList();
            // The attached-plate flag passed on is the inverse of the scheme setting.
            var includeAttachedPlate = !scheme.IsIncludeAllAttachedPlates;
            var leftEdgeHoldback = GetMinX(memberList, true, includeAttachedPlate) - GetMinX(memberList, false, includeAttachedPlate);
            if (NumericComparisonHelper.IsLessThan(leftEdgeHoldback, 0))
            {
                leftEdgeHoldback = 0;
            }

            // With predefined sizes, any nonzero value from GetPredefinedLeftOverhang is added on.
            // If the sum exceeds PredefinedOverhangSetting, the method returns 0 rather than the
            // clamped base holdback.
            if (scheme.SheathingDesign == LormeNix.Production.Output.CDT.Enums.CDTSheathingDesign.PredefinedSizes)
            {
                var maxHoldback = scheme.PredefinedOverhangSetting;
                var derivativeHoldback = GetPredefinedLeftOverhang(panelRecord, scheme);
                
                if (NumericComparisonHelper.IsNotZero(derivativeHoldback))
                {
                    leftEdgeHoldback += derivativeHoldback;
                    if(NumericComparisonHelper.IsGreaterThan(leftEdgeHoldback, maxHoldback))
                    {
                        return 0;
                    }
                }
            }

            return leftEdgeHoldback;
        }

        /// <summary>
        /// Mirrors GetLeftEdgeHoldback at the right end, with the argument order of GetMaxX
        /// reversed so that a positive value again means a holdback.
        /// </summary>
        public static double GetRightEdgeHoldback(IOutputWallPanelRecord panelRecord, CDTScheme scheme)
        {
            var memberList = panelRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).ToList();
            var includeAttachedPlate = !scheme.IsIncludeAllAttachedPlates;
            var rightEdgeHoldback = GetMaxX(memberList, false, includeAttachedPlate) - GetMaxX(memberList, true, includeAttachedPlate);

            if (NumericComparisonHelper.IsLessThan(rightEdgeHoldback, 0))
            {
                rightEdgeHoldback = 0;
            }

            if (scheme.SheathingDesign == LormeNix.Production.Output.CDT.Enums.CDTSheathingDesign.PredefinedSizes)
            {
                var maxHoldback = scheme.PredefinedOverhangSetting;
                // Example: a base holdback of 0.5 plus an overhang of 1 gives 1.5, which is
                // returned when the setting is 2 and becomes 0 when it is 1.
                var derivativeHoldback = GetPredefinedRightOverhang(panelRecord, scheme);

                if (NumericComparisonHelper.IsNotZero(derivativeHoldback))
                {
                    rightEdgeHoldback += derivativeHoldback;
                    if (NumericComparisonHelper.IsGreaterThan(rightEdgeHoldback, maxHoldback))
                    {
                        return 0;
                    }
                }
            }

            return rightEdgeHoldback;
        }

        /// <summary>
        /// Takes the longest side of the plate polygon. If either end of that side sits at the
        /// polygon's lowest Y, it is the bottom edge, so the side opposite it is used instead. The
        /// chosen side is then oriented leftward.
        /// </summary>
        private static LineSeg GetPlateUpperSide(PolygonN platePolygon)
        {
            var absoluteMinY = platePolygon.Points.Min(p => p.Y);
            var platePolygonSide = platePolygon.Side(platePolygon.iIndexStartOfLongestSide());
            if (NumericComparisonHelper.IsEqual(absoluteMinY, platePolygonSide.StartPoint.Y)
                || NumericComparisonHelper.IsEqual(absoluteMinY, platePolygonSide.EndPoint.Y))
            {
                platePolygonSide = platePolygon.Side(platePolygon.iIndexStartOfSideOppLongest());
            }

            SetDirection(platePolygonSide, LineSeg.Direction.Left);

            return platePolygonSide;
        }

        /// <summary>
        /// The complement of GetPlateUpperSide: the longest side is kept only when one of its ends
        /// lies at the lowest Y, and otherwise the opposite side is taken.
        /// </summary>
        private static LineSeg GetPlateLowerSide(PolygonN platePolygon)
        {
            var absoluteMinY = platePolygon.Points.Min(p => p.Y);
            var platePolygonSide = platePolygon.Side(platePolygon.iIndexStartOfLongestSide());
            if (NumericComparisonHelper.IsNotEqual(absoluteMinY, platePolygonSide.StartPoint.Y) && NumericComparisonHelper.IsNotEqual(absoluteMinY, platePolygonSide.EndPoint.Y))
            {
                platePolygonSide = platePolygon.Side(platePolygon.iIndexStartOfSideOppLongest());
            }

            SetDirection(platePolygonSide, LineSeg.Direction.Left);

            return platePolygonSide;
        }

        public static List<PolygonN> GetPerimeterRoutPolygons(List<CDTLayerComponent> sheathings, CDTScheme scheme, CDTValidator validator)
        {
            // The offset handed to CombinePolygons is a quarter inch in internal units, plus the
            // multi-wall spacing and saw kerf from the scheme.
            var bitRadius = OutputUnits.GetInternalValue(0.25f, LengthMeasurementUnit.Inch) + scheme.MultiWallSpacing + scheme.MultiWallSawKerf;
            var sheathingPolygons = sheathings.Select(s => s.DesignedPolygon).ToList();

            var combinedPolygons = new List<PolygonN>();
            try
            {
                combinedPolygons = GeometryUtils.CombinePolygons(sheathingPolygons, bitRadius, true);
            }
            catch (Exception)
            {
                combinedPolygons = new List<PolygonN>();
                
                // a try and catch to keep MultiWall and Single wall from failing to generate the file.
                // The idea is if we cant combine the sheathing polygons then we just wont add it to the file. 
            }

            // A warning is raised only when there was sheathing to combine and nothing came back,
            // which covers both the caught exception and an empty combine result.
            if (sheathingPolygons.Count > 0 && combinedPolygons.Count == 0)
            {
                validator.NotifyWarning("Sheathing perimeter cutting for wall panel <insert wall panel label> could not be calculated and will not be included in the file output.");
            }
            // Sorting by left edge, then bottom, gives the output a fixed left-to-right order.
            return combinedPolygons.OrderBy(p => p.Left()).ThenBy(p => p.Bottom()).ToList();
        }

        /// <summary>
        /// Uses the beam pocket holes listed on the panels when any exist. Otherwise it builds them
        /// from every Beampocket sub-assembly across all the given panels.
        /// </summary>
        public static List<PolygonN> GetBeampocketHoles(IEnumerable<IOutputWallPanelRecord> panelRecords, double topPlateMinY, double bottomPlateMaxY)
        {
            var beamHoles = panelRecords.SelectMany(l => l.GetBeampocketHoleList());
            var polygons = new List<PolygonN>();

            if (beamHoles.Any())
            {
                // Hole points are narrowed from double to float to build the FPoint polygons.
                polygons.AddRange(beamHoles.Select(h => new PolygonN(h.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y)))));
            }
            else
            {
                foreach (var subAssembly in panelRecords.SelectMany(p => p.AssemblyList).Where(p => p.AssemblyType == ProductionShared.DriverControlInterfaces.AssemblyData.OutputAssemblyType.Beampocket))
                {
                    polygons.AddRange(GetBeampocketHoles(subAssembly, topPlateMinY, bottomPlateMaxY));
                }
            }
            return polygons;
        }

        /// <summary>
        /// Holes on the layer records take priority. The panel's own features that are opening
        /// holes are returned only when the layers yield none.
        /// </summary>
        public static List<IOutputOpeningHole> GetOpeningHoles(List<IOutputAssemblyLayerRecord> layerRecords, IOutputWallPanelRecord panelRecord)
        {
            var holes = layerRecords.SelectMany(l => l.GetOpeningHoleList()).ToList();
            if (holes.Count > 0)
            {
                return holes;
            }
            return panelRecord.AssemblyFeatures.OfType<IOutputOpeningHole>().ToList();
        }

        /// <summary>
        /// Single-panel form of the overload above, with the same priority of listed holes over
        /// rebuilt ones.
        /// </summary>
        public static List<PolygonN> GetBeampocketHoles(IOutputWallPanelRecord panelRecord, double topPlateMinY, double bottomPlateMaxY)
        {
            var beamHoles = panelRecord.GetBeampocketHoleList();
            var polygons = new List<PolygonN>();
            if (beamHoles.Any())
            {
                polygons.AddRange(beamHoles.Select(h => new PolygonN(h.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y)))));
            }
            else
            {
                foreach (var subAssembly in panelRecord.AssemblyList.Where(p => p.AssemblyType == ProductionShared.DriverControlInterfaces.AssemblyData.OutputAssemblyType.Beampocket))
                {
                    polygons.AddRange(GetBeampocketHoles(subAssembly, topPlateMinY, bottomPlateMaxY));
                }
            }
            return polygons;
        }

        /// <summary>
        /// Builds rectangles around each member of a beam pocket and merges them into the result.
        /// An empty member list makes the Min and Max calls throw.
        /// </summary>
        private static List<PolygonN> GetBeampocketHoles(IOutputAssemblyRecord beampocket, double topPlateMinY, double bottomPlateMaxY)
        {
            var polygons = new List<PolygonN>();
            if (beampocket.AssemblyType != ProductionShared.DriverControlInterfaces.AssemblyData.OutputAssemblyType.Beampocket)
            {
                return polygons;
            }

            var memberList = beampocket.GetAssemblyAllMemberList();
            var beamPocketMinY = (float)memberList.Min(m => MemberUtils.GetMemberMinY(m));
            var beamPocketMaxY = (float)memberList.Max(m => MemberUtils.GetMemberMaxY(m));

            var iscutAtTop = IsBeampocketHoleAtTop(memberList);
            var iscutAtBottom = IsBeampocketHoleAtBottom(memberList);
            IOutputMemberRecord previousMemberRecord = null;

            foreach (var memberRecord in memberList)
            {
                var memberPolygon = MemberUtils.GetMemberPolygon(memberRecord, true);
                var iscutAtBottomOfThisMember = false;
                var iscutAtTopOfThisMember = false;
                memberPolygon.CalcBounds(out var memberMinX, out var memberMaxX, out var memberMinY, out var memberMaxY);

                // The cut below a member runs from the pocket's lowest Y up to the member, and
                // only for members that start above the bottom plate.
                if (iscutAtBottom && NumericComparisonHelper.IsGreaterThan(memberMinY, bottomPlateMaxY))
                {
                    polygons.Add(MakeRectanglePolygon(memberMinX, memberMaxX, beamPocketMinY, memberMinY));
                    iscutAtBottomOfThisMember = true;
                }

                if (iscutAtTop && NumericComparisonHelper.IsLessThan(memberMaxY, topPlateMinY))
                {
                    polygons.Add(MakeRectanglePolygon(memberMinX, memberMaxX, memberMaxY, beamPocketMaxY));
                    iscutAtTopOfThisMember = true;
                }

                // Members are paired in list order. The gap rectangle spans from the previous
                // member's right edge to this member's left edge.
                if (previousMemberRecord is object)
                {
                    double previousMaxX = MemberUtils.GetMemberPolygon(previousMemberRecord, true).Points.Max(p => p.X);
                    if (NumericComparisonHelper.IsNotEqual(memberMinX, previousMaxX) )
                    {
                        // The gap spans from plate to plate by default, and it extends to the
                        // pocket's Y extent on whichever sides the current member was cut.
                        // Example: with plates at 1.5 and 90 and a top cut ending at 95, the gap
                        // runs from 1.5 to 95.
                        float polygonMinY = (float)bottomPlateMaxY;
                        float polygonMaxY = (float)topPlateMinY;
                        if (iscutAtTopOfThisMember)
                        {
                            polygonMaxY = beamPocketMaxY;
                        }

                        if (iscutAtBottomOfThisMember)
                        {
                            polygonMinY = beamPocketMinY;
                        }

                        polygons.Add(MakeRectanglePolygon((float)previousMaxX, memberMinX, polygonMinY, polygonMaxY));
                    }
                }

                previousMemberRecord = memberRecord;
            }

            return MergePolygons(polygons);
        }

        /// <summary>
        /// Returns the panel's receptacle list when it is not empty. Otherwise it collects
        /// electrical obstructions from the tier-one components whose label contains RECEPTACLE.
        /// </summary>
        public static List<IOutputAssemblyObstructionRecord> GetReceptacleRecords(IOutputWallPanelRecord panelRecord)
        {
            var records = new List<IOutputAssemblyObstructionRecord>();
            var receptacles = panelRecord.GetReceptacleList();
            if (receptacles.Any())
            {
                records.AddRange(receptacles);
                return records;
            }

            var tier1receptacles = panelRecord.GetWallTierOneComponentList().SelectMany(a => a.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()).Where(a => a.Function == ObstructionFunction.Electrical);
            foreach (var receptacle in tier1receptacles)
            {
                // The whitespace check also keeps Contains from being called on a null label.
                if (string.IsNullOrWhiteSpace(receptacle.Label) || !receptacle.Label.Contains(RECEPTACLE))
                {
                    continue;
                }
                records.Add(receptacle);
            }
            return records;
        }

        /// <summary>
        /// The corners go in the order min/min, min/max, max/max, max/min, which walks the
        /// rectangle's edges in turn.
        /// </summary>
        private static PolygonN MakeRectanglePolygon(float minX, float maxX, float minY, float maxY)
        {
            return new PolygonN(new FPoint[]
            {
                new FPoint(minX, minY),
                new FPoint(minX, maxY),
                new FPoint(maxX, maxY),
                new FPoint(maxX, minY)
            });
        }
    }
}
