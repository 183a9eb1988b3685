/*
 * Builds the top and bottom plate records of a panel for CDT output and writes each one as a
 * colon-separated line. The static generators filter the plate members and group them into rows by
 * their lowest Y. They pick a main row: the lowest Y for top plates and the highest Y for bottom
 * plates. Depending on the scheme, each row becomes one merged plate, or each member becomes its
 * own plate. Each plate stores its bounding box, nominal size, grade and circle drillings, and
 * only the main plate gets end cuts from GetPanelCuts. Callers may then stretch a plate with
 * ExtendPlate and add beam pocket cuts before calling Write, which converts the stored geometry in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Sections
{
    /// <summary>
    /// There are two ways to build one: from member records through the constructor, or as a bare
    /// placeholder through the dummy generators, which fill the properties by hand.
    /// </summary>
    public class CDTPlate
    {
        /// <summary>
        /// These fields hold the bounding box as its minimum corner plus its extents. They stay in
        /// model units until Write converts them in place, and MaxX, MaxY and MaxZ are derived from
        /// them.
        /// </summary>
        private double _overallLength;
        private double _width;
        private double _thickness;
        private double _minX;
        private double _minY;
        private double _minZ;
        private string _type;
        private string _mark;
        /// <summary>
        /// Holds the result of UnitsAPI.ConvertToExternal for the overall length with Millimeters.
        /// Write recomputes it from the still unconverted OverallLength before converting anything
        /// else.
        /// </summary>
        private double _length;
        private string _measurements;
        private string _quality;
        /// <summary>
        /// Unit name handed to CDTHelper.GetValueInJobUnits when Write prints the length. Publicly
        /// it can only be set.
        /// </summary>
        private string _inputUnit;
        /// <summary>
        /// Starts empty rather than null, so AddCutPanelForBeampocket can append to it even on
        /// dummy plates or on plates that got no end cuts.
        /// </summary>
        private List<CDTPanelCut> _panelCutList = new List<CDTPanelCut>();
        private List<IOutputMemberRecord> baseMemberList = new List<IOutputMemberRecord>();

        private const string TOP_PLATE_MARKER = "TS";
        private const string BOTTOM_PLATE_MARKER = "BS";
        private const string TOP_PLATE_TYPE = "TP";
        private const string BOTTOM_PLATE_TYPE = "BP";
        private const string DUMMY = "DUMMY";
        private const string UNIT_INCH_TO_MM = "Metric1_Output";

        private List<CDTCircleDrilling> _circleDrillingHoleList = new List<CDTCircleDrilling>();
        /// <summary>
        /// Width, thickness and offset for GenerateDummyTopPlate. Subtracting it from itself gives
        /// the zero coordinates.
        /// </summary>
        private const double DummyValue = 1.0;

        #region .ctor
        public CDTPlate() { }

        /// <summary>
        /// Needs a non-empty plateList, because First() throws on an empty sequence. The bounding
        /// box spans all given members, so a row of spliced members becomes one plate, while
        /// nominal size and grade come from the first member only. Example: members spanning X
        /// 0..2400 and 2400..4800 give MinX 0 and OverallLength 4800.
        /// </summary>
        public CDTPlate(IEnumerable<IOutputMemberRecord> plateList, bool isTopPlate, string inputUnit, IOutputWallPanelRecord panelRecord, CDTValidator validator)
        {
            // Copied into a new list, so later changes to the caller's collection don't alter
            // BaseMemberList.
            baseMemberList = new List<IOutputMemberRecord>(plateList);

            var minX = CDTHelper.GetMinX(plateList);
            var maxX = CDTHelper.GetMaxX(plateList);
            var minY = CDTHelper.GetMinY(plateList);
            var maxY = CDTHelper.GetMaxY(plateList);
            var minZ = CDTHelper.GetMinZ(plateList);
            var maxZ = CDTHelper.GetMaxZ(plateList);

            _inputUnit = inputUnit;

            _overallLength = maxX - minX;
            _width = maxY - minY;
            _thickness = maxZ - minZ;
            _minX = minX;
            _minY = minY;
            _minZ = minZ;

            var plate = plateList.First();

            if (isTopPlate)
            {
                _mark = TOP_PLATE_MARKER;
                _type = TOP_PLATE_TYPE;
            }
            else
            {
                _mark = BOTTOM_PLATE_MARKER;
                _type = BOTTOM_PLATE_TYPE;
            }
            _length = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(_overallLength, LengthMeasurementUnit.Millimeters);
            // The text is the nominal thickness, an X, then the nominal width; for example 38 and
            // 89 give "38X89".
            _measurements = $"{plate.NominalThickness}X{plate.NominalWidth}";

            _quality = plate.Grade;

            // Drillings from every member are pooled, so a merged plate carries the holes of all
            // its pieces.
            foreach (IOutputMemberRecord m in plateList)
            {
                List<CDTCircleDrilling> circleDrillingList = CDTHelper.GetCircleDrillings(m, panelRecord, inputUnit, validator);
                _circleDrillingHoleList.AddRange(circleDrillingList);
            }
        }
        #endregion

        #region Public Properties

        public double OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        public double MinX
        {
            get { return _minX; }
            set { _minX = value; }
        }

        /// <summary>
        /// Derived value: when ExtendPlate moves MinX, MaxX shifts with it until OverallLength is
        /// reassigned.
        /// </summary>
        public double MaxX
        {
            get { return _minX + _overallLength; }
        }

        public double MinY
        {
            get { return _minY; }
            set { _minY = value; }
        }

        public double MaxY
        {
            get { return _minY + _width; }
        }

        public double MinZ
        {
            get { return _minZ; }
            set { _minZ = value; }
        }

        public double MaxZ
        {
            get { return _minZ + _thickness; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Mark
        {
            get { return _mark; }
            set { _mark = value; }
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public string Measurements
        {
            get { return _measurements; }
            set { _measurements = value; }
        }

        public string Quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        public string InputUnit { set { _inputUnit = value; } }

        /// <summary>
        /// The generators replace this list for the main plate, and AddCutPanelForBeampocket
        /// appends to it.
        /// </summary>
        public List<CDTPanelCut> PanelCutList
        {
            get { return _panelCutList; }
            set { _panelCutList = value; }
        }

        public List<IOutputMemberRecord> BaseMemberList
        {
            get { return baseMemberList; }
        }

        public List<CDTCircleDrilling> CircleDrillingList
        {
            get { return _circleDrillingHoleList; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Call this once the geometry is final. It overwrites OverallLength, Width, Thickness and
        /// the minimum coordinates with writer.ConvertValue results, so afterwards the object holds
        /// writer units. Length is recomputed first, from the OverallLength that has not been
        /// converted yet.
        /// </summary>
        public void Write(CDTWriter writer)
        {
            Length = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(OverallLength, LengthMeasurementUnit.Millimeters);

            OverallLength = writer.ConvertValue(OverallLength);
            Width = writer.ConvertValue(Width);
            Thickness = writer.ConvertValue(Thickness);
            _minX = writer.ConvertValue(_minX);
            _minY = writer.ConvertValue(_minY);
            _minZ = writer.ConvertValue(_minZ);

            // Fields are right-aligned: 9 characters for the overall length, 8 for the other
            // numbers, the type and the job-unit length, and 20 for measurements and quality. Each
            // field ends with a colon, and the quality field ends the record with a semicolon.
            writer.Write(_mark + ":");
            writer.Write(string.Format("{0,9}:", OverallLength));
            writer.Write(string.Format("{0,8}:", Width));
            writer.Write(string.Format("{0,8}:", Thickness));
            writer.Write(string.Format("{0,8}:", MinX));
            writer.Write(string.Format("{0,8}:", MinY));
            writer.Write(string.Format("{0,8}:", MinZ));
            writer.Write(string.Format("{0,8}:", _type));
            // The job-unit length comes from Length, not from the OverallLength that the writer
            // just converted.
            string lengthInJobUnits = CDTHelper.GetValueInJobUnits(Length, _inputUnit);

            writer.Write(string.Format("{0,8}:", lengthInJobUnits));
            // Measurements and Quality must be non-null here because PadLeft is called on them;
            // both dummy generators set them.
            writer.Write(Measurements.PadLeft(20) + ":");
            writer.Write(Quality.PadLeft(20) + ";");
            writer.WriteLine("");
        }

        /// <summary>
        /// Needs at least one top plate in memberRecords, because Keys.Min() throws on an empty
        /// dictionary. The main plate comes from the row with the lowest minimum Y, which is key 0
        /// after the ascending sort in GroupPlatesByRow. It is returned through mainPlate and also
        /// as the last list element, after any extra plates.
        /// </summary>
        public static IEnumerable<CDTPlate> GenerateTopPlateList(IEnumerable<IOutputMemberRecord> memberRecords, IOutputWallPanelRecord wallPanelRecord, CDTScheme scheme, CDTValidator validator, out CDTPlate mainPlate)
        {
            List<CDTPlate> plateList = new List<CDTPlate>();
            var plateRows = GroupPlatesByRow(memberRecords.Where(m => CDTHelper.IsTopPlate(m)).ToList());
            var veryTopPlateRows = GroupPlatesByRow(memberRecords.Where(m => CDTHelper.IsVeryTopPlate(m)).ToList());
            var minTopPlateRow = plateRows.Keys.Min();
            List<IOutputMemberRecord> plateListForCutPanel = new List<IOutputMemberRecord>();

            // In combine mode a whole row becomes one plate, but only if no member other than a
            // plate or sheathing overlaps its bounding rectangle. Otherwise an error is reported
            // and mainPlate is null.
            if (scheme.IsCombineSplicedPlates)
            {
                if (CanPlatesMerge(plateRows[minTopPlateRow], memberRecords))
                {
                    mainPlate = new CDTPlate(plateRows[minTopPlateRow], true, scheme.InputUnits, wallPanelRecord, validator);
                    plateListForCutPanel = new List<IOutputMemberRecord>(plateRows[minTopPlateRow]);
                }
                else
                {
                    validator.NotifyStructureError(ConvertResult.CapabilityNotSupported, wallPanelRecord.NameExternal, string.Empty, string.Empty,"Unable to combine plates");
                    mainPlate = null;
                }

                // Other rows and very top rows that fail CanPlatesMerge are dropped without any
                // error being reported.
                if (scheme.IsIncludeAllAttachedPlates)
                {
                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in plateRows)
                    {
                        if (p.Key == minTopPlateRow)
                            continue;
                        if (CanPlatesMerge(p.Value, memberRecords))
                        {
                            plateList.Add(new CDTPlate(p.Value, true, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }

                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in veryTopPlateRows)
                    {
                        if (CanPlatesMerge(p.Value, memberRecords))
                        {
                            plateList.Add(new CDTPlate(p.Value, true, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }
                }
            }
            else
            {
                // Without combining, only the first member of the main row becomes the main plate,
                // and the panel cuts are taken from that member alone.
                mainPlate = new CDTPlate(plateRows[minTopPlateRow].Take(1), true, scheme.InputUnits, wallPanelRecord, validator);
                plateListForCutPanel = new List<IOutputMemberRecord>(plateRows[minTopPlateRow].Take(1));

                if (scheme.IsIncludeAllAttachedPlates)
                {
                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in plateRows)
                    {
                        if (p.Key == minTopPlateRow)
                            continue;
                        // Here no overlap check is made: each member of the other rows becomes its
                        // own single-member plate.
                        foreach (IOutputMemberRecord m in p.Value)
                        {
                            plateList.Add(new CDTPlate(new List<IOutputMemberRecord>() { m }, true, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }

                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in veryTopPlateRows)
                    {
                        foreach (IOutputMemberRecord m in p.Value)
                        {
                            plateList.Add(new CDTPlate(new List<IOutputMemberRecord>() { m }, true, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }
                }
            }

            // Panel cuts are skipped when merging failed, since mainPlate is null in that case.
            if (mainPlate != null && plateListForCutPanel.Any())
            {
                mainPlate.PanelCutList = GetPanelCuts(plateListForCutPanel, isTopPlate: true, validator);
            }

            // Added even when it is null, so the main plate, or null, is always the final element.
            plateList.Add(mainPlate);

            return plateList;
        }

        /// <summary>
        /// Mirrors GenerateTopPlateList, but the main row is the one with the highest minimum Y,
        /// which is the largest key. Keys.Max() likewise throws when no bottom plate is present.
        /// </summary>
        public static IEnumerable<CDTPlate> GenerateBottomPlateList(IEnumerable<IOutputMemberRecord> memberRecords, IOutputWallPanelRecord wallPanelRecord, CDTScheme scheme, CDTValidator validator, out CDTPlate mainPlate)
        {
            List<CDTPlate> plateList = new List<CDTPlate>();
            var plateRows = GroupPlatesByRow(memberRecords.Where(m => CDTHelper.IsBottomPlate(m)).ToList());
            var veryBottomPlateRows = GroupPlatesByRow(memberRecords.Where(m => CDTHelper.IsVeryBottomPlate(m)).ToList());
            var maxBottomPlateRow = plateRows.Keys.Max();
            List<IOutputMemberRecord> plateListForCutPanel = new List<IOutputMemberRecord>();

            if (scheme.IsCombineSplicedPlates)
            {
                if (CanPlatesMerge(plateRows[maxBottomPlateRow], memberRecords))
                {
                    mainPlate = new CDTPlate(plateRows[maxBottomPlateRow], false, scheme.InputUnits, wallPanelRecord, validator);
                    plateListForCutPanel = new List<IOutputMemberRecord>(plateRows[maxBottomPlateRow]);
                }
                else
                {
                    validator.NotifyStructureError(ConvertResult.CapabilityNotSupported, wallPanelRecord.NameExternal, string.Empty, string.Empty, "Unable to combine plates");
                    mainPlate = null;
                }

                if (scheme.IsIncludeAllAttachedPlates)
                {
                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in plateRows)
                    {
                        if (p.Key == maxBottomPlateRow)
                            continue;
                        if (CanPlatesMerge(p.Value, memberRecords))
                        {
                            plateList.Add(new CDTPlate(p.Value, false, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }

                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in veryBottomPlateRows)
                    {
                        if (CanPlatesMerge(p.Value, memberRecords))
                        {
                            plateList.Add(new CDTPlate(p.Value, false, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }
                }
            }
            else
            {
                // As on the top side, without combining only the first member of the main row
                // becomes the main plate.
                mainPlate = new CDTPlate(plateRows[maxBottomPlateRow].Take(1), false, scheme.InputUnits, wallPanelRecord, validator);
                plateListForCutPanel = new List<IOutputMemberRecord>(plateRows[maxBottomPlateRow].Take(1));

                if (scheme.IsIncludeAllAttachedPlates)
                {
                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in plateRows)
                    {
                        if (p.Key == maxBottomPlateRow)
                            continue;
                        foreach (IOutputMemberRecord m in p.Value)
                        {
                            plateList.Add(new CDTPlate(new List<IOutputMemberRecord>() { m }, false, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }

                    foreach (KeyValuePair<int, List<IOutputMemberRecord>> p in veryBottomPlateRows)
                    {
                        foreach (IOutputMemberRecord m in p.Value)
                        {
                            plateList.Add(new CDTPlate(new List<IOutputMemberRecord>() { m }, false, scheme.InputUnits, wallPanelRecord, validator));
                        }
                    }
                }
            }

            if (mainPlate != null && plateListForCutPanel.Any())
            {
                // isTopPlate false makes GetPanelCuts use the row's minimum Y and the bottom cut
                // positions.
                mainPlate.PanelCutList = GetPanelCuts(plateListForCutPanel, isTopPlate: false, validator);
            }

            plateList.Add(mainPlate);

            return plateList;
        }

        /// <summary>
        /// Produces at most two cuts for a row. The left cut comes from the front-face IOutputCut
        /// of the member starting at the row's minimum X, and the right cut from the back-face cut
        /// of the member ending at its maximum X. Both cuts receive the row's full X range and the
        /// width of the left-end member. Y is the row's maximum Y for top plates and its minimum Y
        /// for bottom plates.
        /// </summary>
        private static List<CDTPanelCut> GetPanelCuts(IEnumerable<IOutputMemberRecord> plateRow, bool isTopPlate, CDTValidator validator)
        {
            List<CDTPanelCut> panelCutList = new List<CDTPanelCut>();

            var minX = CDTHelper.GetMinX(plateRow);
            var maxX = CDTHelper.GetMaxX(plateRow);
            var y = (isTopPlate) ? CDTHelper.GetMaxY(plateRow) : CDTHelper.GetMinY(plateRow);
            var plate = plateRow.First(plate => plate.Points.Min(p => p.X).IsEqual(minX));

            var leftCut = plate.PieceFeatures.OfType<IOutputCut>().FirstOrDefault(c => c.Face == PieceFace.FrontFace);
            // A missing cut only raises a warning, and the other end is still processed, so the
            // result may hold two, one or no cuts.
            if (leftCut == null)
                validator.NotifyWarning("Plate cut features are missing or empty.");
            else
            {
                if (isTopPlate)
                    panelCutList.Add(CDTHelper.CutPanel(leftCut, minX, maxX, y, plate.Width, PanelCutPosition. TopLeft));
                else
                    panelCutList.Add(CDTHelper.CutPanel(leftCut, minX, maxX, y, plate.Width, PanelCutPosition.BottomLeft));
            }

            var rightCut = plateRow.First(plate => plate.Points.Max(p => p.X).IsEqual(maxX)).PieceFeatures.OfType<IOutputCut>().FirstOrDefault(c => c.Face == PieceFace.BackFace);
            if (rightCut == null)
                validator.NotifyWarning("Plate cut features are missing or empty.");
            else
            {
                if (isTopPlate)
                    panelCutList.Add(CDTHelper.CutPanel(rightCut, minX, maxX, y, plate.Width, PanelCutPosition.TopRight));
                else
                    panelCutList.Add(CDTHelper.CutPanel(rightCut, minX, maxX, y, plate.Width, PanelCutPosition.BottomRight));
            }

            return panelCutList;
        }

        /// <summary>
        /// Gives each plate a row index taken from the Y of its lowest point. Distinct values are
        /// sorted ascending, and a plate's key is the position of its value in that order. Example:
        /// plates with minimum Y 0, 38, 0 and 76 give rows [0, 38, 76], so their keys are 0, 1, 0
        /// and 2. An empty input gives an empty dictionary.
        /// </summary>
        private static Dictionary<int, List<IOutputMemberRecord>> GroupPlatesByRow(IEnumerable<IOutputMemberRecord> plates)
        {
            var platesRow = new List<double>();

            foreach (var plate in plates)
            {
                var minY = plate.Points.Min(p => p.Y);
                // Values that IsEqual treats as equal share one row, so the row list holds each
                // level only once.
                if (platesRow.Any(p => minY.IsEqual(p)) == false)
                {
                    platesRow.Add(minY);
                }
            }
            platesRow = platesRow.OrderBy(p => p).ToList();

            var rowPlateMember = new Dictionary<int, List<IOutputMemberRecord>>();

            foreach (var plate in plates)
            {
                var plateMinY = plate.Points.Min(p => p.Y);
                // Finds the first sorted row value matching this plate's minimum Y. A match always
                // exists, because the first loop added or matched every plate's value.
                var rowIndex = platesRow.Select((v, i) => new { Index = i, Value = v }).First(o => plateMinY.IsEqual(o.Value)).Index;

                if (rowPlateMember.ContainsKey(rowIndex))
                {
                    rowPlateMember[rowIndex].Add(plate);
                }
                else
                {
                    rowPlateMember.Add(rowIndex, new List<IOutputMemberRecord>() { plate });
                }
            }

            return rowPlateMember;
        }

        /// <summary>
        /// Builds the axis-aligned X/Y bounding rectangle of the given plates from float points. It
        /// returns false as soon as any other member's polygon intersects that rectangle, ignoring
        /// top plates, bottom plates and sheathing. Example: pieces covering X 0..2400 and
        /// 2600..4800 make one rectangle from 0 to 4800, so a member in the 2400..2600 gap blocks
        /// the merge.
        /// </summary>
        private static bool CanPlatesMerge(IEnumerable<IOutputMemberRecord> plateList, IEnumerable<IOutputMemberRecord> allMemberRecordList)
        {
            var minX = CDTHelper.GetMinX(plateList);
            var maxX = CDTHelper.GetMaxX(plateList);
            var minY = CDTHelper.GetMinY(plateList);
            var maxY = CDTHelper.GetMaxY(plateList);
            PolygonN plateListPolygon = new PolygonN(new List<FPoint>() { new FPoint((float)minX, (float)minY), new FPoint((float)minX, (float)maxY), new FPoint((float)maxX, (float)maxY), new FPoint((float)maxX, (float)minY) }.ToArray());
            foreach (var member in allMemberRecordList)
            {
                if (CDTHelper.IsTopPlate(member) || CDTHelper.IsBottomPlate(member) || CDTHelper.IsSheathing(member))
                    continue;

                var memberPolygon = member.GetMemberPolygon(true);                
                if (plateListPolygon.Intersect(memberPolygon))
                    return false;
            }
            // If no relevant member intersects, the merge is allowed; this includes the case where
            // the only members are plates or sheathing.
            return true;
        }

        /// <summary>
        /// Stretches the plate to the panel's X range and returns saw lines at the old ends, each
        /// spanning the plate's full Y and Z extent. Example: a plate at X 100..2300 in a panel
        /// 0..2400 gets MinX 0 and OverallLength 2400. It gets a saw line at 2300, plus one at 100
        /// only when isTrimTopPlateForBeampocket is true.
        /// </summary>
        public IEnumerable<CDTSawLine> ExtendPlate(double panelMinX, double panelMaxX, bool isTrimTopPlateForBeampocket)
        {
            List<CDTSawLine> sawLines = new List<CDTSawLine>();
            // The old ends are read before MinX changes, because MaxX is derived from MinX and
            // would move with it.
            var minX = MinX;
            var maxX = MaxX;

            if (minX.IsGreaterThan(panelMinX))
            {
                MinX = panelMinX;
                if (isTrimTopPlateForBeampocket)
                {
                    sawLines.Add(new CDTSawLine(minX, MinY, MinZ, minX, MaxY, MaxZ));
                }
            }

            // The end saw line does not depend on the beam pocket flag; only the start line does.
            if (maxX.IsLessThan(panelMaxX))
            {
                sawLines.Add(new CDTSawLine(maxX, MinY, MinZ, maxX, MaxY, MaxZ));
            }

            // OverallLength becomes the panel span in every case, so afterwards MaxX equals MinX
            // plus that span.
            OverallLength = panelMaxX - panelMinX;
            return sawLines;
        }

        /// <summary>
        /// Appends beam pocket cuts at the plate's MaxY at 90 degrees, one for each non-fake
        /// mushroom cap at an end of the subassembly. A cap at the left end gives a cut at its
        /// MaxX, and a cap at the right end gives a cut at its MinX minus sawKerf. Ends are matched
        /// by exact equality, and caps at neither end add nothing.
        /// </summary>
        public void AddCutPanelForBeampocket(CDTSubassembly BeampocketSubassembly, double sawKerf)
        {
            List<CDTPanelCut> cutpanelList = new List<CDTPanelCut>();
            foreach (CDTMember member in BeampocketSubassembly.Members)
            {
                if (member.IsFake)
                    continue;

                // Only the first base record decides the member type, and ElementAt(0) throws if a
                // member has no records.
                if (member.BaseMemberRecords.ElementAt(0).MemberIsOfType(new List<OutputMemberType>() { OutputMemberType.MushroomCap }))
                {
                    if (member.MinX == BeampocketSubassembly.MinX)
                    {
                        cutpanelList.Add(new CDTPanelCut(member.MaxX, MaxY, 90d, PanelCutPosition.None));
                    }
                    else if (member.MaxX == BeampocketSubassembly.MaxX)
                    {
                        cutpanelList.Add(new CDTPanelCut(member.MinX - sawKerf, MaxY, 90d, PanelCutPosition.None));
                    }
                }
            }

            _panelCutList.AddRange(cutpanelList);
        }

        /// <summary>
        /// Builds a placeholder top plate for a floor panel: Span long, 1 by 1 in section, at X and
        /// Z zero, with MinY at Height minus 1 so its top face sits at Height. It has no base
        /// members, drillings or panel cuts, and Length stays 0 until Write computes it.
        /// </summary>
        public static CDTPlate GenerateDummyTopPlate(IOutputFloorPanelRecord floorPanelRecord)
        {
            CDTPlate topPlate = new CDTPlate();

            topPlate.OverallLength = floorPanelRecord.Span;
            topPlate.Width = DummyValue;
            topPlate.Thickness = DummyValue;
            topPlate.MinX = DummyValue - DummyValue;
            topPlate.MinY = floorPanelRecord.Height - DummyValue;
            topPlate.MinZ = DummyValue - DummyValue;
            topPlate.Type = TOP_PLATE_TYPE;
            topPlate.Mark = TOP_PLATE_MARKER;
            topPlate.InputUnit = UNIT_INCH_TO_MM;
            topPlate.Measurements = DUMMY;
            // An empty quality is printed by Write as 20 spaces before the closing semicolon.
            topPlate.Quality = string.Empty;

            return topPlate;
        }

        /// <summary>
        /// Builds the same placeholder at Y zero, with the value 1 written as a literal instead of
        /// DummyValue.
        /// </summary>
        public static CDTPlate GenerateDummyBottomPlate(IOutputFloorPanelRecord floorPanelRecord)
        {
            CDTPlate bottomPlate = new CDTPlate();

            bottomPlate.OverallLength = floorPanelRecord.Span;
            bottomPlate.Width = 1;
            bottomPlate.Thickness = 1;
            bottomPlate.MinX = 1 - 1;
            bottomPlate.MinY = 1 - 1;
            bottomPlate.MinZ = 1 - 1;
            bottomPlate.InputUnit = UNIT_INCH_TO_MM;
            bottomPlate.Type = BOTTOM_PLATE_TYPE;
            bottomPlate.Mark = BOTTOM_PLATE_MARKER;
            bottomPlate.Measurements = DUMMY;
            bottomPlate.Quality = string.Empty;

            return bottomPlate;
        }
        #endregion
    }
}
