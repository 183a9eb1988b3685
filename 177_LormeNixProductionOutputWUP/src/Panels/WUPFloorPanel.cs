/*
 * Builds the WUP output for one floor panel and writes it. The constructor turns the panel
 * record's validated members into components and decking layers. It derives perimeter and opening
 * routings from the decking outline, and collects nailing lines, obstruction routings and
 * lifting-point routings from the record's assembly features; the scheme switches each of these on
 * or off. Write then emits the header, the element measurement and every collected item.
 * Components, deckings and nail lines are sorted by position, so their output order does not
 * depend on record order, while the routing lists keep the order they were built in.
 */
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Layers.Components.Processings;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Panels
{
    public class WUPFloorPanel : WUPPanel
    {
        /// <summary>
        /// Nailing-line records whose NailType equals this text are left out of the nail lines; the
        /// != comparison is ordinal and case-sensitive.
        /// </summary>
        private const string GLUE_LINE_IN_STRING = "Glue Line";
        /// <summary>
        /// Holds one layer component per decking member and is exposed through FloorDeckings; the
        /// first entry's MaxZ sets the Z offset for obstruction and lifting-point routings.
        /// </summary>
        private List<WUPLayerComponent> _deckings = new List<WUPLayerComponent>();
        protected List<WUPNailingLine> _nailLines = new List<WUPNailingLine>();

        //Gesamter auszuschneidender Bereich der Panel
        protected List<WUPObstructionRouting> _obstructionRoutings = new List<WUPObstructionRouting>();
        /// <summary>
        /// Filled only when the scheme routes lifting points, and written after the obstruction
        /// routings.
        /// </summary>
        protected List<WUPLiftingPointRouting> _liftingPointRoutings = new List<WUPLiftingPointRouting>();

        protected List<WUPPerimeterRouting> _perimeterRoutings = new List<WUPPerimeterRouting>();
        protected List<WUPOpeningRouting> _openingRoutings = new List<WUPOpeningRouting>();

        public WUPFloorPanel(
            IOutputFloorPanelRecord floorPanelRecord,
            WUPScheme scheme,
            string designSoftware,
            string designFile,
            WUPValidator validator)
        {
            _header = new WUPHeader(floorPanelRecord, scheme, designSoftware, designFile);
            _nameExternal = floorPanelRecord.NameExternal;
            _fileName = NameExternal;

            // Only members that pass validation feed both the component list and the decking list
            // below.
            IEnumerable<IOutputMemberRecord> validMembers = validator.ValidateMemberRecordList(floorPanelRecord.MemberList, floorPanelRecord.NameExternal);
            foreach (IOutputMemberRecord member in validMembers)
            {
                var component = WUPComponent.GetComponent(member, scheme);
                // Members that have no matching component come back null and are skipped, so they
                // produce no component output.
                if (component != null)
                {
                    _components.Add(component);
                }
            }

            // This is a deferred query, so each later use (Any, FirstOrDefault, the routing
            // helpers, Select) filters validMembers again.
            var deckingMembers = validMembers.Where(m => m.MemberIsOfType(WUPTypeSpecification.Decking));
            foreach (var decking in deckingMembers)
            {
                _deckings.Add(new WUPLayerComponent(decking, scheme));
            }

            //OpeningsRouting
            double zDiff = 0.0;
            if (deckingMembers.Any())
            {
                // The first decking member's thickness is passed to every perimeter and opening
                // routing, whatever the thickness of the other deckings.
                var maxThickness = deckingMembers.FirstOrDefault().Thickness;
                if (scheme.FloorPerimeterTrimming != Enums.WUPTrimType.None)
                {
                    _perimeterRoutings.AddRange(WUPPerimeterRouting.CreateFloorRoutings(floorPanelRecord, deckingMembers, scheme, maxThickness, zDiff));
                }

                if (scheme.FloorOpeningAndStepTrimming != Enums.WUPTrimType.None)
                {
                    var floorOpeningHoles = floorPanelRecord.GetOpeningHoleList();
                    // All decking outlines are merged first, so each opening is routed against the
                    // combined decking shape rather than against single members.
                    var deckingPolygons = WUPGeometryHelper.MergePolygons(deckingMembers.Select(decking => MemberUtils.GetMemberPolygon(decking, true)));
                    foreach (var openingHole in floorOpeningHoles)
                    {
                        _openingRoutings.AddRange(WUPOpeningRouting.CreateOpeningRouting(openingHole, false, deckingPolygons, maxThickness, scheme.FloorOpeningAndStepTrimming, zDiff, scheme.ToolIndex));
                    }
                }
            }

            var floorNailingLines = floorPanelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>().Where(l => l.NailType != GLUE_LINE_IN_STRING);
            foreach (var nailingLine in floorNailingLines)
            {
                _nailLines.Add(new WUPNailingLine(nailingLine, scheme));
            }

            // zDiff is reassigned only after the perimeter and opening routings were built, so
            // those keep zDiff 0 while obstructions and lifting points sit at the first decking
            // layer's MaxZ; with no decking the offset stays 0.
            zDiff = _deckings.FirstOrDefault()?.MaxZ ?? 0.0;
            if (scheme.IsRoutObstructions)
            {
                // Lifting points are excluded here and handled separately, and only irregular
                // obstructions are routed; other obstruction types are skipped.
                var obstructionList = floorPanelRecord.AssemblyFeatures
                    .OfType<IOutputAssemblyObstructionRecord>()
                    .Where(o => !o.IsLiftingPoint && o.ObstructionType == ObstructionType.Irregular)
                    .ToList();
                foreach (IOutputAssemblyObstructionRecord obstruction in obstructionList)
                {
                    _obstructionRoutings.Add(new WUPObstructionRouting(obstruction, OutputAssemblyType.FloorPanel, zDiff));
                }
            }

            if (scheme.IsRoutLiftingPoints)
            {
                var liftingPointsList = floorPanelRecord.AssemblyFeatures
                    .OfType<IOutputAssemblyObstructionRecord>()
                    .Where(o => o.IsLiftingPoint)
                    .ToList();
                foreach (IOutputAssemblyObstructionRecord liftingPoint in liftingPointsList)
                {
                    // Example: a circular lifting point gets cut code BOZ under WUP2027 and PAF
                    // under any other version, while every other shape gets PAF whatever the
                    // version.
                    if (liftingPoint.Shape == ObstructionShape.Circle || liftingPoint.Shape == ObstructionShape.Square)
                    {
                        string cutCode = scheme.WUPVersion == Enums.WUPVersion.WUP2027
                            ? "BOZ"
                            : "PAF";
                        _liftingPointRoutings.Add(new WUPLiftingPointRouting(liftingPoint, cutCode, zDiff));
                    }
                    else
                    {
                        _liftingPointRoutings.Add(new WUPLiftingPointRouting(liftingPoint, "PAF", zDiff));
                    }
                }
            }

            // Created after the component loop, so the measurement sees every component added
            // above.
            _elm = new WUPElementMeasurement(Components, floorPanelRecord);
        }

        public List<WUPLayerComponent> FloorDeckings
        {
            get { return _deckings; }
        }

        public List<WUPNailingLine> NailLines
        {
            get { return _nailLines; }
        }

        /// <summary>
        /// Output order is fixed: header, element measurement, components, deckings, nail lines,
        /// obstructions, lifting points, perimeter routings, then opening routings.
        /// </summary>
        public override void Write(WUPWriter writer)
        {
            _header.Write(writer);
            _elm.Write(writer);

            // Components are grouped by floor marker weight first, then ordered by MinX and MinY
            // to break ties.
            foreach (WUPComponent component in Components.OrderBy(c => WUPCommonHelper.GetFloorMarkerWeight(c.Marker)).ThenBy(c => c.MinX).ThenBy(c => c.MinY))
            {
                component.Write(writer);
            }

            foreach (WUPLayerComponent decking in FloorDeckings.OrderBy(m => m.MinX).ThenBy(m => m.MinY))
            {
                decking.Write(writer);
            }

            // Sorting on all four end coordinates gives lines that share a start point a fixed
            // order.
            foreach (WUPNailingLine nailLine in NailLines.OrderBy(l => l.StartPointX).ThenBy(l => l.StartPointY).ThenBy(l => l.EndPointX).ThenBy(l => l.EndPointY))
            {
                nailLine.Write(writer);
            }

            foreach (var obstr in _obstructionRoutings)
            {
                obstr.Write(writer);
            }

            // Cutout holes for floor assemblies.
            foreach (var east in _liftingPointRoutings)
            {
                east.Write(writer);
            }


            #region Opening & Perimeter
            foreach (var item in _perimeterRoutings)
            {
                item.Write(writer);
            }
            foreach (var item in _openingRoutings)
            {
                item.Write(writer);
            }
            #endregion
        }
    }
}
