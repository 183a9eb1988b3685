/*
 * Turns one wall panel record into the machining model written by CDTWriter. The constructor sorts
 * each tier-one assembly into loose members, grouped components, or nothing (sheathing
 * assemblies). It then gathers sheathing sheets and builds sheathing cuts: opening cuts, courtesy
 * routings, stock-length saw lines and receptacle routings, each chosen by scheme flags and the
 * first sheet zone's settings. It also moves or adds cuts on the passed top plate for beam
 * pockets, so the caller's plate is changed as a side effect. The bounding box comes from the real
 * members after grouping, and Write later emits it with the members, components and sheathings.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.CommonUtilities;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
    /// <summary>
    /// Holds a panel's loose members, grouped components, sheathings, sheathing cuts and bounding
    /// box. The constructor fills all of them from one panel record.
    /// </summary>
    public class CDTPanel
    {
        /// <summary>
        /// Header prefix and terminator for the panel record in Write. Sheathing records are
        /// written after the end marker, not inside it.
        /// </summary>
        private const string BEGIN_MARKER = "SPB";
        private const string END_MARKER = "SPE";
        private const string CRITICAL_STUD = "CriticalStud";

        /// <summary>
        /// Codes compared with the sheet zone's CourtesyCut value. Zero produces no courtesy
        /// routing at all.
        /// </summary>
        private const int COURTESY_NONE = 0;
        private const int COURTESY_CIRCLE = 1;
        private const int COURTESY_SLOT = 2;
        private const int COURTESY_SAFETY = 3;

        /// <summary>
        /// Codes compared with the sheet zone's SheetOpenings value, selecting one of the three
        /// branches in CreateOpeningRoutingLines.
        /// </summary>
        private const int SHEET_OPENINGS_SHEATH_THROUGH = 0;
        private const int SHEET_OPENINGS_COURTESY_HOLE_CUT_ALL = 1;
        private const int SHEET_OPENINGS_CUT_AT_EACH_OPENING = 2;
        
        private string _nameExternal;
        private double _overallLength;
        private double _width;
        private double _thickness;
        /// <summary>
        /// Lower corner of the panel, set from the real members. MaxX, MaxY and MaxZ add the
        /// extents to these.
        /// </summary>
        private double _minX;
        private double _minY;
        private double _minZ;
        /// <summary>
        /// Members written one by one. Members that belong to a multi-member group live inside
        /// _components instead.
        /// </summary>
        private List<CDTMember> _members = new List<CDTMember>();
        private List<CDTSheathing> _sheathings = new List<CDTSheathing>();
        private List<CDTComponent> _components = new List<CDTComponent>();
        private List<CDTSheathingCut> _sheathingCuts = new List<CDTSheathingCut>();

        /// <summary>
        /// Does all the classification and cut generation up front, so the getters only return
        /// precomputed lists. The order matters: members and components must exist before bounds
        /// are taken, and _minZ must be set before receptacle routings use it.
        /// </summary>
        public CDTPanel(IOutputWallPanelRecord panelRecord, CDTPlate topPlate, CDTPlate bottomPlate, CDTScheme scheme, CDTValidator validator)
        {
            NameExternal = panelRecord.NameExternal;
            // Materialized once because it is scanned for both the panel's minimum and maximum X.
            var assembledMemberList = panelRecord.GetAssemblyAllMemberList().ToList();
            // Panel X extent, used to tell whether a beam pocket reaches either panel end.
            var panelMinX = assembledMemberList.GetMinX(true, true);
            var panelMaxX = assembledMemberList.GetMaxX(true, true);

            var assemblyRecordList = panelRecord.GetWallTierOneComponentList();

            // Checks run in a fixed order: multi-size stud first, then subassembly or single flat
            // stud, then loose members. A splice board that passes IsMultiSizeStub therefore never
            // reaches the subassembly branch.
            foreach (var assemblyRecord in assemblyRecordList)
            {
                // Computed before branching because it both sends the assembly to the component
                // branch and forces it to stay a component even with a single member.
                bool isBuildingSingleFlatStud = assemblyRecord.IsBuildSingleFlatStudAssembly(scheme.IsBuildFlatStudJunctionsAsSubcomponents);
                if (IsMultiSizeStub(assemblyRecord))
                {
                    CDTMultipleStud cdtMultipleStud = new CDTMultipleStud(assemblyRecord, panelRecord, scheme, validator);
                    // Members the grouping object excludes always become loose panel members,
                    // whatever happens to the group.
                    _members.AddRange(cdtMultipleStud.ExcludedMembers);

                    // A group left with one member is not kept as a component; that member is
                    // written as a loose member instead.
                    if (cdtMultipleStud.Members.Count > 1)
                    {
                        Components.Add(cdtMultipleStud); 
                    }
                    else
                    {
                        _members.AddRange(cdtMultipleStud.Members);
                    }
                }
                else if (isBuildingSingleFlatStud || IsSubAssembly(assemblyRecord))
                {
                    CDTSubassembly component = new CDTSubassembly(assemblyRecord, panelRecord, scheme, validator);
                    // Beam pockets need extra handling: end pockets get fake members and may move
                    // the top plate's corner cuts, while interior ones add a plate cut.
                    if (assemblyRecord.AssemblyType == OutputAssemblyType.Beampocket)
                    {
                        if (IsEndBeam(assemblyRecord, panelMinX, panelMaxX))
                        {
                            bool isTopLeft = false;
                            bool bLeft = false;
                            bool bRight = false;
                            // object.Equals on the boxed doubles is exact equality, so a pocket
                            // only counts as left or right when its extreme X matches the panel's
                            // bit for bit.
                            if (object.Equals(panelMinX, assemblyRecord.GetAssemblyAllMemberList().Min(m => m.Points.Min(p => p.X))))
                            {
                                bLeft = true;
                            }
                            if (object.Equals(panelMaxX, assemblyRecord.GetAssemblyAllMemberList().Max(m => m.Points.Max(p => p.X))))
                            {
                                bRight = true;
                            }
                            // Collected separately and appended after the loop, because adding to
                            // component.Members while enumerating it would throw
                            // InvalidOperationException.
                            List<CDTMember> newFakeMembers = new List<CDTMember>();
                            component.Name = "Beampocket+DM#" + NameExternal;
                            foreach (var member in component.Members)
                            {
                                // Create assisted member at the other side with the same width(our of panel plates) as the loaded one.
                                // if a new member already sit in the plate area then ignore the fake member generation
                                if (!CDTHelper.IsMemberTouchTopPlate(member, topPlate))
                                {
                                    // The length argument is the clear height between the plates
                                    // (top plate MinY minus bottom plate MaxY). Example: 94.5 -
                                    // 1.5 gives 93.
                                    newFakeMembers.Add(CDTMember.CreateFakeMember(member, true, topPlate.MinY - bottomPlate.MaxY, scheme.InputUnits));
                                    if (!isTopLeft)
                                    {
                                        // isTopLeft ends up describing only the last member that
                                        // needed a fake. It is true if that member fell short of
                                        // the top plate and false if it fell short of the bottom
                                        // plate.
                                        isTopLeft = true;
                                    }
                                }
                                else if (!CDTHelper.IsMemberTouchBottomPlate(member, bottomPlate))
                                {
                                    newFakeMembers.Add(CDTMember.CreateFakeMember(member, false, topPlate.MinY - bottomPlate.MaxY, scheme.InputUnits));
                                    if (isTopLeft)
                                    {
                                        isTopLeft = false;
                                    }
                                }
                            }
                            component.Members.AddRange(newFakeMembers);

                            // Plate trimming for an end pocket happens only when the last fake
                            // member was on the top-plate side and the scheme asks for trimming.
                            if (isTopLeft && scheme.IsTrimTopPlateForBeampocket)
                            {
                                // The widest member, matched within distance tolerance, sets the
                                // cut position. Find returns the first match if several share that
                                // width.
                                var memberMaxWidth = component.Members.Max(m => m.Width);
                                var beampocketMemberWithMaxWidth = component.Members.Find(m=>NumericComparisonHelper.IsEqual(m.Width , memberMaxWidth , Tolerance.Distance));
                                if (bLeft)
                                { 
                                    // Moves the plate's existing TopLeft cut to one saw kerf left
                                    // of the widest member. Example: MinX 10 with kerf 0.125 gives
                                    // 9.875. Find returns null when the plate has no such cut,
                                    // which would throw here.
                                    topPlate.PanelCutList.Find(panelCut => panelCut.CutPosition == PanelCutPosition.TopLeft).XPosition = beampocketMemberWithMaxWidth.MinX - scheme.SawKerf;
                                }
                                if (bRight)
                                {
                                    // The right-hand cut sits exactly at the widest member's MaxX,
                                    // with no kerf offset.
                                    topPlate.PanelCutList.Find(panelCut => panelCut.CutPosition == PanelCutPosition.TopRight).XPosition = beampocketMemberWithMaxWidth.MaxX;
                                }
                            }

                        }
                        else if (scheme.IsTrimTopPlateForBeampocket)
                        {
                            // A pocket that touches neither panel end gets a new plate cut from
                            // the plate helper instead of moving corner cuts.
                            topPlate.AddCutPanelForBeampocket(component, scheme.SawKerf);
                        }
                    }

                    _members.AddRange(component.ExcludedMembers);
                    // isBuildingSingleFlatStud keeps even a one-member group as a component.
                    if (component.Members.Count > 1 || isBuildingSingleFlatStud)
                    {
                        Components.Add(component); 
                    }
                    else
                    {
                        _members.AddRange(component.Members);
                    }
                }
                else if (assemblyRecord.AssemblyType != OutputAssemblyType.Sheathing)
                {
                    // Any other non-sheathing assembly is flattened into loose members by the
                    // helper.
                    _members.AddRange(CDTHelper.CreateMembers(assemblyRecord.GetAssemblyAllMemberList(), panelRecord, scheme, validator));
                }
            }

            // Set sheathing
            _sheathings.AddRange(GetSheathings(panelRecord, panelRecord.Thickness, scheme));

            //Create Sheathing Cuts
            var sheetZoneRecordList = assemblyRecordList.OfType<IOutputWallSheetZoneRecord>();
            // Opening cuts are made only when the panel has at least one sheet zone. Only the
            // first zone's settings are used.
            if (!CDTHelper.IsNullOrEmpty(sheetZoneRecordList))
            {
                if (scheme.SheathingDesign == SheathingDesign.AsDesigned || scheme.IsSheathingDesignPredefinedSizes)
                {
                    //Cuts for Openings
                    var openingHoleList = panelRecord.AssemblyFeatures.OfType<IOutputOpeningHole>();
                    // panelZ is the lowest member MinZ plus the panel thickness, i.e. the face the
                    // sheathing sits on. Example: MinZ 0 and thickness 3.5 give 3.5. Min throws if
                    // the panel has no members.
                    _sheathingCuts.AddRange(CreateOpeningRoutingLines(openingHoleList, sheetZoneRecordList.First(), scheme, (GetAllMembers().Min(m => m.MinZ) + panelRecord.Thickness)));
                }
            }

            // Calculate Overall Length, Width, Thickness, MinX, MinY, MinZ
            var allMembers = GetAllMembers();
            // Example: members spanning X 0 to 240 give OverallLength 240 and MinX 0.
            OverallLength = allMembers.Max(m => m.MaxX) - allMembers.Min(m => m.MinX);
            // Width and Thickness are the largest member dimensions, not the Y or Z spread of the
            // panel.
            Width = allMembers.Max(m => m.Width);
            Thickness = allMembers.Max(m => m.Thickness);
            MinX = allMembers.Min(m => m.MinX);
            MinY = allMembers.Min(m => m.MinY);
            MinZ = allMembers.Min(m => m.MinZ);

            // For stock-length sheets, two saw lines cross the whole span. One runs along Y 0 from
            // X 0 to the span; the other runs back from the span to X 0 at the first row's height.
            if (_sheathings.Count > 0 && scheme.IsReplaceSheetsWithStockLength)
            {
                // Row height is the tallest sheet's ActualWidth. Example: sheets of 48 and 24 give
                // 48.
                var row1Height = Sheathings.Max(s => s.ActualWidth);
                var cutDepth = panelRecord.Thickness;
                // The cut height is the panel thickness plus the thinnest sheet; the depth passed
                // is the panel thickness.
                var cutZ = panelRecord.Thickness + _sheathings.Min(s => s.Thickness);
                _sheathingCuts.Add(new CDTSawLine(0, 0, cutZ, panelRecord.Span, 0, cutDepth));
                _sheathingCuts.Add(new CDTSawLine(panelRecord.Span, row1Height, cutZ, 0, row1Height, cutDepth));
            }

            // Receptacle routing is produced only for V4 output with a sheathing design and at
            // least one sheet zone.
            if(scheme.Version == CDTVersion.V4 && !scheme.IsSheathingDesignNone && !CDTHelper.IsNullOrEmpty(sheetZoneRecordList))
            {
                IOutputWallSheetZoneRecord sheetZoneRecord = sheetZoneRecordList.First();
                double sheetThickness = sheetZoneRecord.Thickness;
                // Uses _minZ, which was set above from the same member set, so panelZ matches the
                // value used for the opening cuts.
                _sheathingCuts.AddRange(CreateRoutingForReceptacle(panelRecord, sheetThickness, (_minZ + panelRecord.Thickness)));
            }
        }

        public string NameExternal
        {
            get { return _nameExternal; }
            set { _nameExternal = value; }
        }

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

        public double MinY
        {
            get { return _minY; }
            set { _minY = value; }
        }

        public double MinZ
        {
            get { return _minZ; }
            set { _minZ = value; }
        }

        /// <summary>
        /// Derived from MinX and OverallLength rather than stored, so it follows any change to
        /// either, including the unit conversion in Write.
        /// </summary>
        public double MaxX
        {
            get { return _minX + _overallLength; }
        }

        public double MaxY
        {
            get { return _minY + _width; }
        }

        public double MaxZ
        {
            get { return _minZ + _thickness; }
        }

        /// <summary>
        /// The setter replaces the whole list. Write uses it to store the sorted order.
        /// </summary>
        public List<CDTMember> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        public List<CDTSheathing> Sheathings
        {
            get { return _sheathings; }
            set { _sheathings = value; }
        }

        public List<CDTComponent> Components
        {
            get { return _components; }
            set { _components = value; }
        }

        public List<CDTSheathingCut> SheathingCuts
        {
            get { return _sheathingCuts; }
            set { _sheathingCuts = value; }
        }

        /// <summary>
        /// Chooses cuts by the zone's SheetOpenings mode and returns an empty list for any unknown
        /// mode. Sheath-through mode cuts openings only when routing or sawing and at least one
        /// edge hold-back is non-zero. Cut-all mode adds courtesy cuts. Cut-at-each mode handles
        /// flagged openings only.
        /// </summary>
        private List<CDTSheathingCut> CreateOpeningRoutingLines(IEnumerable<IOutputOpeningHole> openingHoleList, IOutputWallSheetZoneRecord sheetZoneRecord, CDTScheme scheme, double panelZ)
        {
            List<CDTSheathingCut> sheathingCutList = new List<CDTSheathingCut>();
            if (sheetZoneRecord.SheetOpenings == SHEET_OPENINGS_SHEATH_THROUGH)
            {
                if ((scheme.OpeningCutting == "RoutLines" || scheme.OpeningCutting == "SawLines")
                    && (!NumericComparisonHelper.IsZero(sheetZoneRecord.BottomEdgeHoldBack, Tolerance.Distance)
                        || !NumericComparisonHelper.IsZero(sheetZoneRecord.TopEdgeHoldBack, Tolerance.Distance)
                        || !NumericComparisonHelper.IsZero(sheetZoneRecord.LeftEdgeHoldBack, Tolerance.Distance)
                        || !NumericComparisonHelper.IsZero(sheetZoneRecord.RightEdgeHoldBack, Tolerance.Distance)))
                {
                    foreach (var openingHole in openingHoleList)
                    {
                        sheathingCutList.AddRange(GenerateNormalOpeningCuts(openingHole, sheetZoneRecord, panelZ, scheme));
                    }
                }
            }
            else if (sheetZoneRecord.SheetOpenings == SHEET_OPENINGS_COURTESY_HOLE_CUT_ALL)
            {
                foreach (var openingHole in openingHoleList)
                {
                    // A doorway is any opening whose label contains "door", ignoring case.
                    // Doorways may leave their bottom edge uncut.
                    bool isDoorway = openingHole.Label.ToLower().Contains("door");
                    // Routing picks the courtesy shape by code. With sawing, only the safety code
                    // produces cuts, and those are full opening saw lines.
                    if (scheme.OpeningCutting == "RoutLines")
                    {
                        if (sheetZoneRecord.CourtesyCut != COURTESY_NONE)
                        {
                            if (sheetZoneRecord.CourtesyCut == COURTESY_CIRCLE)
                            {
                                sheathingCutList.AddRange(GenerateOpeningCourtesyCircle(openingHole, panelZ, sheetZoneRecord.SheetZoneThickness, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutDiameter));
                            }
                            else if (sheetZoneRecord.CourtesyCut == COURTESY_SLOT)
                            {
                                sheathingCutList.AddRange(GenerateOpeningCourtesySlot(openingHole, isDoorway, scheme.IsCutBottomOfDoorways, panelZ, sheetZoneRecord.SheetZoneThickness, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutLengthSize, sheetZoneRecord.CourtesyCutWidthSize));
                            }
                            else if (sheetZoneRecord.CourtesyCut == COURTESY_SAFETY)
                            {
                                sheathingCutList.AddRange(GenerateOpeningCourtesySafety(openingHole, panelZ, sheetZoneRecord.SheetZoneThickness, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutLengthSize, sheetZoneRecord.CourtesyCutWidthSize, sheetZoneRecord.SafetyCutBottomHeight));
                            }
                        }
                    }
                    else if (scheme.OpeningCutting == "SawLines")
                    {
                        if (sheetZoneRecord.CourtesyCut == COURTESY_SAFETY)
                        {
                            sheathingCutList.AddRange(CreateOpeningSawLines(openingHole, sheetZoneRecord, panelZ, sheetZoneRecord.SheetZoneThickness, isDoorway, scheme.IsCutBottomOfDoorways));
                        }
                    }
                }
            }
            else if (sheetZoneRecord.SheetOpenings == SHEET_OPENINGS_CUT_AT_EACH_OPENING)
            {
                foreach (var openingHole in openingHoleList)
                {
                    //* check to see if opening still needs routing    
                    if (!openingHole.SheetThroughOpening || openingHole.RoutOpening)
                    {
                        if (openingHole.SheetThroughOpening)
                        {
                            sheathingCutList.AddRange(GenerateNormalOpeningCuts(openingHole, sheetZoneRecord, panelZ, scheme));
                        }
                    }
                }
            }


            return sheathingCutList;
        }

        /// <summary>
        /// Dispatches on the scheme's OpeningCutting text and returns an empty list for any other
        /// value. Milling and routing add one cut object; sawing adds one line per polygon side.
        /// </summary>
        private List<CDTSheathingCut> GenerateNormalOpeningCuts(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, double panelZ, CDTScheme scheme)
        {
            List<CDTSheathingCut> sheathingCutList = new List<CDTSheathingCut>();
            bool isDoorway = openingHole.Label.ToLower().Contains("door");
            if (scheme.OpeningCutting == "MillingLines")
            {
                sheathingCutList.Add(CreateOpeningMillingLines(openingHole, sheetZoneRecord, panelZ, sheetZoneRecord.SheetZoneThickness, scheme.IsCutBottomOfDoorways));
            }
            else if (scheme.OpeningCutting == "SawLines")
            {
                sheathingCutList.AddRange(CreateOpeningSawLines(openingHole, sheetZoneRecord, panelZ, sheetZoneRecord.SheetZoneThickness, isDoorway, scheme.IsCutBottomOfDoorways));
            }
            else if (scheme.OpeningCutting == "RoutLines")
            {
                sheathingCutList.Add(CreateOpeningRoutLines(openingHole, sheetZoneRecord, panelZ, sheetZoneRecord.SheetZoneThickness, isDoorway, scheme.IsCutBottomOfDoorways));
            }

            return sheathingCutList;
        }

        private PolygonN GetOpeningHolePolygon(IOutputOpeningHole openingHole)
        {
            // Coordinates are narrowed to float for the polygon type, so cuts carry float
            // precision.
            return new PolygonN(openingHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
        }

        /// <summary>
        /// Pulls vertices that lie on the bounding box inward by the zone's edge hold-backs.
        /// Example: a 0–36 by 0–48 opening with left 1, right 1, bottom 2 and top 0 becomes 1–35 by
        /// 2–48. Vertices not on a bounding line keep their place, and a vertex on both min and max
        /// only gets the left or bottom shift.
        /// </summary>
        private PolygonN AdjustOpeningHole(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord)
        {
            PolygonN polygon = GetOpeningHolePolygon(openingHole);
            polygon.CalcBounds(out var minX, out var maxX, out var minY, out var maxY);

            List<FPoint> fPointList = new List<FPoint>();
            foreach (var point in polygon.Points)
            {
                float newX = point.X;
                float newY = point.Y;
                if (NumericComparisonHelper.IsEqual(newX, minX, Tolerance.Distance))
                {
                    newX += sheetZoneRecord.LeftEdgeHoldBack;
                }
                else if (NumericComparisonHelper.IsEqual(newX, maxX, Tolerance.Distance))
                {
                    newX -= sheetZoneRecord.RightEdgeHoldBack;
                }

                if (NumericComparisonHelper.IsEqual(newY, minY, Tolerance.Distance))
                {
                    newY += sheetZoneRecord.BottomEdgeHoldBack;
                }
                else if (NumericComparisonHelper.IsEqual(newY, maxY, Tolerance.Distance))
                {
                    newY -= sheetZoneRecord.TopEdgeHoldBack;
                }

                fPointList.Add(new FPoint(newX, newY));
            }

            return new PolygonN(fPointList.ToArray());
        }

        /// <summary>
        /// Mills the hold-back–adjusted opening from panelZ up to panelZ plus the sheet thickness.
        /// </summary>
        private CDTMillingBoard CreateOpeningMillingLines(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, double panelZ, double sheathingThickness, bool isCutBottomOfDoorWay)
        {
            var openingPolygon = AdjustOpeningHole(openingHole, sheetZoneRecord);
            return new CDTMillingBoard(openingPolygon, panelZ, (panelZ + sheathingThickness), isCutBottomOfDoorWay);
        }

        /// <summary>
        /// Each side of the adjusted polygon becomes a saw line. The start carries the sheathing
        /// top Z (panelZ + thickness) and the end carries panelZ.
        /// </summary>
        private List<CDTSawLine> CreateOpeningSawLines(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, double panelZ, double sheathingThickness, bool isDoorway, bool isCutBottomOfDoorWay)
        {
            //Note: This method is only used for rendering opening saw lines for sheathing zones; Nail line saw cut is not included.
            var openingPolygon = AdjustOpeningHole(openingHole, sheetZoneRecord);
            float bottom = openingPolygon.Bottom();


            var sawCdtLines = new List<CDTSawLine>();
            // A side is skipped only if it lies horizontally on the polygon's bottom and the
            // opening is a doorway that should not be cut at the bottom with a bottom hold-back of
            // exactly zero.
            foreach (var line in openingPolygon.Sides)
            {
                // Hold back saw lines which running along bottom of doorways if the client does not flag "Cut bottom saw cuts for door ways"
                if (!(NumericComparisonHelper.IsEqual(line.StartPoint.Y, bottom, Tolerance.Distance) &&
                     NumericComparisonHelper.IsEqual(line.EndPoint.Y, bottom, Tolerance.Distance)
                    &&
                    (isDoorway && !isCutBottomOfDoorWay && sheetZoneRecord.BottomEdgeHoldBack == 0)))
                {
                    sawCdtLines.Add(
                    new CDTSawLine(line.StartPoint.X, line.StartPoint.Y, (panelZ + sheathingThickness), line.EndPoint.X,
                        line.EndPoint.Y, panelZ));
                }
            }

            return sawCdtLines;
        }

        /// <summary>
        /// Routes the adjusted opening's bounding rectangle. For an uncut doorway bottom, the
        /// closing segment is omitted so the bottom edge stays attached.
        /// </summary>
        private CDTRouting CreateOpeningRoutLines(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, double panelZ, double sheathingThickness, bool isDoorway, bool isCutBottomOfDoorWay)
        {
            var openingPolygon = AdjustOpeningHole(openingHole, sheetZoneRecord);
            openingPolygon.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);

            bool isRoutBottom = true;
            if (isDoorway && !isCutBottomOfDoorWay && sheetZoneRecord.BottomEdgeHoldBack == 0)
            {
                isRoutBottom = false;
            }

            return CreateRectangleRouting(minX, minY, maxX - minX, maxY - minY, panelZ, sheathingThickness, isRoutBottom);
        }

        /// <summary>
        /// Needs more than one member. Interleaved flat stud types always qualify. Splice boards
        /// qualify only if every member has the same overall length and none is a flat stud.
        /// Example: lengths 96, 96 qualify, but 96, 92 do not.
        /// </summary>
        private bool IsMultiSizeStub(IOutputAssemblyRecord assemblyRecord)
        {
            if (assemblyRecord.GetAssemblyAllMemberList().Count() <= 1)
            {
                return false;
            }

            if (assemblyRecord.AssemblyType == OutputAssemblyType.InterleavedFlatStud
                || assemblyRecord.AssemblyType == OutputAssemblyType.InterleavedFlatStudAT)
            {
                return true;
            }
            else if (assemblyRecord.AssemblyType == OutputAssemblyType.SpliceBoard)
            {
                var memberList = assemblyRecord.GetAssemblyAllMemberList();
                var isMemberSameLength = (memberList.Select(m => m.OverallLength).Distinct().Count() == 1);

                var nonGenericMemberTypeList = new List<OutputMemberType> { OutputMemberType.FlatStud };
                var hasNonGenericMember = memberList.Any(m => m.MemberIsOfType(nonGenericMemberTypeList));

                return isMemberSameLength && !hasNonGenericMember;
            }
            return false;
        }

        /// <summary>
        /// Groups of two or more members of the listed types, plus "Other" assemblies whose name
        /// contains "AssemblyGroup" (case-sensitive), are written as components.
        /// </summary>
        private bool IsSubAssembly(IOutputAssemblyRecord assemblyRecord)
        {
            if (assemblyRecord.GetAssemblyAllMemberList().Count() <= 1)
            {
                return false;
            }
            if (assemblyRecord.AssemblyType == OutputAssemblyType.CriticalStud
                || assemblyRecord.AssemblyType == OutputAssemblyType.Beampocket
                || assemblyRecord.AssemblyType == OutputAssemblyType.SpliceBoard
                || assemblyRecord.AssemblyType == OutputAssemblyType.HeaderAssembly
                || assemblyRecord.AssemblyType == OutputAssemblyType.RimHeader
                || assemblyRecord.AssemblyType == OutputAssemblyType.StudBoard
                || assemblyRecord.AssemblyType == OutputAssemblyType.RimBoard)
            {
                return true;
            }
            else if (assemblyRecord.AssemblyType == OutputAssemblyType.Other && assemblyRecord.NameExternal.Contains("AssemblyGroup"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact comparison with the panel extremes: a pocket 0.0001 inside the panel edge is not
        /// an end beam.
        /// </summary>
        private bool IsEndBeam(IOutputAssemblyRecord assemblyRecord, double panelMinX, double panelMaxX)
        {
            var memberList = assemblyRecord.GetAssemblyAllMemberList();
            var minX = memberList.Min(m => m.Points.Min(p => p.X));
            var maxX = memberList.Max(m => m.Points.Max(p => p.X));
            if (minX == panelMinX || maxX == panelMaxX)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the stored dimensions in place, so afterwards the properties hold writer units
        /// and a second call would convert them again. Header values are right-aligned in
        /// 8-character fields and separated by colons.
        /// </summary>
        public void Write(CDTWriter writer)
        {
            OverallLength = writer.ConvertValue(OverallLength);
            Width = writer.ConvertValue(Width);
            Thickness = writer.ConvertValue(Thickness);
            MinX = writer.ConvertValue(MinX);
            MinY = writer.ConvertValue(MinY);
            MinZ = writer.ConvertValue(MinZ);

            writer.Write(BEGIN_MARKER + ":");
            writer.Write($"{OverallLength,8}:");
            writer.Write($"{Width,8}:");
            writer.Write($"{Thickness,8}:");
            writer.Write($"{MinX,8}:");
            writer.Write($"{MinY,8}:");
            writer.Write($"{MinZ,8}:");
            writer.WriteLine($"{NameExternal,8};");

            // The sorted lists are stored back, so the panel keeps the written order after this
            // call.
            Members = CDTHelper.SortMember(Members, writer);
            foreach (CDTMember member in Members)
            {
                member.Write(writer);
            }

            Components = CDTHelper.SortComponent(Components, writer);
            // Components are numbered from 1 in their sorted order.
            for (var i = 1; i <= Components.Count; i++)
            {
                Components[i - 1].Write(i, writer);
            }

            writer.WriteLine(END_MARKER + ";");

            foreach (var sheathing in Sheathings)
            {
                sheathing.Write(writer);
            }

            writer.WriteLine("");
        }

        /// <summary>
        /// Returns a new list on each call: all loose members plus the non-fake members of each
        /// component. Changing it does not change the panel.
        /// </summary>
        public List<CDTMember> GetAllMembers()
        {
            List<CDTMember> members = new List<CDTMember>();
            members.AddRange(_members);
            foreach (var component in _components)
            {
                members.AddRange(component.Members.Where(m => !m.IsFake));
            }

            return members;
        }

        /// <summary>
        /// Returns an empty list when the panel has no sheathing members. Unless the scheme
        /// includes all sheathing, only the lowest row is kept.
        /// </summary>
        private List<CDTSheathing> GetSheathings(IOutputWallPanelRecord panelRecord, double panelThickness, CDTScheme scheme)
        {
            var allSheathingList = panelRecord.GetAssemblyAllMemberList().Where(m => m.IsSheathing());
            if (!CDTHelper.IsNullOrEmpty(allSheathingList))
            {
                if (!scheme.IsIncludeAllSheathing)
                {
                    allSheathingList = GetFirstRowSheathings(allSheathingList);
                }
                return GetSheathings(panelRecord, allSheathingList, panelThickness, scheme);
            }

            return new List<CDTSheathing>();
        }

        /// <summary>
        /// The lowest row is the sheets whose polygon bottom equals the minimum bottom within
        /// tolerance. Example: bottoms 0, 0 and 48 keep the first two.
        /// </summary>
        private IEnumerable<IOutputMemberRecord> GetFirstRowSheathings(IEnumerable<IOutputMemberRecord> allSheathingList)
        {
            var minBottom = allSheathingList.Select(s => s.GetMemberPolygon(true)).Min(p => p.Bottom());
            List<IOutputMemberRecord> sheathingListRow1 = new List<IOutputMemberRecord>();
            foreach (var sheathing in allSheathingList)
            {
                if(NumericComparisonHelper.IsEqual(sheathing.GetMemberPolygon(true).Bottom(), minBottom, Tolerance.Distance))
                {
                    sheathingListRow1.Add(sheathing);
                }
            }
            return sheathingListRow1;
        }

        /// <summary>
        /// Sheets the helper cannot create (null) are dropped. When trimming is on, predefined-size
        /// designs always trim; otherwise full-size sheets trim only if IsTrimmedFullSize is set,
        /// and partial sheets always trim.
        /// </summary>
        public List<CDTSheathing> GetSheathings(IOutputWallPanelRecord panelRecord, IEnumerable<IOutputMemberRecord> sheathingList, double panelThickness, CDTScheme scheme)
        {
            var sheathingsResult = new List<CDTSheathing>();

            foreach (var sheathing in sheathingList)
            {
                CDTSheathing cdtSheathing = CDTHelper.CreateSheathing(sheathing, scheme, panelRecord);
                if (cdtSheathing != null)
                {
                    if (scheme.IsSheathingTrimmed)
                    {
                        if (scheme.IsSheathingDesignPredefinedSizes)
                        {
                            cdtSheathing.Trim(scheme.TrimWidth);
                        }
                        else if (CDTHelper.IsFullSizeSheathing(sheathing, cdtSheathing.Length, cdtSheathing.Width))
                        {
                            if (scheme.IsTrimmedFullSize)
                            {
                                cdtSheathing.Trim(scheme.TrimWidth);
                            }
                        }
                        else
                        {
                            cdtSheathing.Trim(scheme.TrimWidth);
                        }
                    }

                    sheathingsResult.Add(cdtSheathing);
                }
            }

            return sheathingsResult;
        }

        /// <summary>
        /// Places four circular routings near the corners of the unadjusted opening bounds, in the
        /// same two-line pattern as CreateCircleRouting. X is inset by offset plus radius. Y is
        /// offset from minY, or offset plus diameter from maxY. Example: minX 0, offset 1, diameter
        /// 2 gives radius 1 and X 2.
        /// </summary>
        private List<CDTRouting> GenerateOpeningCourtesyCircle(IOutputOpeningHole openingHole, double panelZ, double sheathingThickness, float courtesyCutOffset, float courtesyCutDiameter)
        {
            var polygon = new PolygonN(openingHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
            polygon.CalcBounds(out var minX, out var maxX, out var minY, out var maxY);

            var radius = courtesyCutDiameter/2;

            double leftX = minX + courtesyCutOffset + radius;
            double leftY = minY + courtesyCutOffset;
            var topLeftCDTRouting = new CDTRouting(leftX, leftY, panelZ + sheathingThickness);
            topLeftCDTRouting.RoutingLines.Add(new CDTRoutingLine(leftX, leftY, panelZ, -radius));
            topLeftCDTRouting.RoutingLines.Add(new CDTRoutingLine(leftX, leftY, panelZ, 0));

            leftX = minX + courtesyCutOffset + radius;
            double rightY = maxY - courtesyCutOffset - courtesyCutDiameter;
            var bottomLeftCDTRouting = new CDTRouting(leftX, rightY, panelZ + sheathingThickness);
            bottomLeftCDTRouting.RoutingLines.Add(new CDTRoutingLine(leftX, rightY, panelZ, -radius));
            bottomLeftCDTRouting.RoutingLines.Add(new CDTRoutingLine(leftX, rightY, panelZ, 0));

            double rightX = maxX - courtesyCutOffset - radius;
            rightY = maxY - courtesyCutOffset - courtesyCutDiameter;

            var bottomRightCDTRouting = new CDTRouting(rightX, rightY, panelZ + sheathingThickness);
            bottomRightCDTRouting.RoutingLines.Add(new CDTRoutingLine(rightX, rightY, panelZ, -radius));
            bottomRightCDTRouting.RoutingLines.Add(new CDTRoutingLine(rightX, rightY, panelZ, 0));


            rightX = maxX - courtesyCutOffset - radius;
            leftY = minY + courtesyCutOffset;

            var topRightCDTRouting = new CDTRouting(rightX, leftY, panelZ + sheathingThickness);

            topRightCDTRouting.RoutingLines.Add(new CDTRoutingLine(rightX, leftY, panelZ, -radius));
            topRightCDTRouting.RoutingLines.Add(new CDTRoutingLine(rightX, leftY, panelZ, 0));

            var cdtRouts = new List<CDTRouting>();
            cdtRouts.Add(topLeftCDTRouting);
            cdtRouts.Add(bottomLeftCDTRouting);
            cdtRouts.Add(bottomRightCDTRouting);
            cdtRouts.Add(topRightCDTRouting);
            return cdtRouts;
        }

        /// <summary>
        /// Shrinks the opening bounds by the offset, then builds each corner from a vertical
        /// rectangle (width by length) and a horizontal leg (length minus width by width). The two
        /// horizontal legs on the minY side are added only when the bottom is cut.
        /// </summary>
        private List<CDTRouting> GenerateOpeningCourtesySlot(IOutputOpeningHole openingHole, bool isDoorway, bool isCutBottomDoorway, double panelZ, double sheathingThickness, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth)
        {
            var polygon = new PolygonN(openingHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
            polygon.CalcBounds(out var minX, out var maxX, out var minY, out var maxY);

            minX += courtesyCutOffset;
            minY += courtesyCutOffset;
            maxX -= courtesyCutOffset;
            maxY -= courtesyCutOffset;

            List<CDTRouting> cdtRoutingLines = new List<CDTRouting>();

            //Top-left corner
            cdtRoutingLines.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));

            //Bottom-left corner
            cdtRoutingLines.Add(CreateRectangleRouting(minX, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));
            // Horizontal leg of the maxY/minX corner, starting just right of the vertical
            // rectangle. Example: width 1 and length 4 give a 3 by 1 strip.
            cdtRoutingLines.Add(CreateRectangleRouting(minX + courtesyCutWidth, maxY - courtesyCutWidth, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));

            //Bottom-right corner
            cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutLength, maxY - courtesyCutWidth, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));
            // Vertical part of the maxY/maxX corner, aligned so its bottom meets maxY.
            cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutWidth, maxY - courtesyCutLength, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));

            //Top-right corner
            cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));

            // If not a door way or we do want to cut the bottom of doorways
            if (!isDoorway || (isDoorway & isCutBottomDoorway))
            {
                // Horizontal legs along minY for the two remaining corners, left off for uncut
                // doorway bottoms.
                cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));
            }

            return cdtRoutingLines;
        }

        /// <summary>
        /// Starts at (minX, minY), goes to minY + height, across to minX + width, and down to minY.
        /// The path closes back to the start only when isRoutBottom is set. Routing lines run at
        /// panelZ, and the entry Z is the sheathing top.
        /// </summary>
        private CDTRouting CreateRectangleRouting(double minX, double minY, double width, double height, double panelZ, double sheathingThickness, bool isRoutBottom = true)
        {
            CDTRouting cdtRouting = new CDTRouting(minX, minY, (panelZ + sheathingThickness));
            cdtRouting.RoutingLines.Add(new CDTRoutingLine(minX, minY, panelZ,0));
            cdtRouting.RoutingLines.Add(new CDTRoutingLine(minX, minY + height, panelZ, 0));
            cdtRouting.RoutingLines.Add(new CDTRoutingLine(minX + width, minY + height, panelZ,0));
            cdtRouting.RoutingLines.Add(new CDTRoutingLine(minX + width, minY, panelZ, 0));
            if(isRoutBottom)
                cdtRouting.RoutingLines.Add(new CDTRoutingLine(minX, minY, panelZ, 0));
            return cdtRouting;
        }

        /// <summary>
        /// A circle routing is an entry at the centre above the sheathing followed by two lines at
        /// panelZ. The first carries minus the radius and the second carries zero.
        /// </summary>
        private CDTRouting CreateCircleRouting(double centerX, double centerY, double radius, double panelZ, double sheathingThickness )
        {
            CDTRouting cdtRouting = new CDTRouting(centerX, centerY, (panelZ + sheathingThickness))
            {
                RoutingLines =
                {
                    new CDTRoutingLine(centerX, centerY, panelZ, -radius),
                    new CDTRoutingLine(centerX, centerY, panelZ, 0)
                }
            };

            return cdtRouting;
        }
        
        /// <summary>
        /// Insets the bounds by the offset, then branches on whether safetyCutBottomHeight exceeds
        /// minY by more than the cut length. If it does, L-shaped corners are cut along minY.
        /// Otherwise two flat rectangles are cut at the minY corners. Both branches add a
        /// full-width rectangle starting at Y equal to safetyCutBottomHeight.
        /// </summary>
        private List<CDTRouting> GenerateOpeningCourtesySafety(IOutputOpeningHole openingHole, double panelZ, double sheathingThickness, float courtesyCutOffset, float courtesyCutLength, float courtesyCutWidth, float safetyCutBottomHeight)
        {
            var polygon = new PolygonN(openingHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
            polygon.CalcBounds(out var minX, out var maxX, out var minY, out var maxY);

            minX += courtesyCutOffset;
            maxX -= courtesyCutOffset;
            maxY -= courtesyCutOffset;
            minY += courtesyCutOffset;

            List<CDTRouting> cdtRoutingLines = new List<CDTRouting>();
            var safedCutBottomHeight = maxY - safetyCutBottomHeight;
            if ((safetyCutBottomHeight - minY) > courtesyCutLength)
            {
                cdtRoutingLines.Add(CreateRectangleRouting(minX, minY, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(minX, safetyCutBottomHeight, maxX - minX, safedCutBottomHeight, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutWidth, minY, courtesyCutWidth, courtesyCutLength, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(minX + courtesyCutWidth, minY, courtesyCutLength - courtesyCutWidth, courtesyCutWidth, panelZ, sheathingThickness));
            }
            else
            {
                cdtRoutingLines.Add(CreateRectangleRouting(minX, minY, courtesyCutLength, courtesyCutWidth, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(minX, safetyCutBottomHeight, maxX - minX, safedCutBottomHeight, panelZ, sheathingThickness));
                cdtRoutingLines.Add(CreateRectangleRouting(maxX - courtesyCutLength, minY, courtesyCutLength, courtesyCutWidth, panelZ, sheathingThickness));
            }

            return cdtRoutingLines;
        }

        /// <summary>
        /// Collects auxiliary obstructions from every tier-one assembly and routes those whose
        /// label contains "Receptacle" (case-sensitive). Rectangles are routed along their bounding
        /// box; circles are routed as circle routings. Other shapes are ignored.
        /// </summary>
        private List<CDTRouting> CreateRoutingForReceptacle( IOutputWallPanelRecord panelRecord, double sheathingThickness, double panelZ)
        {
            //1.Collect all Receptacle obstructions
            var componentList = panelRecord.GetWallTierOneComponentList();
            var obstructionList = componentList.SelectMany(a => a.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()).Where(a => a.Function == ObstructionFunction.Auxiliary);

            //2.Create cut for Receptacle
            List<CDTRouting> cdtRoutings = new List<CDTRouting>();
            foreach (var obstruction in obstructionList)
            {
                if (!string.IsNullOrWhiteSpace(obstruction.Label) && obstruction.Label.Contains("Receptacle"))
                {
                    if (obstruction.Shape == ObstructionShape.Rectangle)
                    {
                        // Bounding box of the obstruction polygon, so even a rotated rectangle is
                        // routed axis-aligned.
                        var minX = obstruction.Polygon.Select(p => p.X).Min();
                        var minY = obstruction.Polygon.Select(p => p.Y).Min();
                        var maxX = obstruction.Polygon.Select(p => p.X).Max();
                        var maxY = obstruction.Polygon.Select(p => p.Y).Max();

                        var cdtRouting = CreateRectangleRouting(minX, minY, maxX - minX, maxY - minY, panelZ, sheathingThickness);
                        cdtRoutings.Add(cdtRouting);
                    }
                    else if (obstruction.Shape == ObstructionShape.Circle)
                    {
                        //In LormeNix2020 Circular shape is represented by an array of two points. 
                        //For each circular shape, the first point is the center of the shape, the second point is a point on the circumference. 
                        var centerPoint = obstruction.Polygon.First();
                        var radiusPoint = obstruction.Polygon.Last();
                        var cut2 = CreateCircleRouting(centerPoint.X, centerPoint.Y, radiusPoint.X, panelZ, sheathingThickness);
                        cdtRoutings.Add(cut2);
                    }
                }
            }
            return cdtRoutings;
        }
    }
}
