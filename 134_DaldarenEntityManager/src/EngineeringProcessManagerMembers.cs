using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Collections;
using MemberProblemStatus = Daldaren.Engineering.ProblemStatus;

namespace Daldaren.EntityManager
{
	/// <summary>
	/// The manager's members that its first file (EngineeringProcessManager.cs: load cells, the run
	/// up to the load-dependent structure checks, review status, selection sets) calls and no part
	/// held, written from that file's calls: the run's entry, the entities it works on, the member
	/// analysis, the structure checks and the manager contracts the program calls it through.
	/// </summary>
	public partial class EngineeringProcessManager
	{
		private bool debugDumpOn;

		/// <summary>The command the run was started by (None outside a run).</summary>
		private EngineeringCommand currentCommand = EngineeringCommand.None;

		/// <summary>The job's entities that take part in the run (all levels, recursively).</summary>
		private EntityCollection RelevantEntities = new EntityCollection();

		/// <summary>The loaded structures in load order: each before the members it rests on.</summary>
		private EntityCollection OrderedEntities = new EntityCollection();

		/// <summary>The surfaces whose lateral (wind) load goes to the walls under them, in order.</summary>
		private EntityCollection OrderedDiaphragm = new EntityCollection();

		// The truss-end verticals and strongback overhangs that get load cells of their own, with
		// the bearings those cells use; none until a run finds them.
		private List<UnmodeledDeckingPlanarLoaded> endsVerticalPlanarLoaded;
		private List<UnmodeledDeckingPlanarLoaded> strOverhangPlanarLoaded;
		private BearingsCollection endsVerticalBearing = new BearingsCollection();
		private BearingsCollection strOverhangBearing = new BearingsCollection();

		/// <summary>
		/// Whether a design started in a truss's elevation view takes the job's selection too.
		/// </summary>
		private bool ShouldAddSelectedTrussesForDesignInElevationView { get; set; }

		public EngineeringProcessManager(IJobPortalEx jobPortal)
			: base(jobPortal)
		{
		}

		/// <summary>
		/// Whether the run was started by a context (right-click) design command, which designs
		/// only what it was given.
		/// </summary>
		private bool UsingDesignContextCommands
		{
			get
			{
				return this.currentCommand == EngineeringCommand.Integration_DesignALMEDEXTrussesContextCmd
					|| this.currentCommand == EngineeringCommand.Integration_ValidateTrussDesignContextCmd;
			}
		}

		#region The run

		/// <summary>
		/// Distributes the job's loads and analyses its members for the command: the members'
		/// earlier cell and reaction loads are cleared, their loading standard data made, the
		/// surfaces' load cells built and loaded, then the members analysed in load order and the
		/// load-dependent structure checks run (with the load transfer checks).
		/// </summary>
		public void AnalyzeJob(EngineeringCommand command)
		{
			this.currentCommand = command;
			// The engines' debug dumps (the analyzer's trace files among them) follow the program's
			// system trace.
			this.debugDumpOn = License.IsSystemTrace;
			try
			{
				LoadCheckByTestLoad.Instance.SetJobPortal(this.JobPortal);
				CollectEntities();
				ClearLoadsInLoadedStructures();
				PopulateMembersLoadingStandardData(this.OrderedEntities);
				CalculateLoadCells(false, this.RelevantEntities.GetAllEntitiesOfType(typeof(IPlanarLoaded), false));
				ApplyLoadsToCellBoundaries(out List<IBearing> bearingsWithUserLoadsApplied);
				RunAnalysisAndLoadDistributionBeforeLDSCCompleted();
			}
			finally
			{
				this.currentCommand = EngineeringCommand.None;
			}
		}

		/// <summary>
		/// Gathers the run's entities: every entity of the job; its loaded structures ordered so
		/// that a member comes before those it rests on (the loads flow down the bearings); and,
		/// when the loading standard makes wind loads, the active surfaces as diaphragms.
		/// </summary>
		private void CollectEntities()
		{
			IJob job = this.JobPortal.Job;
			this.RelevantEntities = job.Entities.GetAllEntitiesOfType(typeof(IEntity), true);

			BearingsCollection bearings = job.ConnectionManager.GetAllBearings(job);
			List<ILoadedStructure> loaded = this.RelevantEntities.OfType<ILoadedStructure>().ToList();
			this.OrderedEntities = new EntityCollection();
			var placed = new HashSet<ILoadedStructure>();
			var visiting = new HashSet<ILoadedStructure>();
			foreach (ILoadedStructure structure in loaded)
			{
				PlaceAfterWhatRestsOnIt(structure, bearings, placed, visiting);
			}

			this.OrderedDiaphragm = new EntityCollection();
			if (job.EngineeringSetup.LoadingStandard.IsWindLoadingEnabled)
			{
				foreach (IPlanarLoaded surface in this.RelevantEntities.OfType<IPlanarLoaded>().Where(surface => !surface.Passive))
				{
					this.OrderedDiaphragm.Add((IEntity)surface);
				}
			}
		}

