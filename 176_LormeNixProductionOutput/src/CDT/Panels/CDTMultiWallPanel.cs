/*
 * Builds one CDT output panel from a bundle row of wall panels laid end to end. The constructor
 * creates a CDTWallPanel for each wall and places it at a running X offset made of earlier wall
 * lengths plus a computed gap. It then shifts each wall vertically so their stud-touching bottom
 * plates line up. Next it derives the header, the overall size and a combined framing layer from
 * the sub-panels. When there is sheathing and the scheme asks for perimeter trimming, it also
 * builds cut lines from the merged sheathing outline. Most list properties are gathered from the
 * sub-panels on each read, and writing emits each sub-panel's body in order.
 */
using LormeNix.Production.Output.CDT.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.EvsaDex.Layers;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Panels
{
	public class CDTMultiWallPanel : CDTWallPanel
	{
		#region Fields

		private CDTMultiWallGroup _multiWallGroup;
		/// <summary>
		/// Sub-panels in the same order as the group's walls, which is also their left-to-right
		/// order along X.
		/// </summary>
		private List<CDTWallPanel> _wallPanels = new List<CDTWallPanel>();
		/// <summary>
		/// Only filled when trimming applies, otherwise it stays empty; unlike the other lists it
		/// is not taken from the sub-panels.
		/// </summary>
		private List<CDTCutLine> _cutLines = new List<CDTCutLine>();

		#endregion Fields

		#region Constructors

		public CDTMultiWallPanel(CDTMultiWallGroup multiWallGroup, string designSoftware, CDTValidator validator, Helpers.CDTScheme scheme) : base(scheme)
		{
			_multiWallGroup = multiWallGroup;
			var wallPanels = multiWallGroup.WallPanels;
			Filename = string.Format("{0}_{1}", multiWallGroup.BundleName, multiWallGroup.BundleRow);
			BundleRow = multiWallGroup.BundleRow;
			// The group needs at least one wall, since LINQ Min on an empty sequence throws.
			BundlePosition = multiWallGroup.WallPanels.Min(p => p.BundlePosition);
			BundleName = multiWallGroup.BundleName;

			// Running X offset: the first wall starts at zero and each later wall starts at the
			// sum of all earlier lengths and gaps.
			var curPos = CDTValue.ZERO;
			var isLast = false;
			for (int i = 0; i < wallPanels.Count; i++)
			{
				var wallPanel = wallPanels[i];
				if (i == (wallPanels.Count - 1))
				{
					isLast = true;
				}
				var wall = new CDTWallPanel(wallPanel, designSoftware, validator, scheme, true, isLast, curPos);
				_wallPanels.Add(wall);
				// Example: lengths 100 and 80 with a gap of 2 give offsets 0 and 102, and curPos
				// ends at 182, which becomes OverallLength.
				curPos += wall.WallLength;
				if (!isLast)
				{
					// When we have a multiwall, we need to add on the spacing
					var spacing = CDTHelper.CreateValue(GetSpaceBetweenSuccessiveWalls(wallPanel, wallPanels[i + 1], scheme, multiWallGroup.BundleRow), scheme);

					// No gap is added after the last wall, so the total length ends exactly at the
					// last wall's far edge.
					curPos += spacing;
				}
				if (scheme.AppendWallIdsToFileName)
				{
					// Example: bundle "B", row 3 and walls W1, W2 give "B_3_W1_W2".
					Filename += "_" + wallPanel.NameExternal;
				}
			}

			// Second pass - align the bottom plates of all walls
			var maxInteriorPlateZ = _wallPanels.SelectMany(w => w.FramingLayer.BottomPlates).Where(p => p.TouchStud).Max(p => p.MaxY);
			foreach (var panel in _wallPanels)
			{
				var panelMaxPlateZ = panel.FramingLayer.BottomPlates.Where(p => p.TouchStud).Max(p => p.MaxY);
				panel.ShiftY(maxInteriorPlateZ - panelMaxPlateZ, scheme);
			}

			//// Header - find first wall and use it's information
			var firstWall = wallPanels.First();
			// Header data comes from the first wall only; the other walls add just their names,
			// joined with spaces.
			var header = firstWall.OrderRecord;
			var walls = string.Join(" ", wallPanels.Select(w => w.NameExternal));
			Header = new CDTFileHeader(header, walls, designSoftware, scheme);
			OverallLength = curPos;
			// Width/Thickness from walls
			Width = _wallPanels.Select(w => w.Width).OrderByDescending(v => v.Value).First();
			Thickness = _wallPanels.Select(w => w.Thickness).OrderByDescending(v => v.Value).First();

			// Framing Layer
			_framingLayer = new CDTFramingLayer(_wallPanels.Select(w => w.FramingLayer), scheme);

			// Panel Identification Control Stick
			if (TopPlate != null)
			{
				PanelIdentificationToprail = new CDTPanelIdentificationToprail(TopPlate, NameExternal, scheme);
			}

			// Element Measurements
			var wallMembers = GetAllWoodMembers();
			// Height spans the lowest and highest wood member across the whole panel, not across
			// any single wall.
			var maxY = wallMembers.Select(m => m.MaxYValue).OrderByDescending(v => v.Value).First();
			var minY = wallMembers.Select(m => m.MinYValue).OrderBy(v => v.Value).First();
			var height = maxY - minY;
			var thickness = _wallPanels.Select(w => w.Thickness).OrderByDescending(v => v.Value).First();
			var length = curPos;
			ElementMeasurements = new CDTElementMeasurements(length, height, thickness);

			// Cut Lines - only if perimeter trimming
			if (AllSheathings.Any())
			{
				if (scheme.PerimeterTrimming != CDTRoutType.NoLines)
				{
					var minPltZ = _framingLayer.TopPlates.Min(t => t.MinY);
					var maxPltZ = _framingLayer.TopPlates.Max(t => t.MaxY);
					var maxBottomPlateZ = _framingLayer.BottomPlates.Max(b => b.MaxY);
					// Beampocket holes are looked for between the lowest top-plate bottom and the
					// highest bottom-plate top.
					var beampocketHoles = CDTHelper.GetBeampocketHoles(wallPanels, minPltZ, maxBottomPlateZ);
					var cutLines = new List<List<LineSeg>>();
					var outlineOutline = new PolygonN(CDTHelper.GetMergedSheathingPolygon(AllSheathings));
					var sheathingHoles = new List<PolygonN>();
					if (scheme.RoutBeampockets)
					{
						// Passed by ref, so routing can replace the outline used for the perimeter
						// cut lines below.
						sheathingHoles.AddRange(CDTHelper.RoutBeampockets(ref outlineOutline, beampocketHoles, maxPltZ));
					}
					cutLines.AddRange(CDTHelper.GroupCutLines(outlineOutline.MakeCounterClockwise(), scheme, null));
					cutLines.AddRange(sheathingHoles.Select(p => p.MakeCounterClockwise().Sides.ToList()));
					// The cut-line origin is the smallest MinZValue and the largest MaxZValue over
					// all sheathings, compared on ConvertedValue.
					var globalX = AllSheathings.Select(s => s.MinZValue).OrderBy(v => v.ConvertedValue).FirstOrDefault();
					var globalY = AllSheathings.Select(s => s.MaxZValue).OrderByDescending(v => v.ConvertedValue).FirstOrDefault();
					_cutLines.AddRange(CDTCutLine.CreateCutLines(cutLines, globalX, globalY, scheme, CDTValue.ZERO, 0));
				}
			}
		}

		#endregion Constructors

		#region Properties

		public List<CDTWallPanel> WallPanels
		{
			get { return _wallPanels; }
		}

		/// <summary>
		/// This and the other list properties flatten the sub-panels into a new list on each read,
		/// so adding to the result does not change any sub-panel.
		/// </summary>
		public override List<CDTWoodMember> Members
		{
			get { return _wallPanels.SelectMany(w => w.Members).ToList(); }
		}

		public override List<CDTLayerComponent> AllSheathings
		{
			get { return _wallPanels.SelectMany(w => w.AllSheathings).ToList(); }
		}

		public override List<CDTLayerComponent> Sheathings
		{
			get { return _wallPanels.SelectMany(w => w.Sheathings).ToList(); }
		}

		public override List<CDTComponent> Components
		{
			get { return _wallPanels.SelectMany(w => w.Components).ToList(); }
		}

		public override List<CDTNailingLine> NailingLines
		{
			get { return _wallPanels.SelectMany(w => w.NailingLines).ToList(); }
		}

		public override List<CDTGlueLine> GlueLines
		{
			get { return _wallPanels.SelectMany(w => w.GlueLines).ToList(); }
		}

		public override List<CDTFramingStation> FramingStations
		{
			get { return _wallPanels.SelectMany(w => w.FramingStations).ToList(); }
		}

		public override List<CDTOtherLayer> SheetLayers
		{
			get { return _wallPanels.SelectMany(w => w.SheetLayers).ToList(); }
		}

		public override List<CDTCutLine> CutLines
		{
			// Returns the stored list itself, not a copy.
			get { return _cutLines; }
		}

		public override List<CDTJetMarking> JetMarkings
		{
			get { return _wallPanels.SelectMany(w => w.JetMarkings).ToList(); }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Writes each sub-panel's body with a blank line after each one, the last included.
		/// </summary>
		public override void WritePanelBody(CDTWriter writer)
		{
			foreach (var wallPanel in _wallPanels)
			{
				wallPanel.WritePanelBody(writer);
				writer.WriteLine("");
			}
		}

		/// <summary>
		/// Gap is the sum of both edge holdbacks, any false-panel spacing and MultiWallSpacing,
		/// less any overhang the holdbacks already cover, then raised to fit the saw kerf.
		/// </summary>
		private double GetSpaceBetweenSuccessiveWalls(IOutputWallPanelBundleDataRecord wallPanel, IOutputWallPanelBundleDataRecord nextWallPanel, Helpers.CDTScheme scheme, int bundleRow)
		{
			var assemblyIncludedMembers = from m in wallPanel.GetAssemblyAllMemberList() where m.MemberIsOfType(scheme.IncludedMemberList) select m;

			var nonPlateMembers = from m in assemblyIncludedMembers where !CDTHelper.IsPlate(m) select m;

			var nextWallMembers = from m in nextWallPanel.GetAssemblyAllMemberList() where m.MemberIsOfType(scheme.IncludedMemberList) select m;

			var nextWallNonPlateMembers = from m in nextWallMembers where !CDTHelper.IsPlate(m) select m;

			double parentMaxX, childMinX;
			// The last flag of GetMaxX/GetMinX is the only difference between these two branches.
			if (scheme.IsIncludeAllAttachedPlates)
			{
				parentMaxX = CDTHelper.GetMaxX(assemblyIncludedMembers, true, false);
				childMinX = CDTHelper.GetMinX(nextWallMembers, true, false);
			}
			else
			{
				parentMaxX = CDTHelper.GetMaxX(assemblyIncludedMembers, true, true);
				childMinX = CDTHelper.GetMinX(nextWallMembers, true, true);
			}

			// By name these look swapped: childMaxX is this wall's non-plate maximum and
			// parentMinX is the next wall's non-plate minimum.
			var childMaxX = CDTHelper.GetMaxX(nonPlateMembers, true, true);
			var parentMinX = CDTHelper.GetMinX(nextWallNonPlateMembers, true, true);

			var thisWallBundlePosition = wallPanel.BundlePosition;

			var nextWallPanelLeftEdgeHoldback = 0d;
			var wallPanelRightEdgeHoldback = 0d;
			// Holdbacks stay zero unless there is a sheathing design and ineffectiveDrywallHeight
			// is among the included members.
			if (scheme.SheathingDesign != CDTSheathingDesign.None && scheme.IncludedMemberList.Contains(OutputMemberType.ineffectiveDrywallHeight))
			{
				nextWallPanelLeftEdgeHoldback = CDTHelper.GetLeftEdgeHoldback(nextWallPanel, scheme);
				wallPanelRightEdgeHoldback = CDTHelper.GetRightEdgeHoldback(wallPanel, scheme);
			}

			var spaceBetweenSuccessiveWalls = 0d;

			var falsePanelSpacing = CDTHelper.GetFalsePanelSpacing(scheme.FalsePanelList, bundleRow, thisWallBundlePosition, nextWallPanel.BundlePosition);

			spaceBetweenSuccessiveWalls += wallPanelRightEdgeHoldback
				+ nextWallPanelLeftEdgeHoldback
				+ falsePanelSpacing
				+ scheme.MultiWallSpacing;

			// Example: parentMaxX 100, childMaxX 98 and right holdback 3 subtract 2, since the
			// holdback is larger than the 2 overhang.
			if (NumericComparisonHelper.IsGreaterThan(parentMaxX, childMaxX, (double)Tolerance.Distance))
			{
				double componentAdjust = 0;
				componentAdjust = parentMaxX - childMaxX;
				if (NumericComparisonHelper.IsGreaterThan(wallPanelRightEdgeHoldback, componentAdjust, (double)Tolerance.Distance))
				{
					spaceBetweenSuccessiveWalls -= componentAdjust;
				}
			}

			// Same as above for the next wall's left side: its extent past its non-plate members
			// is subtracted only when the left holdback is larger.
			if (NumericComparisonHelper.IsLessThan(childMinX, parentMinX, (double)Tolerance.Distance))
			{
				double componentAdjust = 0;
				componentAdjust = parentMinX - childMinX;
				if (NumericComparisonHelper.IsGreaterThan(nextWallPanelLeftEdgeHoldback, componentAdjust, (double)Tolerance.Distance))
				{
					spaceBetweenSuccessiveWalls -= componentAdjust;
				}
			}

			// Make sure there's sufficient room for Saw Kerf
			// if we don't have at least one sawkerf of wiggle room, expand our little space in between
			if (NumericComparisonHelper.IsLessThanOrEqual(spaceBetweenSuccessiveWalls, scheme.MultiWallSawKerf, (double)Tolerance.Distance))
			{
				spaceBetweenSuccessiveWalls = scheme.MultiWallSawKerf;
			}
			else if (NumericComparisonHelper.IsLessThan(spaceBetweenSuccessiveWalls, (scheme.MultiWallSawKerf * 2), (double)Tolerance.Distance))
			{
				spaceBetweenSuccessiveWalls = (scheme.MultiWallSawKerf * 2);
			}

			return spaceBetweenSuccessiveWalls;
		}

		#endregion Methods
	}
}
