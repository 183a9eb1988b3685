/*
 * Builds the CDT output for one floor panel from a floor panel record and writes it out. The
 * constructor converts the record to CDT direction, turns framing records into wood members and
 * decking records into decking, measures the panel's extents, and then collects nailing lines,
 * glue lines, perimeter and opening cuts, lifting point and obstruction routings and a centre of
 * gravity marking. Each of these is gated by the scheme's version and settings. The results are
 * held in the panel's lists, which Write later emits in a fixed section order. Write reads the
 * Header and ElementMeasurements, which the constructor sets only after conversion succeeds and at
 * least one member is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using LineSeg = LormeNix.ProductionShared.Geometry.LineSeg;

namespace LormeNix.Production.Output.CDT.Panels
{
    /// <summary>
    /// Floor form of CDTPanel. Framing and decking share one member list, while the generated
    /// plates are kept in their own lists.
    /// </summary>
    public class CDTFloorPanel : CDTPanel
    {
        /// <summary>
        /// Option strings for the scheme's floor perimeter and opening settings.
        /// NONE_OPTION_IN_STRING holds the same text as the "None" value that turns off opening and
        /// step routing.
        /// </summary>
        private const string NONE_OPTION_IN_STRING = "None";
        private const string USE_ROUT_LINES = "UseRoutLines";
        private const string USE_SAW_LINES = "SawLines";
        /// <summary>
        /// Stays null when the panel has no decking, and Write then skips the label.
        /// </summary>
        private CDTFloorLabel _floorLabel = null;
        /// <summary>
        /// Holds framing and decking together in the order the constructor adds them: all framing
        /// first, then all decking.
        /// </summary>
        private List<ICDTMember> _members = new List<ICDTMember>();
        private List<CDTNailingLine> _nailingLines = new List<CDTNailingLine>();
        /// <summary>
        /// Collects perimeter routings in UseRoutLines mode, plus opening, lifting point and
        /// obstruction routings in any perimeter mode. It is filled only for versions above V3.
        /// </summary>
        private List<CDTCutLine> _routingList = new List<CDTCutLine>();
        /// <summary>
        /// Filled only in SawLines perimeter mode, with one saw line per side of each merged
        /// decking boundary.
        /// </summary>
        private List<CDTSawLine> _sawList = new List<CDTSawLine>();
        /// <summary>
        /// Holds at most one entry, the centre of gravity marking.
        /// </summary>
        private List<CDTTextMarking> _textMarkings = new List<CDTTextMarking>();
        private List<CDTGlueLine> _glueLines = new List<CDTGlueLine>();
        /// <summary>
        /// The plate lists get one generated plate each for V3 and stay empty for other versions.
        /// </summary>
        private List<CDTPlate> _topPlateList = new List<CDTPlate>();
        private List<CDTPlate> _bottomPlateList = new List<CDTPlate>();

        /// <summary>
        /// Returns the live list, so changes to it change the panel.
        /// </summary>
        public List<ICDTMember> AllMembers => this._members;

        /// <summary>
        /// Filters _members again on each access and returns a new list, so adding to the result
        /// does not change the panel. CDTStudAngular members are included because they are stored
        /// as CDTWoodMember.
        /// </summary>
        public List<CDTWoodMember> Members => this._members.OfType<CDTWoodMember>().ToList<CDTWoodMember>();

        /// <summary>
        /// Also builds a new filtered list on each access. The constructor and Write call it
        /// several times.
        /// </summary>
        public List<CDTDecking> Deckings => this._members.OfType<CDTDecking>().ToList<CDTDecking>();

        public List<CDTPlate> TopPlates
        {
            get => this._topPlateList;
            protected set => this._topPlateList = value;
        }

        public List<CDTPlate> BottomPlates
        {
            get => this._bottomPlateList;
            protected set => this._bottomPlateList = value;
        }

        /// <summary>
        /// Framing comes first, then top plates, then bottom plates. The plates are not in
        /// _members, so this is the one view that counts them together with the framing.
        /// </summary>
        public List<ICDTMember> WoodMembers
        {
            get
            {
                List<ICDTMember> icdtMemberList = new List<ICDTMember>();
                icdtMemberList.AddRange((IEnumerable<ICDTMember>) this.Members);
                icdtMemberList.AddRange((IEnumerable<ICDTMember>) this.TopPlates);
                icdtMemberList.AddRange((IEnumerable<ICDTMember>) this.BottomPlates);
                return icdtMemberList;
            }
        }

        /// <summary>
        /// The validator is both an input and an output. Its ConvertResult decides whether the
        /// panel is built, and the constructor may lower it to ProductionWarning.
        /// </summary>
        public CDTFloorPanel(IOutputFloorPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator, string designSoftware)
          : base(scheme)
        {
            // Only a valid record is converted. An invalid one is left as is, and the
            // ConvertResult check below then decides whether to go on.
            if (validator.IsIOutputFloorPanelRecordValid(panelRecord))
                panelRecord = CDTHelper.ConvertFloorToCDTDirection(((object) panelRecord) as OutputFloorPanelRecord, validator);
            // When conversion fails the panel keeps empty lists and no Header.
            if (validator.ConvertResult != ConvertResult.Success)
                return;
            this.Header = new CDTFileHeader(panelRecord, designSoftware, this.Scheme);
            // Version V3 gets generated top and bottom plates. They are in WoodMembers, so
            // they count towards the panel's overall length.
            if (this.Scheme.Version == CDTVersion.V3)
            {
                CDTPlate floorTopPlate = CDTPlate.GenerateDummyTopPlate(panelRecord, scheme);
                this.TopPlates.Add(floorTopPlate);
                CDTPlate floorBottomPlate = CDTPlate.GenerateDummyBottomPlate(panelRecord, scheme);
                this.BottomPlates.Add(floorBottomPlate);
            }
            this.NameExternal = ((IOutputAssemblyRecord) panelRecord).NameExternal;
            IEnumerable<IOutputMemberRecord> allMembers = ((IOutputAssemblyRecord) panelRecord).GetAssemblyAllMemberList();
            List<CDTWoodMember> cdtWoodMemberList = new List<CDTWoodMember>();
            // Every record that is not floor decking is treated as framing here. Decking records
            // are handled in a second pass further down.
            foreach (IOutputMemberRecord bm in allMembers.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => !CDTHelper.IsFloorDecking(m))))
            {
                CDTWoodMember cdtWoodMember;
                // V3 uses plain wood members. Every later version uses the angular stud form
                // for the same records.
                if (this.Scheme.Version == CDTVersion.V3)
                {
                    IOutputMemberRecord baseMember = bm;
                    CDTScheme scheme1 = scheme;
                    cdtWoodMember = new CDTWoodMember(baseMember, scheme1);
                }
                else
                {
                    IOutputMemberRecord baseMember = bm;
                    CDTScheme scheme1 = this.Scheme;
                    cdtWoodMember = new CDTStudAngular(baseMember, scheme1);
                }
                cdtWoodMemberList.Add(cdtWoodMember);
            }
            // Holds the highest framing top. It stays zero when there is no framing, so decking in
            // a decking-only panel gets zero as its reference.
            CDTValue cdtValue = CDTValue.ZERO;
            if (cdtWoodMemberList.Count != 0)
            {
                this._members.AddRange((IEnumerable<ICDTMember>) cdtWoodMemberList);
                cdtValue = CDTValue.ZERO;
                // Adds the largest MaxZValue to zero. For framing tops of 235 and 240, the value
                // is 240.
                cdtValue += ((IEnumerable<CDTValue>) cdtWoodMemberList.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MaxZValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue))).FirstOrDefault<CDTValue>();
            }
            // When the scheme excludes all decking, no decking members, floor label, perimeter,
            // openings, lifting points, obstructions or centre of gravity marking are produced,
            // because all of them need decking.
            if (!this.Scheme.IsExcludeAllDecking)
            {
                foreach (IOutputMemberRecord baseMemberRecord in allMembers.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsFloorDecking(m))))
                {
                    CDTDecking cdtDecking = new CDTDecking(baseMemberRecord, cdtValue, this.Scheme);
                    this._members.Add((ICDTMember) cdtDecking);
                }
            }
            // Y and Z are pinned to zero, while MinX is measured from the members below.
            this.MinY = CDTValue.ZERO;
            this.MinZ = CDTValue.ZERO;
            // A panel with no members keeps its Header but never gets ElementMeasurements, and the
            // validator's result becomes a warning.
            if (this._members.Count == 0)
            {
                validator.ConvertResult = ConvertResult.ProductionWarning;
                validator.NotifyWarning("Save File Warning", string.Empty, string.Empty, "Some panels in this job contain no members. No output files will be generated for these panels.");
            }
            else
            {
                // Runs before the extents are taken, so they are read after any position and
                // thickness adjustment.
                this.AdjustMembersPosition();
                // With framing present, width and thickness come from the framing alone, so
                // decking above the framing does not add to the Thickness value measured here.
                if (this.Members.Count != 0)
                {
                    this.MinX = this.Members.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinXValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    // The maximum X includes the plates, while MinX comes from the members alone.
                    // With V3 dummy plates the length can therefore run past the framing.
                    CDTValue cdtValue1 = this.WoodMembers.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MaxXValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.OverallLength = cdtValue1 - this.MinX;
                    CDTValue cdtValue2 = this.Members.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MaxYValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    CDTValue cdtValue3 = this.Members.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinYValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.Width = cdtValue2 - cdtValue3;
                    CDTValue cdtValue4 = this.Members.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MaxZValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    CDTValue cdtValue5 = this.Members.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinZValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.Thickness = cdtValue4 - cdtValue5;
                }
                else
                {
                    // Decking-only panel: every extent comes from all members. For example,
                    // decking from Z 240 to 262 gives a Thickness of 22.
                    this.MinX = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MinXValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    CDTValue cdtValue1 = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MaxXValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.OverallLength = cdtValue1 - this.MinX;
                    CDTValue cdtValue2 = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MaxYValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    CDTValue cdtValue3 = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MinYValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.Width = cdtValue2 - cdtValue3;
                    CDTValue cdtValue4 = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MaxZValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    CDTValue cdtValue5 = this._members.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (m => m.MinZValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();
                    this.Thickness = cdtValue4 - cdtValue5;
                }
                // Built from the extents that were just set, so it has to follow them.
                this.ElementMeasurements = new CDTElementMeasurements(this, scheme);
                if (!CDTHelper.IsNullOrEmpty<CDTDecking>(this.Deckings))
                    this._floorLabel = new CDTFloorLabel(this.Deckings, this.NameExternal);
                // Nailing line features are filtered against the decking base records before any
                // nailing or glue lines are built from them.
                IEnumerable<IOutputNailingLineRecord> assemblyFeatures = CDTHelper.FilterNailingLinesOverSheathing(((IHasAssemblyFeatures) panelRecord).AssemblyFeatures.OfType<IOutputNailingLineRecord>(), (IEnumerable<IOutputMemberRecord>) this.Deckings.Select<CDTDecking, IOutputMemberRecord>((Func<CDTDecking, IOutputMemberRecord>) (m => m.BaseMemberRecord)), true);
                // MinZ was set to zero above, so this equals the framing top. For a framing top of
                // 240 it is 240.
                CDTValue testPlateBottomZPosition = this.MinZ + cdtValue;
                CDTValue testPlateTopZPosition = CDTValue.ZERO;
                // The decking top stays zero when there is no decking. Nailing lines, V4 glue
                // lines and the centre of gravity marking are all placed at this height.
                if (this._members.Any<ICDTMember>((Func<ICDTMember, bool>) (m => m is CDTDecking)))
                    testPlateTopZPosition = this.Deckings.Select<CDTDecking, CDTValue>((Func<CDTDecking, CDTValue>) (d => d.MaxZValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).FirstOrDefault<CDTValue>();

                // An index of zero turns fastener output off. Records typed "Glue Line" are always
                // left out here, because they are handled as glue lines below.
                if (this.Scheme.DeckingFastenerIndex != 0)
                {
                    foreach (IOutputNailingLineRecord nailingLineRecord in assemblyFeatures.Where<IOutputNailingLineRecord>((Func<IOutputNailingLineRecord, bool>) (l => l.NailType != "Glue Line")))
                        this._nailingLines.Add(new CDTNailingLine(nailingLineRecord, testPlateTopZPosition, (long) this.Scheme.DeckingFastenerIndex, scheme));
                }

                // Glue line records are merged by CombineGlueLines before any CDTGlueLine is
                // built, so one combined record yields one glue line.
                IEnumerable<IOutputNailingLineRecord> glueLineRecords = CDTHelper.CombineGlueLines(assemblyFeatures.Where<IOutputNailingLineRecord>((Func<IOutputNailingLineRecord, bool>) (l => l.NailType == "Glue Line")));
                if (scheme.GlueLineIndex > 0)
                {
                    // V4 places glue at the decking top and the versions after it the framing
                    // top. Versions before V4 get no glue lines.
                    if (scheme.Version == CDTVersion.V4)
                    {
                        foreach (IOutputNailingLineRecord glueLineR in glueLineRecords)
                            this._glueLines.Add(new CDTGlueLine(glueLineR, testPlateTopZPosition, (long)this.Scheme.GlueLineIndex, scheme));
                    }
                    else if (scheme.Version >= CDTVersion.V4)
                    {
                        // The exact V4 case is taken first, so this branch runs only for versions
                        // above V4.
                        foreach (IOutputNailingLineRecord glueLineR in glueLineRecords)
                            this._glueLines.Add(new CDTGlueLine(glueLineR, testPlateBottomZPosition, (long)this.Scheme.GlueLineIndex, scheme));
                    }
                }
                // Perimeter, opening, lifting point, obstruction and centre of gravity output
                // needs decking and a version newer than V3. Overlapping boards are merged
                // first, so each cut follows an outer boundary rather than single boards.
                if (this.Scheme.Version > CDTVersion.V3 && this.Deckings.Any<CDTDecking>())
                {
                    // Each decking's polygon is merged with those it overlaps. Two touching
                    // boards, for example, give a single boundary polygon, and every later cut
                    // uses these boundaries.
                    List<PolygonN> polygonNList = CDTHelper.MergePolygons(this.Deckings.Select<CDTDecking, PolygonN>((Func<CDTDecking, PolygonN>) (decking => CommonUtils.GetMemberPolygon(decking.BaseMemberRecord, true))));
                    if (this.Scheme.FloorPerimeter == "UseRoutLines")
                    {
                        // Each boundary is made counter-clockwise and has its collinear points
                        // removed. It then becomes one closed routing from the framing top to the
                        // decking top.
                        foreach (PolygonN boundaryPolygon in polygonNList)
                            this._routingList.Add((CDTCutLine) new CDTRectangleRoutingLine(CommonUtils.MakeCounterClockwise(boundaryPolygon).RemoveCollinearPoints(Tolerance.Distance), true, testPlateBottomZPosition, testPlateTopZPosition, null));
                    }
                    else if (this.Scheme.FloorPerimeter == "SawLines")
                    {
                        // Each side of every counter-clockwise boundary becomes a separate saw
                        // line. Any value other than UseRoutLines or SawLines produces no
                        // perimeter cut.
                        foreach (PolygonN boundaryPolygon in polygonNList)
                        {
                            foreach (LineSeg side in CommonUtils.MakeCounterClockwise(boundaryPolygon).Sides)
                                this._sawList.Add(new CDTSawLine(side, testPlateTopZPosition, testPlateBottomZPosition, CDTValue.ZERO, 0, scheme));
                        }
                    }
                    // Opening and step routings are added whatever the perimeter mode is.
                    this._routingList.AddRange((IEnumerable<CDTCutLine>) this.GenerateOpeningAndStepRoutingLines(polygonNList, panelRecord, testPlateBottomZPosition, testPlateTopZPosition));
                    if (this.Scheme.IsRoutLiftingPoints)
                    {
                        foreach (IOutputAssemblyObstructionRecord liftingPoint in ((IHasAssemblyFeatures) panelRecord).AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where<IOutputAssemblyObstructionRecord>((Func<IOutputAssemblyObstructionRecord, bool>) (o => o.IsLiftingPoint)))
                        {
                            if (liftingPoint.Shape == ObstructionShape.Slot)
                            {
                                // The slot length is the shape height plus the radius, and the
                                // rectangle is centred on the centre point in X. For ShapeHeight
                                // 100, Radius 20 and a centre at (500, 300), the length is 120,
                                // the start X is 440 and the start Y is 280, with ShapeWidth as
                                // the rectangle's width.
                                double slotLength = liftingPoint.ShapeHeight + liftingPoint.Radius;
                                double slotStartX = liftingPoint.CenterPoint.X - slotLength / 2.0;
                                double slotStartY = liftingPoint.CenterPoint.Y - liftingPoint.Radius;
                                CDTRectangleRoutingLine slotRouting = CDTRectangleRoutingLine.CreateRectangleRouting(slotStartX, slotStartY, slotLength, liftingPoint.ShapeWidth, testPlateBottomZPosition, testPlateTopZPosition, null, true);
                                this._routingList.Add((CDTCutLine) slotRouting);
                            }
                            else
                            {
                                // Any lifting point shape other than Slot is routed as a circle.
                                CDTCircleRoutingLine circleRouting = CDTCircleRoutingLine.GetCircleRoutLine(liftingPoint, testPlateBottomZPosition, testPlateTopZPosition, null);
                                this._routingList.Add((CDTCutLine) circleRouting);
                            }
                        }
                    }
                    if (this.Scheme.IsRoutObstructions)
                    {
                        // Only holes that are not lifting points are routed here. Lifting points
                        // are covered by the block above when lifting point routing is on.
                        foreach (IOutputAssemblyObstructionRecord obstruction in ((IHasAssemblyFeatures) panelRecord).AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where<IOutputAssemblyObstructionRecord>((Func<IOutputAssemblyObstructionRecord, bool>) (o => !o.IsLiftingPoint && o.ObstructionType == ObstructionType.Hole)))
                        {
                            if (obstruction.Shape == ObstructionShape.Circle)
                            {
                                obstruction.Polygon.First<Point2>();
                                CDTCircleRoutingLine circleRouting = CDTCircleRoutingLine.GetCircleRoutLine(obstruction, testPlateBottomZPosition, testPlateTopZPosition, null);
                                this._routingList.Add((CDTCutLine) circleRouting);
                            }
                            else
                            {
                                // Every non-circular hole gets a rectangle routing from
                                // GetObstructionRouting.
                                CDTRectangleRoutingLine obstructionRouting = CDTRectangleRoutingLine.GetObstructionRouting(obstruction, testPlateBottomZPosition, testPlateTopZPosition, null);
                                this._routingList.Add((CDTCutLine) obstructionRouting);
                            }
                        }
                    }
                    if (this.Scheme.MarkCenterOfGravity)
                    {
                        // Returns null when there is no centre of gravity or no boundary under the
                        // text, and in that case no marking is added.
                        CDTTextMarking markingCenterOfGravity = this.CreateCenterOfGravityMarking(panelRecord, polygonNList, testPlateTopZPosition);
                        if (markingCenterOfGravity != null)
                            this._textMarkings.Add(markingCenterOfGravity);
                    }
                }
            }
        }

        /// <summary>
        /// Sections are written in a fixed order: header, measurements, plates, framing, decking,
        /// label, nailing lines, glue lines, cuts, markings and, from V4 onwards, the end marker.
        /// Blank lines separate the groups.
        /// </summary>
        public override void Write(CDTWriter writer)
        {
            this.Header.Write(writer);
            this.ElementMeasurements.Write(writer);
            writer.WriteLine("");
            // Top plates are written before bottom plates, each list in the order returned by its
            // CDTHelper sort. These lists are empty unless the version is V3.
            IEnumerator<CDTPlate> enumerator1 = CDTHelper.SortTopPlate(this.TopPlates, writer).GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                    enumerator1.Current.Write(writer);
            }
            finally
            {
                enumerator1.Dispose();
            }
            IEnumerator<CDTPlate> enumerator2 = CDTHelper.SortBottomPlate(this.BottomPlates, writer).GetEnumerator();
            try
            {
                while (enumerator2.MoveNext())
                    enumerator2.Current.Write(writer);
            }
            finally
            {
                enumerator2.Dispose();
            }
            writer.WriteLine("");
            // Framing members are written between WriteSPB and WriteSPE in the order given by
            // SortMember. Decking follows after WriteSPE.
            this.WriteSPB(writer);
            IEnumerator<CDTWoodMember> enumerator3 = CDTHelper.SortMember(this.Members, writer).GetEnumerator();
            try
            {
                while (enumerator3.MoveNext())
                    enumerator3.Current.Write(writer);
            }
            finally
            {
                enumerator3.Dispose();
            }
            this.WriteSPE(writer);
            // Decking is written in the order it was added, which is the order of the record's
            // members.
            foreach (LormeNix.Production.Output.Sections.Members.CDTDecking deking in this.Deckings)
                deking.Write(writer);
            writer.WriteLine("");
            // The label is written only when decking exists.
            this._floorLabel?.Write(writer);
            writer.WriteLine("");
            // Nailing lines are ordered by start X, with start Y breaking ties. For example, lines
            // starting at (100, 50), (100, 20) and (50, 80) come out as (50, 80), (100, 20), (100,
            // 50).
            IOrderedEnumerable<CDTNailingLine> cdtNailingLines = this._nailingLines.OrderBy<CDTNailingLine, double>((Func<CDTNailingLine, double>) (n => n.StartXValue.ConvertedValue)).ThenBy<CDTNailingLine, double>((Func<CDTNailingLine, double>) (n => n.StartYValue.ConvertedValue));
            // The nailing heading is written even when there are no nailing lines.
            writer.WriteLine(NAILING_BOARD_OUTSIDE);
            IEnumerator<CDTNailingLine> enumerator4 = cdtNailingLines.GetEnumerator();
            try
            {
                while (enumerator4.MoveNext())
                    enumerator4.Current.Write(writer);
            }
            finally
            {
                enumerator4.Dispose();
            }
            // This matches the condition under which the constructor creates glue lines, so the
            // heading appears exactly when glue lines can exist.
            if (this.Scheme.GlueLineIndex > 0 && this.Scheme.Version >= CDTVersion.V4)
            {
                writer.WriteLine("");
                writer.WriteLine(GLUE_LINES);
            }
            // Glue lines use the same X-then-Y order as the nailing lines.
            IEnumerator<CDTGlueLine> enumerator5 = this._glueLines.OrderBy<CDTGlueLine, double>((Func<CDTGlueLine, double>)(n => n.StartXValue.ConvertedValue))
                .ThenBy<CDTGlueLine, double>((Func<CDTGlueLine, double>)(n => n.StartYValue.ConvertedValue)).GetEnumerator();
            try
            {
                while (enumerator5.MoveNext())
                    enumerator5.Current.Write(writer);
            }
            finally
            {
                enumerator5.Dispose();
            }
            writer.WriteLine("");
            // V3 panels never fill the routing or saw lists, so this block writes nothing for
            // them.
            if (this.Scheme.Version != CDTVersion.V3)
            {
                // The routing list, which holds the opening, lifting point and obstruction cuts,
                // is written in every perimeter mode. In SawLines mode the saw list follows
                // the saw heading.
                {
                    IEnumerator<CDTCutLine> enumerator6 = this._routingList.GetEnumerator();
                    try
                    {
                        while (enumerator6.MoveNext())
                            enumerator6.Current.Write(writer);
                    }
                    finally
                    {
                        enumerator6.Dispose();
                    }
                }
                // The saw heading is written only in SawLines mode, even when that mode produced
                // no saw lines.
                if (this.Scheme.FloorPerimeter == "SawLines")
                {
                    writer.WriteLine(SAW_LINE);
                    IEnumerator<CDTSawLine> enumerator6 = this._sawList.GetEnumerator();
                    try
                    {
                        while (enumerator6.MoveNext())
                            enumerator6.Current.Write(writer);
                    }
                    finally
                    {
                        enumerator6.Dispose();
                    }
                }
            }
            // The text markings are written for every version, but only versions above V3 can hold
            // an entry.
            IEnumerator<LormeNix.Production.Output.Sections.CDTTextMarking> enumerator7 = this._textMarkings.GetEnumerator();
            try
            {
                while (enumerator7.MoveNext())
                    enumerator7.Current.Write(writer);
            }
            finally
            {
                enumerator7.Dispose();
            }
            writer.WriteLine("");
            // The end-of-file marker is written from V4 onwards.
            if (this.Scheme.Version < CDTVersion.V4)
                return;
            this.WriteEOF(writer);
        }

        /// <summary>
        /// Places a label reading to the right from the panel's centre of gravity, at the height
        /// given in maxZValue. Its end points are then clipped to the first merged decking boundary
        /// that holds the start point or crosses the text line.
        /// </summary>
        private CDTTextMarking CreateCenterOfGravityMarking(
          IOutputFloorPanelRecord panelRecord,
          List<PolygonN> floorBoundary,
          CDTValue maxZValue)
        {
            if (((IOutputAssemblyRecord) panelRecord).CenterOfGravity == null)
                return (CDTTextMarking)null;
            string s = "L Center of Gravity";
            // The text width is 25 mm per character, converted to internal units. The text has 19
            // characters, so this gives 475 mm.
            float internalValue = OutputUnits.GetInternalValue((float)(s.Length * 25), LengthMeasurementUnit.Millimeter);
            FPoint textStartPoint = new FPoint((float)((IOutputAssemblyRecord) panelRecord).CenterOfGravity.X, (float)((IOutputAssemblyRecord) panelRecord).CenterOfGravity.Y);
            FPoint textEndPoint = new FPoint(textStartPoint.X + internalValue, textStartPoint.Y);
            LineSeg textLine = new LineSeg(textStartPoint, textEndPoint);
            // A boundary must either contain the start point or be crossed by the text line. Text
            // lying wholly outside every boundary gives no marking.
            PolygonN polygonN = floorBoundary.FirstOrDefault<PolygonN>((Func<PolygonN, bool>)(poly => poly.IsPointInside(textStartPoint) || poly.IsLineIntersecting(textLine)));
            if (polygonN == null || polygonN.NumPoints < 3)
                return (CDTTextMarking)null;
            // Item1 and Item2 are the X limits of the text along its horizontal line.
            ValueTuple<float, float> markingTextLimit = this.GetMarkingTextLimit(polygonN, textStartPoint, textEndPoint);
            float item1 = markingTextLimit.Item1;
            float item2 = markingTextLimit.Item2;
            return new CDTTextMarking(textStartPoint, maxZValue, s, item1, item2);
        }

        /// <summary>
        /// Returns the X range of the text line that lies inside the polygon. Without any crossing,
        /// the unclipped start and end X are returned.
        /// </summary>
        private ValueTuple<float, float> GetMarkingTextLimit(
          PolygonN deckingPolygon,
          FPoint startPoint,
          FPoint endPoint)
        {
            ValueTuple<float, float> valueTuple = new ValueTuple<float, float>(startPoint.X, endPoint.X);
            LineSeg textLine = new LineSeg(startPoint, endPoint);
            List<FPoint> fpointList = new List<FPoint>();
            FPoint intersectPt;
            foreach (LineSeg side in deckingPolygon.Sides)
            {
                if (side.Intersect(textLine, out intersectPt))
                    fpointList.Add(intersectPt);
            }
            // With no crossings, the text lies either wholly inside or wholly outside the polygon,
            // and its own ends are kept.
            if (fpointList.Count == 0)
                return valueTuple;
            // An end that lies outside the polygon is moved to the outermost crossing on its side.
            // For a start X of 100 outside, sides crossed at 150 and 400, and an end X of 575
            // outside, the result is (150, 400).
            if (!deckingPolygon.IsPointInside(startPoint))
                valueTuple.Item1 = fpointList.Min<FPoint>((Func<FPoint, float>)(p => p.X));
            if (!deckingPolygon.IsPointInside(endPoint))
                valueTuple.Item2 = fpointList.Max<FPoint>((Func<FPoint, float>)(p => p.X));
            return valueTuple;
        }

        /// <summary>
        /// Returns the live member list. AdjustMembersPosition uses it to edit members in place.
        /// </summary>
        public override List<ICDTMember> GetAllMembers() => this._members;

        /// <summary>
        /// Runs the base adjustment first. It then stretches every member whose top touches the
        /// lowest decking underside, so that its converted thickness ends exactly at that
        /// underside.
        /// </summary>
        protected override void AdjustMembersPosition()
        {
            base.AdjustMembersPosition();
            List<ICDTMember> allMembers = this.GetAllMembers();
            List<CDTDecking> list = allMembers.OfType<CDTDecking>().ToList<CDTDecking>();
            if (!list.Any<CDTDecking>())
                return;
            // Two minima are taken: the raw MinZ for the touch test, and the converted MinZValue
            // for the new thickness.
            double deckingMinZ = list.Min<CDTDecking>((Func<CDTDecking, double>)(p => p.MinZ));
            double num = list.Min<CDTDecking>((Func<CDTDecking, double>)(p => p.MinZValue.ConvertedValue));
            // A member's top counts as touching when its raw MaxZ is within Tolerance.Distance of
            // the decking underside. For a decking MinZValue of 240 and a member MinZValue of 0,
            // the thickness becomes 240.
            foreach (ICDTMember cdtMember in allMembers.Where<ICDTMember>((Func<ICDTMember, bool>)(m => m.MaxZ.IsEqual(deckingMinZ, Tolerance.Distance))))
                cdtMember.ThicknessValue.ConvertedValue = num - cdtMember.MinZValue.ConvertedValue;
        }

        /// <summary>
        /// The Z parameters receive the framing top and the decking top from the constructor. Every
        /// opening is clipped against every merged decking boundary, so each routing covers only
        /// the overlap.
        /// </summary>
        private List<CDTCutLine> GenerateOpeningAndStepRoutingLines(
          List<PolygonN> deckingBoundaries,
          IOutputFloorPanelRecord panelRecord,
          CDTValue deckingMinZ,
          CDTValue deckingMaxZ)
        {
            List<CDTCutLine> cdtCutLineList = new List<CDTCutLine>();
            // The "None" setting turns off all opening and step routing.
            if (this.Scheme.FloorOpeningAndStep == "None")
                return cdtCutLineList;
            foreach (IOutputOpeningHole opening in ((IHasAssemblyFeatures) panelRecord).AssemblyFeatures.OfType<IOutputOpeningHole>())
            {
                // Opening coordinates are narrowed to float to match the PolygonN points.
                PolygonN sourcePolygon = new PolygonN(opening.CoordinateList.Select<Point2, FPoint>((Func<Point2, FPoint>)(p => new FPoint((float)p.X, (float)p.Y))).ToArray<FPoint>());
                foreach (PolygonN polygonN in deckingBoundaries)
                {
                    // Each overlap becomes its own routing, so an opening that spans two
                    // boundaries gives two cuts, and one that lies outside the decking gives none.
                    foreach (PolygonN overlapPolygon in GeometryUtils.GetOverlapPolygons(sourcePolygon, polygonN))
                        cdtCutLineList.Add((CDTCutLine)new CDTRectangleRoutingLine(opening, overlapPolygon, deckingMinZ, deckingMaxZ, null));
                }
            }
            return cdtCutLineList;
        }
    }
}