		// Puts the members resting on the structure first, then the structure; a cycle of bearings
		// is broken where it is met.
		private void PlaceAfterWhatRestsOnIt(ILoadedStructure structure, BearingsCollection bearings, HashSet<ILoadedStructure> placed, HashSet<ILoadedStructure> visiting)
		{
			if (placed.Contains(structure) || !visiting.Add(structure))
				return;
			foreach (IBearing bearing in bearings)
			{
				if (ReferenceEquals(bearing.SupporterEntity, structure) && bearing.SupportedEntity is ILoadedStructure supported)
				{
					PlaceAfterWhatRestsOnIt(supported, bearings, placed, visiting);
				}
			}
			visiting.Remove(structure);
			placed.Add(structure);
			this.OrderedEntities.Add(structure);
		}

		/// <summary>
		/// The lateral load distribution from the diaphragms to the walls under them: the
		/// calculation's stand-in (the shear distribution engine is in no part). A job with
		/// diaphragms stops here.
		/// </summary>
		private void AnalyzeAndDistributeLateralLoad(EntityCollection orderedDiaphragm)
		{
			if (orderedDiaphragm.Count > 0)
			{
				throw new NotSupportedException("Lateral load distribution: stand-in (the shear distribution engine is in no part).");
			}
		}

		/// <summary>
		/// Analyses the loaded structures in load order. Each rests on its bearings as supports
		/// and is analysed by the system's analyzer; one that is not solved leaves everything under
		/// it not ready (their bearing loads cleared), and those are not analysed in this run.
		/// </summary>
		private void Analyze(EntityCollection orderedEntities, BearingsCollection allBearings)
		{
			var bearingMap = new MultiMap<ILoadedStructure, IBearing>();
			foreach (IBearing bearing in allBearings)
			{
				if (bearing.SupportedEntity is ILoadedStructure supported)
				{
					bearingMap.Add(supported, bearing);
				}
			}

			List<IExposesMemberProblem> selection = GetDesignSelectionSet(this.currentCommand);
			var analysisBehavior = new AnalysisBehavior
			{
				TrussMethod = AnalysisType.Daldaren,
				WallMethod = AnalysisType.Integrated,
				LimitDesignToSelectionSet = selection != null,
				DesignSelectionSet = selection?.OfType<IEntity>().ToList() ?? new List<IEntity>(),
			};

			ResetStatusForIntegratedTrussDesign(orderedEntities, bearingMap, analysisBehavior);

			var notReadyToAnalyze = new HashSet<ILoadedStructure>();
			foreach (ILoadedStructure structure in orderedEntities.OfType<ILoadedStructure>())
			{
				if (notReadyToAnalyze.Contains(structure)) continue;
				if (structure is IParticipateInEngineering participant && participant.Passive) continue;

				IMemberProblem problem = structure.MemberProblem;
				if (problem == null) continue;

				// A member already past analysis keeps its results.
				if (problem.Status.PositionInFlow() > MemberProblemStatus.AnalysisStarted.PositionInFlow()) continue;

				IList<IBearing> bearings = bearingMap.GetValues(structure);
				if (bearings.Count > 0)
				{
					MemberProblemFactory.EstablishMemberBearings(problem, bearings, (structure as IExposesMemberProblemSolid)?.Ply * MemberWidth(structure) ?? 0);
				}

				problem.SetStatus(MemberProblemStatus.AnalysisStarted);
				bool solved = AnalyzerFactory.GetSystemAnalyzer(problem).Analyze(this.JobPortal, analysisBehavior, this.debugDumpOn, out AnalysisType executed);
				DebugOutput($"Analyzed {structure.EntityName} ({executed}): {(solved ? "solved" : "not solved")}");
				if (!solved)
				{
					// The error is the run's (origin AnalysisAndDesign): the next run removes it first.
					structure.AddMessage(MessageFactory.CreateMessage(new MessageType(MessageTypeID.AnalysisNotSolved, MessageOrigin.AnalysisAndDesign, Severity.Error)));
					problem.SetStatus(MemberProblemStatus.NotSolved);
					AddStructureRecursivelyAsNotReadyToAnalyze(structure, bearingMap, notReadyToAnalyze);
				}
			}
		}

		// The width of one ply of a solid member (its design material's), 0 when it has none.
		private static float MemberWidth(ILoadedStructure structure)
		{
			var material = (structure as IExposesMemberProblemSolid)?.SolidDesignMaterial?.SelectedInventoryMaterial;
			return material?.ActualWidth ?? 0;
		}

