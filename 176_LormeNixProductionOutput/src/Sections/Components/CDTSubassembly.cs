/*
 * Models an assembly written to CDT output as a subassembly block between the SUB and SUE markers.
 * It splits, converts and names its members the same way as the multiple-stud block. IsSubAssembly
 * decides which assemblies take this form. FillBeampocket can add dummy wood members to the block
 * where it meets the wall's top or bottom plate over a beampocket. GenerateTopDummy and
 * GenerateBottomDummy size each dummy from the gap between the block's end members and the plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections.Components
{
	public class CDTSubassembly : CDTComponent
	{
		private const string SUB_BEGIN_MARKER = "SUB";
		private const string SUB_END_MARKER = "SUE";

		private const string WINDOW_SILL = "WindowSill";
		private const string FILLER_BOTTOM_NAILER = "FillerBottomNailer";

		public CDTSubassembly(IOutputAssemblyRecord assemblyRecord, IOutputWallPanelRecord panelRecord, CDTValue spacingValue, CDTScheme scheme, CDTValidator validator)
			: base(assemblyRecord)
		{
			IEnumerable<IOutputMemberRecord> allMembers = assemblyRecord.GetAssemblyAllMemberList();
			this._members = CDTHelper.CreateMembers(allMembers.Where(m => !m.InWall), panelRecord, assemblyRecord, spacingValue, scheme, validator);
			this._excludedMembers = CDTHelper.CreateMembers(allMembers.Where(m => m.InWall), panelRecord, assemblyRecord, spacingValue, scheme, validator);
			this.Name = $"{assemblyRecord.NameExternal}#{((IOutputAssemblyRecord)panelRecord).NameExternal}";
		}

		/// <summary>
		/// As with the multiple-stud block, each call appends "-index" to Name and re-sorts
		/// _members before they are written.
		/// </summary>
		public override void Write(int index, CDTWriter writer)
		{
			writer.Write(SUB_BEGIN_MARKER + ":");
			writer.Write($"{this.Length,8}:");
			writer.Write($"{this.Width,8}:");
			writer.Write($"{this.Thickness,8}:");
			writer.Write($"{this.MinX,8}:");
			writer.Write($"{this.MinY,8}:");
			writer.Write($"{this.MinZ,8}:");
			this.Name = this.Name + "-" + index.ToString();
			writer.Write($"{this.Name,20};");
			writer.WriteLine("");

			this._members = CDTHelper.SortMember(this._members, writer);
			foreach(var member in this._members)
			{
				member.Write(writer);
			}

			writer.WriteLine(SUB_END_MARKER + ";");
		}

		public static bool IsSubAssembly(IOutputAssemblyRecord assemblyRecord, CDTScheme scheme)
		{
			// A single flat-stud assembly built as a subcomponent qualifies at once, skipping the
			// combinability and member-count checks below.
			if (CDTHelper.IsBuildSingleFlatStudAssembly(assemblyRecord, scheme.IsBuildFlatStudJunctionsAsSubcomponents))
			{
				return true;
			}
			IEnumerable<IOutputMemberRecord> assemblyMembers = assemblyRecord.GetAssemblyAllMemberList();
			// Only members outside the wall whose type is in the scheme's included list count
			// toward combining and the two-member minimum.
			IEnumerable<IOutputMemberRecord> validMembers = assemblyMembers.Where(m => !m.InWall).Where(m => m.MemberIsOfType(scheme.IncludedMemberList));
			var isHeadBand = assemblyRecord.AssemblyType == OutputAssemblyType.HeadBand;
			var canBuildModule = CDTHelper.CanModuleCombine(validMembers, isHeadBand);

			if (!canBuildModule)
			{
				return false;
			}
			if (validMembers.Count() <= 1)
			{
				return false;
			}
			if (assemblyRecord.AssemblyType == OutputAssemblyType.Subfloor)
			{
				return true;
			}

			if (isHeadBand)
			{
				return true;
			}

			if (assemblyRecord.AssemblyType == OutputAssemblyType.WallMultiStudAssembly)
			{
				return true;
			}

			if (assemblyRecord.AssemblyType == OutputAssemblyType.IJoistChord)
			{
				return true;
			}

			// The web-filler test uses every member of the assembly, including in-wall ones, not
			// just the valid members. A truss chord without a web filler falls through and returns
			// false.
			if (assemblyRecord.AssemblyType == OutputAssemblyType.TrussChord)
			{
				if (assemblyMembers.Any(m => m.MemberType == OutputMemberType.WebFiller))
				{
					return true;
				}
			}
			if (assemblyRecord.AssemblyType == OutputAssemblyType.FloorTrussPacker)
			{
				return true;
			}
			if (assemblyRecord.AssemblyType == OutputAssemblyType.RoofTrussPacker)
			{
				return true;
			}
			// String.Contains is ordinal and case-sensitive, so only that exact spelling in the
			// external name qualifies.
			if (assemblyRecord.AssemblyType == OutputAssemblyType.GenericPanel && assemblyRecord.NameExternal.Contains("AssemblyGroup"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The end members are chosen from the side where this block lines up with the plates'
		/// combined X extent; the left edge is tested first. If neither edge lines up, nothing is
		/// added and the result is false. The same end members are used for the top and the bottom
		/// dummy. The result is true when at least one dummy was added to Members.
		/// </summary>
		public bool FillBeampocket(List<CDTWoodMember> wallMembers, CDTPlate topPlate, CDTPlate bottomPlate, CDTScheme scheme)
		{
			double componentMinX = Math.Min(topPlate.MinX, bottomPlate.MinX);
			double componentMaxX = Math.Max(topPlate.MaxX, bottomPlate.MaxX);

			List<CDTWoodMember> allTopDummyMembersToAdd = null;
			if (NumericComparisonHelper.IsEqual(this.MinX, componentMinX, Tolerance.Distance))
			{
				allTopDummyMembersToAdd = this.Members.Where(m => NumericComparisonHelper.IsEqual(m.MinX, componentMinX, Tolerance.Distance)).ToList();
			}
			else if (NumericComparisonHelper.IsEqual(this.MaxX, componentMaxX, Tolerance.Distance))
			{
				allTopDummyMembersToAdd = this.Members.Where(m => NumericComparisonHelper.IsEqual(m.MaxX, componentMaxX, Tolerance.Distance)).ToList();
			}

			if (allTopDummyMembersToAdd == null)
			{
				return false;
			}

			bool isAnyDummyAdded = false;
			var beamCoverPoly = CDTHelper.CalculateBeampocketCoverPoly(this.BaseAssemblyRecord, topPlate);
			// A dummy is made only when the plate has a cover polygon and no vertical wall member
			// already stands in the beampocket hole. The flag is true for the top plate and false
			// for the bottom plate.
			if (beamCoverPoly != null && !CDTHelper.IsVerticalMemberExistInBeampocketHole(wallMembers, beamCoverPoly, topPlate, true))
			{
				var topDummy = this.GenerateTopDummy(topPlate, allTopDummyMembersToAdd, wallMembers, scheme, beamCoverPoly);
				if (topDummy != null)
				{
					this.Members.Add(topDummy);
					isAnyDummyAdded = true;
				}
			}

			var beamBottomPoly = CDTHelper.CalculateBeampocketCoverPoly(this.BaseAssemblyRecord, bottomPlate);
			if (beamBottomPoly != null && !CDTHelper.IsVerticalMemberExistInBeampocketHole(wallMembers, beamBottomPoly, bottomPlate, false))
			{
				var bottomDummy = this.GenerateBottomDummy(bottomPlate, allTopDummyMembersToAdd, wallMembers, scheme, beamBottomPoly);
				if (bottomDummy != null)
				{
					this.Members.Add(bottomDummy);
					isAnyDummyAdded = true;
				}
			}

			return isAnyDummyAdded;
		}

		/// <summary>
		/// No dummy is made when any end member already touches the plate. Otherwise the nearest
		/// gap must be at least 30 mm; it is reduced by 1 mm and capped at 152 mm. For example,
		/// gaps of 200, 80 and 20 mm give heights of 152, 79 and no dummy. Ties for the nearest gap
		/// go to the first such member, which serves as the dummy's template.
		/// </summary>
		private CDTWoodMember GenerateTopDummy(CDTPlate topPlate, List<CDTWoodMember> endMembers, List<CDTWoodMember> wallAllMembers, CDTScheme scheme, PolygonN polygon)
		{
			if (topPlate == null)
			{
				return null;
			}

			double headerClearance = OutputUnits.GetInternalValue(1, LengthMeasurementUnit.Millimeters);
			double minClearance = OutputUnits.GetInternalValue(30, LengthMeasurementUnit.Millimeters);
			double maxClearance = OutputUnits.GetInternalValue(152, LengthMeasurementUnit.Millimeters);
			var distanceTops = endMembers.Select(m => m.ClosestVerticalDistance(topPlate));
			if (!distanceTops.Any(d => NumericComparisonHelper.IsZero(d, Tolerance.Distance)))
			{
				var closestDistance = distanceTops.Min();
				var dummyEndMember = endMembers.First(m => NumericComparisonHelper.IsEqual(m.ClosestVerticalDistance(topPlate), closestDistance, Tolerance.Distance));
				if (NumericComparisonHelper.IsGreaterThanOrEqual(closestDistance, minClearance, Tolerance.Distance))
				{
					closestDistance -= headerClearance;
					if (NumericComparisonHelper.IsGreaterThan(closestDistance, maxClearance, Tolerance.Distance))
					{
						closestDistance = maxClearance;
					}
					// The dummy spans the cover polygon's X range. Its Y argument is the plate's
					// MinY less the height, so the dummy ends at the plate's lower edge.
					polygon.CalcBounds(out float minX, out float maxX, out float _, out float _);
					var topDummyMember = new CDTWoodMember(dummyEndMember, scheme, closestDistance, (maxX - minX), minX, topPlate.MinY - closestDistance);
					return topDummyMember;
				}
			}
			return null;
		}

		/// <summary>
		/// Same sizing rules as the top dummy, but the Y argument is the bottom plate's MaxY, so
		/// the dummy begins at that plate's upper edge.
		/// </summary>
		private CDTWoodMember GenerateBottomDummy(CDTPlate bottomPlate, List<CDTWoodMember> endMembers, List<CDTWoodMember> wallAllMembers, CDTScheme scheme, PolygonN polygon)
		{
			if (bottomPlate == null)
			{
				return null;
			}

			double headerClearance = OutputUnits.GetInternalValue(1, LengthMeasurementUnit.Millimeters);
			double minClearance = OutputUnits.GetInternalValue(30, LengthMeasurementUnit.Millimeters);
			double maxClearance = OutputUnits.GetInternalValue(152, LengthMeasurementUnit.Millimeters);
			var distanceBottoms = endMembers.Select(m => m.ClosestVerticalDistance(bottomPlate));
			if (!distanceBottoms.Any(d => NumericComparisonHelper.IsZero(d, Tolerance.Distance)))
			{
				var closestDistance = distanceBottoms.Min();
				var dummyEndMember = endMembers.First(m => NumericComparisonHelper.IsEqual(m.ClosestVerticalDistance(bottomPlate), closestDistance, Tolerance.Distance));
				if (NumericComparisonHelper.IsGreaterThanOrEqual(closestDistance, minClearance, Tolerance.Distance))
				{ 
					closestDistance -= headerClearance;
					if (NumericComparisonHelper.IsGreaterThan(closestDistance, maxClearance, Tolerance.Distance))
					{
						closestDistance = maxClearance;
					}

					polygon.CalcBounds(out float minX, out float maxX, out float _, out float _);
					var bottomDummyMember = new CDTWoodMember(dummyEndMember, scheme, closestDistance, (maxX - minX), minX, bottomPlate.MaxY);
					return bottomDummyMember;
				}
			}
			return null;
		}
	}
}
