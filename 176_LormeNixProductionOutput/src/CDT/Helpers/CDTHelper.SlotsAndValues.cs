/*
 * Provides static helpers for CDT output: converting lengths between internal and scheme display
 * units, finding free gaps on a plate to place text or markings, working out beampocket geometry,
 * grouping cut lines, looking up stock lengths, summing false panel widths and building the XML
 * pick list. CreateValue relies on ConvertValue, and RevertValue maps display values back to
 * internal units. GetPlateAvailableSlots produces the gaps that FindFirstAvailableSlot and
 * FindNearestAvailableSlot choose from. CalculateBeampocketCoverPoly uses
 * CalculateBeampocketMembers, which tests each member's reference segment from
 * GetComponentRefSegment against the plate, and then merges their outlines from GetMemberPolygon.
 * The only shared state is the static readonly fields, which are built once when the class is
 * initialised.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.ReportEntities;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CommonUtilsMemberUtils = LormeNix.ProductionShared.CommonUtilities.MemberUtils;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        /// <summary>
        /// Computed once when the class is initialised, by converting 19.685 inches into internal
        /// units so it can be compared directly with internal lengths.
        /// </summary>
        public static readonly double FirstWallLengthMin = OutputUnits.GetInternalValue(19.685, LengthMeasurementUnit.Inches);

        /// <summary>
        /// Each entry pairs a unit format key with a value style, and every non-dashed entry here
        /// uses Precision0Value.
        /// </summary>
        public static readonly List<OutputUnitFormat> CustomUnitFormats = new List<OutputUnitFormat>
        {
            new OutputUnitFormat("ff-ii-ss", "DashedFIS"),
            new OutputUnitFormat("ft", "Precision0Value"),
            new OutputUnitFormat("f-i-f ns", "Precision0Value"),
            new OutputUnitFormat("t f-i-f", "Precision0Value"),
            new OutputUnitFormat("i-f", "Precision0Value"),
            new OutputUnitFormat("i", "Precision0Value"),
            new OutputUnitFormat("i-f", "Precision0Value"),
            new OutputUnitFormat("m", "Precision0Value"),
            new OutputUnitFormat("cm", "Precision0Value"),
            new OutputUnitFormat("m", "Precision0Value")
        };

        /// <summary>
        /// Holds the same kind of entries as CustomUnitFormats, but the non-dashed entries use
        /// Precision3Value instead of Precision0Value.
        /// </summary>
        public static readonly List<OutputUnitFormat> CustomPreciousUnitFormats = new List<OutputUnitFormat>
        {
            new OutputUnitFormat("ff-ii-ss", "DashedFIS"),
            new OutputUnitFormat("ft", "Precision3Value"),
            new OutputUnitFormat("f-i-f ns", "Precision3Value"),
            new OutputUnitFormat("t f-i-f", "Precision3Value"),
            new OutputUnitFormat("i-f", "Precision3Value"),
            new OutputUnitFormat("i", "Precision3Value"),
            new OutputUnitFormat("m", "Precision3Value"),
            new OutputUnitFormat("cm", "Precision3Value"),
            new OutputUnitFormat("m", "Precision3Value")
        };

        /// <summary>
        /// Adds up the widths of false panels in the given bundle row whose position lies strictly
        /// between startPosition and endPosition. For example, start 2 and end 5 counts panels at
        /// positions 3 and 4. Returns 0 when nothing matches.
        /// </summary>
        public static double GetFalsePanelSpacing(List<FalsePanelData> falsePanelList, int bundleRow, int startPosition, int endPosition)
        {
            var spacings = 0.0;
            // Adjacent positions (end minus start equal to 1) leave no position strictly between
            // them, so the filter is skipped and 0 is returned.
            if(falsePanelList.Any() && (endPosition - startPosition != 1)) //no false panels.
            {
                var falsePanels = falsePanelList.Where(p => p.BundleRow == bundleRow && p.BundlePosition > startPosition && p.BundlePosition < endPosition);
                foreach (var falsePanel in falsePanels)
                {
                    spacings += falsePanel.Width;
                }
            }

            return spacings;
        }

        public static OutputResultStream GetMultiwallPickListFile(List<CDTWallPanel> multiwallPanels, string directory, string jobName)
        {
            // The panels are wrapped in a CDTReportingInfo, which is the object that gets
            // serialised.
            var cdtReportingInfo = new CDTReportingInfo(multiwallPanels);
            cdtReportingInfo.JobName = jobName;
            // The serializer is built from the runtime type, so any members of that type that
            // XmlSerializer can handle go into the XML.
            var serializer = new XmlSerializer(cdtReportingInfo.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, cdtReportingInfo);
                var pickListOutput = new OutputResultStream();
                // The output path is the directory joined with the job name plus
                // "_CDT_Report.xml". This method only fills the result object and writes nothing
                // to disk.
                var fileName = jobName + "_CDT_Report.xml";
                pickListOutput.FileName = Path.Combine(directory, fileName);
                pickListOutput.SerializationType = ResultSerializationType.Xml;
                // ToArray copies the bytes out while the MemoryStream is still open, so
                // GeneratedOutput remains valid after the using block disposes the stream.
                pickListOutput.GeneratedOutput = ms.ToArray();
                return pickListOutput;
            }
        }

        /// <summary>
        /// Returns the shortest stock length for the material that is at least actualLength within
        /// tolerance. If the material has no entry, or no stock length is long enough, actualLength
        /// itself is returned. For example, stock lengths {144, 96, 120} with an actual length of
        /// 100 give 120, while an actual length of 150 gives 150.
        /// </summary>
        public static double GetAvailableStockLength(double actualLength, string materialId, CDTScheme scheme)
        {
            var materialLength = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == materialId);
            if (materialLength != null)
            {
                // Sorting in ascending order is what makes First pick the smallest length that
                // fits.
                var lengthArray = materialLength.Lengths.OrderBy(l => l); //sorted stock length in scheme settings
                if (lengthArray.Any(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, actualLength, Tolerance.Distance)))
                {
                    return lengthArray.First(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, actualLength, Tolerance.Distance));
                }
            }

            return actualLength;
        }

        /// <summary>
        /// Returns the single region that the merged member outlines leave empty inside their
        /// bounding box. It returns null when no member crosses the plate, when the outlines do not
        /// merge into one polygon, or when the empty space is not exactly one region.
        /// </summary>
        public static PolygonN CalculateBeampocketCoverPoly(IOutputAssemblyRecord beampocketAssembly, CDTPlate plate)
        {
            List<IOutputMemberRecord> members, allMembers;
            CalculateBeampocketMembers(beampocketAssembly, plate, out members, out allMembers);

            if (!members.Any())
            {
                return null;
            }

            var allMemberPoly = CalculateBeampocketPoly(members);
            if (allMemberPoly == null)
            {
                return null;
            }

            // Subtracting the outline from its bounding box leaves the notch or opening that the
            // members surround.
            var holes = allMemberPoly.BoundingBox() - allMemberPoly;
            // Only exactly one remaining region is accepted; zero regions or several regions are
            // treated as having no usable cover shape.
            if (holes.Count <= 0 || holes.Count > 1)
            {
                return null;
            }

            return holes.Cast<PolygonN>().First();
        }

        /// <summary>
        /// Splits the assembly's members by whether their reference line crosses the plate
        /// rectangle. Only the crossing members and the full sorted list are returned.
        /// </summary>
        private static void CalculateBeampocketMembers(IOutputAssemblyRecord beampocketAssembly, CDTPlate plate, 
            out List<IOutputMemberRecord> coverByPlateMembers, out List<IOutputMemberRecord> allMembers)
        {
            // The FRect is built from the plate's bounds, narrowed to float.
            var plateRect = new FRect((float)plate.MinX, (float)plate.MaxY, (float)plate.MaxX, (float)plate.MinY);
            var polyRect = new PolygonN(plateRect);
            // Inflating the rectangle by the distance tolerance lets members whose line only
            // touches a plate edge count as crossing it.
            polyRect.Inflate(Tolerance.Distance, out var inflatedRect);

            // Sorting by minimum X and then minimum Y keeps both output lists in left-to-right,
            // bottom-to-top order.
            var memberRecords = beampocketAssembly.GetAssemblyAllMemberList()
                .OrderBy(m => CommonUtilsMemberUtils.GetMemberMinX(m))
                .ThenBy(m => CommonUtilsMemberUtils.GetMemberMinY(m)).ToList();

            // First throws if the plate has no base member records, so callers must pass a plate
            // with at least one.
            var componentRefSeg = new LineEq(GetComponentRefSegment(plate.BaseMemberRecords.First()));

            coverByPlateMembers = new List<IOutputMemberRecord>();
            var coverByOtherMembers = new List<IOutputMemberRecord>();
            foreach (var m in memberRecords)
            {
                var mLine = new LineEq(GetComponentRefSegment(m));
                // A member goes to the plate list when its reference line crosses the plate
                // rectangle. The test uses the rectangle inflated by the distance tolerance.
                if (inflatedRect.IsLineIntersecting(mLine))
                {
                    coverByPlateMembers.Add(m);
                }
                else
                {
                    coverByOtherMembers.Add(m);
                }
            }

            allMembers = memberRecords;
        }

        /// <summary>
        /// Merges the elevation outlines of the members. The result is returned only when they fuse
        /// into one polygon; members that do not touch give several polygons and therefore null.
        /// </summary>
        private static PolygonN CalculateBeampocketPoly(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var polys = MergePolygons(memberRecords.Select(m => GetMemberPolygon(m, true)));
            if (polys.Count == 1)
            {
                return polys.First();
            }

            return null;
        }

        /// <summary>
        /// Side view 0 is used for the elevation outline and side view 1 for any other view, so the
        /// non-elevation call needs at least two side views. Point coordinates are narrowed to
        /// float.
        /// </summary>
        public static PolygonN GetMemberPolygon(IOutputMemberRecord member, bool isElevationView)
        {
            if (isElevationView)
            {
                return new PolygonN(member.SideViews.ElementAt(0).PointList
                    .Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
            }

            return new PolygonN(member.SideViews.ElementAt(1).PointList
                .Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
        }

        /// <summary>
        /// Builds the reference segment from the member's elevation outline and its angle relative
        /// to the assembly.
        /// </summary>
        public static LineSeg GetComponentRefSegment(IOutputMemberRecord memberRecord)
        {
            var poly = GetMemberPolygon(memberRecord, true);
            var angleToAssembly = memberRecord.AssemblyPositionAngle;
            return GetComponentRefSegment(poly, angleToAssembly);
        }

        /// <summary>
        /// Rotates the polygon about its centre by the angle so it lies axis-aligned, then takes a
        /// horizontal segment through the rotated centre from its left edge to its right edge. It
        /// rotates that segment back by the negative angle about the original centre and orients it
        /// with SetDirection. With an angle of 0, the result runs from the polygon's left X to its
        /// right X at its centre Y.
        /// </summary>
        public static LineSeg GetComponentRefSegment(PolygonN poly, double angleToAssembly)
        {
            var t1 = new Transform();
            t1.Rotate(poly.Centre(), (float)angleToAssembly);
            var polygonN = t1.TransformPolygon(poly);

            var centre = polygonN.Centre();
            var left = polygonN.Left();
            var right = polygonN.Right();
            var lineSeg = new LineSeg(new FPoint((float)left, (float)centre.Y), new FPoint((float)right, (float)centre.Y));

            var t2 = new Transform();
            t2.Rotate(poly.Centre(), -(float)angleToAssembly);
            var lineSegment = t2.TransformLineSeg(lineSeg);
            // Orienting the segment Left makes the start point the one with the smaller X, so
            // segments from different members compare consistently.
            SetDirection(lineSegment, LineSeg.Direction.Left);
            return lineSegment;
        }

        /// <summary>
        /// Reorders the segment's ends in place. Any direction value other than Left or Right
        /// leaves the segment unchanged.
        /// </summary>
        public static void SetDirection(LineSeg lineSeg, LineSeg.Direction direction)
        {
            switch (direction)
            {
                case LineSeg.Direction.Left:
                    // For Left, the start point must not lie to the right of the end point beyond
                    // tolerance. For example, (10,0)-(2,0) becomes (2,0)-(10,0).
                    if (lineSeg.StartPoint.X - lineSeg.EndPoint.X > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }
                    else if (lineSeg.IsVertical(Tolerance.Distance))
                    {
                        if (lineSeg.StartPoint.Y - lineSeg.EndPoint.Y > Tolerance.Distance)
                        {
                            lineSeg.SwapEnds();
                        }
                    }
                    break;
                case LineSeg.Direction.Right:
                    // Right mirrors Left: the start point ends up with the larger X, or the larger
                    // Y when the segment is vertical.
                    if (lineSeg.EndPoint.X - lineSeg.StartPoint.X > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }
                    else if (lineSeg.IsVertical(Tolerance.Distance))
                    {
                        if (lineSeg.EndPoint.Y - lineSeg.StartPoint.Y > Tolerance.Distance)
                        {
                            lineSeg.SwapEnds();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true when at least one member's top lies below the highest top among all
        /// members. The comparison is exact, with no tolerance. Max throws on an empty sequence,
        /// and the sequence is enumerated twice.
        /// </summary>
        public static bool IsBeampocketHoleAtTop(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var beampocketMaxY = memberRecords.Max(m => CommonUtilsMemberUtils.GetMemberMaxY(m));
            foreach (var m in memberRecords)
            {
                if (CommonUtilsMemberUtils.GetMemberMaxY(m) < beampocketMaxY)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Mirrors IsBeampocketHoleAtTop using bottoms: it returns true when any member's bottom
        /// lies above the lowest bottom.
        /// </summary>
        private static bool IsBeampocketHoleAtBottom(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var beampocketMinY = memberRecords.Min(m => CommonUtilsMemberUtils.GetMemberMinY(m));
            foreach (var m in memberRecords)
            {
                if (CommonUtilsMemberUtils.GetMemberMinY(m) > beampocketMinY)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks for a vertical wall member that meets the plate and lies within the hole's X
        /// range. Against a top plate the member's top must meet the plate's bottom; against a
        /// bottom plate the member's bottom must meet the plate's top.
        /// </summary>
        public static bool IsVerticalMemberExistInBeampocketHole(List<CDTWoodMember> wallMembers, PolygonN beampocketHole, CDTPlate plate, bool isTopPlate)
        {
            var wallVerticalMembers = wallMembers.Where(m => m.IsVertical).ToList();
            beampocketHole.CalcBounds(out var beampocketMinX, out var beampocketMaxX, out var beampocketMinY, out var beampocketMaxY);

            foreach (var member in wallVerticalMembers)
            {
                // Because && binds tighter than ||, this reads as (top plate and top edge matches)
                // or (bottom plate and bottom edge matches).
                var isAtPlate = (isTopPlate && NumericComparisonHelper.IsEqual(member.MaxY, plate.MinY, Tolerance.Distance)) ||
                                !isTopPlate && NumericComparisonHelper.IsEqual(member.MinY, plate.MaxY, Tolerance.Distance);
                // Both X edges must lie inside the hole's X bounds, inclusive within tolerance.
                // The hole's Y extent is not checked.
                var isBetween = NumericComparisonHelper.IsBetweenOrEqual(member.MinX, beampocketMinX, beampocketMaxX, Tolerance.Distance) &&
                                NumericComparisonHelper.IsBetweenOrEqual(member.MaxX, beampocketMinX, beampocketMaxX, Tolerance.Distance);

                if (isAtPlate && isBetween)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the free gaps on the plate around the occupied slots. For example, a plate from
        /// 0 to 100 with occupied slots [10–20] and [30–50] gives [0–10], [20–30] and [50–100].
        /// With no contained slots, the whole plate is returned as one slot.
        /// </summary>
        public static List<Slot> GetPlateAvailableSlots(CDTValue plateMinXValue, CDTValue plateMaxXValue, List<Slot> occupiedSlots,
            CDTScheme scheme)
        {
            var availSlots = new List<Slot>();
            var wholePlate = new Slot(plateMinXValue, plateMaxXValue, scheme);
            // Only slots for which Contains reports them inside the whole plate are considered.
            // They are sorted by start so that the gaps come out in order.
            var slots = occupiedSlots.Where(s => wholePlate.Contains(s)).OrderBy(j => j.StartX.Value).ToList();
            if (slots.Count == 0)
            {
                availSlots.Add(wholePlate);
                return availSlots;
            }

            if (NumericComparisonHelper.IsGreaterThan(slots.First().StartX.Value, plateMinXValue.Value, Tolerance.Distance))
            {
                availSlots.Add(new Slot(plateMinXValue, slots.First().StartX, scheme));
            }

            for (var i = 0; i < slots.Count - 1; i++)
            {
                var currentSlot = slots[i];
                var nextSlot = slots[i + 1];
                // A gap is added only when the next slot starts after the current one ends beyond
                // tolerance, so touching or overlapping slots produce no gap.
                if (NumericComparisonHelper.IsLessThan(currentSlot.EndX.Value, nextSlot.StartX.Value, Tolerance.Distance))
                {
                    availSlots.Add(new Slot(currentSlot.EndX, nextSlot.StartX, scheme));
                }
            }

            if (NumericComparisonHelper.IsLessThan(slots.Last().EndX.Value, plateMaxXValue.Value, Tolerance.Distance))
            {
                availSlots.Add(new Slot(slots.Last().EndX, plateMaxXValue, scheme));
            }

            return availSlots;
        }

        /// <summary>
        /// Returns the leftmost slot whose width is at least textWidth within tolerance, or null if
        /// none fits.
        /// </summary>
        public static Slot FindFirstAvailableSlot(List<Slot> availableSlots, double textWidth)
        {
            return availableSlots
                .Where(s => NumericComparisonHelper.IsGreaterThanOrEqual(s.Width.Value, textWidth, Tolerance.Distance))
                .OrderBy(slot => slot.StartX.Value)
                .FirstOrDefault();
        }

        /// <summary>
        /// From the slots wide enough for the marking's current slot, returns the one whose centre
        /// is closest to the marking's MinX, or null if none fits. Because OrderBy is stable, ties
        /// keep their input order.
        /// </summary>
        public static Slot FindNearestAvailableSlot(List<Slot> availableSlots, CDTJetMarking jetMarking)
        {
            return availableSlots.Where(
                    s => NumericComparisonHelper.IsGreaterThanOrEqual(s.Width.Value, jetMarking.OccupiedSlot.Width.Value, Tolerance.Distance))
                .OrderBy(slot => Math.Abs(slot.CenterX.Value - jetMarking.MinX.Value)).FirstOrDefault();
        }

        /// <summary>
        /// Pairs the internal value with its scheme display value.
        /// </summary>
        public static CDTValue CreateValue(double value, CDTScheme scheme)
        {
            var convertedValue = ConvertValue(value, scheme);
            return new CDTValue(value, convertedValue);
        }

        /// <summary>
        /// Stores the same number as both the internal and the converted value, without unit
        /// conversion or rounding.
        /// </summary>
        public static CDTValue CreateDummyValue(double value)
        {
            return new CDTValue(value, value);
        }

        /// <summary>
        /// Converts an internal length to the number shown for the scheme: millimetres for V8 and
        /// inches otherwise, rounded according to IsIncludeDecimals.
        /// </summary>
        public static double ConvertValue(double value, CDTScheme scheme)
        {
            var lengthMeasurementUnit = scheme.Version == CDTVersion.V8
                ? LengthMeasurementUnit.Metres
                : LengthMeasurementUnit.Inches;
            var converted = OutputUnits.GetExternalValue(value, lengthMeasurementUnit);
            // Version V8 works in metric: the external value is metres scaled to millimetres,
            // e.g. an internal length that reads as 2.4 m becomes 2400. Other versions stay in
            // inches.
            var v = scheme.Version == CDTVersion.V8 ? converted * 1000 : converted; //Metres -> Millimetres
            // With decimals enabled, the value is kept to 2 places, with midpoints rounded away
            // from zero (2.345 becomes 2.35).
            if (scheme.IsIncludeDecimals)
            {
                v = Math.Round(v, 2, MidpointRounding.AwayFromZero);
                return (double)v;
            }

            // Without decimals, the value is rounded to a whole number, with midpoints away from
            // zero (2.5 becomes 3 and -2.5 becomes -3).
            var t = Math.Round(v, MidpointRounding.AwayFromZero);
            // Returning a literal 0 for any result IsZero accepts replaces values such as the
            // negative zero produced by rounding -0.3.
            if (NumericComparisonHelper.IsZero(t, Tolerance.Distance))
                return 0;
            return t;
        }

        /// <summary>
        /// This function is the reverse of ConvertValue; it converts a "user-displayable value" into an internal value.
        /// </summary>
        /// <param name="convertedValue">External value.</param>
        /// <param name="scheme">Current scheme.</param>
        /// <returns>Internal value.</returns>
        public static double RevertValue(double convertedValue, CDTScheme scheme)
        {
            // V8 values are divided by 1000 first, so 2400 becomes 2.4 metres before conversion.
            // The rounding done in ConvertValue cannot be undone, so a round trip is only
            // approximate.
            var total = scheme.Version == CDTVersion.V8 ? convertedValue / 1000: convertedValue;//Millimetres -> Metres
            var lengthMeasurementUnit = scheme.Version == CDTVersion.V8
                ? LengthMeasurementUnit.Metres
                : LengthMeasurementUnit.Inches;
            return OutputUnits.GetInternalValue(total, lengthMeasurementUnit);
        }

        /// <summary>
        /// Returns a new segment shifted by the given offsets and leaves baseSegment unchanged.
        /// </summary>
        public static LineSeg Translation(LineSeg baseSegment, float xDist, float yDist)
        {
            var startFPoint = new FPoint(baseSegment.StartPoint.X + xDist, baseSegment.StartPoint.Y + yDist);
            var endFPoint = new FPoint(baseSegment.EndPoint.X + xDist, baseSegment.EndPoint.Y + yDist);
            return new LineSeg(startFPoint, endFPoint);
        }

        /// <summary>
        /// Walks the polygon's sides in order and collects consecutive cut sides into groups. A top
        /// or bottom side that the scheme does not trim across ends the current group. For example,
        /// with both trims off, a rectangle's left and right sides (if classified as bounds) end up
        /// in two separate groups.
        /// </summary>
        public static List<List<LineSeg>> GroupCutLines(PolygonN cutPolygon, CDTScheme scheme, List<PolygonN> ignorePolygons = null)
        {
            var cutLineGroups = new List<List<LineSeg>>();
            var group = new List<LineSeg>();
            var dtp = new DirectedPolygon(cutPolygon);
            foreach (var cutLine in dtp.Polygon.Sides)
            {
                // Sides lying on an edge of any ignore polygon are dropped without ending the
                // current group.
                if (ignorePolygons != null && ignorePolygons.Any(p => p.IsLineSegmentContainedOnPolygonEdge(cutLine)))
                {
                    continue;
                }

                // Left and right bound sides are always cut, whatever the trim settings.
                if (dtp.IsLeftBoundSegment(cutLine) || dtp.IsRightBoundSegment(cutLine))
                {
                    group.Add(cutLine);
                    continue;
                }

                // Since && binds tighter than ||, this reads as (untrimmed top) or (untrimmed
                // bottom). Such a side is not cut itself; it only closes a non-empty group.
                if (!scheme.TrimAcrossTop && dtp.IsTopSegment(cutLine) || !scheme.TrimAcrossBottom && dtp.IsBottomSegment(cutLine))
                {
                    if (group.Count > 0)
                    {
                        cutLineGroups.Add(group);
                        group = new List<LineSeg>();
                    }
                }
                else
                {
                    group.Add(cutLine);
                }
            }

            // The last open group is flushed here because no closing side follows it.
            if (group.Count > 0)
            {
                cutLineGroups.Add(group);
            }
            return cutLineGroups;
        }
    }
}
