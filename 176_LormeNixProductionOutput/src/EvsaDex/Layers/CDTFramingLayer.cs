/*
 * Builds the CDT plate, member, component and jet-marking data for one wall panel, or merges the
 * plates of several layers into one multi-wall layer. The panel constructor filters the
 * assemblies' members by the scheme and generates the top and bottom plates, capturing the main
 * plate of each. It then sorts each assembly into a multi-size stud, a subassembly or loose
 * members, and orders the components by MinX. Beampocket subassemblies may then trim the main top
 * plate and be filled. Stud-tie jet markings are added last, because they are placed on the
 * finished plates.
 */
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.EvsaDex.Layers
{
	/// <summary>
	/// Everything is filled in by a constructor; afterwards ShiftY only moves plates and Write only
	/// emits plates.
	/// </summary>
	public class CDTFramingLayer
	{
		#region Properties
		public List<CDTPlate> TopPlates => _topPlates;
		public List<CDTPlate> BottomPlates => _bottomPlates;
		public CDTPlate TopPlate => _mainTopPlate;
		public CDTPlate BottomPlate => _mainBottomPlate;
		public List<CDTWoodMember> Members => _members;
		public List<CDTComponent> Components => _components;
		/// <summary>
		/// Builds a new list on every get, loose members first and then each component's members,
		/// so adding to the result does not change the layer.
		/// </summary>
		public List<CDTWoodMember> WallMembers
		{
			get
			{
				List<CDTWoodMember> wallMembersWithComponents = new List<CDTWoodMember>();
				wallMembersWithComponents.AddRange(Members);
				wallMembersWithComponents.AddRange(Components.SelectMany(c => c.Members));

				return wallMembersWithComponents;
			}
		}
		public List<CDTJetMarking> JetMarkings => _jetMarkings;
		#endregion

		#region Fields
		/// <summary>
		/// Set through an out argument in the panel constructor or a ref argument in the multi-wall
		/// one; the beampocket naming below checks it for null.
		/// </summary>
		private CDTPlate _mainTopPlate;
		private CDTPlate _mainBottomPlate;
		private List<CDTPlate> _topPlates = new List<CDTPlate>();
		private List<CDTPlate> _bottomPlates = new List<CDTPlate>();
		private List<CDTWoodMember> _members = new List<CDTWoodMember>();
		private List<CDTComponent> _components = new List<CDTComponent>();
		private List<CDTJetMarking> _jetMarkings = new List<CDTJetMarking>();
		#endregion

		#region Constructors
		public CDTFramingLayer(IEnumerable<IOutputAssemblyRecord> assemblyRecords, IOutputWallPanelRecord wallPanel,
			CDTScheme scheme, bool isMultiWall, CDTValue spacingValue, CDTValidator validator)
		{
			// Only members whose type is in the scheme's IncludedMemberList are kept; this list
			// feeds plate generation and the wall's min and max X. assemblyRecords is enumerated
			// here and again in the loop, so it must be re-iterable.
			List<IOutputMemberRecord> memberList = assemblyRecords.SelectMany(a => a.GetAssemblyAllMemberList()).Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).ToList();

			// Plates are generated before the assembly loop so that TopPlate and BottomPlate are
			// already set for the beampocket checks.
			TopPlates.AddRange(CDTPlate.GenerateTopPlates(memberList, wallPanel, isMultiWall, spacingValue, validator, scheme, out _mainTopPlate));
			BottomPlates.AddRange(CDTPlate.GenerateBottomPlates(memberList, wallPanel, isMultiWall, spacingValue, validator, scheme, out _mainBottomPlate));

			foreach (IOutputAssemblyRecord assemblyRecord in assemblyRecords)
			{
				// The checks run in this order, so a record that qualifies as both a multi-size
				// stud and a subassembly becomes a CDTMultipleStud.
				if (CDTMultipleStud.IsMultiSizeStud(assemblyRecord, scheme))
				{
					CDTMultipleStud cdtMuliStud = new CDTMultipleStud(assemblyRecord, wallPanel, spacingValue, scheme, validator);
					// A component's ExcludedMembers go to the loose member list, while the
					// component itself goes to the component list.
					_members.AddRange(cdtMuliStud.ExcludedMembers);
					_components.Add(cdtMuliStud);
				}
				else if (CDTSubassembly.IsSubAssembly(assemblyRecord, scheme))
				{
					CDTSubassembly cdtSubassembly = new CDTSubassembly(assemblyRecord, wallPanel, spacingValue, scheme, validator);

					CDTHelper.GetMinX(memberList);
					CDTHelper.GetMaxX(memberList);

					// A beampocket is named this way only when both main plates exist; the name
					// may later be replaced when the pocket is filled.
					if (assemblyRecord.AssemblyType == OutputAssemblyType.Beampocket && TopPlate != null && BottomPlate != null)
					{
						cdtSubassembly.Name = $"Beampocket#{wallPanel.NameExternal}";
					}

					_members.AddRange(cdtSubassembly.ExcludedMembers);
					_components.Add(cdtSubassembly);
				}
				else
				{
					_members.AddRange(CDTHelper.CreateMembers(assemblyRecord.GetAssemblyAllMemberList(), wallPanel, assemblyRecord, spacingValue, scheme, validator));
				}
			}

			// Components are sorted by MinX, so the beampockets below are processed from left to
			// right.
			_components = Components.OrderBy(c => c.MinX).ToList();

			// Keeps components typed Beampocket that are CDTSubassembly instances.
			List<CDTSubassembly> cdtSubassemblies = Components.Where(c => c.ComponentType == OutputAssemblyType.Beampocket).OfType<CDTSubassembly>().ToList();
			foreach (CDTSubassembly cdtBeamPocket in cdtSubassemblies)
			{
				// The top plate is trimmed only if four things hold: the hole is at the top, a
				// cover polygon is found, the scheme enables trimming, and no vertical wall member
				// crosses the hole.
				if (CDTHelper.IsBeampocketHoleAtTop(cdtBeamPocket.BaseAssemblyRecord.GetAssemblyAllMemberList()))
				{
					PolygonN topBeampocketHolePolygon = CDTHelper.CalculateBeampocketCoverPoly(cdtBeamPocket.BaseAssemblyRecord, TopPlate);
					if (topBeampocketHolePolygon != null)
					{
						if (scheme.IsTrimTopPlateForBeampocket)
						{
							double wallMembersMinX = CDTHelper.GetMinX(memberList);
							double wallMembersMaxX = CDTHelper.GetMaxX(memberList);

							bool isVerticalMemberExistInBeampocketHole = CDTHelper.IsVerticalMemberExistInBeampocketHole(WallMembers, topBeampocketHolePolygon, TopPlate, true);
							if (!isVerticalMemberExistInBeampocketHole)
							{
								AdjustCPAForTopPlate(topBeampocketHolePolygon, scheme, wallMembersMinX, wallMembersMaxX, spacingValue);
							}
						}
					}
				}

				// Filling is tried for every beampocket, whether or not the top plate was trimmed;
				// on success the name gains "+DM".
				if (cdtBeamPocket.FillBeampocket(WallMembers, TopPlate, BottomPlate, scheme))
				{
					cdtBeamPocket.Name = $"Beampocket+DM#{wallPanel.NameExternal}";
				}
			}

			AddJetMarkingsForStudTies(wallPanel, scheme, spacingValue);
		}
		/// <summary>
		/// Merges plates only, so a multi-wall layer has no members, components or jet markings.
		/// </summary>
		public CDTFramingLayer(IEnumerable<CDTFramingLayer> framingLayers, CDTScheme scheme)
		{
			TopPlates.AddRange(GenerateMultiWallPlates(framingLayers.SelectMany(w => w.TopPlates), scheme, ref _mainTopPlate));
			BottomPlates.AddRange(GenerateMultiWallPlates(framingLayers.SelectMany(w => w.BottomPlates), scheme, ref _mainBottomPlate));
		}
		#endregion

		#region Methods
		/// <summary>
		/// Writes all top plates and then all bottom plates, each group in the order returned by
		/// the helper sort for this writer.
		/// </summary>
		public void Write(CDTWriter writer)
		{
			foreach (CDTPlate plate in CDTHelper.SortTopPlate(TopPlates, writer))
			{
				plate.Write(writer);
			}

			foreach (CDTPlate plate in CDTHelper.SortBottomPlate(BottomPlates, writer))
			{
				plate.Write(writer);
			}
		}

		/// <summary>
		/// Moves top and bottom plates only; members, components and jet markings keep their
		/// values.
		/// </summary>
		public void ShiftY(double shiftValue, CDTScheme scheme)
		{
			foreach (CDTPlate plate in TopPlates)
			{
				plate.ShiftY(shiftValue, scheme);
			}

			foreach (CDTPlate plate in BottomPlates)
			{
				plate.ShiftY(shiftValue, scheme);
			}
		}

		/// <summary>
		/// Plates that touch a stud are merged, in MinX order, into one new main plate; the other
		/// plates are kept unchanged after it. The start value is the smallest MinXValue of all
		/// plates, touching or not: for starts 0, 12 and 24 it is 0. plates must not be empty,
		/// because First throws on an empty sequence.
		/// </summary>
		private List<CDTPlate> GenerateMultiWallPlates(IEnumerable<CDTPlate> plates, CDTScheme scheme, ref CDTPlate mainPlate)
		{
			IEnumerable<CDTPlate> studPlates = plates.Where(p => p.TouchStud).OrderBy(p => p.MinX);

			// Get the smallest start value of all plates of the multi framed wall
			CDTValue minPlateLength = plates.Select(p => p.MinXValue).OrderBy(value => value.ConvertedValue).First();

			mainPlate = new CDTPlate(studPlates, scheme, minPlateLength);
			List<CDTPlate> generatedPlates = new List<CDTPlate> { mainPlate };
			generatedPlates.AddRange(plates.Where(p => !p.TouchStud));
			return generatedPlates;
		}

		private void AdjustCPAForTopPlate(PolygonN topBeampocketHolePolygon, CDTScheme scheme, 
			double wallMembersMinX, double wallMembersMaxX, CDTValue spacingValue)
		{
			// Distances are measured along the first base member of the main top plate, from that
			// member's StartPoint.
			LineSeg plateRefSegment = CDTHelper.GetComponentRefSegment(_mainTopPlate.BaseMemberRecords.First());

			// Project the hole points onto the plate
			List<FPoint> holePerpPoints = topBeampocketHolePolygon.Points.Select(p => plateRefSegment.PerpPoint(p)).ToList();

			// For example, if the hole points project 40 and 46 from the start, the closest
			// distance is 40 and the furthest is 46.
			double closestDistance = holePerpPoints.Min(p => plateRefSegment.StartPoint.Distance(p));
			FPoint closestPoint = holePerpPoints.First(p => plateRefSegment.StartPoint.Distance(p).IsEqual(closestDistance, Tolerance.Distance));

			double furthestDistance = holePerpPoints.Max(p => plateRefSegment.StartPoint.Distance(p));
			FPoint furthestPoint = holePerpPoints.First(p => plateRefSegment.StartPoint.Distance(p).IsEqual(furthestDistance, Tolerance.Distance));

			CDTValue xCPAValue = CDTHelper.CreateValue(closestDistance, scheme);

			// With those numbers, a left-end hole moves the TopLeft cut to 46 minus SawKerf and a
			// right-end hole moves the TopRight cut to 40. This relies on the main top plate
			// already holding those cuts.
			if (IsEndBeam(topBeampocketHolePolygon, wallMembersMinX, wallMembersMaxX, out bool isLeftBeam, out bool isRightBeam))
			{
				if (isLeftBeam)
				{
					CDTValue xKerfValue = CDTHelper.CreateValue(furthestDistance - scheme.SawKerf, scheme);
					CDTPanelCut panelCut = _mainTopPlate.PanelCutList.Find(cut => cut.CutPosition == CDTPanelCutPosition.TopLeft);
					panelCut.XPosition = xKerfValue;
				}

				if (isRightBeam)
				{
					CDTPanelCut panelCut = _mainTopPlate.PanelCutList.Find(cut => cut.CutPosition == CDTPanelCutPosition.TopRight);
					panelCut.XPosition = xCPAValue;
				}
			}
			else
			{
				// For an interior hole, two 90-degree cuts are added at the plate's MaxY: one at
				// 40 plus spacing and one at 46 minus SawKerf plus spacing.
				_mainTopPlate.PanelCutList.Add(new CDTPanelCut(xCPAValue + spacingValue, _mainTopPlate.MaxYValue, 90d, CDTPanelCutPosition.None));

				CDTValue xKerfValue = CDTHelper.CreateValue(furthestDistance - scheme.SawKerf, scheme);
				_mainTopPlate.PanelCutList.Add(new CDTPanelCut(xKerfValue + spacingValue, _mainTopPlate.MaxYValue, 90d, CDTPanelCutPosition.None));
			}
		}

		/// <summary>
		/// Compares the hole's X extent with the wall members' extent within Tolerance.Distance;
		/// both flags are true when the hole spans the whole wall.
		/// </summary>
		private bool IsEndBeam(PolygonN beampocketHolePolygon, double panelMinX, double panelMaxX, out bool isLeftBeam, out bool isRightBeam)
		{
			isLeftBeam = beampocketHolePolygon.Points.Min(p => p.X).IsEqual(panelMinX, Tolerance.Distance);
			isRightBeam = beampocketHolePolygon.Points.Max(p => p.X).IsEqual(panelMaxX, Tolerance.Distance);

			if (isLeftBeam || isRightBeam)
			{
				return true;
			}

			return false;
		}

		private void AddJetMarkingsForStudTies(IOutputWallPanelRecord wallPanel, CDTScheme scheme, CDTValue spacingValue)
		{
			// Nothing is added when IsIncludeStudLokPrint is false.
			if (!scheme.IsIncludeStudLokPrint)
			{
				return;
			}

			// The same tie list is passed to both calls; each call keeps only the ties whose
			// IsOnTop matches its side.
			List<IOutputPlateStudTieRecord> studTies = GetStudTies(wallPanel);
			List<CDTJetMarking> jetMarkingsTopPlate = GenerateJetMarkingsForStudTies(studTies, _topPlates, true, scheme.Version, spacingValue, scheme);
			List<CDTJetMarking> jetMarkingsBottomPlate = GenerateJetMarkingsForStudTies(studTies, _bottomPlates, false, scheme.Version, spacingValue, scheme);

			_jetMarkings.AddRange(jetMarkingsTopPlate);
			_jetMarkings.AddRange(jetMarkingsBottomPlate);
		}

		private List<IOutputPlateStudTieRecord> GetStudTies(IOutputWallPanelRecord panelRecord)
		{
			return panelRecord.AssemblyFeatures.OfType<IOutputPlateStudTieRecord>().ToList();
		}

		private List<CDTJetMarking> GenerateJetMarkingsForStudTies(IEnumerable<IOutputPlateStudTieRecord> studTies, List<CDTPlate> plates, bool isOnTop, CDTVersion version, CDTValue spacingValue, CDTScheme scheme)
		{
			List<CDTJetMarking> jetMarkings = new List<CDTJetMarking>();

			// Filter studTies based on isOnTop value
			List<IOutputPlateStudTieRecord> filteredStudTies = studTies.Where(st => st.IsOnTop == isOnTop).ToList();

			if (filteredStudTies.Count == 0)
			{
				return jetMarkings;
			}

			// Find the top or bottom plate based on isOnTop value
			CDTPlate plate = isOnTop ? plates.OrderBy(a => a.MinY).LastOrDefault() : plates.OrderBy(a => a.MinY).FirstOrDefault();

			if (plate == null)
			{
				return jetMarkings;
			}

			// Markings sit on the plate's outer face, at MaxY for the top plate and MinY for the
			// bottom plate.
			CDTValue yValueForJetMarking = isOnTop ? plate.MaxYValue : plate.MinYValue;

			foreach (IOutputPlateStudTieRecord plateStudTie in filteredStudTies)
			{
				// A tie is marked only if its elevation polygon intersects a base member of the
				// chosen plate. The mark is a "+" at the tie's start X and Z.
				if (plate.BaseMemberRecords.Select(m => m.GetMemberPolygon()).Any(polygon => polygon.Intersect(plateStudTie.ElevationPolygon.ToPolygon())))
				{
					CDTValue xValueForJetMarking = CDTHelper.CreateValue(plateStudTie.StartPoint.X, scheme);
					CDTValue zValueForJetMarking = CDTHelper.CreateValue(plateStudTie.StartPoint.Z, scheme);

					CDTJetMarking jetMarking = new CDTJetMarking(xValueForJetMarking,
						yValueForJetMarking,
						zValueForJetMarking,
						"+",
						isOnTop,
						version,
						spacingValue,
						scheme);

					jetMarkings.Add(jetMarking);
				}
			}

			// The material text comes from the first matching tie only, even when no "+" mark was
			// made.
			string material = filteredStudTies.First().Material;

			AddMaterialTypeJetMarking(jetMarkings, material, plates, scheme);

			return jetMarkings;
		}

		private void AddMaterialTypeJetMarking(List<CDTJetMarking> jetMarkings, string material, List<CDTPlate> plates, CDTScheme scheme)
		{
			// A material mark needs at least one existing marking to copy from, and a non-empty
			// material.
			if (jetMarkings == null || jetMarkings.Count == 0 || string.IsNullOrEmpty(material))
			{
				return;
			}

			// Gets the available slots for the material
			CDTValue plateMinX = plates.Select(p => p.MinXValue).OrderBy(v => v.ConvertedValue).First();
			CDTValue plateMaxX = plates.Select(p => p.MaxXValue).OrderByDescending(v => v.ConvertedValue).First();
			double materialWidth = CDTJetMarking.CalculateTextWidth(material);
			CDTJetMarking applicatorJetMarking = jetMarkings[0];
			List<Slot> occupiedSlots = jetMarkings.Select(j => j.OccupiedSlot).ToList();
			Slot materialAvailableSlot = CDTHelper.FindFirstAvailableSlot(CDTHelper.GetPlateAvailableSlots(plateMinX, plateMaxX, occupiedSlots, scheme), materialWidth);

			if (materialAvailableSlot != null)
			{
				// Centred in the free slot, the material mark copies Y, Z, side and version from
				// the first marking and uses a zero spacing value.
				jetMarkings.Add(new CDTJetMarking(materialAvailableSlot.CenterX, applicatorJetMarking.MinY, applicatorJetMarking.MinZ, material, applicatorJetMarking.IsOnTop, applicatorJetMarking.Version, CDTValue.ZERO, scheme));
			}
		}
		#endregion
	}
}
