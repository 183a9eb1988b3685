/*
 * Builds the framing layer of a wall panel for WUP output. From the panel's assembly records it
 * creates top and bottom plate components, loose member components, modules of grouped members and
 * strip braces, then sorts each list in the order Write emits it. A second constructor merges
 * several layers into one, fusing all touch-stud plates into a single plate. Write,
 * CalculateFramingBound and TranslateX all walk the lists the constructors fill. Members of
 * openings and common-stud assemblies are split into modules by sweeping them in max-X order and
 * checking polygon touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Layers.Components.Templates;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Layers
{
	public class WUPFramingLayer
	{
		/// <summary>
		/// Compared against the upper-cased external name in IsCommonStuds, so it must stay upper
		/// case to ever match.
		/// </summary>
		private const string COMMONSTUDS = "COMMON STUDS";

		/// <summary>
		/// The properties hand out these lists themselves, so callers that change a returned list
		/// change the layer.
		/// </summary>
		private List<WUPPlateComponent> _topPlates = new List<WUPPlateComponent>();
		private List<WUPPlateComponent> _bottomPlates = new List<WUPPlateComponent>();
		private List<IWUPComponent> _components = new List<IWUPComponent>();
		private List<WUPModul> _moduls = new List<WUPModul>();
		private List<WUPStripBrace> _stripBraces = new List<WUPStripBrace>();

		public WUPFramingLayer(IEnumerable<IOutputAssemblyRecord> assemblyRecords, IOutputWallPanelRecord panelRecord, WUPScheme scheme)
		{
			// Routing obstructions that are not lifting points, passed with the lifting points to
			// every plate, component and module built below.
			var allObstructions = panelRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()
				.Where(o => o.Function == ObstructionFunction.Routing && !o.IsLiftingPoint).ToList();
			var liftingPoints = panelRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>()
				.Where(o => o.Function == ObstructionFunction.LiftingAid && o.IsLiftingPoint).ToList();

			// Truss lock tie assemblies are left out here and added at the end as tie-in
			// components instead.
			var assemblies = assemblyRecords.Where(a => a.AssemblyType != OutputAssemblyType.FleetTrussLockTie).ToList();
			var allMembers = assemblies.SelectMany(a => a.GetAssemblyAllMemberList()).ToList();
			var allTopPlates = allMembers.Where(m => m.MemberIsOfType(WUPTypeSpecification.TopPlateAndVeryTopPlate)).ToList();
			if (allTopPlates.Count > 0)
			{
				_topPlates = WUPPlateComponent.CreateTopPlates(allTopPlates.ToList(), panelRecord, scheme, allObstructions, liftingPoints);
				// Relief is applied only when the scheme value is non-zero within distance
				// tolerance, and before sorting, so ReliefPlates picks the leftmost and rightmost
				// plates from their own positions.
				if (NumericComparisonHelper.IsNotZero(scheme.WallPlateRelief, Tolerance.Distance)) ReliefPlates(_topPlates, scheme.WallPlateRelief);
			}

			var allBottomPlates = allMembers.Where(m => m.MemberIsOfType(WUPTypeSpecification.BottomPlateAndVeryBottomPlate)).ToList();
			if (allBottomPlates.Count > 0)
			{
				_bottomPlates = WUPPlateComponent.CreateBottomPlates(allBottomPlates.ToList(), panelRecord, scheme, allObstructions, liftingPoints);
				if (NumericComparisonHelper.IsNotZero(scheme.WallPlateRelief, Tolerance.Distance)) ReliefPlates(_bottomPlates, scheme.WallPlateRelief);
			}

			// Each assembly becomes either modules or loose components. Plates inside it are
			// already built above, and CreateComponents skips them.
			foreach(var assembly in assemblies)
			{
				if (IsAssemblyAModul(assembly, scheme))
				{
					CreateModul(assembly, panelRecord.PanelId, scheme, allObstructions, liftingPoints, out List<WUPModul> modules, out List<WUPComponent> components);
					_moduls.AddRange(modules);
					_components.AddRange(components);
				}
				else
				{
					var memberRecords = assembly.GetAssemblyAllMemberList().ToList();
					_components.AddRange(CreateComponents(memberRecords, panelRecord.PanelId, scheme, allObstructions, liftingPoints));
				}
			}

			// Top plates run by descending rounded MinX, so plates whose X rounds to the same
			// value fall back to MinY order. Bottom plates run by ascending raw MinX.
			_topPlates = _topPlates.OrderByDescending(c => WUPCommonHelper.RoundNumber(c.MinX, scheme.IsIncludeDecimals)).ThenBy(c => c.MinY).ToList();
			_bottomPlates = _bottomPlates.OrderBy(c => c.MinX).ThenBy(c => c.MinY).ToList();
			// Loose components are ordered by wall marker weight first, then right to left by
			// MinX, then by MinY and MinZ.
			_components = _components.OrderBy(c => WUPCommonHelper.GetWallMarkerWeight(c.Marker)).ThenByDescending(c => c.MinX).ThenBy(c => c.MinY).ThenBy(c => c.MinZ).ToList();
			_moduls = _moduls.OrderBy(c => c.MinX).ThenBy(c => c.MinY).ToList();

			// Strip braces are given the highest Z of the bottom plates, or of every component
			// when there are no bottom plates. Enumerable.Max throws on an empty sequence.
			var headerBack = BottomPlates.Count == 0 ? AllComponents.Max(c => c.MaxZ) : BottomPlates.Max(bp=>bp.MaxZ);
			var membersBowTrussSingle = assemblies.Where(a=>a.AssemblyType==OutputAssemblyType.BowTrussSingle).SelectMany(a=>a.GetAssemblyAllMemberList());
			foreach (var member in membersBowTrussSingle)
			{
				if(member.MemberType==OutputMemberType.StripBrace)
				{
					// Only strip braces from BowTrussSingle assemblies that are not flat become
					// strip brace output.
					if(!member.IsFlat)_stripBraces.Add(new WUPStripBrace(member, headerBack));
				}
			}

			// A tie-in assembly is a truss lock tie assembly whose members are all truss lock
			// ties. All is also true for an assembly with no members.
			var tieInAssemblies = assemblyRecords.Where(a => a.AssemblyType == OutputAssemblyType.FleetTrussLockTie
				&& a.GetAssemblyAllMemberList().All(m => m.MemberType == OutputMemberType.TrussLockTie));
			if (tieInAssemblies.Any())
			{
				var tieIns = new List<WUPLayerComponent>();
				foreach (var tieInMember in tieInAssemblies.SelectMany(a => a.GetAssemblyAllMemberList()).Where(m => m.MemberIsOfType(scheme.IncludedMemberList)))
				{
					// Tie-ins use layer index 0 and count as inside layers.
					tieIns.Add(new WUPLayerComponent(tieInMember, 0, isOutsideLayer: false, scheme));
				}
				tieIns = tieIns.OrderBy(c => c.MinX).ThenBy(c => c.MinY).ToList();
				// Appended after the component sort above, so tie-ins always follow the other
				// loose components, in their own MinX, MinY order.
				_components.AddRange(tieIns);
			}
		}

		/// <summary>
		/// Initialize WUPFramingLayer by combining other framing layers
		/// </summary>
		/// <param name="framingLayers">Other framing layers</param>
		public WUPFramingLayer(List<WUPFramingLayer> framingLayers, WUPScheme scheme)
		{
			// Merged plates are sorted top to bottom by MinY and then by MinX, which differs from
			// the ordering in the first constructor.
			_topPlates.AddRange(CombinePlates(framingLayers.SelectMany(l => l.TopPlates), scheme));
			_topPlates = _topPlates.OrderByDescending(c => c.MinY).ThenBy(c => c.MinX).ToList();

			_bottomPlates.AddRange(CombinePlates(framingLayers.SelectMany(l => l.BottomPlates), scheme));
			_bottomPlates = _bottomPlates.OrderByDescending(c => c.MinY).ThenBy(c => c.MinX).ToList();

			// Components, modules and strip braces are concatenated in layer order without
			// re-sorting.
			_components.AddRange(framingLayers.SelectMany(l => l.Components));
			_moduls.AddRange(framingLayers.SelectMany(l => l.Moduls));
			_stripBraces.AddRange(framingLayers.SelectMany(l => l.StripBraces));
		}

		#region Properties
		public List<WUPPlateComponent> TopPlates { get { return _topPlates; } }
		public List<WUPPlateComponent> BottomPlates { get { return _bottomPlates; } }
		public List<IWUPComponent> Components { get { return _components; } }
		public List<WUPModul> Moduls { get { return _moduls; } }
		public List<WUPStripBrace> StripBraces { get { return _stripBraces; } }

		/// <summary>
		/// A new list is built on every call, holding the plates, the loose components and each
		/// module's components. Strip braces are not included.
		/// </summary>
		public List<IWUPComponent> AllComponents
		{
			get
			{
				var allComponents = new List<IWUPComponent>();
				allComponents.AddRange(_topPlates);
				allComponents.AddRange(_bottomPlates);
				allComponents.AddRange(_components);
				allComponents.AddRange(_moduls.SelectMany(m => m.Components));
				return allComponents;
			}
		}
		#endregion Properties

		/// <summary>
		/// Every touch-stud plate from the input is fused into one plate built from them in
		/// ascending MinX order, and that plate comes first. The other plates follow in input
		/// order. Example: touch-stud plates at MinX 10, 0 and 5 are combined in the order 0, 5,
		/// 10.
		/// </summary>
		private List<WUPPlateComponent> CombinePlates(IEnumerable<WUPPlateComponent> plates, WUPScheme scheme)
		{
			List<WUPPlateComponent> newPlates = new List<WUPPlateComponent>();

			var touchStudPlates = plates.Where(p => p.IsTouchStud).OrderBy(p => p.MinX).ToList();
			if (touchStudPlates.Count > 0)
			{
				var combinedTouchStudPlate = new WUPPlateComponent(touchStudPlates, scheme);
				newPlates.Add(combinedTouchStudPlate);
			}
			newPlates.AddRange(plates.Where(p => !p.IsTouchStud));

			return newPlates;
		}

		/// <summary>
		/// The writer receives top plates, then bottom plates, strip braces, loose components and
		/// modules, in that order.
		/// </summary>
		public void Write(WUPWriter writer)
		{
			foreach (var topPlate in _topPlates)
				topPlate.Write(writer);

			foreach (var bottomPlate in _bottomPlates)
				bottomPlate.Write(writer);

			foreach (var stripBrace in _stripBraces)
				stripBrace.Write(writer);

			foreach (var component in _components)
				component.Write(writer);

			foreach (var modul in _moduls)
				modul.Write(writer);
		}

		/// <summary>
		/// The result is the union of the extents of the plates, loose components and modules.
		/// Example: components spanning X 0 to 100 and modules spanning X -20 to 80 give minX -20
		/// and maxX 100. Strip braces do not count.
		/// </summary>
		public void CalculateFramingBound(out double minX, out double maxX, out double minY, out double maxY, out double minZ, out double maxZ)
		{
			var bounds = new List<IWUPComponent>();
			bounds.AddRange(_topPlates);
			bounds.AddRange(_bottomPlates);
			bounds.AddRange(_components);

			// With no plates or loose components, the bounds stay zero. In that case only the
			// module bounds are used when there are modules.
			double minScheme = 0, maxScheme = 0, bottomScheme = 0, topScheme = 0, minZScheme = 0, maxZScheme = 0;
			if (bounds.Any())
			{
				minScheme = bounds.Min(c => c.MinX);
				maxScheme = bounds.Max(c => c.MaxX);

				bottomScheme = bounds.Min(c => c.MinY);
				topScheme = bounds.Max(c => c.MaxY);

				minZScheme = bounds.Min(c => c.MinZ);
				maxZScheme = bounds.Max(c => c.MaxZ);
			}

			// bounds.Any() is tested again so that the zero defaults from an empty list cannot
			// pull the module extents toward zero.
			if (_moduls.Any())
			{
				var minModul = _moduls.Min(m => m.MinX);
				var maxModul = _moduls.Max(m => m.MaxX);
				var bottomModul = _moduls.Min(m => m.MinY);
				var topModul = _moduls.Max(m => m.MaxY);
				var minZModul = _moduls.Min(m => m.MinZ);
				var maxZModul = _moduls.Max(m => m.MaxZ);

				minX = bounds.Any() ? System.Math.Min(minScheme, minModul) : minModul;
				maxX = bounds.Any() ? System.Math.Max(maxScheme, maxModul) : maxModul;

				minY = bounds.Any() ? System.Math.Min(bottomScheme, bottomModul) : bottomModul;
				maxY = bounds.Any() ? System.Math.Max(topScheme, topModul) : topModul;

				minZ = bounds.Any() ? System.Math.Min(minZScheme, minZModul) : minZModul;
				maxZ = bounds.Any() ? System.Math.Max(maxZScheme, maxZModul) : maxZModul;
			}
			else
			{
				minX = minScheme;
				maxX = maxScheme;

				minY = bottomScheme;
				maxY = topScheme;

				minZ = minZScheme;
				maxZ = maxZScheme;
			}
		}

		/// <summary>
		/// Create components from member records.
		/// </summary>
		/// <param name="memberRecords">Members to be created components from</param>
		/// <returns>Components</returns>
		private List<WUPComponent> CreateComponents(List<IOutputMemberRecord> memberRecords, Guid? panelId, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
		{
			// Plate members are skipped because the constructor builds them as plate components.
			// GetComponent may return null, and null results are dropped.
			List<WUPComponent> components = new List<WUPComponent>();
			foreach (var memberRecord in memberRecords)
			{
				if (memberRecord.MemberIsOfType(WUPTypeSpecification.TopPlateAndVeryTopPlate) ||
					memberRecord.MemberIsOfType(WUPTypeSpecification.BottomPlateAndVeryBottomPlate))
					continue;

				var component = WUPComponent.GetComponent(memberRecord, panelId, scheme, obstructionRecords, liftingPoints, 1);
				if (component != null) components.Add(component);
			}
			return components;
		}

		/// <summary>
		/// The modules and components found here are appended straight to _moduls and _components;
		/// the out lists are the new lists created at the top of this method.
		/// </summary>
		private void CreateModul(IOutputAssemblyRecord assemblyRecord, Guid? panelId, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints, out List<WUPModul> moduls, out List<WUPComponent> components)
		{
			moduls = new List<WUPModul>();
			components = new List<WUPComponent>();

			var itemOpening = assemblyRecord as IOutputWallOpeningRecord;
			// Opening assemblies are split by GroupOpening into touching groups of included
			// members, with members in the wall kept as loose components.
			if (itemOpening != null)
			{
				List<List<IOutputMemberRecord>> modulGroups;
				List<IOutputMemberRecord> independentMemberRecords;
				GroupOpening(itemOpening, scheme, out modulGroups, out independentMemberRecords); // Open modules and ungroupped members
				foreach (var group in modulGroups)
				{
					var modul = CreateModul(group, assemblyRecord, panelId, scheme, obstructionRecords, liftingPoints);
					if (modul != null) _moduls.Add(modul);
				}

				_components.AddRange(CreateComponents(independentMemberRecords, panelId, scheme,  obstructionRecords, liftingPoints));
			}
			else if (IsCommonStuds(assemblyRecord))
			{
				List<List<IOutputMemberRecord>> modulGroups;
				List<IOutputMemberRecord> independentMemberRecords;
				GroupMembers(assemblyRecord, out modulGroups, out independentMemberRecords);
				foreach (var group in modulGroups)
				{
					var modul = CreateModul(group, assemblyRecord, panelId, scheme,  obstructionRecords, liftingPoints);
					if (modul != null) _moduls.Add(modul);
				}

				_components.AddRange(CreateComponents(independentMemberRecords, panelId, scheme, obstructionRecords, liftingPoints));
			}
			else
			{
				// Any other modular assembly gives one module from its included members that are
				// not in the wall. Its included members in the wall become loose components.
				var memberRecords = assemblyRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList));
				var modul = CreateModul(memberRecords.Where(m => !m.InWall).ToList(), assemblyRecord, panelId, scheme, obstructionRecords, liftingPoints);
				if (modul != null) _moduls.Add(modul);

				_components.AddRange(CreateComponents(memberRecords.Where(m => m.InWall).ToList(), panelId, scheme,  obstructionRecords, liftingPoints));
			}
		}

		/// <summary>
		/// Create modul from member records
		/// </summary>
		/// <param name="memberRecords">Members to be created modul from</param>
		/// <returns>Modul</returns>
		private WUPModul CreateModul(List<IOutputMemberRecord> memberRecords, IOutputAssemblyRecord assemblyRecord, Guid? panelId, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
		{
			// A WUPModul is built for every group; the member list is handed over as is.
			var modul = new WUPModul(memberRecords, assemblyRecord, panelId, scheme, obstructionRecords, liftingPoints);
			return modul;
		}

		/// <summary>
		/// Modules are disabled entirely by DoNotCreateModules. DoNotCreateModulesForMultiplyStuds
		/// disables them only for Weinmann and Double assemblies, since &amp;&amp; binds tighter
		/// than ||.
		/// </summary>
		private bool IsAssemblyAModul(IOutputAssemblyRecord assemblyRecord, WUPScheme scheme)
		{
			var multiplyStudTypes = new List<OutputAssemblyType>() { OutputAssemblyType.Weinmann, OutputAssemblyType.Double };
			if (scheme.DoNotCreateModules || scheme.DoNotCreateModulesForMultiplyStuds && multiplyStudTypes.Contains(assemblyRecord.AssemblyType))
				return false;

			var modulTypes = new List<OutputAssemblyType>() { OutputAssemblyType.Double, OutputAssemblyType.Weinmann, OutputAssemblyType.NestedRoofGirder, OutputAssemblyType.ScissorTeardropUnit, OutputAssemblyType.OutriggerAssembly, OutputAssemblyType.GableCrippleAssembly };
			var memberRecords = assemblyRecord.GetAssemblyAllMemberList();
			// An assembly must have more than one member. It must also be an opening with a
			// vertical member, one of the listed module types, or a common-stud assembly.
			return memberRecords.Count() > 1
				&& ((assemblyRecord is IOutputWallOpeningRecord && memberRecords.Any(m => WUPCommonHelper.IsMemberVertical(m))) || modulTypes.Contains(assemblyRecord.AssemblyType) || IsCommonStuds(assemblyRecord))
				&& (memberRecords.Any());
		}

		private void GroupOpening(IOutputWallOpeningRecord openingRecord, WUPScheme scheme, out List<List<IOutputMemberRecord>> modulGroups, out List<IOutputMemberRecord> independentMemberRecords)
		{
			// Included members are ordered by their maximum X, so the sweep below meets them left
			// to right.
			var memberRecords = openingRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).OrderBy(m => m.GetMemberMaxX());
			// Only the members that are not located completely in walls are potential group of modules
			var orderedMemberRecords = memberRecords.Where(m => !m.InWall).ToList();

			modulGroups = new List<List<IOutputMemberRecord>>();
			independentMemberRecords = new List<IOutputMemberRecord>(); //It is independent, unless its has been added to modulgroups
			independentMemberRecords.AddRange(memberRecords.Where(m => m.InWall));

			// With one or no free members nothing can form a group, and the else branch makes them
			// loose.
			if (orderedMemberRecords.Count > 1)
			{
				// If the assembly has horizontal members, group all the members
				if (orderedMemberRecords.Any(m => WUPCommonHelper.IsMemberHorizontal(m)))
				{
					modulGroups.Add(orderedMemberRecords);
					return;
				}

				var memberGroup = new List<IOutputMemberRecord>();
				// Each member joins the current group if it touches any member already in it.
				// Otherwise the group is closed and the member starts a new one. Example: A
				// touches B, C touches neither, D touches C, giving modules [A, B] and [C, D]. A
				// closed group is never reopened, so a later member touching an earlier group
				// starts a new group.
				for (var i = 0; i < orderedMemberRecords.Count; i++)
				{
					if (IsMemberTouchGroup(orderedMemberRecords[i], memberGroup))
					{
						memberGroup.Add(orderedMemberRecords[i]);
					}
					else
					{
						if (memberGroup.Count > 1) //it has at least 2 group members
						{
							modulGroups.Add(memberGroup); // add module group
						}
						else
						{
							// The current group holds one member here, because the first member
							// always joins the empty group and every reset holds one member.
							independentMemberRecords.Add(memberGroup.FirstOrDefault()); //add single group
						}

						memberGroup = new List<IOutputMemberRecord>() { orderedMemberRecords[i] }; // reset the grouping
					}
				}

				//after finish the process handle the last member
				if (memberGroup.Count > 1)
				{
					modulGroups.Add(memberGroup);
				}
				else
				{
					independentMemberRecords.Add(memberGroup.FirstOrDefault());
				}
			}
			else
			{
				independentMemberRecords.AddRange(orderedMemberRecords); //it is only 1 member so it is not group
			}
		}

		/// <summary>
		/// Uses the same left-to-right touch sweep as GroupOpening, over all members of the
		/// assembly, with no in-wall split and no horizontal rule.
		/// </summary>
		private void GroupMembers(IOutputAssemblyRecord assemblyRecord, out List<List<IOutputMemberRecord>> modulGroups, out List<IOutputMemberRecord> independentMemberRecords)
		{
			var orderedMemberRecords = assemblyRecord.GetAssemblyAllMemberList().OrderBy(m => m.GetMemberMaxX()).ToList();
			modulGroups = new List<List<IOutputMemberRecord>>();
			independentMemberRecords = new List<IOutputMemberRecord>(); //It is independent, unless its has been added to modulgroups
			if (orderedMemberRecords.Count > 1)
			{
				var memberGroup = new List<IOutputMemberRecord>();
				for (var i = 0; i < orderedMemberRecords.Count; i++)
				{
					if (IsMemberTouchGroup(orderedMemberRecords[i], memberGroup))
					{
						memberGroup.Add(orderedMemberRecords[i]);
					}
					else
					{
						if (memberGroup.Count > 1) //it has at least 2 group members
						{
							modulGroups.Add(memberGroup); // add module group
						}
						else
						{
							independentMemberRecords.Add(memberGroup.FirstOrDefault()); //add single group
						}

						memberGroup = new List<IOutputMemberRecord>() { orderedMemberRecords[i] }; // reset the grouping
					}
				}

				//after finish the process handle the last member
				if (memberGroup.Count > 1)
				{
					modulGroups.Add(memberGroup);
				}
				else
				{
					independentMemberRecords.Add(memberGroup.FirstOrDefault());
				}
			}
			else
			{
				independentMemberRecords.AddRange(orderedMemberRecords); //it is only 1 member so it is not group
			}
		}

		/// <summary>
		/// An empty group accepts any member, which starts the first group. Otherwise the member
		/// must touch at least one group member's polygon, not all of them.
		/// </summary>
		public static bool IsMemberTouchGroup(IOutputMemberRecord memberRecord, List<IOutputMemberRecord> membersGroup)
		{
			if (membersGroup.Count == 0)
				return true;
			foreach (var member in membersGroup)
			{
				if (CommonUtils.CheckPolygonTouch(MemberUtils.GetMemberPolygon(member, true), MemberUtils.GetMemberPolygon(memberRecord, true)))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Every plate, component, module and strip brace is shifted by the same amount, so their
		/// positions relative to each other do not change.
		/// </summary>
		public void TranslateX(double amount)
		{
			foreach (var component in _topPlates)
				component.TranslateX(amount);

			foreach (var component in _bottomPlates)
				component.TranslateX(amount);

			foreach (var component in _components)
				((WUPComponent)component).TranslateX(amount);

			foreach (var modul in _moduls)
				modul.TranslateX(amount);

			foreach (var stripBrace in _stripBraces)
				stripBrace.TranslateX(amount);
		}

		/// <summary>
		/// Angled plates take the full relief through their angle template. Straight plates are
		/// grouped by level, and half the relief comes off each end of the group's span. Example: a
		/// relief of 0.5 takes 0.25 off the left end of the leftmost plate and 0.25 off the right
		/// end of the rightmost. A group of one plate gets both ends relieved.
		/// </summary>
		private void ReliefPlates(IEnumerable<WUPPlateComponent> plates, double reliefAmount)
		{
			//top plate and bottom plate which have angle will always get relief
			foreach (var angle in plates.Where(p => p.IsAngle))
			{
				// Only members of the TopPlate or BottomPlate type are relieved here, so other
				// angled plates in the list are left as they are.
				if (angle.BaseRecord.MemberIsOfType(WUPTypeSpecification.TopPlate) || angle.BaseRecord.MemberIsOfType(WUPTypeSpecification.BottomPlate))
					(angle.Template as WUPAngleComponentTemplate).Relief(reliefAmount);
			}

			//assume that touch stud only occurs on the left most member
			foreach (var group in GroupPlateByLevel(plates.Where(p => !p.IsAngle)))
			{
				// The first and last plates come from MinX order, with MinY breaking ties.
				var orderedPlate = group.OrderBy(p => p.MinX).ThenBy(p => p.MinY);
				orderedPlate.First().ReliefLeft(reliefAmount / 2);
				orderedPlate.Last().ReliefRight(reliefAmount / 2);
			}
		}

		/// <summary>
		/// Groups are built greedily: each top or bottom plate joins the first existing group it
		/// fits, or starts a new one. Plates of other types are left out and get no relief.
		/// </summary>
		private List<List<WUPPlateComponent>> GroupPlateByLevel(IEnumerable<WUPPlateComponent> plates)
		{
			var plateGroups = new List<List<WUPPlateComponent>>();
			foreach (var plate in plates)
			{
				if (!plate.BaseRecord.MemberIsOfType(WUPTypeSpecification.TopPlate) && !plate.BaseRecord.MemberIsOfType(WUPTypeSpecification.BottomPlate))
					continue;

				var group = plateGroups.FirstOrDefault(g => IsTheSameGroup(plate, g));
				if (group == null)
				{
					plateGroups.Add(new List<WUPPlateComponent>() { plate });
				}
				else
				{
					group.Add(plate);
				}
			}

			return plateGroups;
		}

		//combine plate if the refSegment construct line and there is union between them
		private bool IsTheSameGroup(WUPPlateComponent plate, List<WUPPlateComponent> group)
		{
			// An empty group accepts nothing, though GroupPlateByLevel never keeps an empty group.
			if (group.Count == 0) return false;
			foreach (var p in group)
			{
				var l = new LineSeg(plate.RefSegment);
				// A plate must union with every plate already in the group, not just one, so one
				// non-matching plate keeps it out.
				if (l.UnionLine(p.RefSegment) == false) return false;
			}
			return true;
		}

		private bool IsCommonStuds(IOutputAssemblyRecord assemblyRecord)
		{
			// The external name is upper-cased before the check, so the phrase matches in any
			// letter case, but only for special assemblies.
			return assemblyRecord.AssemblyType == OutputAssemblyType.SpecialAssembly && assemblyRecord.NameExternal.ToUpper().Contains(COMMONSTUDS);
		}
	}
}
