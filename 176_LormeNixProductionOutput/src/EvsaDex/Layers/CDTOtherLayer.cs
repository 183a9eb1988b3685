/*
 * Builds one non-framing wall layer for CDT output from a group of assembly layer records. The
 * constructor turns the members the scheme includes into layer components: sheathing goes through
 * a group generator, and every other member becomes its own component. Later calls add nailing and
 * glue lines, and perimeter, opening and receptacle cut lines. These all read the sheathing list
 * and the layer's Z range taken from the components, so they give little or nothing on a layer
 * with no components. Write emits components only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Abstracts;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.EvsaDex.Layers
{
	public class CDTOtherLayer
	{
		private int _layerIndex;
		private bool _isOutside;
		private OutputAssemblyType _layerType;
		/// <summary>
		/// Holds the sheathing components followed by every other member's component, in
		/// constructor order; Write and ShiftY walk this list.
		/// </summary>
		private List<CDTLayerComponent> _components = new List<CDTLayerComponent>();
		/// <summary>
		/// Holds the same sheathing objects as _components, including the ones whose IsIncluded is
		/// false.
		/// </summary>
		private List<CDTLayerComponent> _allSheathings = new List<CDTLayerComponent>();
		private List<CDTLine> _lines = new List<CDTLine>();
		private List<CDTCutLine> _cutLines = new List<CDTCutLine>();
		private List<IOutputAssemblyLayerRecord> _layerRecords = new List<IOutputAssemblyLayerRecord>();

		public int LayerIndex => _layerIndex;

		public bool IsOutside => _isOutside;

		public OutputAssemblyType LayerType => _layerType;

		public List<CDTLayerComponent> Components => _components;

		public List<CDTLayerComponent> AllSheathings => _allSheathings;

		/// <summary>
		/// Builds a new filtered list on each read, so adding to the result does not change the
		/// layer.
		/// </summary>
		public List<CDTLayerComponent> Sheathings => _allSheathings.Where((CDTLayerComponent s) => s.IsIncluded).ToList();

		public List<CDTLine> Lines => _lines;

		public List<CDTCutLine> CutLines => _cutLines;

		/// <summary>
		/// Picks the lowest MinZValue by ConvertedValue across all components; with no components
		/// FirstOrDefault gives the default CDTValue.
		/// </summary>
		public CDTValue LayerMinZValue => _components.Select((CDTLayerComponent c) => c.MinZValue).OrderBy((CDTValue v) => v.ConvertedValue).FirstOrDefault();

		public CDTValue LayerMaxZValue => _components.Select((CDTLayerComponent c) => c.MaxZValue).OrderByDescending((CDTValue v) => v.ConvertedValue).FirstOrDefault();

		public CDTOtherLayer(List<IOutputAssemblyLayerRecord> layerRecords, CDTScheme scheme, IOutputWallPanelRecord wallPanel, CDTValue spacingValue, bool isLastWall)
		{
			_layerRecords = layerRecords;
			// First throws on an empty list, so at least one record is required; index, type and
			// side all come from that first record only.
			IOutputAssemblyLayerRecord firstLayerRecord = layerRecords.First();
			_layerIndex = firstLayerRecord.AssemblyLayerIndex;
			_layerType = firstLayerRecord.AssemblyType;
			// Only a positive layer index counts as outside; index 0 and negative indexes count as
			// inside.
			_isOutside = firstLayerRecord.AssemblyLayerIndex > 0;
			// This query is lazy and is re-evaluated by each later ToList, Any, Except and
			// GenerateSheathings call.
			IEnumerable<IOutputMemberRecord> source = from m in layerRecords.SelectMany((IOutputAssemblyLayerRecord s) => s.GetAssemblyAllMemberList())
				where m.MemberIsOfType(scheme.IncludedMemberList)
				select m;
			IEnumerable<IOutputMemberRecord> sheathingMembers = source.Where((IOutputMemberRecord m) => CDTHelper.IsSheathing(m)).ToList();
			if (sheathingMembers.Any())
			{
				// The generator receives the whole filtered member set, not just sheathingMembers.
				List<CDTLayerComponent> sheathings = CDTLayerComponent.GenerateSheathings(source, wallPanel, spacingValue, scheme, isLastWall, _layerIndex, _isOutside);
				_components.AddRange(sheathings);
				_allSheathings.AddRange(sheathings);
			}
			// Except also drops duplicate records, so a member listed twice yields one component.
			IEnumerable<IOutputMemberRecord> otherMembers = source.Except(sheathingMembers).ToList();
			if (!otherMembers.Any())
			{
				return;
			}
			foreach (IOutputMemberRecord item in otherMembers)
			{
				CDTLayerComponent component = new CDTLayerComponent(item, spacingValue, scheme, _layerIndex, _isOutside);
				_components.Add(component);
			}
		}

		public void CreateNailingLines(CDTScheme scheme, IOutputWallPanelRecord wallPanel, CDTValue spacingValue, IEnumerable<IOutputNailingLineRecord> filteredNailLines)
		{
			// Nailing lines are laid against all sheathings, even those not included.
			_lines.AddRange(CDTNailingLine.GenerateWallNailingLines(filteredNailLines, wallPanel, spacingValue, scheme, _allSheathings, _layerIndex));
			// Glue lines are added only from V5 onward and only when the scheme asks for
			// all glue lines.
			if (scheme.Version >= CDTVersion.V5 && scheme.IsIncludeAllGlueLines)
			{
				_lines.AddRange(CDTGlueLine.GenerateWallGlueLines(filteredNailLines, wallPanel, _components, spacingValue, _layerIndex, scheme));
			}
		}

		public void Write(CDTWriter writer)
		{
			// Excluded sheathings stay in _components but are filtered out here, so they still
			// count for the Z range and glue lines.
			IEnumerable<CDTLayerComponent> excludedSheathings = _allSheathings.Where((CDTLayerComponent s) => !s.IsIncluded);
			foreach (CDTLayerComponent item in _components.Except(excludedSheathings))
			{
				item.Write(writer);
			}
		}

		public void ShiftY(double shiftValue, CDTScheme scheme)
		{
			// Only components move; _lines and _cutLines are left as they are.
			foreach (CDTLayerComponent component in _components)
			{
				component.ShiftY(shiftValue, scheme);
			}
		}

		public void CreateCutLines(CDTFramingLayer framingLayer, IOutputWallPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator, CDTValue spacingValue)
		{
			// A layer without sheathing gets no cut lines of any kind, receptacles included.
			if (_allSheathings.Count == 0)
			{
				return;
			}
			// Min and Max throw if the framing layer has no top or bottom plates.
			double topPlateMinY = framingLayer.TopPlates.Min((CDTPlate t) => t.MinY);
			double topPlateMaxY = framingLayer.TopPlates.Max((CDTPlate t) => t.MaxY);
			double bottomPlateMaxY = framingLayer.BottomPlates.Max((CDTPlate b) => b.MaxY);
			// Beampocket holes are searched in the band between the lowest top-plate Y and the
			// highest bottom-plate Y.
			List<PolygonN> beampocketHoles = CDTHelper.GetBeampocketHoles(panelRecord, topPlateMinY, bottomPlateMaxY);
			_cutLines.AddRange(CreatePerimeterRoutingLines(beampocketHoles, topPlateMaxY, scheme, validator, spacingValue));
			_cutLines.AddRange(CreateOpeningRoutingLines(panelRecord, scheme, spacingValue));
			// Receptacle routing is skipped when either the version or the sheathing design is its
			// zero enum value.
			if (scheme.Version != 0 && scheme.SheathingDesign != 0)
			{
				_cutLines.AddRange(CreateReceptacleRoutingLines(panelRecord, spacingValue));
			}
		}

		private List<CDTCutLine> CreatePerimeterRoutingLines(List<PolygonN> beampocketPolygons, double topPlateMaxY, CDTScheme scheme, CDTValidator validator, CDTValue spacingValue)
		{
			List<List<LineSeg>> list = new List<List<LineSeg>>();
			// Only included sheathings shape the perimeter.
			List<PolygonN> perimeterRoutPolygons = CDTHelper.GetPerimeterRoutPolygons(Sheathings, scheme, validator);
			foreach (PolygonN item in perimeterRoutPolygons)
			{
				// Works on a copy because RoutBeampockets changes the polygon through ref, and the
				// pockets it cuts out come back as separate polygons.
				PolygonN poly = new PolygonN(item);
				List<PolygonN> beampocketRouts = new List<PolygonN>();
				if (scheme.RoutBeampockets)
				{
					beampocketRouts.AddRange(CDTHelper.RoutBeampockets(ref poly, beampocketPolygons, topPlateMaxY));
				}
				list.AddRange(CDTHelper.GroupCutLines(poly.MakeCounterClockwise(0d), scheme, null));
				// Each beampocket polygon becomes its own group of sides, apart from the perimeter
				// groups.
				list.AddRange(beampocketRouts.Select((PolygonN p) => p.MakeCounterClockwise(0d).Sides.ToList()));
			}
			return CDTCutLine.CreateCutLines(list, LayerMinZValue, LayerMaxZValue, scheme, spacingValue, LayerIndex);
		}

		private List<CDTCutLine> CreateOpeningRoutingLines(IOutputWallPanelRecord panelRecord, CDTScheme scheme, CDTValue spacingValue)
		{
			List<IOutputOpeningHole> openingHoles = CDTHelper.GetOpeningHoles(_layerRecords, panelRecord);
			// The sheet zone comes from the first layer record only; without one, no opening cuts
			// are made.
			IOutputWallSheetZoneRecord outputWallSheetZoneRecord = _layerRecords.First().AssemblyList.OfType<IOutputWallSheetZoneRecord>().FirstOrDefault();
			if (outputWallSheetZoneRecord == null)
			{
				return new List<CDTCutLine>();
			}
			List<CDTCutLine> list = new List<CDTCutLine>();
			// SheetOpenings picks the rule: 0 cuts each opening normally, but only for rout or saw
			// lines when the zone has a holdback; 1 makes rout cuts for every opening; 2 is
			// handled below. Any other value makes no cuts.
			if (outputWallSheetZoneRecord.SheetOpenings == 0)
			{
				if ((scheme.OpeningCutting == CDTRoutType.RoutLines || scheme.OpeningCutting == CDTRoutType.SawLines) && CDTHelper.HasHoldback(outputWallSheetZoneRecord))
				{
					foreach (IOutputOpeningHole openingHole in openingHoles)
					{
						list.AddRange(GenerateNormalOpeningCuts(openingHole, outputWallSheetZoneRecord, scheme, spacingValue));
					}
				}
			}
			else if (outputWallSheetZoneRecord.SheetOpenings == 1)
			{
				foreach (IOutputOpeningHole openingHole in openingHoles)
				{
					list.AddRange(GenerateRoutOpeningCuts(openingHole, outputWallSheetZoneRecord, scheme, spacingValue));
				}
			}
			else if (outputWallSheetZoneRecord.SheetOpenings == 2)
			{
				foreach (IOutputOpeningHole openingHole in openingHoles)
				{
					// These two tests together pass only holes that are both sheet-through and
					// rout openings. A sheet-through hole that is not a rout opening is skipped.
					if (!openingHole.SheetThroughOpening || openingHole.RoutOpening)
					{
						if (openingHole.SheetThroughOpening)
						{
							list.AddRange(GenerateNormalOpeningCuts(openingHole, outputWallSheetZoneRecord, scheme, spacingValue));
						}
					}
				}
			}
			return list;
		}

		private List<CDTCutLine> GenerateNormalOpeningCuts(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, CDTScheme scheme, CDTValue spacingValue)
		{
			List<CDTCutLine> list = new List<CDTCutLine>();
			// A door is any label containing "door" in any case, e.g. "Front DOOR 2".
			bool isDoorOpening = openingHole.Label.ToLower().Contains("door");
			// Milling and routing give one line per opening, saw lines give a set, and any other
			// cutting type gives none.
			if (scheme.OpeningCutting == CDTRoutType.MillingLines)
			{
				list.Add(new CDTMillingLine(openingHole, sheetZoneRecord, LayerMinZValue, LayerMaxZValue, scheme.IsCutBottomOfDoorways, spacingValue));
			}
			else if (scheme.OpeningCutting == CDTRoutType.SawLines)
			{
				list.AddRange(CDTSawLine.GetSawLineSet(openingHole, sheetZoneRecord, LayerMinZValue, LayerMaxZValue, isDoorOpening, scheme.IsCutBottomOfDoorways, spacingValue, LayerIndex, scheme));
			}
			else if (scheme.OpeningCutting == CDTRoutType.RoutLines)
			{
				list.Add(new CDTRectangleRoutingLine(openingHole, sheetZoneRecord, isDoorOpening, scheme.IsCutBottomOfDoorways, LayerMinZValue, LayerMaxZValue, spacingValue));
			}
			return list;
		}

		private List<CDTCutLine> GenerateRoutOpeningCuts(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, CDTScheme scheme, CDTValue spacingValue)
		{
			bool isDoorOpening = openingHole.Label.ToLower().Contains("door");
			List<CDTCutLine> list = new List<CDTCutLine>();
			if (scheme.OpeningCutting == CDTRoutType.RoutLines)
			{
				// CourtesyCut picks the shape: 0 none, 1 circles, 2 slots, 3 safety rectangle. Saw
				// lines are made only for 3, and other cutting types give nothing.
				if (sheetZoneRecord.CourtesyCut == 0)
				{
					return list;
				}
				if (sheetZoneRecord.CourtesyCut == 1)
				{
					list.AddRange(CDTCircleRoutingLine.GetCircleRoutingLineSet(openingHole, sheetZoneRecord, LayerMinZValue, LayerMaxZValue, spacingValue));
				}
				else if (sheetZoneRecord.CourtesyCut == 2)
				{
					list.AddRange(CDTRectangleRoutingLine.GetSlotRoutingLineSet(openingHole, sheetZoneRecord, isDoorOpening, scheme.IsCutBottomOfDoorways, LayerMinZValue, LayerMaxZValue, spacingValue));
				}
				else if (sheetZoneRecord.CourtesyCut == 3)
				{
					list.AddRange(CDTRectangleRoutingLine.GetSafetyRoutingLineSet(openingHole, sheetZoneRecord, LayerMinZValue, LayerMaxZValue, spacingValue));
				}
			}
			else if (scheme.OpeningCutting == CDTRoutType.SawLines && sheetZoneRecord.CourtesyCut == 3)
			{
				list.AddRange(CDTSawLine.GetSawLineSet(openingHole, sheetZoneRecord, LayerMinZValue, LayerMaxZValue, isDoorOpening, scheme.IsCutBottomOfDoorways, spacingValue, LayerIndex, scheme));
			}
			return list;
		}

		private List<CDTRoutingLine> CreateReceptacleRoutingLines(IOutputWallPanelRecord panelRecord, CDTValue spacingValue)
		{
			List<CDTRoutingLine> list = new List<CDTRoutingLine>();
			foreach (IOutputAssemblyObstructionRecord receptacleRecord in CDTHelper.GetReceptacleRecords(panelRecord))
			{
				// Receptacles of any shape other than rectangle or circle get no routing line.
				if (receptacleRecord.Shape == ObstructionShape.Rectangle)
				{
					list.Add(CreateRectangleReceptacleRoutingLine(receptacleRecord, LayerMinZValue, LayerMaxZValue, spacingValue));
				}
				else if (receptacleRecord.Shape == ObstructionShape.Circle)
				{
					list.Add(CreateCircleReceptacleRoutingLine(receptacleRecord, LayerMinZValue, LayerMaxZValue, spacingValue));
				}
			}
			return list;
		}

		private CDTRectangleRoutingLine CreateRectangleReceptacleRoutingLine(IOutputAssemblyObstructionRecord obstructionRecord, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue)
		{
			List<Point2> list = new List<Point2>();
			// A receptacle record supplies its own rout outline; any other obstruction falls back
			// to its raw polygon.
			if (obstructionRecord is IOutputReceptacleRecord record)
			{
				list.AddRange(record.GetRectangleReceptacleRoutHole());
			}
			else
			{
				list.AddRange(obstructionRecord.Polygon);
			}
			// Uses the bounding box of the points, e.g. corners (2,3) and (6,5) give x 2, y 3,
			// width 4, height 2; an empty point list makes Min throw.
			double minX = list.Min((Point2 p) => p.X);
			double minY = list.Min((Point2 p) => p.Y);
			double maxX = list.Max((Point2 p) => p.X);
			double maxY = list.Max((Point2 p) => p.Y);
			return CDTRectangleRoutingLine.CreateRectangleRouting(minX, minY, maxX - minX, maxY - minY, minZValue, maxZValue, spacingValue, true);
		}

		private CDTCircleRoutingLine CreateCircleReceptacleRoutingLine(IOutputAssemblyObstructionRecord obstructionRecord, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue)
		{
			Point2 centerPoint;
			float radius;
			if (obstructionRecord is IOutputReceptacleRecord record)
			{
				record.GetCircleReceptacleRoutHole(out centerPoint, out radius);
			}
			else
			{
				// Without a receptacle record, the first polygon point is the center and the last
				// point's X is used as the radius, cast to float.
				centerPoint = obstructionRecord.Polygon.First();
				radius = (float)obstructionRecord.Polygon.Last().X;
			}
			return new CDTCircleRoutingLine(centerPoint.X, centerPoint.Y, radius, minZValue, maxZValue, spacingValue);
		}
	}
}
