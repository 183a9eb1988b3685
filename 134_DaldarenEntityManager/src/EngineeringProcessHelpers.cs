using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// The load engine's helpers that the engineering process manager (EngineeringProcessManager.cs)
// calls and no part held. The load cells of a surface and the loads put on them are the
// calculation's stand-ins: the cell engine (its connection analog walk, of which LoadCellHelper.cs
// holds the steps) has no entry in any part, so a run that reaches a loaded surface stops here.
namespace Daldaren.EntityManager
{
	internal partial class LoadCellHelper
	{
		private const string CellStandIn = "Load cells of a surface: stand-in (the cell engine's entry is in no part).";

		/// <summary>
		/// The load cells of a loaded surface between its bearings: stand-in.
		/// </summary>
		internal static void GetCellBoundaries(IPlanarLoaded planarLoaded, ArrayList holesInPlane, IJobPortalEx jobPortal, out Hashtable problemsToBeAddedOrEdited,
			IStructureCheckSettings structureCheckSettings, BearingsCollection bearings)
		{
			throw new NotSupportedException(CellStandIn);
		}

		/// <summary>
		/// The truss-end bearings that lie in a vertical roof plane: stand-in.
		/// </summary>
		internal static IEnumerable<IBearing> GetBearingsBaseOnCoincidentPlane(IPlane plane, BearingsCollection bearings)
		{
			throw new NotSupportedException(CellStandIn);
		}
	}

	internal static class PlaneCladdingExtensions
	{
		/// <summary>
		/// Whether a vertical plane is the cladding of a gable end (its load cells are built in
		/// Layout): stand-in, as the cells.
		/// </summary>
		internal static bool IsGableCladdingPlane(this IPlane plane, BearingsCollection bearings)
		{
			throw new NotSupportedException("Gable cladding of a plane: stand-in (the cell engine's entry is in no part).");
		}
	}

	/// <summary>
	/// Puts the loads of loaded surfaces on their load cells' boundaries: stand-in (see above).
	/// </summary>
	internal static class ApplyLoadHelper
	{
		private const string StandIn = "Loads on load cell boundaries: stand-in (the cell engine's entry is in no part).";

		internal static void GenerateSecondaryWindLoadEffectiveAreas(IJob job, EntityCollection planes, bool debugDumpOn)
		{
			throw new NotSupportedException(StandIn);
		}

		internal static void ApplyLoadsToCellBoundaries(IPlanarLoaded planarLoaded, List<IBearing> bearingsWithUserLoadsApplied, bool debugDumpOn)
		{
			throw new NotSupportedException(StandIn);
		}

		internal static void ApplyLoadsToNonDeckingCellBoundaries(UnmodeledDeckingPlanarLoaded planarLoaded, List<IBearing> bearingsWithUserLoadsApplied, float systemLoadIgnoranceAllowance, bool debugDumpOn)
		{
			throw new NotSupportedException(StandIn);
		}
	}

	/// <summary>
	/// A loaded surface with no decking modelled: the vertical ends of trusses and the overhangs
	/// of strongbacks, whose load cells the manager builds between the bearings found for them.
	/// </summary>
	internal class UnmodeledDeckingPlanarLoaded : IPlanarLoaded
	{
		public IEnumerable<IPlaneLoad> DeckLoads { get; set; } = new List<IPlaneLoad>();

		public bool Passive { get; set; }

		public bool HasEngineeringResults() => false;

		public IEntity DeckingForCellLoading => null;

		public IHorizontalTransform HorizontalTransform { get; set; }

		public PolygonN TransformedPoly { get; set; }
	}

	/// <summary>
	/// The analysis reactions a run makes, kept for reuse while it lasts (none are made outside a
	/// run's analyzers yet); the run empties them at its end.
	/// </summary>
	internal static class AnalysisReactionFactory
	{
		private static readonly List<object> pool = new List<object>();

		internal static void ClearPools()
		{
			pool.Clear();
		}
	}

	/// <summary>
	/// The bearings' side of a run: the bearing loads it makes, kept for reuse while it lasts;
	/// the run empties them at its end.
	/// </summary>
	internal static class BearingsManager
	{
		internal static class LoadFactory
		{
			private static readonly List<IBearingLoad> pool = new List<IBearingLoad>();

			internal static void ClearPools()
			{
				pool.Clear();
			}
		}
	}

	/// <summary>
	/// Groups the entities of a run by where they stand in the job (their level), for the debug
	/// dump of a run.
	/// </summary>
	internal static class HierarchicalGroupHelper
	{
		internal static Dictionary<string, List<IEntity>> GetHierarchicalGroups(EntityCollection entities)
		{
			return entities.Cast<IEntity>()
				.GroupBy(entity => entity.ContainingLevel?.ToString() ?? string.Empty)
				.ToDictionary(group => group.Key, group => group.ToList());
		}

		internal static void DebugDumpHierarchyGroups(Dictionary<string, List<IEntity>> groups)
		{
			foreach (KeyValuePair<string, List<IEntity>> group in groups)
			{
				System.Diagnostics.Trace.WriteLine($"{group.Key}: {string.Join(", ", group.Value.Select(entity => entity.EntityName))}");
			}
		}
	}
}