		/// <summary>
		/// The load-dependent structure checks: each member's own, then the load transfer checks,
		/// by element and, when that finds no load distribution error, by test load.
		/// </summary>
		private void RunLDSCStructureChecks()
		{
			foreach (IEngErrorsAndWarnings checkedEntity in this.RelevantEntities.OfType<IEngErrorsAndWarnings>())
			{
				checkedEntity.RunLDSChecks(this.JobPortal);
			}

			LoadCheckByElementUtilities.CheckLoadingForStructuralElements(this.JobPortal, out bool isDesignLoadDistributionErrorFound);
			if (!isDesignLoadDistributionErrorFound)
			{
				LoadCheckByTestLoad.Instance.CheckLoadingByTestLoad(this.JobPortal);
			}
		}

		#endregion

		/// <summary>
		/// The openings of the loaded planes: the plan outline (PolygonN) of each hole in a deck
		/// (trays aside: the cell step takes them from the plane hole maker) under each plane whose
		/// cut outline it overlaps.
		/// </summary>
		private static Hashtable CollectIPlanarLoadedHoles(IJobPortalEx jobPortal)
		{
			var holesByPlane = new Hashtable();
			EntityCollection all = jobPortal.Job.Entities.GetAllEntitiesOfType(typeof(IEntity), true);
			List<IHoleInPlane> openings = all.OfType<IHoleInPlane>()
				.Where(hole => !(hole is ITrayPlanes) && hole.HoleCutPolygon != null && hole.HoleCutPolygon.Length >= 3).ToList();
			foreach (IPlane plane in all.OfType<IPlane>())
			{
				PolygonN outline = plane.Get2DCutPlanePoly();
				if (outline == null) continue;
				var inPlane = new ArrayList();
				foreach (IHoleInPlane opening in openings)
				{
					var polygon = new PolygonN(opening.HoleCutPolygon);
					if (outline.Overlaps(polygon)) inPlane.Add(polygon);
				}
				if (inPlane.Count > 0) holesByPlane[plane] = inPlane;
			}
			return holesByPlane;
		}

		#region Messages

		/// <summary>Removes the messages of the origin from every entity of the run.</summary>
		private void RemoveMessages(MessageOrigin origin)
		{
			foreach (IEngErrorsAndWarnings entity in this.RelevantEntities.OfType<IEngErrorsAndWarnings>())
			{
				foreach (Severity severity in new[] { Severity.Error, Severity.Warning })
				{
					foreach (IMessage message in entity.GetMessages(severity).Where(message => message.Type.Origin == origin).ToList())
					{
						entity.RemoveMessage(message);
					}
				}
			}
		}

		/// <summary>
		/// Brings up to date each entity of the run that carries messages of the origin.
		/// </summary>
		private void UpdateEntityStatusesBasedOnOrigin(MessageOrigin origin)
		{
			foreach (IEngErrorsAndWarnings entity in this.RelevantEntities.OfType<IEngErrorsAndWarnings>())
			{
				if (new[] { Severity.Error, Severity.Warning }.Any(severity => MessageUtilities.Contains(entity.GetMessages(severity), origin)))
				{
					UpdateEntityErrorsAndWarnings(this.JobPortal, (IEntity)entity);
				}
			}
		}

		/// <summary>
		/// Tells the entity's level that the entity's engineering status changed with its
		/// messages, so that what shows its status is drawn anew.
		/// </summary>
		public void UpdateEntityErrorsAndWarnings(IJobPortalEx portal, IEntity entity)
		{
			entity?.ContainingLevel?.EntityChanged(entity, EntityChangeType.Calculate);
		}

		private void DebugOutput(string text)
		{
			if (this.debugDumpOn)
			{
				System.Diagnostics.Trace.WriteLine("EngineeringProcessManager: " + text);
			}
		}

		#endregion

		#region Selection Sets

		// The trusses the user selected in the job.
		private void AddSelectedTrusses<T>(List<T> selectedTrusses) where T : ITrussProfile
		{
			foreach (HitTestDetail hit in this.JobPortal.Job.SelectedItems)
			{
				if (hit.Entity is T truss && !selectedTrusses.Contains(truss))
				{
					selectedTrusses.Add(truss);
				}
			}
		}

		// The trusses that rest on the selected ones or carry them: designing one changes the
		// others' loads.
		private void AddRelatedTrusses(List<IExposesMemberProblemTruss> trusses)
		{
			IJob job = this.JobPortal.Job;
			BearingsCollection bearings = job.ConnectionManager.GetAllBearings(job);
			foreach (IExposesMemberProblemTruss truss in trusses.ToList())
			{
				foreach (IBearing bearing in bearings)
				{
					IStructural other = ReferenceEquals(bearing.SupportedEntity, truss) ? bearing.SupporterEntity
						: ReferenceEquals(bearing.SupporterEntity, truss) ? bearing.SupportedEntity : null;
					if (other is IExposesMemberProblemTruss related && !trusses.Contains(related))
					{
						trusses.Add(related);
					}
				}
			}
		}

