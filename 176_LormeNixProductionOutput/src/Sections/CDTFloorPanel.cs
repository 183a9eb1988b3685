/*
 * Builds the machine output for one floor panel and writes it out. The constructor first converts
 * the panel record into the output direction and stops early if that conversion fails. It then
 * derives the panel extents, wraps each member record as a decking, member or angular stud
 * depending on the scheme version, and fills lists of nailing lines, glue lines, routing lines and
 * text markings from the panel's assembly features. Write emits all of these in a fixed section
 * order. Which sections are filled and written depends on the scheme version and the scheme
 * options.
 */
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.PluginCommon;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.Production.Output.Sections.Panels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.Sections
{
    public class CDTFloorPanel : CDTPanel
    {
        private const string NONE_OPTION_IN_STRING = "None";
        private CDTFloorLabel _floorLabel;
        /// <summary>
        /// Holds deckings and framing members together; Members and Deckings filter it by runtime
        /// type, in the order the member records were added.
        /// </summary>
        private List<ICDTMember> _members = new List<ICDTMember>();
        private List<CDTNailingLine> _nailingLines = new List<CDTNailingLine>();
        private List<CDTCutLine> _routingList = new List<CDTCutLine>();
        private List<CDTTextMarking> _textMarkings = new List<CDTTextMarking>();
        private List<CDTGlueLine> _glueLines = new List<CDTGlueLine>();

        public List<CDTMember> Members
        {
            get
            {
                // Builds a new list on every call, keeping only entries that are CDTMember or
                // derived from it, so adding to the result does not change the panel.
                return _members.OfType<CDTMember>().ToList();
            }
        }

        public List<CDTDecking> Deckings
        {
            get
            {
                return _members.OfType<CDTDecking>().ToList();
            }
        }

        public CDTFloorPanel(IOutputFloorPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator, string designSoftware) :
            base(scheme)
        {
            // Converts the record into the output direction only when the validator accepts it;
            // the validator's ConvertResult then decides whether anything else is built.
            if (validator.IsIOutputFloorPanelRecordValid(panelRecord))
            {
                panelRecord = CDTHelper.ConvertFloorToCDTDirection(panelRecord as OutputFloorPanelRecord, validator);
            }

            if (validator.ConvertResult != ConvertResult.Success)
            {
                // Returns with Header, measurements and all lists left in their initial state.
                return;
            }

            Header = new CDTFileHeader(panelRecord, designSoftware, Scheme);
            ElementMeasurements = new CDTElementMeasurements(panelRecord);

            // V2 output gets one generated top plate and one bottom plate added here.
            if (Scheme.Version == CDTVersion.V2)
            {
                CDTPlate topDummyPlate = CDTPlate.GenerateDummyTopPlate(panelRecord, scheme);
                TopPlates.Add(topDummyPlate);

                CDTPlate botDummyPlate = CDTPlate.GenerateDummyBottomPlate(panelRecord, scheme);
                BottomPlates.Add(botDummyPlate);
            }

            this.NameExternal = panelRecord.NameExternal;

            var memberRecords = panelRecord.GetAssemblyAllMemberList();
            // MinY and MinZ are fixed at 0 while MinX follows the members; for example, members
            // spanning X 100 to 4100 give MinX 100 and OverallLength 4000.
            this.MinX = CDTHelper.GetMinX(memberRecords);
            this.MinY = 0;
            this.MinZ = 0;
            this.OverallLength = CDTHelper.GetMaxX(memberRecords) - CDTHelper.GetMinX(memberRecords);
            this.Width = CDTHelper.GetMaxY(memberRecords) - CDTHelper.GetMinY(memberRecords);
            this.Thickness = CDTHelper.GetMaxZ(memberRecords) - CDTHelper.GetMinZ(memberRecords);

            var deckingThickness = 0d;
            // The thickness of the first decking record is used for the whole panel; it stays 0
            // when there is no decking.
            if (memberRecords.Any(m => CDTHelper.IsFloorDecking(m)))
            {
                deckingThickness = memberRecords.First(m => CDTHelper.IsFloorDecking(m)).Thickness;
            }

            foreach (var iMemberRecord in memberRecords)
            {
                if (CDTHelper.IsFloorDecking(iMemberRecord))
                {
                    // Each decking gets the top of the panel's Z extent, MinZ + Thickness.
                    _members.Add(new CDTDecking(iMemberRecord, MinZ + Thickness, this.Scheme));
                }
                else if (Scheme.Version == CDTVersion.V2)
                {
                    _members.Add(new CDTMember(iMemberRecord, scheme));
                }
                else
                {
                    _members.Add(new CDTStudAngular(iMemberRecord, this.Scheme));
                }                
            }

            // A floor label is made only when there is at least one decking; Write skips it
            // otherwise.
            if (!Deckings.IsNullOrEmpty())
            {
                _floorLabel = new CDTFloorLabel(Deckings, this.NameExternal);
            }

            // Only nailing-line features that pass the sheathing filter against the decking
            // records are used, both for nails and for glue lines.
            IEnumerable<IOutputNailingLineRecord> validNailingLinesOnDecking =
                CDTHelper.FilterNailingLinesOverSheathing(
                 ((IHasAssemblyFeatures)panelRecord).AssemblyFeatures.OfType<IOutputNailingLineRecord>(),
                 Deckings.Select(m => m.BaseMemberRecord),
                 true);                

            // Nailing Line
            if (Scheme.DeckingFastenerIndex != 0)
            {
                // Entries typed "Glue Line" are kept out of the nailing list; they go through the
                // glue-line path below. Nails sit at MinZ + Thickness + deckingThickness; with
                // Thickness 240 and decking 22 that is Z 262.
                foreach (var iNailingLine in validNailingLinesOnDecking.Where(l => l.NailType != "Glue Line"))
                {
                    _nailingLines.Add(new CDTNailingLine(iNailingLine, MinZ + Thickness + deckingThickness, Scheme.DeckingFastenerIndex));
                }
            }

            // Glue-line entries are combined first, and the combined lines feed both glue-line
            // branches below.
            var gluelines = CDTHelper.CombineGlueLines(validNailingLinesOnDecking.Where(l => l.NailType == "Glue Line"));

            // Glue Line V4 list
            if (Scheme.GlueLineIndex > 0 && Scheme.Version == CDTVersion.V4)
            {
                foreach (var iNailingLine in gluelines)
                {
                    _glueLines.Add(new CDTGlueLine(iNailingLine, MinZ + Thickness + deckingThickness, Scheme.GlueLineIndex));
                }
            }

            // Glue Line V16 and V20 list        
            if (Scheme.GlueLineIndex > 0 && Scheme.Version > CDTVersion.V4 && Deckings.Any())
            {
                double minZTop = Deckings.Min(d => d.MinZ);

                foreach (var iNailingLine in gluelines)
                {
                    _glueLines.Add(new CDTGlueLine(iNailingLine, minZTop, Scheme.GlueLineIndex));
                }
            }

            // Routing List
            if (Scheme.Version > CDTVersion.V2 && Deckings.Any())
            {
                var decking16400250BotZ = Deckings.Min(d => d.MinZ);
                // The decking outlines are merged into polygons. These serve as perimeter routes
                // and also as the boundary for the center-of-gravity text.
                var rectOpenings = CDTHelper.MergePolygons(Deckings.Select(decking => CommonUtils.GetMemberPolygon(decking.BaseMemberRecord, true))).ToList();

                if (Scheme.FloorPerimeter != NONE_OPTION_IN_STRING)
                {
                    foreach (var opening in rectOpenings)
                    {
                        // Each merged outline is made counter-clockwise and stripped of collinear
                        // points within Tolerance.Distance before it is routed.
                        _routingList.Add(new CDTRectangleRoutingLine(
                                                CommonUtils.MakeCounterClockwise(opening).RemoveCollinearPoints(Tolerance.Distance),
                                                true,
                                                MinZ + Thickness + deckingThickness,
                                                decking16400250BotZ,
                                                0));
                    }
                }

                if (Scheme.FloorOpeningAndStep != NONE_OPTION_IN_STRING)
                {
                    foreach (var iOpeningHole in ((IHasAssemblyFeatures)panelRecord).AssemblyFeatures.OfType<IOutputOpeningHole>())
                    {
                        // Hole coordinates are cast to float to match the polygon type used for
                        // the decking bounding boxes.
                        var holePoly = new PolygonN(iOpeningHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
                        bool hasIntersectOpenings = Deckings.Select(d => CommonUtils.GetMemberPolygon(d.BaseMemberRecord, true).BoundingBox())
                                                                 .Any(deckingPoly => deckingPoly.Intersect(holePoly));

                        // A hole is routed only if it overlaps the bounding box of at least one
                        // decking.
                        if (hasIntersectOpenings)
                        {
                            _routingList.Add(new CDTRectangleRoutingLine(iOpeningHole, Deckings, MinZ + Thickness + deckingThickness, decking16400250BotZ, 0));
                        }
                    }
                }

                // Handling Lifting Points
                if (Scheme.IsRoutLiftingPoints)
                {
                    foreach (var iObstruction in ((IHasAssemblyFeatures)panelRecord).AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(o => o.IsLiftingPoint))
                    {
                        if (iObstruction.Shape == ObstructionShape.Rectangle)
                        {
                            // The rectangle extends by Radius along the height. For ShapeHeight
                            // 100, Radius 20 and center (500, 300), height is 120, originX is 500
                            // − 60 = 440 and originY is 300 − 20 = 280.
                            var height = iObstruction.ShapeHeight + iObstruction.Radius;
                            var width = iObstruction.ShapeWidth; 
                            var originX = iObstruction.CenterPoint.X - height / 2;
                            var originY = iObstruction.CenterPoint.Y - iObstruction.Radius;

                            var rectRoutLine = CDTRectangleRoutingLine.CreateRectangleRouting(originX, originY, height, width, MinZ + Thickness + deckingThickness, decking16400250BotZ);
                            _routingList.Add(rectRoutLine);
                        }
                        else
                        {
                            // Any lifting point that is not a rectangle is routed as a circle.
                            var rectRoutLine = CDTCircleRoutingLine.GetCircleRoutLine(iObstruction, MinZ + Thickness + deckingThickness, decking16400250BotZ, 0);
                            _routingList.Add(rectRoutLine);
                        }
                    }
                }

                // Handling Obstruction 
                if (Scheme.IsRoutObstructions)
                {
                    // Lifting points are excluded here because the branch above handles them. Only
                    // features typed Obstruction are routed.
                    foreach (var iObstruction in ((IHasAssemblyFeatures)panelRecord).AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(o => !o.IsLiftingPoint && o.ObstructionType == ObstructionType.Obstruction))
                    {
                        if (iObstruction.Shape == ObstructionShape.Circle)
                        {
                            var firstPoint = iObstruction.Polygon.First();
                            var circleRoutLine = CDTCircleRoutingLine.GetCircleRoutLine(iObstruction, MinZ + Thickness + deckingThickness, decking16400250BotZ, 0);
                            _routingList.Add(circleRoutLine);
                        }
                        else
                        {
                            var rectRoutLine = CDTRectangleRoutingLine.GetObstructionRouting(iObstruction, MinZ + Thickness + deckingThickness, decking16400250BotZ, 0);
                            _routingList.Add(rectRoutLine);
                        }
                    }
                }

                if (Scheme.MarkCenterOfGravity)
                {
                    // The marking may come back null, for example when the panel has no center of
                    // gravity or the text lies outside every decking outline; it is then not
                    // added.
                    CDTTextMarking centerOfGravityTextMarking = CreateCenterOfGravityMarking(panelRecord, rectOpenings, (float)(MinZ + Thickness + deckingThickness));
                    if (centerOfGravityTextMarking != null)
                    {
                        _textMarkings.Add(centerOfGravityTextMarking);
                    }
                }
            }            
        }

        /// <summary>
        /// Returns a marking that runs right from the center of gravity and is clipped to the
        /// decking outline it falls in or crosses, or null when no such outline exists.
        /// </summary>
        private CDTTextMarking CreateCenterOfGravityMarking(IOutputFloorPanelRecord panelRecord, List<PolygonN> floorBoundary, float maxZ)
        {
            if (panelRecord.CenterOfGravity == null)
            {
                return null;
            }

            string textContent = "L Center of Gravity";
            // The text width is taken as 25 length units per character, so the 19 characters give
            // 475 units, converted to the internal unit.
            float textLength = OutputUnits.GetInternalValue(textContent.Length * 25, default(Foundation.Units.LengthMeasurementUnit));
            FPoint textStartPoint = new FPoint((float)panelRecord.CenterOfGravity.X, (float)panelRecord.CenterOfGravity.Y);
            FPoint textEndPoint = new FPoint(textStartPoint.X + textLength, textStartPoint.Y);
            LineSeg textLine = new LineSeg(textStartPoint, textEndPoint);
            // The first boundary polygon that contains the text start or crosses the text line is
            // chosen.
            PolygonN markingPolygon = floorBoundary.FirstOrDefault(poly => poly.IsPointInside(textStartPoint) || poly.IsLineIntersecting(textLine));
            
            // A missing polygon, or one with fewer than three points, has no usable area to clip
            // against.
            if (markingPolygon == null || markingPolygon.NumPoints < 3)
            {
                return null;
            }
            
            (float textLimitMin, float textLimitMax) = GetMarkingTextLimit(markingPolygon, textStartPoint, textEndPoint);
            return new CDTTextMarking(textStartPoint, maxZ, textContent, textLimitMin, textLimitMax);
        }

        /// <summary>
        /// Returns the X range the text may use. It starts as the full start-to-end span, and each
        /// end that lies outside the polygon is replaced by the outermost crossing of the polygon's
        /// sides.
        /// </summary>
        private (float, float) GetMarkingTextLimit(PolygonN deckingPolygon, FPoint startPoint, FPoint endPoint)
        {
            var res = (startPoint.X, endPoint.X);
            LineSeg textLine = new LineSeg(startPoint, endPoint);

            List<FPoint> boundaryIntersections = new List<FPoint>();
            FPoint intersectPoint;
            foreach (LineSeg line in deckingPolygon.Sides)
            {
                if (line.Intersect(textLine, out intersectPoint))
                {
                    boundaryIntersections.Add(intersectPoint);
                }
            }

            // When no side crosses the text line, the whole line lies inside the polygon and the
            // full span is kept.
            if (boundaryIntersections.Count == 0)
            {
                return res;
            }

            if (!deckingPolygon.IsPointInside(startPoint))
            {
                // For example, if the text runs from X 1000 to 1475 and the end is outside past an
                // edge at X 1300, the result is (1000, 1300).
                res.Item1 = boundaryIntersections.Min<FPoint>(p => p.X);
            }

            if (!deckingPolygon.IsPointInside(endPoint))
            {
                res.Item2 = boundaryIntersections.Max<FPoint>(p => p.X);
            }
            return res;
        }

        /// <summary>
        /// Sections are written in a fixed order: header, measurements, plates, SPB, members, SPE,
        /// deckings, label, nails, glue lines, routes, text markings, and then EOF for later
        /// versions.
        /// </summary>
        public override void Write(CDTWriter writer)
        {
            Header.Write(writer);
            ElementMeasurements.Write(writer);

            writer.WriteLine("");

            // Write top plates
            foreach (var topPlate in TopPlates.SortTopPlate(writer))
            {
                topPlate.Write(writer);
            }

            // Write bottom plates
            foreach (var bottomPlate in BottomPlates.SortBottomPlate(writer))
            {
                bottomPlate.Write(writer);
            }
            writer.WriteLine("");

            // write SPB
            WriteSPB(writer);

            // write members
            foreach (var member in Members.SortMember(writer))
            {
                member.Write(writer);
            }

            // write SPE
            WriteSPE(writer);

            // write deckings
            foreach (var item in Deckings)
            {
                item.Write(writer);
            }
            writer.WriteLine("");

            _floorLabel?.Write(writer);
            writer.WriteLine("");
                
            // Nailing lines are ordered by their converted start X and then start Y, so ties are
            // judged on the written values, not the raw ones.
            IOrderedEnumerable<CDTNailingLine> sorted = _nailingLines.OrderBy(n => writer.ConvertValue(n.StartX)).ThenBy(n => writer.ConvertValue(n.StartY));

            // The nailing header is written even when the list is empty.
            writer.WriteLine(NAILING_BOARD_OUTSIDE);
            foreach(var nail in sorted)
            {
                nail.Write(writer);
            }

            // The glue-line heading is written only for versions after V4. V4 glue lines are still
            // written below, but without this heading.
            if (Scheme.GlueLineIndex > 0 && Scheme.Version > CDTVersion.V4)
            {
                writer.WriteLine("");
                writer.WriteLine(GLUE_LINES);
            }
            foreach (CDTGlueLine gl in _glueLines.OrderBy(n => writer.ConvertValue(n.StartX)).ThenBy(n => writer.ConvertValue(n.StartY)))
            {
                gl.Write(writer);
            }

            writer.WriteLine("");
            // Routing lines are skipped for V2, which matches the constructor never filling them
            // for that version.
            if (Scheme.Version != CDTVersion.V2)
            {
                foreach (var routLine in _routingList)
                {
                    routLine.Write(writer);
                }
            }            

            foreach (CDTTextMarking tm in _textMarkings)
            {
                tm.Write(writer);
            }

            writer.WriteLine("");
            // Only versions after V4 end with an EOF record.
            if (Scheme.Version > CDTVersion.V4)
            {
                WriteEOF(writer);
            }
        }

    }
}
