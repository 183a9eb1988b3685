/*
 * Builds the content of one CDT output file from either a wall panel record or a floor panel
 * record, then writes it as a fixed sequence of semicolon-terminated sections ending in "EOF;".
 * The wall constructor creates the plates, file header, panel, toprail identification and optional
 * stacking data, then derives nailing lines and framing stations from member geometry. The floor
 * constructor reorients the record, adds dummy plates for version 3 and takes its nailing lines
 * from the floor panel. Framing stations collect in one shared list: the two Nail overloads and
 * NailFlatMembersV3 add to it, and NailHeader later reads entries back by member id. The stud
 * nails must therefore exist before the header pass runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT
{
    /// <summary>
    /// Holds every section of one panel's output. All state is filled during construction; after
    /// that, only Write and the property getters use it.
    /// </summary>
    public class CDTJob
    {
        /// <summary>
        /// Stays null when the validator reports a failed conversion, because both constructors
        /// return before creating it.
        /// </summary>
        private CDTFileHeader _fileHeader;
        /// <summary>
        /// The single top plate returned through the out parameter of GenerateTopPlateList.
        /// Framing, drilling and the toprail identification use it, while _topPlateList holds every
        /// top plate for output and for the header height.
        /// </summary>
        private CDTPlate _topPlate;
        private readonly List<CDTPlate> _topPlateList = new List<CDTPlate>();
        private CDTPlate _bottomPlate;
        private readonly List<CDTPlate> _bottomPlateList = new List<CDTPlate>();
        private CDTPanel _panel;
        private CDTFloorPanel _floorPanel;
        /// <summary>
        /// Not readonly because the wall constructor swaps in an empty list when framing station
        /// generation throws.
        /// </summary>
        private List<CDTFramingStation> _framingStations = new List<CDTFramingStation>();
        /// <summary>
        /// Set only by the wall constructor. Write skips the PANEL_IDENTIFICATION_TOPRAIL section
        /// while this is null, as it is for floors.
        /// </summary>
        private CDTPanelIdentificationToprail _panelIdenificationToprail;
        /// <summary>
        /// Null unless stacking is enabled, the job has bundles and the record carries bundle data.
        /// Write skips PANEL_STACKER when it is null.
        /// </summary>
        private CDTStackingData _stackingData;
        /// <summary>
        /// The floor constructor replaces this list with the floor panel's own NailingLines list
        /// instead of copying into it.
        /// </summary>
        private List<CDTNailingLine> _nailingLineList = new List<CDTNailingLine>();
        private readonly CDTScheme _scheme;

        /// <summary>
        /// Compared against CDTMember.Type to pick out the header members used for header nailing.
        /// </summary>
        private const string HEADER = "Header";
        private const string HEADER_TOP_NAILER = "Header Top Nailer";

        /// <summary>
        /// The order matters. The plates and _panel must exist before HandleNailingLines and
        /// HandleFramingStations, because both read them.
        /// </summary>
        public CDTJob(IOutputWallPanelRecord panelRecord, CDTScheme scheme, JobObj jobObj, CDTValidator validator, string designSoftware)
        {
            _scheme = scheme;

            var list = panelRecord.GetAssemblyAllMemberList();
            // Both plate generators run before the validator check, so the plate lists and the
            // primary plates are filled even when conversion later counts as failed.
            _topPlateList.AddRange(CDTPlate.GenerateTopPlateList(list, panelRecord, scheme, validator, out _topPlate));
            _bottomPlateList.AddRange(CDTPlate.GenerateBottomPlateList(list, panelRecord, scheme, validator, out _bottomPlate));

            // An early return leaves the header, panel, toprail identification, nailing lines and
            // framing stations unset. Only the plate fields hold values.
            if (validator.ConvertResult != ConvertResult.Success)
                return;

            // The highest MaxY over all top plates, not just the primary one, is the height handed
            // to the file header.
            var maxTopPlateHeigth = _topPlateList.Max(p => p.MaxY);

            _fileHeader = new CDTFileHeader(panelRecord, maxTopPlateHeigth, designSoftware, _scheme);
            _panel = new CDTPanel(panelRecord, _topPlate, _bottomPlate, _scheme, validator);
            _panelIdenificationToprail = new CDTPanelIdentificationToprail(_topPlate, panelRecord.NameExternal);
            _stackingData = null;
            // The pattern match both tests and casts. A wall record that lacks bundle data simply
            // gets no stacker section, even when the scheme asks for one.
            if (_scheme.AddStackingData && jobObj.Bundles.Count > 0 && panelRecord is IOutputWallPanelBundleDataRecord wallPanelBundleDataRecord)
            {
                _stackingData = new CDTStackingData(wallPanelBundleDataRecord, jobObj);
            }
            
            // Uses _panel and both plate lists, so it has to follow their creation above.
            HandleNailingLines(panelRecord, scheme, validator);

            // Any exception from framing generation discards every station added so far and only
            // records a warning. The job is still produced, with an empty FRAMING_STATION section.
            try
            {
                HandleFramingStations(panelRecord);
            }
            catch
            {
                _framingStations = new List<CDTFramingStation>();
                validator.NotifyWarning("The framing station generate failed.");
            }
        }

        /// <summary>
        /// A floor panel has no CDTPanel, toprail identification, stacking data or framing
        /// stations. Those fields stay at their defaults, and Write skips or leaves empty their
        /// sections.
        /// </summary>
        public CDTJob(IOutputFloorPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator, string designSoftware)
        {
            _scheme = scheme;

            // The record is reoriented only when the validator accepts it. An invalid record keeps
            // its original form and is expected to make ConvertResult fail below.
            if (validator.IsIOutputFloorPanelRecordValid(panelRecord))
            {
                panelRecord = CDTHelper.ConvertFloorToCDTDirection(panelRecord as OutputFloorPanelRecord);
            }

            if (validator.ConvertResult != ConvertResult.Success)
                return;

            _fileHeader = new CDTFileHeader(panelRecord, designSoftware, _scheme);

            // Only version 3 gets dummy plates. For other versions _topPlate and _bottomPlate stay
            // null, so Write omits PANEL_CUT, and PanelCutList must not be read.
            if (_scheme.Version == CDTVersion.VERSION_3)
            {
                var topPlate = CDTPlate.GenerateDummyTopPlate(panelRecord);
                _topPlate = topPlate;
                _topPlateList.Add(topPlate);
                var bottomPlate = CDTPlate.GenerateDummyBottomPlate(panelRecord);
                _bottomPlate = bottomPlate;
                _bottomPlateList.Add(bottomPlate);
            }
                

            _floorPanel = new CDTFloorPanel(panelRecord, _scheme);
            // This shares the floor panel's list by reference, so Write outputs exactly the
            // nailing lines that CDTFloorPanel produced.
            _nailingLineList = _floorPanel.NailingLines;
        }

        public CDTFileHeader FileHeader
        {
            get { return _fileHeader; }
        }

        public CDTPlate TopPlate
        {
            get { return _topPlate; }
        }

        public CDTPlate BottomPlate
        {
            get { return _bottomPlate; }
        }

        public CDTPanel Panel
        {
            get { return _panel; }
        }

        public List<CDTFramingStation> FramingStations
        {
            get { return _framingStations; }
        }

        public CDTStackingData StackingData
        {
            get { return _stackingData; }
        }

        public List<CDTNailingLine> NailingLineList
        {
            get { return _nailingLineList; }
        }

        /// <summary>
        /// Builds a new list on every read: the top plate's cuts followed by the bottom plate's
        /// cuts. Both primary plates must be non-null.
        /// </summary>
        public List<CDTPanelCut> PanelCutList
        {
            get
            {
                var panelCuts = new List<CDTPanelCut>();
                panelCuts.AddRange(_topPlate.PanelCutList);
                panelCuts.AddRange(_bottomPlate.PanelCutList);
                return panelCuts;
            }
        }

        /// <summary>
        /// Keeps only those assembly features that are nailing line records. Other feature types
        /// are ignored.
        /// </summary>
        private IEnumerable<IOutputNailingLineRecord> GetNailingLines(IOutputWallPanelRecord panelRecord)
        {
            return panelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>();
        }

        /// <summary>
        /// A non-empty source is handled by the first scheme flag that is set, in this order:
        /// include all lines, sheathing as designed, or predefined sheathing sizes. If none of
        /// these flags is set, no nailing line is added.
        /// </summary>
        private void HandleNailingLines(IOutputWallPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator)
        {
            IEnumerable<IOutputNailingLineRecord> nailingLineList = new List<IOutputNailingLineRecord>();

            var nailLines = GetNailingLines(panelRecord);

            // With no nailing records at all, a warning is raised and nothing is added, whatever
            // the scheme flags say.
            if (nailLines == null || nailLines.Count() == 0)
            {
                nailLines = new List<IOutputNailingLineRecord>();
                validator.NotifyWarning("The nailing information is null or empty.");
            }
            else if (scheme.IsIncludeNailLines)
            {
                nailingLineList = nailLines;
            }
            else if (scheme.IsSheathingDesignAsDesigned)
            {
                // In the as-designed mode, lines are filtered against the base member records of
                // every panel member and of every top and bottom plate, not only the primary
                // plates.
                var baseMemberList = _panel.GetAllMembers().SelectMany(m => m.BaseMemberRecords).ToList();
                baseMemberList.AddRange(_topPlateList.SelectMany(tp => tp.BaseMemberList));
                baseMemberList.AddRange(_bottomPlateList.SelectMany(bp => bp.BaseMemberList));
                nailingLineList = WallUtils.FilterNailingLines(nailLines, baseMemberList);
            }
            else if (scheme.IsSheathingDesignPredefinedSizes)
            {
                // In the predefined-sizes mode, only the panel's sheathing base members are used
                // to filter the lines.
                nailingLineList = CDTHelper.FilterNailingLinesOverSheathing(nailLines, _panel.Sheathings.SelectMany(m => m.BaseMemberRecords));
            }

            // Each kept record is wrapped with the scheme and appended. The floor constructor
            // never reaches this method.
            foreach (var nailingLine in nailingLineList)
            {
                _nailingLineList.Add(new(nailingLine, scheme));
            }
        }

        /// <summary>
        /// Works in four passes: vertical members, flat members (version 3 only), beam pocket
        /// subassemblies, then headers. The header pass comes last because NailHeader looks up the
        /// stations already added for jack studs and shared studs.
        /// </summary>
        private void HandleFramingStations(IOutputWallPanelRecord panelRecord)
        {
            var componentMembers = _panel.GetAllMembers();
            // These are the panel's X extents across all members. They feed the IsBetween test
            // that decides which vertical members get nailed.
            double minX = componentMembers.Min(m => m.MinX);
            double maxX = componentMembers.Max(m => m.MaxX);
            // Headers are recognised only by an exact Type string match against the two constants.
            var memberHeaders = componentMembers
                                .Where(m => new List<string> { HEADER, HEADER_TOP_NAILER }.Contains(m.Type))
                                .ToList();

            // Get all Flat members which assemble v3 formula
            var flatMemberList = new List<CDTMember>();
            // Handle for the Main part
            var openingAssemblies = panelRecord.GetWallTierOneComponentList().OfType<IOutputWallOpeningRecord>();

            foreach (var member in componentMembers)
            {
                // In version 3, flat members are set aside and nailed together by
                // NailFlatMembersV3. In other versions, flat members skip this loop entirely,
                // because only vertical members are handled here.
                if (_scheme.Version == CDTVersion.VERSION_3 && member.IsFlat)
                {
                    flatMemberList.Add(member);
                }
                else if (member.IsVertical)
                {
                    // A vertical member is nailed when it is longer than the scheme's required
                    // length, or when IsBetween reports that either X end is not between the panel
                    // extents. Other vertical members get no stations.
                    if (CDTHelper.IsMemberLongerThanRequiredLength(member, _scheme) ||
                        !member.MinX.IsBetween(minX, maxX) ||
                        !member.MaxX.IsBetween(minX, maxX))
                    {
                        var aboveMemberExist = false;
                        var belowMemberExist = false;

                        // If a Member is BelowOtherMembers or AboveOtherMembers, then we should not nail to the top or bottom plate
                        var openingAssembly = CDTHelper.GetOpeningRecordContainCDTMember(member, openingAssemblies);
                        if (openingAssembly != null)
                        {
                            var verticalMemberList = openingAssembly.MemberList.Where(m => CDTHelper.IsMemberVertical(m));
                            // The names cross over: if this member sits below other verticals of
                            // its opening, something is above it, so top nailing is blocked. The
                            // reverse holds for the bottom.
                            aboveMemberExist = CDTHelper.IsMemberBelowOtherVerticalMembers(member, verticalMemberList);
                            belowMemberExist = CDTHelper.IsMemberAboveOtherVerticalMembers(member, verticalMemberList);
                        }

                        if (CDTHelper.IsMemberMeetMinimumThickness(member, _topPlate, _scheme))
                        {
                            // The distance returned here becomes the station's X position (xBegin)
                            // in Nail.
                            var distanceToNail = CDTHelper.GetDistanceToNail(member, _topPlate);
                            
                            var memberBelowHeader = CDTHelper.MemberBelowHeader(member, memberHeaders, _topPlate);
                            // When header nails are enabled and a header lies above the member,
                            // the header branch takes over. If another vertical then blocks the
                            // top, no top nail is made, and the plate-touch branch is not tried
                            // either.
                            if (!_scheme.ExcludeHeaderNails && (memberBelowHeader != null))
                            {
                                if (!aboveMemberExist)
                                {
                                    // The Z range is the narrower of the two parts. For example, a
                                    // header span X=10, Y=50 (width 40) under a member 90 thick
                                    // gives nails over Z 10 to 50. A member 30 thick uses its own
                                    // MinZ to MaxZ instead.
                                    if (member.Thickness.IsGreaterThan(memberBelowHeader.Y - memberBelowHeader.X))
                                    {
                                        Nail(member, _topPlate.MaxY, true, distanceToNail, memberBelowHeader.X, memberBelowHeader.Y);
                                    }
                                    else
                                    {
                                        Nail(member, _topPlate.MaxY, true, distanceToNail, member.MinZ, member.MaxZ);
                                    }
                                }
                            }
                            else if (CDTHelper.IsMemberTouchTopPlate(member, _topPlate))
                            {
                                // The same rule applies against the top plate's own Z thickness
                                // when the member reaches the plate directly.
                                if (member.Thickness.IsGreaterThan(_topPlate.MaxZ - _topPlate.MinZ))
                                {
                                    Nail(member, _topPlate.MaxY, true, distanceToNail, _topPlate.MinZ, _topPlate.MaxZ);
                                }
                                else
                                {
                                    Nail(member, _topPlate.MaxY, true, distanceToNail, member.MinZ, member.MaxZ);
                                }
                            }
                        }

                        // This mirrors the top plate logic for the bottom plate. Stations sit at
                        // the bottom plate's MinY with isNailedOnTop false.
                        if (CDTHelper.IsMemberMeetMinimumThickness(member, _bottomPlate, _scheme))
                        {
                            var distanceToNail = CDTHelper.GetDistanceToNail(member, _bottomPlate);

                            var memberAboveHeader = CDTHelper.MemberAboveHeader(member, memberHeaders, _bottomPlate);
                            if (!_scheme.ExcludeHeaderNails && (memberAboveHeader != null))
                            {
                                if (!belowMemberExist)
                                {
                                    if (member.Thickness.IsGreaterThan(memberAboveHeader.Y - memberAboveHeader.X))
                                    {
                                        Nail(member, _bottomPlate.MinY, false, distanceToNail, memberAboveHeader.X, memberAboveHeader.Y);
                                    }
                                    else
                                    {
                                        Nail(member, _bottomPlate.MinY, false, distanceToNail, member.MinZ, member.MaxZ);
                                    }
                                }
                            }
                            else if (CDTHelper.IsMemberTouchBottomPlate(member, _bottomPlate))
                            {
                                if (member.Thickness.IsGreaterThan(_bottomPlate.MaxZ - _bottomPlate.MinZ))
                                {
                                    Nail(member, _bottomPlate.MinY, false, distanceToNail, _bottomPlate.MinZ, _bottomPlate.MaxZ);
                                }
                                else
                                {
                                    Nail(member, _bottomPlate.MinY, false, distanceToNail, member.MinZ, member.MaxZ);
                                }
                            }
                        }
                    }
                }
            }

            // Need to handle Flat members
            if (flatMemberList.Count() > 0)
            {
                NailFlatMembersV3(flatMemberList, memberHeaders, openingAssemblies);
            }

            // Beam pocket subassemblies are found by name prefix. Only those containing a fake
            // member get a single nail per touched plate, through the five-argument Nail overload.
            foreach (var component in _panel.Components)
            {
                if (component is CDTSubassembly && component.Name.StartsWith("Beampocket+DM"))
                {
                    if (component.Members.Any(m => m.IsFake))
                    {
                        // One member is picked relative to the bottom plate, and that same member
                        // is also checked against the top plate below.
                        var member = CDTHelper.GetFurthestMemberToNail(component, _bottomPlate);

                        if (CDTHelper.IsMemberTouchBottomPlate(member, _bottomPlate))
                        {
                            var distanceToNail = CDTHelper.GetDistanceToNail(member, _bottomPlate);
                            // The argument order differs from the six-argument overload: X is the
                            // nail distance, Y is the plate edge and Z is the member's MinZ.
                            this.Nail(member, distanceToNail, _bottomPlate.MinY, member.MinZ, false);
                        }

                        if (CDTHelper.IsMemberTouchTopPlate(member, _topPlate))
                        {
                            var distanceToNail = CDTHelper.GetDistanceToNail(member, _topPlate);
                            this.Nail(member, distanceToNail, _topPlate.MaxY, member.MinZ, true);
                        }
                    }
                }
            }


            // Nail header
            if (!_scheme.ExcludeHeaderNails)
            {
                // Only headers inside an opening that touch the top plate are nailed. Headers
                // outside openings get no header stations.
                foreach (var memberHeader in memberHeaders)
                {
                    var openingAssembly = CDTHelper.GetOpeningRecordContainCDTMember(memberHeader, openingAssemblies);
                    if (openingAssembly != null)
                    {
                        var verticalMemberList = openingAssembly.MemberList.Where(m => CDTHelper.IsMemberVertical(m));
                        if (verticalMemberList != null && CDTHelper.IsMemberTouchTopPlate(memberHeader, _topPlate))
                        {
                            NailHeader(memberHeader, panelRecord.StudSpacing, (IEnumerable<IOutputMemberRecord>)verticalMemberList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Beside members are the opening's vertical members that are neither jack studs nor king
        /// studs. If there are none, nails are spread across the span between the jack studs.
        /// Otherwise the header is nailed only where it shares a beside member.
        /// </summary>
        private void NailHeader(CDTMember header, double studSpacing, IEnumerable<IOutputMemberRecord> verticalMemberList)
        {
            var besideMemberList = verticalMemberList.Where(m => !CDTHelper.IsJackStud(m) && !CDTHelper.IsKingStud(m));
            var sharedMemberList = CDTHelper.GetMembersSharedWithHeader(header, besideMemberList);
            var headerBeginZ = header.MinZ;
            var headerEndZ = header.MaxZ;

            if (!besideMemberList.Any())
            {
                var jackStudList = verticalMemberList.Where(m => CDTHelper.IsJackStud(m)).OrderBy(m => m.Points.Min(p => p.X));
                var leftFramingStation = default(double);
                var rightFramingStation = default(double);

                var headerBeginX = header.MinX;
                var headerEndX = header.MaxX;
                var leftJackStud = jackStudList.FirstOrDefault();
                if (leftJackStud != null)
                {
                    // The span edges come from stations already created for the jack studs: the
                    // left stud's last station and the right stud's first station. Without a jack
                    // stud, the header's own MinX or MaxX is used.
                    leftFramingStation = this._framingStations.LastOrDefault(f => f.MemberId == leftJackStud.MemberRecordId).XBegin;
                    headerBeginX = leftFramingStation;
                }
                var rightJackStud = jackStudList.LastOrDefault();
                if (rightJackStud != null)
                {
                    rightFramingStation = this._framingStations.FirstOrDefault(f => f.MemberId == rightJackStud.MemberRecordId).XBegin;
                    headerEndX = rightFramingStation;
                }

                // Nails run leftward from one stud spacing short of the right edge, stopping once
                // they reach the left edge. For example, begin 100, end 1000 and spacing 400 give
                // X 600 and 200; neither edge itself gets a nail.
                for (double twoX = headerEndX - studSpacing; twoX > headerBeginX; twoX -= studSpacing)
                {
                    Nail(header, _topPlate.MaxY, true, twoX, headerBeginZ, headerEndZ);
                }
            }
            else
            {
                // If beside members exist but none is shared with the header, the header gets no
                // stations.
                if (sharedMemberList.Any())
                {
                    foreach (var memberShared in sharedMemberList)
                    {
                        var framingStation = _framingStations.FirstOrDefault(f => f.MemberId == memberShared.MemberRecordId);
                        // In version 3, the header's Z range is merged into the shared member's
                        // existing station, so no second station is added. Otherwise a new nail is
                        // placed at that station's X.
                        if (framingStation is CDTFramingStationV3 frameStationV3)
                        {
                            frameStationV3.ShareFramingStation(header, headerBeginZ, headerEndZ);
                        }
                        else
                        {
                            var memberSharedX = framingStation.XBegin;
                            Nail(header, _topPlate.MaxY, true, memberSharedX, headerBeginZ, headerEndZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Version 3 adds one station covering the whole Z range. Other versions expand the call
        /// into individual nails of the scheme's NailLength: spread along X for flat members, or
        /// along Z at the given xBegin for other members.
        /// </summary>
        private void Nail(CDTMember member, double yBegin, bool isNailedOnTop, double xBegin, double beginZ, double endZ)
        {
            if (_scheme.Version == CDTVersion.VERSION_3)
            {
                _framingStations.Add(new CDTFramingStationV3(xBegin, yBegin, beginZ, endZ - beginZ, member.IsFlat, member.MemberId));
            }
            else
            {
                if (member.IsFlat)
                {
                    // Flat members are nailed at mid-thickness. Their X positions come from the
                    // member itself, so xBegin, beginZ and endZ are not used in this branch.
                    var zBegin = member.MinZ + member.Thickness / 2;
                    var memberBeginX = member.MinX + _scheme.OffsetFromEdge;
                    var memberEndX = member.MaxX - _scheme.OffsetFromEdge;
                    // The nail count depends on the member's full X length. The spread range is
                    // then inset by OffsetFromEdge at both ends.
                    var nailNumber = CDTHelper.GetNumberOfNail(member.MaxX - member.MinX, _scheme);

                    if (nailNumber == 1)
                    {
                        // A single nail goes at the centre of the member's full X extent, not the
                        // inset range.
                        var middleX = (member.MaxX + member.MinX) / 2;
                        _framingStations.Add(new CDTFramingStationV4(middleX, yBegin, zBegin, _scheme.NailLength, isNailedOnTop, member.MemberId));
                        return;
                    }

                    // Nails are spaced evenly and include both inset ends. For example, MinX 0,
                    // MaxX 100, offset 10 and three nails give X 10, 50 and 90. If the two offsets
                    // exceed the length, the start lies past the end and no nail passes the range
                    // check.
                    double stepSizeX = (memberEndX - memberBeginX) / (nailNumber - 1);
                    var x = memberBeginX;

                    for (var i = 0; i < nailNumber; i++)
                    {
                        if (i > 0)
                        {
                            // A member narrower than MinimumLengthToNail keeps only its first
                            // nail.
                            if (member.Width.IsLessThan(_scheme.MinimumLengthToNail, doEpsilonCheck: true))
                                break;
                        }

                        // The epsilon comparisons keep the last step inside the range despite
                        // floating-point drift from repeatedly adding stepSizeZ or stepSizeX.
                        if (x.IsGreaterThanOrEqual(memberBeginX, doEpsilonCheck: true) && x.IsLessThanOrEqual(memberEndX, doEpsilonCheck: true))
                        {
                            _framingStations.Add(new CDTFramingStationV4(x, yBegin, zBegin, _scheme.NailLength, isNailedOnTop, member.MemberId));
                        }
                        x += stepSizeX;
                    }
                }
                else
                {
                    // This uses the same even spacing as the flat branch, applied along the given
                    // Z range at the fixed xBegin. A single nail goes at the centre of the
                    // unadjusted range.
                    var memberBeginZ = beginZ + _scheme.OffsetFromEdge;
                    var memberEndZ = endZ - _scheme.OffsetFromEdge;

                    var nailNumber = CDTHelper.GetNumberOfNail(endZ - beginZ, _scheme);

                    if (nailNumber == 1)
                    {
                        var middleZ = (endZ + beginZ) / 2;
                        _framingStations.Add(new CDTFramingStationV4(xBegin, yBegin, middleZ, _scheme.NailLength, isNailedOnTop, member.MemberId));
                        return;
                    }
                    double stepSizeZ = (memberEndZ - memberBeginZ) / (nailNumber - 1);
                    var z = memberBeginZ;

                    for (var i = 0; i < nailNumber; i++)
                    {
                        if (i > 0)
                        {
                            if (member.Width.IsLessThan(_scheme.MinimumLengthToNail, doEpsilonCheck: true))
                                break;
                        }

                        if (z.IsGreaterThanOrEqual(memberBeginZ, doEpsilonCheck: true) && z.IsLessThanOrEqual(memberEndZ, doEpsilonCheck: true))
                        {
                            _framingStations.Add(new CDTFramingStationV4(xBegin, yBegin, z, _scheme.NailLength, isNailedOnTop, member.MemberId));
                        }
                        z += stepSizeZ;
                    }
                }
            }
        }

        /// <summary>
        /// Adds exactly one station. Version 3 uses zBegin and the member thickness as the length.
        /// Other versions ignore zBegin and place the nail OffsetFromEdge above the member's MinZ.
        /// </summary>
        private void Nail(CDTMember member, double xBegin, double yBegin, double zBegin, bool isNailedOnTop)
        {
            if (_scheme.Version == CDTVersion.VERSION_3)
            {
                _framingStations.Add(new CDTFramingStationV3(xBegin, yBegin, zBegin, member.Thickness, member.IsFlat, member.MemberId));
            }
            else
            {
                var memberBeginZ = member.MinZ + _scheme.OffsetFromEdge;
                _framingStations.Add(new CDTFramingStationV4(xBegin, yBegin, memberBeginZ, _scheme.NailLength, isNailedOnTop, member.MemberId));
            }
        }

        /// <summary>
        /// First collects candidate top and bottom stations for each flat member in a local list.
        /// It then merges adjacent stations at the same X before appending them to
        /// _framingStations.
        /// </summary>
        private void NailFlatMembersV3(List<CDTMember> flatMembers, List<CDTMember> memberHeaders,
            IEnumerable<IOutputWallOpeningRecord> openingAssemblies)
        {
            var framingStations = new List<CDTFramingStationV3>();

            foreach (var member in flatMembers)
            {
                var aboveMemberExist = false;
                var belowMemberExist = false;

                {
                    // if a flat member is BelowOtherMembers or AboveOtherMembers, then we should not nail to the top or bottom plate
                    var openingAssembly = CDTHelper.GetOpeningRecordContainCDTMember(member, openingAssemblies);
                    if (openingAssembly != null)
                    {
                        var openingVerticalMembers = openingAssembly.MemberList.Where(m => CDTHelper.IsMemberVertical(m));
                        aboveMemberExist = CDTHelper.IsMemberBelowOtherVerticalMembers(member, openingVerticalMembers);
                        belowMemberExist = CDTHelper.IsMemberAboveOtherVerticalMembers(member, openingVerticalMembers);
                    }
                }

                var memberBeginX = member.MinX + _scheme.OffsetFromEdge;
                var memberEndX = member.MaxX - _scheme.OffsetFromEdge;
                int nailNumber;
                // "2X6" members get three nails and every other measurement gets two. For example,
                // MinX 0, MaxX 140 and offset 20 give X 20, 70 and 120 for a 2X6.
                if (member.Measurement == "2X6")
                {
                    nailNumber = 3;
                }
                else
                {
                    nailNumber = 2;
                }
                var stepSizeX = (memberEndX - memberBeginX) / (nailNumber - 1);
                var x = memberBeginX;

                var memberBelowHeader = CDTHelper.MemberBelowHeader(member, memberHeaders, _topPlate);
                var memberAboveHeader = CDTHelper.MemberAboveHeader(member, memberHeaders, _bottomPlate);
                for (int i = 0; i < nailNumber; i++)
                {
                    // Because && binds tighter than ||, touching the top plate is enough even when
                    // header nails are excluded. Either way, a vertical member above blocks the
                    // station.
                    if (!_scheme.ExcludeHeaderNails && (memberBelowHeader != null) ||
                        CDTHelper.IsMemberTouchTopPlate(member, _topPlate))
                    {
                        if (!aboveMemberExist)
                        {
                            framingStations.Add(new CDTFramingStationV3(x, _topPlate.MaxY, member.MinZ,
                                member.Thickness, member.IsFlat, member.MemberId));
                        }
                    }
                    // The bottom side follows the same rule, using the header below the member,
                    // the bottom plate's MinY and the belowMemberExist block.
                    if (!_scheme.ExcludeHeaderNails && (memberAboveHeader != null) ||
                        CDTHelper.IsMemberTouchBottomPlate(member, _bottomPlate))
                    {
                        if (!belowMemberExist)
                        {
                            framingStations.Add(new CDTFramingStationV3(x, _bottomPlate.MinY, member.MinZ,
                                member.Thickness, member.IsFlat, member.MemberId));
                        }
                    }
                    x += stepSizeX;
                }
            }


            {
                // Sorting by Y and then X puts stations that share an X next to each other within
                // the same plate edge, so the merge pass only has to compare neighbours.
                framingStations = framingStations.ToList().OrderBy(item => item.YBegin).ThenBy(item => item.XBegin).ToList();

                var tempCDTFramingStationList = new List<CDTFramingStationV3>();

                for (int i = 0; i < framingStations.Count; i++)
                {
                    var x = framingStations[i].XBegin;
                    var y = framingStations[i].YBegin;
                    var number = framingStations[i].Indexes;

                    // reach to the end
                    if (i == framingStations.Count - 1)
                    {
                        tempCDTFramingStationList.Add(new CDTFramingStationV3(x, y, number, framingStations[i].MemberId));
                        break;
                    }

                    var nextX = framingStations[i + 1].XBegin;

                    // when two framing station is occupied, we nail both of them all
                    if (x.IsEqual(nextX, doEpsilonCheck: true))
                    {
                        // Two neighbours at the same X become one station with the combined index
                        // "13" and the first station's MemberId. The second station is skipped.
                        tempCDTFramingStationList.Add(new CDTFramingStationV3(x, y, "13", framingStations[i].MemberId));
                        i++;
                        continue;
                    }

                    tempCDTFramingStationList.Add(new CDTFramingStationV3(x, y, number, framingStations[i].MemberId));
                }

                // The merged stations are appended after the stations already added for vertical
                // members.
                foreach (var framingStation in tempCDTFramingStationList.ToList())
                {
                    _framingStations.Add(framingStation);
                }
            }
        }

        /// <summary>
        /// Writes the specified job.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(CDTWriter writer)
        {
            // Sections are written in a fixed order, and the header and both plate lists are
            // always written. This requires the construction to have got past the validator check.
            _fileHeader.Write(writer);
            writer.WriteLine("");

            // Plates are ordered through helpers that receive the writer, so their order may
            // depend on the writer as well as on the plates.
            foreach (var plate in CDTHelper.SortTopPlate(_topPlateList, writer))
            {
                plate.Write(writer);
            }

            foreach (var plate in CDTHelper.SortBottomPlate(_bottomPlateList, writer))
            {
                plate.Write(writer);
            }

            writer.WriteLine("");

            if (_panel != null)
            {
                _panel.Write(writer);
            }

            if (_floorPanel != null)
            {
                _floorPanel.Write(writer);
            }

            // The FRAMING_STATION heading is written even when the list is empty, as it is for
            // floors or after a failed generation.
            writer.WriteLine($"FRAMING_STATION;");
            foreach (var fs in CDTFramingStation.SortFramingStation(_framingStations, writer))
            {
                fs.Write(writer);
            }

            writer.WriteLine("");

            if (_panelIdenificationToprail != null)
            {
                writer.WriteLine("PANEL_IDENTIFICATION_TOPRAIL;");
                _panelIdenificationToprail.Write(writer);
                writer.WriteLine("");
            }

            // Nailing lines are sorted by the values the writer converts, StartX and then StartY,
            // rather than by the raw doubles.
            var nailingLineList = _nailingLineList.OrderBy(n => writer.ConvertValue(n.StartX)).ThenBy(n => writer.ConvertValue(n.StartY));
            writer.WriteLine("NAILING_BOARD_OUTSIDE;");
            foreach (var nailingLine in nailingLineList)
            {
                nailingLine.Write(writer);
            }

            writer.WriteLine("");

            if (_panel != null)
            {
                // This whole block is wall-only, since _panel is null for floors. It relies on
                // both primary plates being set.
                writer.WriteLine("DRILLING_TOPRAIL;");
                foreach (var drilling in _topPlate.CircleDrillingList)
                {
                    drilling.Write(writer);
                }
                writer.WriteLine("");

                writer.WriteLine($"DRILLING_STUD;");
                foreach (var drilling in _panel.GetAllMembers().SelectMany(m => m.CircleDrillingList))
                {
                    drilling.Write(writer);
                }
                writer.WriteLine("");

                writer.WriteLine("DRILLING_BOTTOMRAIL;");
                foreach (var drilling in _bottomPlate.CircleDrillingList)
                {
                    drilling.Write(writer);
                }
                writer.WriteLine("");

                // Sheathing cuts are split by runtime type. SAW_LINE and MILLING_BOARD_OUTSIDE
                // headings appear only when cuts of that type exist.
                var sawLines = _panel.SheathingCuts.OfType<CDTSawLine>();
                if (sawLines.Any())
                {
                    writer.WriteLine("SAW_LINE;");
                    foreach (var sawLine in sawLines)
                    {
                        sawLine.Write(writer);
                    }
                }

                var millingBoards = _panel.SheathingCuts.OfType<CDTMillingBoard>();
                if (millingBoards.Any())
                {
                    writer.WriteLine("MILLING_BOARD_OUTSIDE;");
                    foreach (var millingBoard in millingBoards)
                    {
                        millingBoard.Write(writer);
                    }
                }

                // Routings are written without a section heading of their own. They follow
                // directly after any milling boards.
                var routings = _panel.SheathingCuts.OfType<CDTRouting>();
                if (routings.Any())
                {
                    foreach (var routing in routings)
                    {
                        routing.Write(writer);
                    }
                }

                writer.WriteLine("");
            }


            if (_stackingData != null)
            {
                writer.WriteLine($"PANEL_STACKER;");
                _stackingData.Write(writer);
                writer.WriteLine("");
            }

            // PANEL_CUT needs both primary plates, which floor jobs of versions other than 3 do
            // not have.
            if (_topPlate != null && _bottomPlate != null)
            {
                writer.WriteLine("PANEL_CUT;");

                // The later OrderByDescending becomes the primary key, and stable sorting keeps
                // the earlier Y order for ties. Cuts therefore come out by X descending, then Y
                // ascending: for example (5,2), (5,1), (3,0) prints (5,1), (5,2), (3,0).
                var panelCutList = PanelCutList.OrderBy(c => c.YPosition).OrderByDescending(c => c.XPosition);

                foreach (var panelCut in panelCutList)
                {
                    panelCut.Write(writer);
                }
                writer.WriteLine("");
            }

            // Every job ends with the EOF marker, whatever sections came before.
            writer.WriteLine("EOF;");
        }
    }
}