		// The job's other trusses whose member problem has not been designed.
		private void AddOtherTrussesToBeDesigned(List<IExposesMemberProblemTruss> trusses)
		{
			foreach (IExposesMemberProblemTruss truss in this.RelevantEntities.OfType<IExposesMemberProblemTruss>())
			{
				if (!trusses.Contains(truss) && truss.MemberProblem.Status.PositionInFlow() < MemberProblemStatus.Designed.PositionInFlow())
				{
					trusses.Add(truss);
				}
			}
		}

		#endregion

		#region IEngineeringProcessManager

		public IFloorPerformanceProperties FloorPerformanceReportingProperties { get; set; }

		public bool DebugDumpOn()
		{
			return this.debugDumpOn;
		}

		public List<FloorPerformanceReportPropertiesData> LevelList
		{
			get { return FloorSystemsAssemblersFactory.GetFEMAssembler.CreateFloorPerformanceReportPropertiesLevelList(this); }
		}

		public Command DesignAlternateMembersCommand()
		{
			return null;
		}

		#endregion

		#region Manager contracts
		// The manager owns no entity, so the edits the program offers a manager for its own entities
		// are none of its: each is refused (false), as for any manager whose entity it is not.

		void IManagePropertiesUpdate.ApplicationSettingChanged(IDaldarenChangedApplicationSetting setting)
		{
		}

		void IManagePropertiesUpdate.DisplayPropertiesUpdated(IDisplayProperties updatedProperties)
		{
		}

		bool IManagePropertiesUpdate.IsMyDisplayProperties(IDisplayProperties properties)
		{
			return false;
		}

		bool IManageDependOnOthers.DependenciesChanged(IDependOnOthers entity, IEntityChangeToken[] changes)
		{
			return false;
		}

		DependencyReplacementResult IManageDependOnOthers.ReplaceDependencies(IDependOnOthers entity, DependencyMap dependencyMap)
		{
			return default(DependencyReplacementResult);
		}

		void IManageDependOnOthers.OnDependencyChecksComplete()
		{
		}

		bool IManageSimpleModify.Delete(ISimpleModify myEntity)
		{
			return false;
		}

		bool ICanOverrideCommandState.OverridesEnabled(GeometricEditCommand cmdID)
		{
			return false;
		}

		bool IManageLinearModify.ExtendByLength(ILinearModify myEntity, HitTestDetail detail, float distance) => false;

		bool IManageLinearModify.ExtendToLine(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo) => false;

		bool IManageLinearModify.ExtendToTwoLines(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2) => false;

		bool IManageLinearModify.FlipSecondaryEdge(ILinearModify myEntity) => false;

		bool IManageLinearModify.MovePoint(ILinearModify myEntity, HitTestDetail detail, ITransform transform) => false;

		bool IManageLinearModify.Split(ILinearModify myEntity, HitTestDetail detail, float distance) => false;

		bool IManageLinearModify.SplitEqually(ILinearModify myEntity, int numSegs) => false;

		bool IManageLinearModify.SwitchEdges(ILinearModify myEntity) => false;

		bool IManageModify.AssignToLevel(IModify myEntity, BribeLio level) => false;

		IModify IManageModify.Copy(IModify myEntity) => null;

		bool IManageModify.Cut(IModify myEntity) => false;

		bool IManageModify.Elevate(IModify myEntity, float distance) => false;

		bool IManageModify.GeometricTransform(IModify myEntity, ITransform transform) => false;

		bool IManageModify.Paste(IModify myEntity, ITransform transform) => false;

		#endregion
	}

	internal static class KeyValuePairDeconstruction
	{
		/// <summary>Takes a dictionary entry apart into its key and value (as newer frameworks do).</summary>
		internal static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
		{
			key = pair.Key;
			value = pair.Value;
		}
	}

	/// <summary>
	/// The commands the engineering process manager runs its analysis and design for.
	/// </summary>
	public enum EngineeringCommand
	{
		None,
		Ribbon_DesignRoof,
		Ribbon_DesignFloor,
		Ribbon_DesignJob,
		Ribbon_DesignSelection,
		DesignWalls,
		Integration_DesignALMEDEXTrusses,
		Integration_DesignALMEDEXTrussesContextCmd,
		Integration_ValidateTrussDesign,
		Integration_ValidateTrussDesignContextCmd,
		Integration_DesignALMEDEXTrussMaintainHangers,
		Integration_DesignTrussesRoofOnly,
		Integration_DesignTrussesFloorOnly
	}
}
