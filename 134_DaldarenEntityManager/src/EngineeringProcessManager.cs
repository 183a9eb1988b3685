/*
 * Builds the engineering loading state of a job: it cuts each planar loaded surface into load
 * cells, applies loads to the cell boundaries, fills in loading-standard data for members, and
 * runs lateral distribution, analysis and structure checks. CalculateLoadCells and
 * ApplyLoadsToCellBoundaries walk the same three sources: the relevant planar loaded entities,
 * then the fields endsVerticalPlanarLoaded and strOverhangPlanarLoaded, each with its own
 * bearings. CalculateLoadCells also appends roof-plane bearings to endsVerticalBearing, so that
 * field changes between runs. The analysis run snapshots each truss's review and design status and
 * restores or resets it afterwards. Reset helpers walk the bearing map from a member to its
 * supporters, and the selection-set helpers decide which members a design command covers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Settings;
using Daldaren.Engineering;
using static Daldaren.Engineering.MemberProblemFactory;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using MemberProblemStatus = Daldaren.Engineering.ProblemStatus;

namespace Daldaren.EntityManager
{
	// Part 328's namespace Daldaren.Configuration would hide the settings' configuration here.
	using Configuration = LormeNix.Settings.Configuration;

	/// <summary>
	/// The <see cref="EngineeringProcessManager"/> is a <see cref="IEntityManager"/> that handles all entity updates relating to job analysis and design.
	/// </summary>
	public partial class EngineeringProcessManager : EntityManagerBase, IManagePropertiesUpdate, IManageDependOnOthers, 
			IEngineeringProcessManager, IManageExternalEvents, IObserveUndoRedoEvents, IManageSimpleModify, 
			ICanOverrideCommandState, IManageDragDropMovePoint, IManageLinearModify, IManageModify,
			IHandleChangedJobProperties, IManageImportableJobSettings, ICommandHandler
	{
		#region Load Cells

		/// <summary>
		/// Rebuilds load cells for every active planar loaded entity, then for the unmodeled
		/// decking sets held in the end-vertical and overhang fields, reporting progress over all
		/// three loops.
		/// </summary>
		private void CalculateLoadCells(bool onJobLoad, EntityCollection entitiesPlanarLoaded)
		{
			IJobPortalEx jobPortal = this.JobPortal;
			IStructureCheckSettings structureCheckSettings = jobPortal.Job.EngineeringSetup.StructureCheckSettings;
			Hashtable iPlanarLoadedHolesInPlane = CollectIPlanarLoadedHoles(jobPortal);

			BearingsCollection allBearings = jobPortal.Job.ConnectionManager.GetAllBearings(jobPortal.Job);

			Hashtable problemsToBeAddedOrEdited;

			// The progress total is the sum of the three collections, so the bar reaches its end
			// only after the two optional loops have run.
			int maxCount = entitiesPlanarLoaded.Count;
			if (this.endsVerticalPlanarLoaded != null)
			{
				maxCount += this.endsVerticalPlanarLoaded.Count;
			}
			if (this.strOverhangPlanarLoaded != null)
			{
				maxCount += this.strOverhangPlanarLoaded.Count;
			}
			ProgressBarIncrementor barIncrementor = new ProgressBarIncrementor(JobPortal, maxCount, 5);
			int index = 0;

			BearingsCollection bearingsCollection = new BearingsCollection();

			foreach (IPlanarLoaded planarLoaded in entitiesPlanarLoaded)
			{
				barIncrementor.Increment(index++, "Calculating planar load cells...");

				if (planarLoaded.Passive) continue;

				// On job load, cells are rebuilt only for surfaces that already hold engineering
				// results; others are left as they are.
				if (onJobLoad && !planarLoaded.HasEngineeringResults())
				{
					continue;
				}

				if (planarLoaded is IPlane)
				{
					// Only the plane's decking is given to the hole maker, so the child systems
					// searched below for trays all come from that decking.
					var relevantHoles = new List<IHoleInPlane>();

					var decking = planarLoaded.DeckingForCellLoading as IHoleInPlane;

					if (decking != null) relevantHoles.Add(decking);

					PlaneHoleMakerData planeHoleMakerData = PlaneHoleMaker.MakeHolesInPlanes(relevantHoles, JobPortal.Job);

					var iPlane = planarLoaded as IPlane;
					// A plane without a 2D cut polygon gets no cells, and
					// ApplyLoadsToCellBoundaries skips such planes too.
					if (iPlane.Get2DCutPlanePoly() == null) continue;

					if (iPlane.Properties.Type == PlaneType.FoundationPlane) continue; //we no longer want to model the foundation plane.

					{
						// When the hashtable has an entry for the plane, that stored list is used
						// as it is, so the trays added below also stay in the list held by the
						// hashtable.
						ArrayList holesInPlane = iPlanarLoadedHolesInPlane.ContainsKey(iPlane)
							? (ArrayList)iPlanarLoadedHolesInPlane[iPlane]
							: new ArrayList();

						if (planeHoleMakerData != null)
						{
							PolygonN transformedPolyFromCutPoly = iPlane.Get2DCutPlanePoly();
							foreach (KeyValuePair<IHoleInPlane, HashSet<IHoleInPlane>> child in planeHoleMakerData
								        .ChildSystems)
							{
								// Check for trays
								foreach (IHoleInPlane hole in child.Value)
								{
									// A tray is rotated into the plane's horizontal frame and made
									// counter-clockwise. It is not added as a hole when it
									// coincides with or fully contains the plane, and it is added
									// only when its cut polygon overlaps the plane's cut polygon.
									if (hole is ITrayPlanes
									    && hole.HoleCutPolygon != null)
									{
										FPointArray holes;
										planarLoaded.HorizontalTransform.RotateToHorizontal(
											new Point3DArray(hole.HoleCutPolygon), out holes);

										PolygonN tray = new PolygonN(holes);
										if (tray.IsClockwise())
										{
											tray.Reverse();
										}

										if (!tray.IsCoincident(planarLoaded.TransformedPoly) && !tray.CompletelyContains(planarLoaded.TransformedPoly))
										{
											PolygonN trayHolePoly = new PolygonN(hole.HoleCutPolygon);
											if (transformedPolyFromCutPoly.Overlaps(trayHolePoly))
											{
												holesInPlane.Add(tray);
											}
										}
									}
								}
							}
						}

						// Ceiling planes count as roof only under the Layout or Build
						// configuration; roof planes always count.
						bool isRoof = (iPlane.Properties.Type == PlaneType.RoofPlane) || (iPlane.Properties.Type == PlaneType.CeilingPlane && ProgramConfiguration.IsCurrentConfiguration(Configuration.Layout | Configuration.Build));
						bool hasBearingCoveringPlane = this.endsVerticalBearing != null && this.endsVerticalBearing.Any();
						// Non-vertical planes always get cells. Vertical planes get them only as
						// gable cladding under Layout, or as roof planes when end-vertical
						// bearings exist; any other vertical plane gets none.
						if (!iPlane.IsVertical)
						{
							LoadCellHelper.GetCellBoundaries(iPlane, holesInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, allBearings);
						}
						else if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Layout) && iPlane.IsGableCladdingPlane(allBearings))
						{
							LoadCellHelper.GetCellBoundaries(iPlane, holesInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, allBearings);
						}
						else if (isRoof && hasBearingCoveringPlane)
						{
							// Only the end-vertical bearings coincident with this plane are used
							// for its cells, and they are also gathered so they can be added to
							// the field after the loop.
							BearingsCollection planeBearings = new BearingsCollection();
							planeBearings.AddRange(LoadCellHelper.GetBearingsBaseOnCoincidentPlane(iPlane, this.endsVerticalBearing));
							bearingsCollection.AddRange(planeBearings);
							LoadCellHelper.GetCellBoundaries(iPlane, holesInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, planeBearings);
						}
					}
				}
				else
				{
					// Planar loaded entities that are not planes take their hole list straight
					// from the hashtable, or an empty list when they have no entry.
					ArrayList problemsInPlane = iPlanarLoadedHolesInPlane.ContainsKey(planarLoaded)
						? (ArrayList)iPlanarLoadedHolesInPlane[planarLoaded]
						: new ArrayList();

					LoadCellHelper.GetCellBoundaries(planarLoaded, problemsInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, allBearings);
				}
			}

			if (this.endsVerticalPlanarLoaded != null)
			{
				// Unmodeled decking sets have no holes, so each gets a fresh empty list, and it is
				// checked against the bearings stored with its own set.
				foreach (UnmodeledDeckingPlanarLoaded planarLoaded in this.endsVerticalPlanarLoaded)
				{
					barIncrementor.Increment(index++, "Calculating truss ends vertical cells...");
					ArrayList problemsInPlane = new ArrayList();

					LoadCellHelper.GetCellBoundaries(planarLoaded, problemsInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, this.endsVerticalBearing);
				}
			}

			if (this.strOverhangPlanarLoaded != null)
			{
				foreach (UnmodeledDeckingPlanarLoaded planarLoaded in this.strOverhangPlanarLoaded)
				{
					barIncrementor.Increment(index++, "Calculating truss ends vertical cells...");
					ArrayList problemsInPlane = new ArrayList();

					LoadCellHelper.GetCellBoundaries(planarLoaded, problemsInPlane, jobPortal, out problemsToBeAddedOrEdited, structureCheckSettings, this.strOverhangBearing);
				}
			}

			// The bearings are appended only after every loop has run, so planes later in the
			// first loop and the end-vertical loop still see the original endsVerticalBearing. The
			// field cannot be null here, because a non-empty collection needs
			// hasBearingCoveringPlane to have been true.
			if (bearingsCollection.Any())
			{
				this.endsVerticalBearing.AddRange(bearingsCollection);
			}

			barIncrementor.Finished();
		}

		#endregion

        /// <summary>
        /// For each active structural entity in the job, collects the active members it supports
        /// through member-axis bearings and asks the loading standard's calculator to build data
        /// from the entity and that list.
        /// </summary>
        private void PopulateMembersLoadingStandardData(EntityCollection entities)
		{
			var allBearings = JobPortal.Job.ConnectionManager.GetAllBearings(JobPortal.Job);

			IMembersLoadingStandardDataCalculator membersLoadingStandardDataCalc =
				JobPortal.Job.EngineeringSetup.LoadingStandard.MembersLoadingStandardDataCalculator;

			// A loading standard with no calculator leaves every member unchanged.
			if (membersLoadingStandardDataCalc == null) return;

			foreach (IStructural structuralEntity in entities.OfType<IStructural>())
			{
				if (!structuralEntity.ContainedInJob) continue;
		
				IMembersLoadingStandardData data = null;

				if (structuralEntity is IParticipateInEngineering && ((IParticipateInEngineering)structuralEntity).Passive)
				{
					continue;
				}

				var endJacksInPlane = new List<IStructural>();
				foreach (IBearing bearing in allBearings.Filter(BearingFilter.BearingsForIStructParentIBearingChildInMemberAxis, structuralEntity))
				{
					// The supported side of each bearing is taken; members outside the job or
					// marked passive are left out of the list.
					IStructural endJack = bearing.ISupported;
					if (!endJack.ContainedInJob) continue;

					if (endJack is IParticipateInEngineering && ((IParticipateInEngineering)endJack).Passive)
					{
						continue;
					}

					endJacksInPlane.Add(endJack);
				}

				membersLoadingStandardDataCalc.CreateData(out data, structuralEntity, endJacksInPlane);

				// Data is stored only when the calculator produced some and the entity exposes a
				// member problem. Walls receive it through their own setter, other members on the
				// member problem, and the parent is then told the entity was made firm.
				if (data != null && structuralEntity is IExposesMemberProblem)
				{
                    var iMemberProblemWall = structuralEntity as IExposesMemberProblemWall;
                    if (iMemberProblemWall != null)
                    {
						iMemberProblemWall.SetWallLoadingStandard(data);
					}
					else
					{
						((IExposesMemberProblem) structuralEntity).MemberProblem.MembersLoadingStandardData = data;
					}

					structuralEntity.Parent.EntityChanged(structuralEntity, EntityChangeType.MADE_FIRM);
				}
			}
		}




		#region Run Calcs

		/// <summary>
		/// Applies loads to the cell boundaries of the same three sources that CalculateLoadCells
		/// handles. Every bearing that receives user loads is added to the returned list, which is
		/// shared by all three loops.
		/// </summary>
		private void ApplyLoadsToCellBoundaries(out List<IBearing> bearingsWithUserLoadsApplied)
		{
			var jp = this.JobPortal;
			var cm = this.JobPortal.Job.ConnectionManager;
			var entities = this.RelevantEntities.GetAllEntitiesOfType(typeof(IPlanarLoaded));
			var planes = this.RelevantEntities.GetAllEntitiesOfType(typeof(IPlane));
			int count = entities.Count;
			var p = new ProgressBarIncrementor(JobPortal, count, 10);
			int index = 0;
			string message = "Applying cell boundary loads...";

            // only need to regenerate secondary effective area zones 
            // if wind zones were entered or deleted or
            // modified
            if (this.RelevantEntities.Contains(typeof(WindZoneEntity))
                && this.JobPortal.Job.EngineeringSetup.LoadingStandard.IsWindLoadingEnabled)
            {
                ApplyLoadHelper.GenerateSecondaryWindLoadEffectiveAreas(this.JobPortal.Job, planes, this.debugDumpOn);
            }

            bearingsWithUserLoadsApplied = new List<IBearing>();

            foreach (IPlanarLoaded planarLoaded in entities)
			{
				p.Increment(index++, message);
				if (planarLoaded.Passive) continue;

				// Non-plane surfaces are always loaded; planes only when they have a cut polygon,
				// which matches the planes that received cells.
				if (!(planarLoaded is IPlane) || (planarLoaded as IPlane).Get2DCutPlanePoly() != null)
				{
					ApplyLoadHelper.ApplyLoadsToCellBoundaries(planarLoaded, bearingsWithUserLoadsApplied, this.debugDumpOn);
				}
			}

			if (this.endsVerticalPlanarLoaded != null)
			{
				foreach (UnmodeledDeckingPlanarLoaded planarLoaded in this.endsVerticalPlanarLoaded)
				{
					p.Increment(index++, message);
					// Unmodeled decking sets use the non-decking variant, which also takes the
					// design preferences' system load ignorance allowance.
					ApplyLoadHelper.ApplyLoadsToNonDeckingCellBoundaries(planarLoaded, bearingsWithUserLoadsApplied, JobPortal.Job.EngineeringSetup.DesignPreferences.SystemLoadIgnoranceAllowance, this.debugDumpOn);
				}
			}

			if (this.strOverhangPlanarLoaded != null)
			{
				foreach (UnmodeledDeckingPlanarLoaded planarLoaded in this.strOverhangPlanarLoaded)
				{
					p.Increment(index++, message);
					ApplyLoadHelper.ApplyLoadsToNonDeckingCellBoundaries(planarLoaded, bearingsWithUserLoadsApplied, JobPortal.Job.EngineeringSetup.DesignPreferences.SystemLoadIgnoranceAllowance, this.debugDumpOn);
				}
			}

			p.Finished();
		}

		#endregion

		/// <summary>
		/// Clears cell-geometry and generic-reaction loads only on members whose problem has not
		/// yet reached LoadCalculationsStarted; members at or past that point keep their loads.
		/// </summary>
		private void ClearLoadsInLoadedStructures()
		{
			foreach (IEntity entity in OrderedEntities.Filter(false, typeof(ILoadedStructure)))
			{
				var problem = ((ILoadedStructure)entity).MemberProblem;

				if (problem.Status.PositionInFlow() >= MemberProblemStatus.LoadCalculationsStarted.PositionInFlow()) continue;
				problem.ClearLoadsByOriginType(LoadOrigin.CellGeometry);
				problem.ClearLoadsByOriginType(LoadOrigin.GenericReaction);
			}
		}

		/// <summary>
		/// Runs all load and analyses on all entities before any LDSC are generated
		/// </summary>
		private void RunAnalysisAndLoadDistributionBeforeLDSCCompleted()
		{
			// Snapshots review and design status for trusses that have a modeled frame and have
			// been reviewed at some point, so UpdateReviewStatusBaseOnDesignStatus can compare
			// them after design.
			Dictionary<IEntity, (EntityReviewStatus preReviewStatus, DesignStatus preDesignStatus)> designStatusMap = new();
			foreach (IEntity entity in this.OrderedEntities)
			{
				if (entity is IReviewable iReviewable
				    && entity is ITrussProfile trussProfile
				    && trussProfile.ModeledTrussFrame() is not null
				    && iReviewable.ReviewStatus != EntityReviewStatus.NeverReviewed)
				{
					designStatusMap[entity] = (iReviewable.ReviewStatus, trussProfile.ModeledTrussFrame().TrussDesign.Defaults.Basics.DesignStatus);
				}
			}

			// Clear any pre-existing analysis error messages
			this.RemoveMessages(MessageOrigin.AnalysisAndDesign);

			var bearingMap = this.JobPortal.Job.ConnectionManager.GetAllBearings(this.JobPortal.Job);

			if (this.debugDumpOn)
			{
				HierarchicalGroupHelper.DebugDumpHierarchyGroups(HierarchicalGroupHelper.GetHierarchicalGroups(this.OrderedEntities));
			}

			// Lateral load is analysed and distributed over the diaphragms before the member
			// analysis runs.
			AnalyzeAndDistributeLateralLoad(this.OrderedDiaphragm);

			Analyze(this.OrderedEntities, bearingMap);
			DebugOutput("Complete AnalyzeAll");

			//It's not enough to rely on Analyze to have advanced the members to their final states.  Reject trusses may be skipped by design.
			foreach (IExposesMemberProblem truss in this.RelevantEntities.Filter(true, typeof(IExposesMemberProblem)))
			{
				if (truss.MemberProblem.Status.PositionInFlow() < MemberProblemStatus.Designed.PositionInFlow())
				{
					truss.MemberProblem.SetStatus(MemberProblemStatus.LDSCGeneratorStarted);
				}
			}

			// design Required Structural Checks
			RunLDSCStructureChecks();

			// Entity statuses are refreshed from the analysis messages before review statuses are
			// restored from the snapshot.
			this.UpdateEntityStatusesBasedOnOrigin(MessageOrigin.AnalysisAndDesign);

			foreach ((IEntity entity, (EntityReviewStatus preReviewStatus, DesignStatus preDesignStatus)) in designStatusMap)
			{
				this.UpdateReviewStatusBaseOnDesignStatus(entity, preDesignStatus, preReviewStatus);
			}

			// Reaction and load pools are cleared only after every step above has finished with
			// them.
			AnalysisReactionFactory.ClearPools();
			BearingsManager.LoadFactory.ClearPools();
		}


		/// <summary>
		/// Decides a truss's review status after design from its status before and after.
		/// Unreviewed trusses become NeverReviewed, and an unchanged design status restores the
		/// earlier review status. For example, Approved before and Rejected after, with no Locked,
		/// warning or error flags before, restores the earlier review status. Approved with Locked
		/// before and Rejected after falls to the last branch and becomes NeverReviewed unless both
		/// statuses carry warnings or both carry errors. A rejection whose previous status has none
		/// of Approved, Satisfactory or Reviewed leaves the status as it is.
		/// </summary>
		private void UpdateReviewStatusBaseOnDesignStatus(IEntity entity, DesignStatus preDesignStatus, EntityReviewStatus preReviewStatus)
		{
			if (entity is ITrussProfile trussProfile && entity is IReviewable iReviewable)
			{
				var modeledTrussFrame = trussProfile.ModeledTrussFrame();

				// if wasn't reviewed before -> keep unreviewed
				if (!modeledTrussFrame.TrussDesign.Defaults.Basics.IsReviewed)
				{
					iReviewable.ReviewStatus = EntityReviewStatus.NeverReviewed;
					return;
				}

				var postDesignStatus = modeledTrussFrame.TrussDesign.Defaults.Basics.DesignStatus;

				if (preDesignStatus == postDesignStatus)
				{
					iReviewable.ReviewStatus = preReviewStatus;
				}
				else if (postDesignStatus.HasFlag(DesignStatus.Rejected)
				         && !preDesignStatus.HasFlag(DesignStatus.Locked)
				         && !preDesignStatus.HasFlag(DesignStatus.WarningsIssued)
				         && !preDesignStatus.HasFlag(DesignStatus.ErrorsIssued))
				{
					if (preDesignStatus.HasFlag(DesignStatus.Approved)
					    || preDesignStatus.HasFlag(DesignStatus.Satisfactory)
					    || preDesignStatus.HasFlag(DesignStatus.Reviewed))
					{
						// if rejected status wasn't by manual user action -> roll back to previous state
						iReviewable.ReviewStatus = preReviewStatus;
					}
				}
				else if ((postDesignStatus.HasFlag(DesignStatus.WarningsIssued) &&
				          preDesignStatus.HasFlag(DesignStatus.WarningsIssued)) ||
				         (postDesignStatus.HasFlag(DesignStatus.ErrorsIssued) &&
				          preDesignStatus.HasFlag(DesignStatus.ErrorsIssued)))
				{
					iReviewable.ReviewStatus = preReviewStatus;
				}
				else
				{
					// unreviewed or partially reviewed
					iReviewable.ReviewStatus = EntityReviewStatus.NeverReviewed;
				}
			}
		}

		/// <summary>
		/// Only the listed integration commands reset analysis: the design selection set when
		/// design is limited to it, otherwise every truss member, each walked through the bearing
		/// map.
		/// </summary>
		private void ResetStatusForIntegratedTrussDesign(EntityCollection orderedEntities, MultiMap<ILoadedStructure, IBearing> bearingMap, AnalysisBehavior analysisBehavior)
		{
			if (this.currentCommand == EngineeringCommand.Integration_DesignALMEDEXTrusses
				|| this.currentCommand == EngineeringCommand.Integration_DesignALMEDEXTrussesContextCmd
				|| this.currentCommand == EngineeringCommand.Integration_ValidateTrussDesign
				|| this.currentCommand == EngineeringCommand.Integration_ValidateTrussDesignContextCmd
				|| this.currentCommand == EngineeringCommand.Integration_DesignALMEDEXTrussMaintainHangers
				|| this.currentCommand == EngineeringCommand.Integration_DesignTrussesRoofOnly
				|| this.currentCommand == EngineeringCommand.Integration_DesignTrussesFloorOnly)
			{
				IEnumerable<IExposesMemberProblemTruss> membersToReset;
				if (analysisBehavior.LimitDesignToSelectionSet)
				{
					membersToReset = analysisBehavior.DesignSelectionSet.OfType<IExposesMemberProblemTruss>();
				}
				else
				{
					membersToReset = orderedEntities.Filter<IExposesMemberProblemTruss>(false);
				}

				foreach (var item in membersToReset.OfType<ILoadedStructure>())
				{
					RemoveAnalysisRecursively(item, bearingMap);
				}
			}
		}


		/// <summary>
		/// Rolls a member back to AnalysisStarted, clears the loads on its bearings and repeats for
		/// each supporter. The status is set before the recursion, so a member reached a second
		/// time stops at the first check, which also ends loops in the bearing graph.
		/// </summary>
		private static void RemoveAnalysisRecursively(ILoadedStructure entity, MultiMap<ILoadedStructure, IBearing> bearingMap)
		{
			if (entity.MemberProblem.Status.PositionInFlow() <= MemberProblemStatus.AnalysisStarted.PositionInFlow())
			{
				return;
			}

			// Calculation result history is cleared only under the Layout or Build configuration.
			entity.MemberProblem.SetStatus(MemberProblemStatus.AnalysisStarted, false, false, clearCalcResultHistory: ProgramConfiguration.IsCurrentConfiguration(Configuration.Layout | Configuration.Build));
			
			if (!bearingMap.ContainsKey(entity))
				return;

			foreach (IBearing bearing in bearingMap.GetValues(entity))
			{
				bearing.ClearBearingLoads();

				if (bearing.ISupporter is ILoadedStructure)
				{
					RemoveAnalysisRecursively((ILoadedStructure) bearing.ISupporter, bearingMap);
				}
			}
		}



		/// <summary>
		/// Marks a member and every supporter reachable through its bearings as not ready, clearing
		/// bearing loads along the way; the set doubles as the visited set, so each member is
		/// handled once even when bearings form a loop.
		/// </summary>
		private static void AddStructureRecursivelyAsNotReadyToAnalyze(ILoadedStructure entity, MultiMap<ILoadedStructure, IBearing> bearingMap, HashSet<ILoadedStructure> notReadyToAnalyze)
		{
			if (notReadyToAnalyze.Contains(entity))
				return;

			notReadyToAnalyze.Add(entity);

			if (!bearingMap.ContainsKey(entity))
				return;

			foreach (IBearing bearing in bearingMap.GetValues(entity))
			{
				bearing.ClearBearingLoads();

				if (bearing.ISupporter is ILoadedStructure)
				{
					AddStructureRecursivelyAsNotReadyToAnalyze((ILoadedStructure)bearing.ISupporter, bearingMap, notReadyToAnalyze);
				}
			}
		}



		#region Selection Sets
		/// <summary>
		/// Gets the selection set to be designed for the current command, or
		/// <c>null</c> if all entities that need to be designed are to be designed.
		/// </summary>
		/// <returns><c>null</c> if all entities need to be designed; a collection otherwise</returns>
		private List<IExposesMemberProblem> GetDesignSelectionSet(EngineeringCommand currentCommand)
		{
			List<IExposesMemberProblem> selectionSet;
			switch (currentCommand)
			{
				case EngineeringCommand.Ribbon_DesignRoof:
				case EngineeringCommand.Ribbon_DesignFloor:
				case EngineeringCommand.Ribbon_DesignJob:
				case EngineeringCommand.Ribbon_DesignSelection:
				case EngineeringCommand.Integration_DesignALMEDEXTrussMaintainHangers:
				{
					List<IExposesMemberProblemTruss> truss = GetTrussSelectionSet<IExposesMemberProblemTruss>();
					if (truss.Count > 0)
					{
						AddRelatedTrusses(truss);
						if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Layout | Configuration.Build))
						{
							AddOtherTrussesToBeDesigned(truss);
						}

						return truss.OfType<IExposesMemberProblem>().ToList();
					}
					break;
				}
				case EngineeringCommand.DesignWalls:
				{
					selectionSet = new List<IExposesMemberProblem>();
					if (JobPortal.CurrentView.ViewType == ViewType.StandardView
						&& JobPortal.CurrentView.ViewedEntity is IExposesMemberProblemWall)
					{
						var iExposesMemberProblemWall = (IExposesMemberProblemWall)JobPortal.CurrentView.ViewedEntity;
						selectionSet.Add(iExposesMemberProblemWall);
					}
					else
					{
						foreach (HitTestDetail hit in JobPortal.Job.SelectedItems)
						{
							if (hit.Entity is IExposesMemberProblemWall)
							{
								selectionSet.Add((IExposesMemberProblemWall)hit.Entity);
							}
						}
					}

					if (selectionSet.Count > 0)
					{
						return selectionSet;
					}

					break;
				}
			}

			if (this.UsingDesignContextCommands)
			{
				return Enumerable.Empty<IExposesMemberProblem>().ToList();
			}

			return null;
		}
		

		/// <summary>
		/// Same rules as GetDesignSelectionSet for truss commands, but returns the selected trusses
		/// without adding related ones.
		/// </summary>
		private List<Entity.TrussDesignITruss> GetTrussOnlyDesignSelectionSet(EngineeringCommand currentCommand)
		{
			switch (currentCommand)
			{
				case EngineeringCommand.Ribbon_DesignRoof:
				case EngineeringCommand.Ribbon_DesignFloor:
				case EngineeringCommand.Ribbon_DesignJob:
				case EngineeringCommand.Ribbon_DesignSelection:
				case EngineeringCommand.Integration_DesignALMEDEXTrussMaintainHangers:
				{
					List<TrussDesignITruss> truss = GetTrussSelectionSet<TrussDesignITruss>();
					if (truss.Count > 0)
					{
						return truss;
					}
					break;
				}
			}

			if (this.UsingDesignContextCommands)
			{
				return Enumerable.Empty<TrussDesignITruss>().ToList();
			}

			return null;
		}


		/// <summary>
		/// In a standard view of a T, the selection is added only for an elevation context design,
		/// and the viewed truss only for non-context commands; in any other view the selected
		/// trusses are used.
		/// </summary>
		private List<T> GetTrussSelectionSet<T>() where T : ITrussProfile
		{
			List<T> selectedTrusses = new List<T>();
			if (JobPortal.CurrentView != null
				&& JobPortal.CurrentView.ViewType == ViewType.StandardView
				&& JobPortal.CurrentView.ViewedEntity is T)
			{
                if (ShouldAddSelectedTrussesForDesignInElevationView)
                    AddSelectedTrusses<T>(selectedTrusses); // if it's a context design in an elevational view, but was called with a selection set (which should always be a set of trusses on that elevational view), we need to include that selection set in our design

                if (!UsingDesignContextCommands)
                {
                    // if it's not a context design, it's a selected truss in the current view and we need
                    // to include that truss
                    T current = (T)JobPortal.CurrentView.ViewedEntity;
                    if (!selectedTrusses.Contains(current)) // watch out for the union of selection and the current view. the union is definitely a danger to be avoided due to the dependency problems
                    {
                        selectedTrusses.Add(current);
                    }
                }
			}
			else
			{
				AddSelectedTrusses(selectedTrusses);
			}

			return selectedTrusses;
		}

        #endregion
    }
}
