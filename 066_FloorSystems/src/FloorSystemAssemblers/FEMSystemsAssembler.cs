/*
 * Splits a job's floor containers and their supporting beams or girders into independent
 * finite-element floor systems. It then turns each system's members, decks, supports and shared
 * bearings into FEM objects, and maps analysis results back onto the model as per-member maximum
 * deflections and heat-map images. Assemble finds connections through bearing lookups: beams are
 * mapped to the floor containers that bear on them, the map is widened through beam-to-beam
 * bearings, sets that overlap are merged, and leftover containers are grouped by edge support or
 * kept alone. Each group then goes to CreateSystem. GenerateHeatMap consumes one system with its
 * results, and trace writers dump inputs and outputs to files. The only instance state is a
 * per-job store of saved results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using FloorSystems.FEMFloorSystems;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Materials.ModelAccess;
using LormeNix.Support;
using LormeNix.Utilities;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.HeatmapPlot;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using UnitsLengthUnit = Daldaren.Shared.Units.LengthUnits;

namespace FloorSystems.FloorSystemAssemblers
{
    /// <summary>
    /// Every helper except the results-store members and GenerateHeatMap/OutputResultsToTrace is
    /// static, so grouping, conversion and heat-map math share no instance state. Assemble and
    /// GenerateHeatMap can be called on any instance without setup, while Recommendations depends
    /// on an earlier SaveRecommendations on the same instance.
    /// </summary>
    public class FEMSystemsAssembler : IFEMSystemsAssembler
    {
        /// <summary>
        /// Created lazily by SaveRecommendations and never reset to null. Recommendations and
        /// ClearJobRecommendations therefore test for null before use. Each job portal key holds
        /// exactly one results dictionary, and a later save replaces it whole.
        /// </summary>
        private Dictionary<IJobPortalEx, Dictionary<FEMFloorSystem, FEMSystemDesignResults>> _resultsMap;

        /// <summary>
        /// FitColorRange uses this as the denominator of the color bar's lower bound: -1/250 =
        /// -0.004. Any normalized deflection at or below -0.004 sits at the bottom end of the fixed
        /// scale.
        /// </summary>
        private static readonly float worstDeflectionLimit = 250f; // Basically flagging anything over L/250 as red
        /// <summary>
        /// FillOutBoundaryDeflections turns this into the boundary Z value -1/333, about -0.003, so
        /// the plot still has a value for each boundary point when the deflection set is empty.
        /// </summary>
        private static readonly float colorOfFailure = 333f; // Deflection ratio given to boundary points when there is no deflection data.

        #region IFEMSystemsAssembler Members

        /// <summary>
        /// Creates FEM systems based on the floor containers in 'jp'.
        /// </summary>
        /// <param name="jp">Current job.</param>
        /// <param name="holeCalculator">Utility method to determine hole definitions in FloorContainers.</param>
        /// <param name="selection">Currently selected items.</param>
        /// <param name="debugTrace">True to output debug information to a trace file.</param>
        /// <returns></returns>
        public List<FEMFloorSystem> Assemble(IJobPortalEx jp, IEngineeringEngineHandler engineHandler, HoleCalculator holeCalculator, EntityCollection selection, bool debugTrace)
        {
            // Systems are added in three stages: groups reached through beams, then leftover
            // containers chained by edge support, then single leftover containers. CreateSystem
            // returns null for incomplete or unselected groups and those are skipped, but their
            // containers and beams stay consumed and are not offered to a later stage.
            List<FEMFloorSystem> result = new List<FEMFloorSystem>();

            // Fetched once and reused for every connectivity test below. Each test is Filter(a,
            // b).Count > 0. The beam map checks only (container member, beam) and (beam, beam) in
            // one order, while EdgeSupport checks both argument orders.
            BearingsCollection allBearings = jp.Job.ConnectionManager.GetAllBearings(jp.Job);
            // This collection is mutated as systems claim containers. After the beam stage it
            // holds only containers that no beam-linked system reached, and the later stages work
            // from what remains.
            EntityCollection floorContainers = jp.Job.Entities.GetAllEntitiesOfType(typeof(IFloorContainer), true);
            // Only beams and girders can link containers into one system here. Joists, rims and
            // other members are reached through each container's own entity list instead.
            List<IStructural> structurals = new List<IStructural>(
                from struc in jp.Job.Entities.Filter<IStructural>(true)
                where struc.StructureType == StructuralType.Beam || struc.StructureType == StructuralType.Girder
                select struc);

            // Maps each beam or girder to the set of containers that have at least one member
            // bearing on it. Beams with no such container are left out at first, but the widening
            // loop below can add them.
            Dictionary<IStructural, HashSet<IFloorContainer>> beamToFCsMaps = new Dictionary<IStructural, HashSet<IFloorContainer>>();

            foreach (IStructural beam in structurals)
            {
                HashSet<IFloorContainer> upstreamFloorContainers = new HashSet<IFloorContainer>();
                foreach (IFloorContainer floorContainer in floorContainers)
                {
                    foreach (IStructural s in floorContainer.Entities.Filter<IStructural>(true))
                    {
                        // One bearing between any member and this beam is enough, so the break
                        // stops scanning the container's remaining members.
                        if (allBearings.Filter(s, beam).Count > 0)
                        {
                            upstreamFloorContainers.Add(floorContainer);
                            break;
                        }
                    }
                }

                if (upstreamFloorContainers.Count > 0)
                {
                    beamToFCsMaps[beam] = upstreamFloorContainers;
                }
            }

            // Build up the list of systems
            HashSet<IStructural> claimedBeams = new HashSet<IStructural>(); // The 1st pass will claim all beams.

            // We want to divy up all structurals into system boundaries such that a system is transitively independent of
            // every structural outside of that system's boundary, while keeping that system dependent on everything inside its
            // boundary. This means that we have to scan each combination further through each set of floor containers connected
            // to a beam until we run out of connections, then do not rescan the respective FCs in some other beam.

            bool someStructuralsInMap;
            // Widening loop. Each pass takes every key not yet claimed, marks it claimed, and
            // gives each beam that the key bears on (Filter(key, beam)) the key's container set.
            // Beams reached this way are marked claimed at once, so they are never expanded as new
            // keys themselves. Example: container A sits on beam B1 and B1 bears on girder G. Pass
            // 1 expands B1 and maps G to {A}. Pass 2 finds every key claimed, so the flag stays
            // false and the loop ends.
            do
            {
                someStructuralsInMap = false;

                // Run through the model iteratively claiming all connections that are connected
                Dictionary<IStructural, HashSet<IFloorContainer>> newlyClaimedBeam = new Dictionary<IStructural, HashSet<IFloorContainer>>();
                // New entries are gathered in newlyClaimedBeam and merged only after this foreach,
                // because adding to beamToFCsMaps while enumerating it would throw
                // InvalidOperationException.
                foreach (KeyValuePair<IStructural, HashSet<IFloorContainer>> combo in beamToFCsMaps)
                {
                    if (!claimedBeams.Contains(combo.Key))
                    {
                        // Brand new key; start the sequence
                        claimedBeams.Add(combo.Key);

                        foreach (IStructural beam in structurals)
                        {
                            if (allBearings.Filter(combo.Key, beam).Count > 0)
                            {
                                someStructuralsInMap = true;
                                if (newlyClaimedBeam.ContainsKey(beam))
                                {
                                    // If we have encountered this key before, we need to add it, not overwrite the current IFC list on the key.
                                    newlyClaimedBeam[beam].UnionWith(combo.Value);
                                }
                                else
                                {
                                    // The stored set is the same HashSet object as combo.Value,
                                    // not a copy. A later UnionWith on this entry therefore also
                                    // grows the container set of the beam it came from.
                                    newlyClaimedBeam.Add(beam, combo.Value);
                                }

                                claimedBeams.Add(beam);
                            }
                        }
                    }
                }

                // Add the new system claims to the old ones.
                foreach (KeyValuePair<IStructural, HashSet<IFloorContainer>> entry in newlyClaimedBeam)
                {
                    // Beams already in the map keep their own set, and the newly claimed set is
                    // not merged into it. Only beams first reached through another beam gain an
                    // entry.
                    if (!beamToFCsMaps.ContainsKey(entry.Key))
                    {
                        beamToFCsMaps.Add(entry.Key, entry.Value);
                    }
                }
            } while (someStructuralsInMap);

            // We now have one grand mapping of all structurals to the sets of floor containers attached to them.  Here is where the claims are created.
            claimedBeams.Clear();

            bool someFCsInSet = false;
            // Each pass builds at most one system. The first unclaimed beam in dictionary order
            // seeds the container set, and any later unclaimed beam whose set overlaps the growing
            // set joins it. A beam visited before the set grew to overlap it is not revisited in
            // this pass; BackClaimBeams picks it up afterwards. The loop ends on the first pass
            // that finds no unclaimed beam, because the set is then still the empty one created at
            // the top of the pass.
            do
            {
                // Run through the model looking at pairs of structurals that share any floor containers.
                HashSet<IFloorContainer> setOfFCsInNewSystem = new HashSet<IFloorContainer>();
                HashSet<IStructural> beamsInNewSystem = new HashSet<IStructural>();
                // A new progress bar is sized to the whole map and started on every pass, so it
                // runs once per built system rather than once overall.
                ProgressBarIncrementor progressBar = new ProgressBarIncrementor(jp, beamToFCsMaps.Count);

                string message = Strings.Text(Strings.ID.STR_PROGRESSBAR_BUILDING_FLOOR_SYSTEMS);
                progressBar.Start(message);
                int progress = 0;
                foreach (KeyValuePair<IStructural, HashSet<IFloorContainer>> iterStructural in beamToFCsMaps)
                {
                    progressBar.Increment(progress++, message);
                    if (!claimedBeams.Contains(iterStructural.Key))
                    {
                        // The seed assigns the dictionary's own set object to setOfFCsInNewSystem.
                        // The UnionWith calls that follow therefore also grow that beam's entry in
                        // beamToFCsMaps.
                        if (beamsInNewSystem.IsEmpty())
                        {
                            // Grab this floor container set and move on.
                            setOfFCsInNewSystem = iterStructural.Value;
                            claimedBeams.Add(iterStructural.Key);
                            beamsInNewSystem.Add(iterStructural.Key);
                        }
                        else if (setOfFCsInNewSystem.Overlaps(iterStructural.Value))
                        {
                            // This overlap means these FCs belong to the same system via connections of some beams somewhere. Copy in the unique FCs
                            setOfFCsInNewSystem.UnionWith(iterStructural.Value);
                            claimedBeams.Add(iterStructural.Key);
                            beamsInNewSystem.Add(iterStructural.Key);
                        }
                    }
                }
                progressBar.Finished();

                // Every set stored in the map is non-empty, so Count > 0 here means a seed beam
                // was found in this pass.
                someFCsInSet = setOfFCsInNewSystem.Count > 0;
                if (someFCsInSet)
                {
                    // Removing the system's containers first keeps AddEdgeConnectingFCs and the
                    // leftover stages from offering them to another system.
                    foreach (IFloorContainer fc in setOfFCsInNewSystem)
                    {
                        floorContainers.Remove(fc); // the floor container is now in this makeshift floor container
                    }

                    // Must run before BackClaimBeams, so that beams carrying containers absorbed
                    // through edge support are also pulled into this system and marked claimed.
                    AddEdgeConnectingFCs(setOfFCsInNewSystem, floorContainers, allBearings);
                    BackClaimBeams(setOfFCsInNewSystem, beamsInNewSystem, claimedBeams, beamToFCsMaps);

                    // Call CreateSystem on the floor container combination.
                    FEMFloorSystem femSystem = CreateSystem(jp, setOfFCsInNewSystem, beamsInNewSystem, selection, allBearings, engineHandler, holeCalculator, debugTrace);
                    if (femSystem != null)
                    {
                        result.Add(femSystem);
                    }
                }
            } while (someFCsInSet);

            // Any FC's left over are paired up where they support each other along their edges.
            List<HashSet<IFloorContainer>> supportedFCs = new List<HashSet<IFloorContainer>>();
            // Every pair i < j of leftover containers is tested once, and each pair with edge
            // support becomes its own two-element set. The merge loop below joins these pairs into
            // connected groups. EdgeSupport itself loops over both containers' members, so the
            // cost grows quickly with many leftovers.
            for (int i = 0; i < floorContainers.Count; ++i)
            {
                IFloorContainer forIndex = (IFloorContainer)floorContainers[i];
                for (int j = i + 1; j < floorContainers.Count; ++j)
                {
                    IFloorContainer other = (IFloorContainer)floorContainers[j];
                    if (EdgeSupport(forIndex, other, allBearings))
                    {
                        HashSet<IFloorContainer> edgeFCs = new HashSet<IFloorContainer>();
                        edgeFCs.Add(forIndex);
                        edgeFCs.Add(other);
                        supportedFCs.Add(edgeFCs);
                    }
                }
            }

            // We have FC combos connected only via their perimeter rim beams.  They need to be logically combined
            // since we can assume there is no exterior cantilever included
            bool somethingChanged = false;
            // Each pass finds the first two distinct sets that share a container, unions the
            // second into the first, removes the second, and starts over. Removal happens outside
            // the foreach to avoid modifying the list during enumeration. The loop ends when no
            // two sets intersect. Example: {A,B}, {B,C}, {D,E}. Pass 1 yields {A,B,C} and drops
            // {B,C}. Pass 2 finds no overlap, leaving {A,B,C} and {D,E}.
            do
            {
                somethingChanged = false;
                HashSet<IFloorContainer> same = null;

                foreach (HashSet<IFloorContainer> supportedFC in supportedFCs)
                {
                    foreach (HashSet<IFloorContainer> otherSupportedFC in supportedFCs)
                    {
                        if (!ReferenceEquals(supportedFC, otherSupportedFC))
                        {
                            // Same test as Overlaps. The sets are compared by their contents,
                            // while ReferenceEquals above only excludes comparing a set with
                            // itself.
                            if (supportedFC.Intersect(otherSupportedFC).Count() > 0)
                            {
                                // do union and break out of the outer loop
                                supportedFC.UnionWith(otherSupportedFC);
                                same = otherSupportedFC;
                                break;
                            }
                        }
                    }

                    if (same != null)
                    {
                        break;
                    }
                }

                if (same != null)
                {
                    // remove on that was added and continue with doing initial loop processing again
                    somethingChanged = true;
                    supportedFCs.Remove(same);
                }
            } while (somethingChanged);

            foreach (HashSet<IFloorContainer> supportedFC in supportedFCs)
            {
                // These systems have no beams, so CreateSystem passes a beam count of zero to
                // DetermineBadFC. Each container then needs at least one joist, or the whole
                // system is rejected.
                FEMFloorSystem femSystem = CreateSystem(jp, supportedFC, new HashSet<IStructural>(), selection, allBearings, engineHandler, holeCalculator, debugTrace);
                if (femSystem != null)
                {
                    result.Add(femSystem);
                }

                // Removal happens whether or not a system was produced, so the single-container
                // loop below never sees these containers again.
                foreach (IFloorContainer fc in supportedFC)
                {
                    floorContainers.Remove(fc); // remove these FCs
                }
            }

            // Every container still left, with no beam link and no edge partner, is tried as a
            // one-container system.
            foreach (IFloorContainer iterFloorContainers in floorContainers)
            {
                HashSet<IFloorContainer> supportedFCs2 = new HashSet<IFloorContainer>();
                supportedFCs2.Add(iterFloorContainers);
                FEMFloorSystem femSystem2 = CreateSystem(jp, supportedFCs2, new HashSet<IStructural>(), selection, allBearings, engineHandler, holeCalculator, debugTrace);
                if (femSystem2 != null)
                {
                    result.Add(femSystem2);
                }
            }

            return result;
        }

        /// <summary>
        /// Grows newSystemFCs with every container in floorContainers that is reachable through a
        /// chain of EdgeSupport links, and removes each one from floorContainers. The loop repeats
        /// because a container added in one pass can edge-link further containers in the next, and
        /// it stops after a pass that adds nothing. Candidates are collected first and moved
        /// afterwards, because both collections are being enumerated during the search. Both
        /// arguments are changed in place.
        /// </summary>
        private static void AddEdgeConnectingFCs(HashSet<IFloorContainer> newSystemFCs, EntityCollection floorContainers, BearingsCollection allBearings)
        {
            // Add any floor container that is connected along the way to the floor containers of the new system.
            bool addedCouplingPoint;
            do
            {
                addedCouplingPoint = false;

                // Find FCs that are connected to the existing list and remove any added from the floor container list afterwards.
                HashSet<IFloorContainer> fcCandidates = new HashSet<IFloorContainer>();
                foreach (IFloorContainer newFC in floorContainers)
                {
                    foreach (IFloorContainer existingFC in newSystemFCs)
                    {
                        // The Contains check only avoids redundant adds; HashSet.Add would ignore
                        // a duplicate anyway.
                        if (EdgeSupport(newFC, existingFC, allBearings) && !fcCandidates.Contains(newFC))
                        {
                            fcCandidates.Add(newFC);
                        }
                    }
                }

                if (fcCandidates.Any())
                {
                    foreach (IFloorContainer canFC in fcCandidates)
                    {
                        newSystemFCs.Add(canFC);
                        floorContainers.Remove(canFC);
                        addedCouplingPoint = true;
                    }
                }
            } while (addedCouplingPoint);
        }

        /// <summary>
        /// For every container in the system, every mapped beam whose set lists that container
        /// joins the system's beams and is marked claimed. The cost is containers times map
        /// entries. This also catches beams that the overlap pass in Assemble visited before the
        /// container set grew to reach them.
        /// </summary>
        private static void BackClaimBeams(HashSet<IFloorContainer> newSystemFCs, HashSet<IStructural> newSystemBeams, HashSet<IStructural> claimedBeams, Dictionary<IStructural, HashSet<IFloorContainer>> beamToFCsMaps)
        {
            // Beam network nodes are hooked up to the new floor container that was added.
            foreach (IFloorContainer newFC in newSystemFCs)
            {
                foreach (KeyValuePair<IStructural, HashSet<IFloorContainer>> beamToFCs in beamToFCsMaps)
                {
                    if (beamToFCs.Value.Contains(newFC))
                    {
                        newSystemBeams.Add(beamToFCs.Key);
                        claimedBeams.Add(beamToFCs.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any member of fc1 and any member of fc2 share a bearing in
        /// either argument order, so the result does not depend on which container is passed first.
        /// A container with no structural members never has edge support.
        /// </summary>
        private static bool EdgeSupport(IFloorContainer fc1, IFloorContainer fc2, BearingsCollection allBearings)
        {
            foreach (IStructural structural1 in fc1.Entities.Filter<IStructural>(true))
            {
                foreach (IStructural structural2 in fc2.Entities.Filter<IStructural>(true))
                {
                    if (allBearings.Filter(structural1, structural2).Count > 0 || allBearings.Filter(structural2, structural1).Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one FEM system from a group of containers and beams. Beams become linear elements
        /// first; then each container's members become linear elements and its deck becomes a sheet
        /// element. Finally every bearing shared by two collected structurals becomes a connection.
        /// It returns null when the group is incomplete, or when a selection is given and none of
        /// the beams, container members or containers is in it.
        /// </summary>
        private static FEMFloorSystem CreateSystem(IJobPortalEx jp, 
            HashSet<IFloorContainer> /*const ref */ systemFloorContainers, 
            HashSet<IStructural> /*const ref */ systemBeams, 
            EntityCollection /*const ref */ selection, 
            BearingsCollection /*const ref */ modelBearings,
            IEngineeringEngineHandler engineHandler, 
            HoleCalculator holeCalculator, 
            bool debugTrace)
        {
            // The name joins "(level)container" parts with "-" in the set's enumeration order, so
            // the same group can get differently ordered names across runs.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (IFloorContainer fc in systemFloorContainers)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append("-");
                }

                stringBuilder.Append(string.Format("({0}){1}", fc.ContainingLevel.EntityName, fc.EntityName));
            }

            FEMFloorSystem femSystem = new FEMFloorSystem(stringBuilder.ToString());
            bool containsSelectedFCs = false;
            // With a null selection the flag starts true. Every later selection.Contains call is
            // guarded by !containsSelectedFCs, so a null selection is never dereferenced.
            if (selection == null)
            {
                // If no selection was passed in, the selection test is bypassed.
                containsSelectedFCs = true;
            }

            bool incompleteSystem = false;
            // Counts every system beam, including beams that yield no linear element. This
            // system-wide count is passed as the beam count to DetermineBadFC for each container.
            int numberOfStructurals = 0;

            // Holds each structural that produced a linear element plus each container's deck. The
            // connection pass only links members in this list.
            List<IStructural> systemStructurals = new List<IStructural>();

            foreach (IStructural structural in systemBeams)
            {
                ++numberOfStructurals;
                // Beams without this interface still count toward numberOfStructurals but add no
                // element and cannot mark the selection.
                if (structural is IExposesMemberProblemHorizontalSolid)
                {
                    if (!containsSelectedFCs && selection.Contains(structural))
                    {
                        containsSelectedFCs = true;
                    }

                    IExposesMemberProblemSolid structSolid = (IExposesMemberProblemSolid)structural;
                    float memberProblemConversionAngle = structSolid.MemberProblem.ConversionAngle;
                    // A null payload skips the beam silently; it is then absent from
                    // systemStructurals and gets no connections.
                    IMemberPayload payload = engineHandler.CreateMemberPayload(structSolid);
                    if (payload != null)
                    {
                        // Beams are always passed with matchJoistMaterial false and no material
                        // selection. Only container members read those values from their parent
                        // accessory container.
                        AddFEMLinearElementToSystem(
                            payload,
                            structural,
                            memberProblemConversionAngle,
                            structSolid.MemberProblem.ConversionPoint,
                            systemStructurals,
                            femSystem,
                            false,
                            null,
                            jp);
                    }
                }
            }

            foreach (IFloorContainer fc in systemFloorContainers)
            {
                // Taken from the first horizontal payload found in this container and left null if
                // there is none. It is reset for each container.
                IFloorPerformance designCharacteristic = null;
                if (!containsSelectedFCs && selection.Contains(fc))
                {
                    containsSelectedFCs = true;
                }

                // Rim and joist counts are per container, while the beam count is per system.
                int numberOfRims = 0;
                int numberOfJoists = 0;

                foreach (IStructural structural in fc.Entities.Filter<IStructural>(true))
                {
                    // Members without this interface are skipped entirely: they are not counted
                    // and produce no element.
                    if (structural is IExposesMemberProblemSolid)
                    {
                        IExposesMemberProblemSolid structSolid = (IExposesMemberProblemSolid)structural;
                        // Joists need to share a material.
                        if (structural.StructureType == StructuralType.Joist)
                        {
                            // A joist rejects the whole system when it has no design material. It
                            // also rejects it when the material is none of the following: from the
                            // manufacturer matched by MaterialManufacturers.BoiseID, an
                            // IDimensionLumber, or an IUserDefinedMaterial.
                            IMaterial joistMaterial = structSolid.SolidDesignMaterial == null ? null : structSolid.SolidDesignMaterial.SelectedDesignMaterial.ContainedMaterial;
                            if (joistMaterial == null)
                            {
                                incompleteSystem = true;
                                // This break only leaves the member loop. The check after the loop
                                // then stops the container loop, and the system is discarded at
                                // the end.
                                break;
                            }

                            if (joistMaterial.Manufacturer.ID != MaterialManufacturers.BoiseID && !(joistMaterial is IDimensionLumber) && !(joistMaterial is IUserDefinedMaterial))
                            {
                                incompleteSystem = true;
                                break;
                            }
                        }

                        // Counting happens before the payload is created, so members whose payload
                        // comes back null still count toward the rule in DetermineBadFC.
                        TotalMemberTypes(structural.StructureType, ref numberOfJoists, ref numberOfRims);
                        if (!containsSelectedFCs && selection.Contains(structural))
                        {
                            containsSelectedFCs = true;
                        }

                        float memberProblemConversionAngle = structSolid.MemberProblem.ConversionAngle;
                        IMemberPayload payload = engineHandler.CreateMemberPayload(structSolid);
                        if (payload != null)
                        {
                            // The first horizontal payload wins, so a container's performance data
                            // comes from whichever member its entity filter yields first.
                            if (payload is IHorizontalMemberPayload && designCharacteristic == null)
                            {
                                designCharacteristic = ((IHorizontalMemberPayload)payload).Performance;
                            }
                        }

                        if (payload != null)
                        {
                            IEntity entity = structural;
                            DesignMaterialSelection designMaterialSelection = null;
                            bool matchJoistMaterial = false;
                            if (entity != null)
                            {
                                // Material selection and the match flag come from the parent
                                // accessory container. They default to null and false when the
                                // parent is something else.
                                ICommonAccessoryContainer accessoryContainer = entity.Parent as ICommonAccessoryContainer;
                                if (accessoryContainer != null)
                                {
                                    designMaterialSelection = accessoryContainer.MaterialSelected;
                                    matchJoistMaterial = accessoryContainer.MatchJoistMaterial;
                                }
                            }

                            AddFEMLinearElementToSystem(
                                payload,
                                structural,
                                memberProblemConversionAngle,
                                structSolid.MemberProblem.ConversionPoint,
                                systemStructurals,
                                femSystem,
                                matchJoistMaterial,
                                designMaterialSelection,
                                jp);
                        }
                    }
                }

                // Checked after each container, so one failing container stops the loop. Sheet
                // elements already added stay in femSystem, but the system is nulled before
                // returning.
                if (incompleteSystem || DetermineBadFC(numberOfStructurals, numberOfJoists, numberOfRims))
                {
                    incompleteSystem = true;
                    break;
                }

                // The supplied hole calculator computes this container's openings from the job and
                // all bearings. FloorSystemsAssemblersUtility then converts them to points at the
                // deck's top height.
                ArrayList openingDefinitions = holeCalculator(jp, fc, modelBearings);
                IEnumerable<IPlaneLoad> loads = fc.DeckLoads;
                List<IProduct> products = new List<IProduct>();

                // Get Sheathing product, either the main product or an overlay.
                Product deckingProduct = GetSheathingProduct(fc.Decking.GetMaterial().InventoryMaterial, jp);
                products.Add(deckingProduct);

                // Selected sheathings are looked up by GUID, and IDs with no inventory material
                // are skipped without error.
                foreach (Guid item in fc.Selector.SelectedSheathings)
                {
                    // Get Sheathing product, either the main product or an overlay.
                    IInventoryMaterial inventoryMaterial = Daldaren.SuiteHelpers.Materials.GetInventoryMaterial(item);
                    if (inventoryMaterial != null)
                    {
                        products.Add(GetSheathingProduct(inventoryMaterial, jp));
                    }
                }

                // The outline and openings are placed at the deck top height, together with the
                // layout start point, the start line from ConvertStartLine, the converted deck
                // loads, the performance data, the deck's ID, name and area, the products, and the
                // container's framing ID, plies and spacing.
                FEMFloor floorContainer = new FEMFloor(
                    FloorSystemsAssemblersUtility.ConvertPoints(fc.Decking.PlanPolygon, fc.Decking.TopHeight),
                    FloorSystemsAssemblersUtility.ConvertOpeningPoints(openingDefinitions, fc.Decking.TopHeight),
                    new FEMPoint(fc.LayoutStartPoint, fc.Decking.TopHeight),
                    ConvertStartLine(fc.LayoutSegment, fc.Decking.TopHeight),
                    FloorSystemsAssemblersUtility.ConvertLoads(loads),
                    designCharacteristic,
                    fc.Decking.ID.ToString(),
                    fc.Decking.EntityName,
                    products,
                    deckingProduct,
                    fc.Decking.PlanPolygon.Area(),
                    fc.ID,
                    fc.FramingID,
                    fc.FramingPlies,
                    fc.FramingSpacing);

                // Adding the deck lets bearings on the deck become connections in the pass below.
                systemStructurals.Add(fc.Decking);
                femSystem.SheetElements.Add(floorContainer);
            }

            if (!incompleteSystem)
            {
                // Each pair i < j of collected structurals is tested once. The supporter and
                // supportee roles follow list order, not the bearing itself. One connection is
                // added for each bearing object that appears in both members' bearing lists.
                for (int i = 0; i < systemStructurals.Count; ++i)
                {
                    for (int j = i + 1; j < systemStructurals.Count; ++j)
                    {
                        IStructural supporter = systemStructurals[i];
                        IStructural supportee = systemStructurals[j];

                        foreach (IBearing bearing in modelBearings.Filter(supporter))
                        {
                            foreach (IBearing bearing2 in modelBearings.Filter(supportee))
                            {
                                if (ReferenceEquals(bearing, bearing2))
                                {
                                    // we know these guys are connected
                                    string supporter_ID = supporter.ID.ToString();
                                    string supportee_ID = supportee.ID.ToString();
                                    // The bearing's polyline is converted into the connection
                                    // path.
                                    List<FEMPoint> path = FloorSystemsAssemblersUtility.Convert3DPoints(bearing.PolyThing);

                                    // The connector flag is true when the bearing has a connector.
                                    // The product name is then the connector's product, or "-"
                                    // when there is none.
                                    FEMConnection femCon = new FEMConnection(
                                        supporter_ID,
                                        supportee_ID,
                                        path,
                                        bearing.Connector != null,
                                        bearing.Connector == null ? "-" : bearing.Connector.Product);
                                    femSystem.Connections.Add(femCon);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The trace is written before the incomplete check, so rejected systems are dumped too
            // when tracing is on.
            if (debugTrace)
            {
                // Output some information about the recommendation over to a file.
                OutputToTrace(jp.Job.Name.Replace(".mmdl", string.Empty), femSystem);
            }

            if (incompleteSystem)
            {
                femSystem = null;
            }

            // A system is returned only when it is both complete and selected; every other case
            // ends in null.
            if (containsSelectedFCs)
            {
                if (femSystem != null)
                {
                    return femSystem;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a linear element only when a conversion point can be found. When
        /// GetConversionFemPoint returns null, the structural is left out of systemStructurals and
        /// so gets no connections. Callers pass only members that were checked to expose a member
        /// problem solid, which the cast below relies on, and the parent must be an entity for its
        /// ID to be read.
        /// </summary>
        private static void AddFEMLinearElementToSystem(
            IMemberPayload payload, 
            IStructural structural, 
            float conversionAngle, 
            Point3D memberProblemConversionPoint, 
            List<IStructural> systemStructurals, 
            FEMFloorSystem femSystem, 
            bool matchJoistMaterial,
            DesignMaterialSelection designMaterialSelection,
            IJobPortalEx jp)
        {
            FEMPoint conversionPoint = GetConversionFemPoint(structural, memberProblemConversionPoint);
            if (conversionPoint != null)
            {
                var structSolid = (IExposesMemberProblemSolid)structural;
                var memberProblemSolid = structSolid.MemberProblem as IMemberProblemSolid;

                // Supports are built from the member problem before the element, and each element
                // carries its own support list.
                var supports = GetFEMSupports(memberProblemSolid, jp);

                FEMLinearElement femLinearElement = new FEMLinearElement(
                    payload, 
                    conversionAngle, 
                    conversionPoint, 
                    structural.ID.ToString(), 
                    MemberConnectionFactory.GetConnectingEntityName(structural),
                    (structural.Parent as IEntity).ID, 
                    matchJoistMaterial, 
                    structural.StructureType,
                    designMaterialSelection,
                    supports);

                systemStructurals.Add(structural);
                femSystem.LinearElements.Add(femLinearElement);
            }
        }

        /// <summary>
        /// Sorts the member problem's supports, then asks it for support connections twice, once
        /// with the final flag true and once with it false. Connections from the true call are
        /// grouped: each records every other connection that shares associated connections with it.
        /// Each connection from the false call then becomes a primary FEMSupport, and the
        /// connections grouped under it become its secondaries. Indexing the dictionary requires
        /// each connection from the false call to also appear in the true list.
        /// </summary>
        private static List<FEMSupport> GetFEMSupports(IMemberProblemSolid memberProblemSolid, IJobPortalEx jobPortal)
        {
            var buildingCode = jobPortal.Job.EngineeringSetup.BuildingCode;
            bool something = jobPortal.Managers.ManagerEngineeringProcess.DebugDumpOn();
            // Runs before either query, so both calls see the sorted and set supports.
            memberProblemSolid.SortAndSetSupports();
            List<IMemberConnection> activeSupports = memberProblemSolid.GetSupportMemberConnections(buildingCode, something, MaterialManufacturers.BoiseID, true);
            Dictionary<IMemberConnection, List<IMemberConnection>> primaryBearingsDictionary = new Dictionary<IMemberConnection, List<IMemberConnection>>();

            foreach (var bearingActive in activeSupports)
            {
                // Dictionary.Add throws ArgumentException if the same connection appears twice in
                // the list.
                primaryBearingsDictionary.Add(bearingActive, new List<IMemberConnection>());

                foreach (var bearingActiveOther in activeSupports)
                {
                    //Compare the member-connections between themselves that they come from the same support.
                    if (!ReferenceEquals(bearingActive, bearingActiveOther))
                    {
                        if (bearingActive.SharedAssociatedConnections(bearingActiveOther))
                        {
                            primaryBearingsDictionary[bearingActive].Add(bearingActiveOther);
                        }
                    }
                }
            }

            List<FEMSupport> result = new List<FEMSupport>();

            var inActiveSupports = memberProblemSolid.GetSupportMemberConnections(buildingCode, something, MaterialManufacturers.BoiseID, false);

            foreach (var bearing in inActiveSupports)
            {
                var supportPrimary = memberProblemSolid.CreateSupportFromMemberConnection(bearing, buildingCode, MaterialManufacturers.BoiseID, true);
                List<FEMSupport> secundari = new List<FEMSupport>();
                foreach (var secBearing in primaryBearingsDictionary[bearing])
                {
                    var supportSecundario = memberProblemSolid.CreateSupportFromMemberConnection(secBearing, buildingCode, MaterialManufacturers.BoiseID, true);
                    secundari.Add(new FEMSupport(supportSecundario, secBearing.Supporter.ID.ToString(), new List<FEMSupport>()));//By rule, secondary support has none secondary support
                }

                // The supporter's ID is stored as a string to tie the support to the supporting
                // entity.
                result.Add(new FEMSupport(supportPrimary, bearing.Supporter.ID.ToString(), secundari));
            }

            return result;
        }

        /// <summary>
        /// Combines the plan point from GetCenterLineConversionPoint with the Z of the member
        /// problem's conversion point. A null plan point yields null, and the caller then skips the
        /// member.
        /// </summary>
        private static FEMPoint GetConversionFemPoint(IStructural structural, Point3D memberProblemConversionPoint)
        {
            FPoint centerLinePoint = GetCenterLineConversionPoint(structural);

            if (centerLinePoint != null)
            {
                return new FEMPoint(centerLinePoint, memberProblemConversionPoint.Z);
            }

            return null;
        }

        /// <summary>
        /// This Method gets the Conversion 2d point along the Reference Edge which is the closest edge to the polygon plane.
        /// </summary>
        /// <param name="structural"></param>
        /// <returns>the 2d Conversion FPoint.</returns>
        private static FPoint GetCenterLineConversionPoint(IStructural structural)
        {
            // When the reference edge lies on a side of the plan polygon, this finds the first
            // parallel side that does not overlap it and drops a perpendicular from the edge's
            // start onto that side. It returns the midpoint of that perpendicular, halfway across
            // the member at its start. Example: edge (0,0)-(10,0) and opposite side (0,4)-(10,4)
            // give foot (0,4) and midpoint (0,2). With no parallel side the result is null. When
            // the edge is not on the polygon, the edge's start point is returned as is.
            LineSeg referenceEdgeSegment = new LineSeg(structural.ReferenceEdge.StartPoint.Point2D(), structural.ReferenceEdge.EndPoint.Point2D());
            //Find if the edge is at a border of the polygon.
            bool found = false;
            foreach (var side in structural.PlanPolygon.Sides)
            {
                if (side.Overlap(referenceEdgeSegment, Units.ToleranceDistance))
                {
                    found = true;
                    break;
                }
            }

            FPoint conversionPoint = null;

            if (found)
            {
                LineSeg oppositeSide = null;
                //Finds the opposite edge
                foreach (var side in structural.PlanPolygon.Sides)
                {
                    if (!side.Overlap(referenceEdgeSegment, Units.ToleranceDistance) && side.IsParallel(referenceEdgeSegment, Units.ToleranceAngle))
                    {
                        oppositeSide = side;
                        break;
                    }
                }

                //As an extra check.
                if (oppositeSide != null)
                {
                    //Switches the opposite line if necessary. This is to ensure that the start points of the lines are on the corresponding ends of the polygon,
                    //e.i. both lines should share their start point and end point or else the value will come back negative.
                    if (referenceEdgeSegment.StartPoint.Sign(referenceEdgeSegment.EndPoint) != oppositeSide.StartPoint.Sign(oppositeSide.EndPoint))
                    {
                        oppositeSide.SwapEnds();
                    }

                    LineEq oppositeSideEquation = new LineEq(oppositeSide);
                    LineEq perpenicularConversion = oppositeSideEquation.Perpendicular(referenceEdgeSegment.StartPoint);
                    FPoint intersectionPoint = oppositeSideEquation.Intersect(perpenicularConversion);

                    LineSeg lineSegment = new LineSeg(referenceEdgeSegment.StartPoint, intersectionPoint);
                    conversionPoint = new FPoint(lineSegment.MidPoint.X, lineSegment.MidPoint.Y);
                }
            }
            else
            {
                conversionPoint = new FPoint(referenceEdgeSegment.StartPoint.X, referenceEdgeSegment.StartPoint.Y);
            }

            return conversionPoint;
        }

        /// <summary>
        /// Rejects a container with no joists unless it has both rims and system beams. Any joist
        /// count above zero passes. Example: two system beams and a container of only rims passes,
        /// while a beamless system whose container has only rims fails.
        /// </summary>
        private static bool DetermineBadFC(int countBeam, int countJoist, int countRim)
        {
            // Rim not empty but beams is...
            if (countRim > 0 && countBeam == 0 && countJoist == 0)
            {
                return true;
            }

            // All beams are empty...
            if (countRim == 0 && countBeam == 0 && countJoist == 0)
            {
                return true;
            }

            // Beams are chained to each other...?
            if (countRim == 0 && countBeam > 0 && countJoist == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Blocking bands count as rims. Every other type leaves both counters unchanged, so beams
        /// are never counted here.
        /// </summary>
        private static void TotalMemberTypes(StructuralType st, ref int countJoist, ref int countRim)
        {
            switch (st)
            {
                case StructuralType.Joist:
                    ++countJoist;
                    break;
                case StructuralType.Rim:
                case StructuralType.BlockingBand:
                    ++countRim;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This method will create a FEM Product based on Daldaren's product conversion logic and the appropriate material.
        /// </summary>
        /// <param name="jp">Needed for product cost.</param>
        /// <returns>A FEM product intended for the reactor, the same product used by our Floor Layout Program.</returns>
        private static Product GetSheathingProduct(IInventoryMaterial inventoryMaterial, IJobPortalEx jp)
        {
            // Creates a sheathing product from the inventory material, then sets its cost from a
            // cost category. The category is the first one in the organization whose
            // effective-date collection contains the job's sheet-material edition date; failing
            // that, the organization default is used.
            int plies = 1; // Arbitrary
            float width = UnitsFactory.DefaultInstance.DistanceToInternal(1, UnitsLengthUnit.FIF); // Arbitrary.
            float estimatedCost = 0f;

            IFacilityAccessor facilityAccessor = jp.Job.FacilityAccessor;

            Product product = (Product)Product.NewInstance(inventoryMaterial, plies, width);

            // Find the cost category holding the sheathing cost edition of the job.
            Daldaren.Materials.CostCategory.Edition deckingCostCategoryEdition = jp.Job.JobCoster.DisplayCostingProperties.ContainedProperties.GetEdition(Daldaren.Materials.MaterialCategory.SheetMaterial);
            CostCategoryHandle handle = null;

            // The search is skipped when the job has no sheet-material edition or the edition has
            // no effective date, which leads straight to the default category.
            if (deckingCostCategoryEdition != null && deckingCostCategoryEdition.CostEffectiveDate != null)
            {
                var materialCostCategories = LormeNix.Materials.API.MaterialApi.Costs.GetMaterialCostCategories(facilityAccessor.Organization);
                foreach (var costCategory in materialCostCategories)
                {
                    EffectiveDateCollection effectiveDates = costCategory.EffectiveDateCollection;
                    var costEffectiveDate = effectiveDates.Find(deckingCostCategoryEdition.CostEffectiveDate.Id);

                    if (costEffectiveDate != null)
                    {
                        handle = costCategory;
                        break;
                    }
                }
            }

            // Fall back to the default...
            if (handle == null)
            {
                // The default is used both when the search finds nothing and when it is skipped.
                handle = LormeNix.Materials.API.MaterialApi.Costs.GetDefaultMaterialCostCategory(facilityAccessor.Organization);
            }

            var costCat = new Daldaren.Materials.CostCategory(handle);

            IInventoryMaterial inventoryMaterial2 = Daldaren.SuiteHelpers.Materials.GetInventoryMaterial(product.MaterialDetails.ID);
            // The product's material ID is looked up again. When no inventory material is found,
            // the cost is set to zero rather than left at its prior value.
            if (inventoryMaterial2 == null)
            {
                ((Product.MaterialInfo)product.MaterialDetails).Cost = 0;
            }
            else
            {
                // The estimated cost is passed as zero. The resulting price is used as is when the
                // cost method is lineal foot; any other method multiplies it by 144.
                IProductCosting productCosting = Daldaren.SuiteHelpers.Costing.GetProductCosting(inventoryMaterial2, estimatedCost, facilityAccessor, costCat, LormeNix.Materials.ModelAccess.UnitBaseHandle.AreaSmall);
                ((Product.MaterialInfo)product.MaterialDetails).Cost = productCosting.CostMethod == CostMethod.LinealFoot ? productCosting.Price : productCosting.Price * 144;
            }

            return product;
        }

        /// <summary>
        /// This method converts each payload of the floor system back into global
        /// coordinates using the post-conversion angle.
        /// </summary>
        /// <param name="femSystem"></param>
        private static void GlobalMappingExample(FEMFloorSystem femSystem)
        {
            // Convert/verify back to the original spots.
            foreach (FEMLinearElement linearElement in femSystem.LinearElements)
            {
                // Local coordinates run along the member's x axis. A local point (x,0,0) goes to
                // global coordinates by rotating with the cosine and sine of the negated
                // conversion angle and then translating by the conversion point. Example: x = 0
                // gives the conversion point itself, and x = member length in inches gives the far
                // end.
                float cosAngle = (float)Math.Cos(-linearElement.ConversionAngle);
                float sinAngle = (float)Math.Sin(-linearElement.ConversionAngle);
                // Start Point
                Point3D point3D = new Point3D(0, 0, 0);

                point3D = point3D.RotationZ(cosAngle, sinAngle).Translation(linearElement.ConversionPoint.X, linearElement.ConversionPoint.Y, linearElement.ConversionPoint.Z);

                // End Point
                point3D = new Point3D(linearElement.MemberPayload.Length(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches), 0, 0);

                point3D = point3D.RotationZ(cosAngle, sinAngle).Translation(linearElement.ConversionPoint.X, linearElement.ConversionPoint.Y, linearElement.ConversionPoint.Z);

                // Support Start s
                foreach (ISupport support in linearElement.MemberPayload.Supports)
                {
                    // Each support's start and end offsets along the member, in inches, go through
                    // the same rotate-then-translate mapping as the member's ends.
                    point3D = new Point3D(support.Start(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches), 0, 0);
                    point3D = point3D.RotationZ(cosAngle, sinAngle).Translation(linearElement.ConversionPoint.X, linearElement.ConversionPoint.Y, linearElement.ConversionPoint.Z);

                    // Support End
                    point3D = new Point3D(support.End(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches), 0, 0);
                    point3D = point3D.RotationZ(cosAngle, sinAngle).Translation(linearElement.ConversionPoint.X, linearElement.ConversionPoint.Y, linearElement.ConversionPoint.Z);
                }
            }
        }

        private static FEMPoint[] ConvertStartLine(LineSeg seg, float z)
        {
            List<FEMPoint> startLine = new List<FEMPoint>();
            return startLine.ToArray();
        }

        /// <summary>
        /// Serializes the whole system into one XML element tagged with its runtime type name, and
        /// writes it with a leading comment to "&lt;job&gt;_FEM_SYSTEM_&lt;system name&gt;.xml" in
        /// the trace folder. Any exception from the write is swallowed.
        /// </summary>
        private static void OutputToTrace(string jobName, FEMFloorSystem payload)
        {
            XmlRepresentationBuilder builder = new XmlRepresentationBuilder();
            XElement braveriaXml = builder.CreateElement("Payload", payload);
            braveriaXml.SetAttributeValue("Type", payload.GetType().Name); // This gives us a type attribute on the tag that tells us what the xml is representing.

            string platformName = jobName + "_FEM_SYSTEM_";
            string comment = "Member payload data for entity " + platformName + payload.Name;
            XDocument doc = new XDocument(
                new XComment(comment),
                    braveriaXml);

            string filename = platformName + payload.Name + ".xml";
            try
            {
                FileWriter.Write(FileWriter.ContentType.Trace, filename, doc.ToString());
            }
            catch (Exception)
            {
                // Trace output failures are ignored.
            }
        }

        /// <summary>
        /// Writes one system's results in four trace files. The XML lists deflection points,
        /// diagnostics, notes, nodal displacements and recommendations. The .defl and .disp text
        /// files hold point lists scaled from meters to internal units, and a gnuplot script plots
        /// the .defl file. The XML keeps raw values to four decimals while the text files are
        /// scaled. Unlike OutputToTrace, exceptions are not caught here.
        /// </summary>
        public void OutputResultsToTrace(string jobName, string systemName, FEMSystemDesignResults results)
        {
            string platformName = jobName + "_" + systemName + "_FEM_SYSTEM_RESULTS";
            string comment = "Member results data for entity " + platformName;

            string filename = platformName + ".xml";

            string fullPath = FileWriter.GetPath(FileWriter.ContentType.Trace, filename);
            // An old XML file is deleted first. The text files need no such step because
            // File.CreateText overwrites.
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }

            // ASCII encoding replaces any non-ASCII character in names, notes or descriptions with
            // '?'.
            XmlTextWriter writer = new XmlTextWriter(fullPath, Encoding.ASCII);
            writer.Formatting = Formatting.Indented;
            writer.WriteComment(comment);
            // Each WriteStartElement is paired with the WriteEndElement that follows its loop.
            // Reordering these calls would change the nesting of the sections.
            writer.WriteStartElement("FEMDesignResults");

            writer.WriteStartElement("DeflectionMap");

            foreach (FEMPoint point in results.DeflectionMap)
            {
                // write each point.
                writer.WriteStartElement("DeflectionPoint");
                writer.WriteElementString("X", point.X.ToString("F4"));
                writer.WriteElementString("Y", point.Y.ToString("F4"));
                writer.WriteElementString("Z", point.Z.ToString("F4"));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("Diagnostics");

            foreach (FEMDiagnostic diagnostic in results.Diagnostics)
            {
                // write each diagnostic
                writer.WriteStartElement("Diagnostic");
                writer.WriteElementString("Description", diagnostic.Description);
                writer.WriteElementString("Status", diagnostic.Status.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("GeneralNotes");

            foreach (string note in results.GeneralNotes)
            {
                // write each note.
                writer.WriteElementString("GeneralNote", note);
            }

            writer.WriteEndElement();

            writer.WriteStartElement("NodalDisplacementMap");

            foreach (FEMPoint point in results.NodalDisplacementMap)
            {
                // write each point.
                writer.WriteStartElement("NodalDisplacementPoint");
                writer.WriteElementString("X", point.X.ToString("F4"));
                writer.WriteElementString("Y", point.Y.ToString("F4"));
                writer.WriteElementString("Z", point.Z.ToString("F4"));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("Recommendations");

            foreach (FEMResultRecommendation recommendation in results.Recommendations)
            {
                // write each recommendation
                writer.WriteStartElement("Recommendation");
                writer.WriteElementString("Bucket", recommendation.Bucket.ToString());
                writer.WriteElementString("ExpectedFrequency", recommendation.ExpectedFrequency.ToString());
                // A recommendation without a material writes no Material element; the remaining
                // fields are written either way.
                if (recommendation.Material != null)
                {
                    // write each material
                    writer.WriteStartElement("Material");
                    writer.WriteElementString("Name", recommendation.Material.MaterialDetails.Name);
                    writer.WriteElementString("ProductID", recommendation.Material.MaterialDetails.MaterialID);
                    writer.WriteElementString("Plies", recommendation.Material.Plies.ToString());
                    writer.WriteElementString("Width", recommendation.Material.MaterialDetails.MaterialWidth(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches).ToString()); // Inches.
                    writer.WriteElementString("Depth", recommendation.Material.MaterialDetails.MaterialDepth(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches).ToString()); // Inches.
                    writer.WriteElementString("OnCenterSpacing", recommendation.Material.OnCenterSpacing(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches).ToString());
                    writer.WriteElementString("Cost", recommendation.Material.MaterialDetails.Cost.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteElementString("MaximumNodalDisplacement", recommendation.MaximumNodalDisplacement.ToString());
                writer.WriteElementString("Reference", recommendation.Reference);
                writer.WriteElementString("Type", recommendation.Type.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.Close();

            filename = platformName + ".defl";

            // base for normalization
            float left = float.MaxValue;
            float right = float.MinValue;
            float top = float.MaxValue;
            float bottom = float.MinValue;
            float back = float.MaxValue;
            float front = float.MinValue;
            // Results are treated as meters; this factor converts one meter to internal length and
            // is applied to X, Y and Z alike.
            float metersToInternal = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, UnitsLengthUnit.Meters);

            using (var textFile = File.CreateText(FileWriter.GetPath(FileWriter.ContentType.Trace, filename)))
            {
                textFile.WriteLine("#");
                textFile.WriteLine("# Total Load Displacement Map");
                textFile.WriteLine("#");

                foreach (FEMPoint point in results.DeflectionMap)
                {
                    float z = point.Z * metersToInternal;
                    textFile.WriteLine(string.Format("{0} {1} {2}", point.X * metersToInternal, point.Y * metersToInternal, z));
                    right = Math.Max(right, point.X * metersToInternal);
                    bottom = Math.Max(bottom, point.Y * metersToInternal);
                    front = Math.Max(front, point.Z * metersToInternal);
                    left = Math.Min(left, point.X * metersToInternal);
                    top = Math.Min(top, point.Y * metersToInternal);
                    back = Math.Min(back, point.Z * metersToInternal);
                }

                textFile.WriteLine("#");
                textFile.WriteLine(string.Format("# Min/Max X: {0}/{1}", left, right));
                textFile.WriteLine(string.Format("# Min/Max Y: {0}/{1}", top, bottom));
                textFile.WriteLine(string.Format("# Min/Max Z: {0}/{1}", back, front));
                textFile.WriteLine("#");
            }

            filename = platformName + ".disp";

            using (var textFile = File.CreateText(FileWriter.GetPath(FileWriter.ContentType.Trace, filename)))
            {
                textFile.WriteLine("#");
                textFile.WriteLine("# Nodal Displacement Map");
                textFile.WriteLine("#");

                foreach (FEMPoint point in results.NodalDisplacementMap)
                {
                    textFile.WriteLine(string.Format("{0} {1} {2}", point.X * metersToInternal, point.Y * metersToInternal, point.Z * metersToInternal));
                }
            }

            // Write GNU Plot Script
            filename = platformName + ".gpl";
            using (var textFile = File.CreateText(FileWriter.GetPath(FileWriter.ContentType.Trace, filename)))
            {
                textFile.WriteLine("#");
                textFile.WriteLine("# gnuplot input script");
                textFile.WriteLine("#");
                textFile.WriteLine("set dgrid3d 80,80,2");
                textFile.WriteLine("set view map scale 1");
                textFile.WriteLine("set pm3d implicit at s");
                textFile.WriteLine("set style data lines");
                textFile.WriteLine("set palette model RGB defined ( 0 \"red\", 0.5 \"green\", 1 \"blue\" )");
                // The script refers to the .defl file by name only, so both must stay in the same
                // folder. The WriteLine(format, arg) overload substitutes that name for {0}.
                textFile.WriteLine("splot \"{0}\" with pm3d", platformName + ".defl");
            }
        }

        /// <summary>
        /// Drops a point when its X and Y are both within tolerance of the point just before it,
        /// whatever its Z. The comparison is against the previous input point, not the last kept
        /// one. Example: (0,0,-1), (0,0,-2), (5,0,-1) keeps the first and third. A chain of points
        /// that each drift less than the tolerance from their predecessor is reduced to its first
        /// point.
        /// </summary>
        private static List<FEMPoint> CullDuplicatePoints(List<FEMPoint> points)
        {
            List<FEMPoint> result = new List<FEMPoint>();
            FEMPoint previousPoint = null;
            foreach (FEMPoint point in points)
            {
                // Consecutive points at the same plan location are dropped.
                if (previousPoint != null)
                {
                    if ((Math.Abs((previousPoint.X - point.X)) > Units.ToleranceDistance) ||
                        (Math.Abs((previousPoint.Y - point.Y)) > Units.ToleranceDistance))
                    {
                        result.Add(point);
                    }
                }
                else
                {
                    result.Add(point);
                }

                previousPoint = point;
            }

            return result;
        }

        /// <summary>
        /// Removes consecutive duplicates first, then scales all three coordinates by the same
        /// factor.
        /// </summary>
        private static List<Point3D> FEMPointsToPoint3D(float metersToInternal, List<FEMPoint> ptsIn)
        {
            List<Point3D> points = new List<Point3D>();
            foreach (FEMPoint point in CullDuplicatePoints(ptsIn))
            {
                Point3D convertedPoint = new Point3D(
                    point.X * metersToInternal,
                    point.Y * metersToInternal,
                    point.Z * metersToInternal);

                points.Add(convertedPoint);
            }

            return points;
        }

        /// <summary>
        /// Parses names shaped like "level\a-b" into "level$a" and "level$b" and returns the job's
        /// containers whose "level$name" matches one of them. A name without a backslash yields an
        /// empty list. Only the first part after the backslash is used, and a container name
        /// containing '-' cannot match because it would be split.
        /// </summary>
        internal static List<IFloorContainer> FindFloorContainers(string systemName, IJobPortalEx jp)
        {
            // Find all the floor containers, build up a list containing the names of each that is contained in our system name.
            var floorContainers = jp.Job.Entities.GetAllEntitiesOfType(typeof(IFloorContainer), true);
            List<IFloorContainer> retVal = new List<IFloorContainer>();

            // The system name holds the level name, a backslash and the floor names separated by '-'.
            // Each floor is matched by "level$floor".

            char[] separator = new char[] { '\\' };
            char[] floorSeparator = new char[] { '-' };
            string[] peices = systemName.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string[] floorNames = null;
            string level1 = null;
                     
            if (peices.Length > 1)
            {
                level1 = peices[0];
                floorNames = peices[1].Split(floorSeparator, StringSplitOptions.RemoveEmptyEntries);
            }

            if (floorNames != null)
            {
                for (int i = 0; i < floorNames.Length; ++i)
                {
                    floorNames[i] = level1 + "$" + floorNames[i];
                }
            }

            foreach (IFloorContainer fc in floorContainers)
            {
                string name = fc.ContainingLevel.EntityName + "$" + fc.EntityName;
                if (floorNames != null)
                {
                    if (floorNames.Contains(name))
                    {
                        retVal.Add(fc);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds the system's member list from the model, assigns the result points to each
        /// member's footprint, normalizes them per span, then renders heat-map images and stores
        /// them on each container. It returns false as soon as the interrupter fires, and member
        /// maximum deflections already set by that point stay set. Deflection points are consumed
        /// from shared sets, so the member order decides which member claims a point where
        /// footprints overlap.
        /// </summary>
        public bool GenerateHeatMap(IJobPortalEx jp, string systemName, FEMFloorSystem sys, FEMSystemDesignResults results, Interrupter interrupter, bool isSystemTrace, bool debug)
        {
            var beamManager = jp.Managers.FindManager(typeof(IBeamManager)) as IBeamManager;

            // Find the system, 
            List<ILinearStructural> allLinearStructurals = new List<ILinearStructural>();
            foreach (FEMLinearElement element in sys.LinearElements)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                IFEMInternalElement linearElement = element;
                // Rims are not considered in this fashion
                if (linearElement != null && linearElement.StructuralType == StructuralType.Beam)
                {
                    IEntity entity = jp.Job.FindChildEntity(new Guid(element.Reference), true);
                    allLinearStructurals.Add((ILinearStructural)entity);
                }
            }

            // Collect List of FloorContainers
            List<IFloorContainer> floorContainers = new List<IFloorContainer>();
            foreach (FEMFloor fcCandidate in sys.SheetElements)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                IEntity entity = jp.Job.FindChildEntity(new Guid(fcCandidate.Reference), true);
                // The sheet element's reference is resolved to an entity. Only entities whose
                // parent is a floor container contribute that container and all of its linear
                // members.
                if (entity.Parent is IFloorContainer)
                {
                    IFloorContainer fc = (IFloorContainer)entity.Parent;
                    floorContainers.Add(fc);
                    allLinearStructurals.AddRange(fc.Entities.Filter<ILinearStructural>(true));
                }
            }

            // Determine Polygon bounds
            float xMin = float.MaxValue;
            float xMax = float.MinValue;
            float yMin = float.MaxValue;
            float yMax = float.MinValue;

            float metersToInternal = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, UnitsLengthUnit.Meters);

            List<Point3D> fcBoundaryPoints = new List<Point3D>();
            foreach (FEMFloor fc in sys.SheetElements)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                PolygonN polygon = new PolygonN();
                foreach (var point in fc.EdgePoints)
                {
                    // Edge points come in meters and are scaled to internal units before building
                    // the plan polygon.
                    polygon.AddPoint(new FPoint(point.X * metersToInternal, point.Y * metersToInternal));
                }

                PolygonN expanded = new PolygonN();
                // The bounds and boundary points are taken from the inflated polygon, so the image
                // corners sit slightly outside the deck outline.
                polygon.Inflate(Units.TolInchToInternal * 3.0f, out expanded); // do a small margin...

                foreach (var point in expanded.Points)
                {
                    Point3D convertedPoint = new Point3D(point.X, point.Y, 0);
                    xMin = Math.Min(convertedPoint.X, xMin);
                    xMax = Math.Max(convertedPoint.X, xMax);
                    yMin = Math.Min(convertedPoint.Y, yMin);
                    yMax = Math.Max(convertedPoint.Y, yMax);
                    fcBoundaryPoints.Add(convertedPoint); // 3rd component is just a zero to facillitate use of our existing points.
                }
            }

            // Collect deflection points...  MetersToInternal works for distance/deflection, so we use it for those points below
            HashSet<Point3D> deflectionPts = new HashSet<Point3D>(FEMPointsToPoint3D(metersToInternal, results.DeflectionMap));

            // BCO-43538: Analyze results.NodalDisplacementMap as well, this contains the displacement data either due to the FC loads or dead loads, but specified by the mode flags as such...
            HashSet<Point3D> nodalDefPts = new HashSet<Point3D>(FEMPointsToPoint3D(metersToInternal, results.NodalDisplacementMap));

            // Convert the normalized points to spanning deflections and the fc's
            List<Point3D> normalizedTotalDeflections = new List<Point3D>();
            List<Point3D> normalizedDeadDeflections = new List<Point3D>();

            // Connected Bearings
            BearingsCollection modelBearings = jp.Job.ConnectionManager.GetAllBearings(jp.Job);
            foreach (ILinearStructural linearStructural in allLinearStructurals)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                if (linearStructural is IContainFloorSystemDesignResults)
                {
                    // Beams are only considered when they are flush.
                    if (((IStructural)linearStructural).StructureType != StructuralType.Beam || beamManager.BeamFlushBasedOnConnections((IStructural)linearStructural))
                    {
                        IEnumerable<IBearing> bearingsWithKickers = modelBearings.GetConstantSupportedBearings(linearStructural);
                        AssignJoistDeflectionFromMapData(deflectionPts, linearStructural, true, jp, modelBearings, bearingsWithKickers, normalizedTotalDeflections);
                        if (isSystemTrace) // Need to access nodal data for this trace, which is only quasi-available for non-admins...
                        {
                            // The nodal set is only consumed on system traces, so its dead-load
                            // list stays empty otherwise.
                            AssignJoistDeflectionFromMapData(nodalDefPts, linearStructural, false, jp, modelBearings, bearingsWithKickers, normalizedDeadDeflections);
                        }
                    }
                }
            }

            string traceName = jp.Job.Name + "_" + systemName;
            if (debug)
            {
                OutputHeatMapToTrace(traceName, "FEM_AVERAGED_TOTAL_LOAD_DEFLECTIONS", normalizedTotalDeflections);

                if (isSystemTrace) // Need to access nodal data for this trace, which is only quasi-available for non-admins...
                {
                    OutputHeatMapToTrace(traceName, "FEM_AVERAGED_DEAD_LOAD_DEFLECTIONS", normalizedDeadDeflections);
                }
            }

            byte[] totalContents = null;
            byte[] deadContents = null;

            //
            //  Building of plot points is completed.  Now we can accumulate the color coordinates
            //

            //  Take each set and put em out with the generic plotter code.
            int cnt = 1;
            // One plot is rendered for total load, and a second for dead load on system traces.
            if (isSystemTrace)
            {
                cnt = 2;
            }
            for (int i = 0; i < cnt; ++i)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                if (i == 0)
                {
                    List<ColorPoint> cpTotal;
                    float[] rngTotal;
                    FitColorRange(normalizedTotalDeflections, out cpTotal, out rngTotal);
                    // The boundary list is rewritten in place with Z values from the nearest
                    // deflection point. On the second pass the same positions get Z values from
                    // the dead-load set.
                    FillOutBoundaryDeflections(fcBoundaryPoints, normalizedTotalDeflections);
                    var heatmapArguments = new HeatMapDeflectionPlotArguments(traceName, fcBoundaryPoints, normalizedTotalDeflections, cpTotal, true, true, rngTotal);
                    HeatmapPlotHelper.CreateDeflectionPlotFromPointList(heatmapArguments, ref totalContents);
                }
                else
                {
                    List<ColorPoint> cpDead;
                    float[] rngDead;
                    FitColorRange(normalizedDeadDeflections, out cpDead, out rngDead);
                    FillOutBoundaryDeflections(fcBoundaryPoints, normalizedDeadDeflections);
                    var heatmapArguments = new HeatMapDeflectionPlotArguments(traceName, fcBoundaryPoints, normalizedDeadDeflections, true, true, rngDead);
                    HeatmapPlotHelper.CreateDeflectionPlotFromPointList(heatmapArguments, ref deadContents);
                }
            }

            // An empty image array is turned into null, so containers receive null instead of an
            // empty image.
            if (totalContents != null)
            {
                if (totalContents.Length == 0)
                {
                    totalContents = null;
                }
            }

            if (deadContents != null)
            {
                if (deadContents.Length == 0)
                {
                    deadContents = null;
                }
            }

            // Save the content into each floor container...
            foreach (IFloorContainer fc in floorContainers)
            {
                if (interrupter.Interrupted)
                {
                    return false;
                }

                // The same images go to every container of the system, placed by the shared
                // corners (xMin, yMax) and (xMax, yMin). A change notification then goes to each
                // container's parent.
                fc.ApplyDeflectionHeatMaps(new FPoint(xMin, yMax), new FPoint(xMax, yMin), totalContents, deadContents);
                fc.Parent.EntityChanged(fc, EntityChangeType.AddItem);
            }

            return true;
        }

        /// <summary>
        /// Writes one point per line with four decimals to "&lt;trace name&gt;_&lt;type&gt;.txt" in
        /// the trace folder, between fixed header and footer lines.
        /// </summary>
        private static void OutputHeatMapToTrace(string traceFileName, string fileType, List<Point3D> deflections)
        {
            traceFileName = traceFileName + "_" + fileType + ".txt";
            string filename = FileWriter.GetPath(FileWriter.ContentType.Trace, traceFileName);

            using (var textFile = File.CreateText(filename))
            {
                textFile.WriteLine("#");
                textFile.WriteLine("# " + fileType);
                textFile.WriteLine("# Units are internal to MiveLor - feet");
                textFile.WriteLine("# X Y Z-displacement");
                textFile.WriteLine("#");

                foreach (var point in deflections)
                {
                    textFile.WriteLine(string.Format("{0} {1} {2}", point.X.ToString("F4"), point.Y.ToString("F4"), point.Z.ToString("F4")));
                }

                textFile.WriteLine("#");
                textFile.WriteLine("# EOF");
                textFile.WriteLine("#");
                textFile.Close();
            }
        }

        // Positive values are turned negative so every deflection points downward.
        private static float NormalizeDeflection(float ratio)
        {
            // Example: 0.5 becomes -0.5, while -0.2 and 0 are returned unchanged.
            if (ratio > 0)
            {
                ratio = ratio * -1;
            }

            return ratio;
        }

        /// <summary>
        /// Gives each boundary point the Z of its nearest deflection point by squared distance,
        /// checking every deflection point for every boundary point. On ties the first one found is
        /// kept. An empty deflection set gives every boundary point -1/colorOfFailure. The caller's
        /// list is cleared and refilled in place, so the change is visible to the caller.
        /// </summary>
        private static void FillOutBoundaryDeflections(List<Point3D> boundaryPts, List<Point3D> deflectionPts)
        {
            // This loop finds the shortest-distance of each boundary point to the deflection field and then sets the deflection to that known value.  
            List<Point3D> assignments = new List<Point3D>();
            if (deflectionPts.Count == 0)
            {
                foreach (var bndPt in boundaryPts)
                {
                    assignments.Add(new Point3D(bndPt.X, bndPt.Y, -1f / colorOfFailure));
                }
            }
            else
            {
                foreach (Point3D bndPt in boundaryPts)
                {
                    float shorty = float.MaxValue;
                    float assignedDefl = 0;

                    foreach (Point3D defPt in deflectionPts)
                    {
                        var distSq = defPt.SqDistance(bndPt);
                        if (distSq < shorty)
                        {
                            shorty = distSq;
                            assignedDefl = defPt.Z;
                        }
                    }

                    assignments.Add(new Point3D(bndPt.X, bndPt.Y, assignedDefl));
                }
            }

            boundaryPts.Clear();
            boundaryPts.AddRange(assignments);
        }

        /// <summary>
        /// The palette is fixed: five stops at 0, 0.275, 0.35, 0.65 and 1.0, paired by index with
        /// the five color keys, over a bar range of [-1/worstDeflectionLimit, 0]. The deflection
        /// values do not shift either.
        /// </summary>
        private static void FitColorRange(List<Point3D> deflections, out List<ColorPoint> colorPoints, out float[] cbRange)
        {
            float[] colorBreakdown = { 0, .275f, .35f, .65f, 1.0f };
            string[] colorKeys = { "#DF5A49", "orange", "#DED012", "#45B29D", "#008000" };

            colorPoints = new List<ColorPoint>();
            CalculateNormalizeColorPalette(colorBreakdown, colorKeys, out colorPoints);

            // Static color range from the worst deflection limit to zero.
            cbRange = new float[] { -1f / worstDeflectionLimit, 0f };
        }

        /// <summary>
        /// Colors are read at the same index as points, so colors must have at least as many
        /// entries as points, or indexing throws.
        /// </summary>
        private static void CalculateNormalizeColorPalette(float[] points, string[] colors, out List<ColorPoint> colorPoints)
        {
            colorPoints = new List<ColorPoint>();
            for (int i = 0; i < points.Length; ++i)
            {
                colorPoints.Add(new ColorPoint(colors[i], points[i]));
            }
        }

        /// <summary>
        /// Tracks a segment, its line equation and the lowest deflection seen with its location.
        /// MaxDeflectionLocation reports that location with the deflection as Z.
        /// </summary>
        private class DeflectionLine
        {
            private LineSeg seg;
            private FPoint maxDeflLoc;
            private float maxDefl;
            private bool used;
            private LineEq lnEq;

            public DeflectionLine(FPoint pt1, FPoint pt2, FPoint maxDeflLoc, float maxDefl)
            {
                used = false;
                seg = new LineSeg(pt1, pt2);
                lnEq = new LineEq(seg);
                this.maxDefl = maxDefl;
                this.maxDeflLoc = maxDeflLoc;
            }

            /// <summary>
            /// Keeps the most negative deflection seen. It then extends the segment to pt when pt
            /// lies farther from the endpoint it is not nearest to than the segment is long.
            /// Example: segment (0,0)-(10,0) with pt (12,0) moves End to (12,0), since 144 &gt;
            /// 100. With pt (5,0) nothing moves, since 25 &lt; 100. The line equation is rebuilt
            /// every time.
            /// </summary>
            public void Update(FPoint pt, float ptDefl)
            {
                if (ptDefl < maxDefl)
                {
                    maxDefl = ptDefl;
                    maxDeflLoc = pt;
                }

                if (seg[(int)LineSeg.LinePoint.End].DistanceSq(pt) < seg[(int)LineSeg.LinePoint.Start].DistanceSq(pt))
                {
                    if (seg.LengthSq() < seg[(int)LineSeg.LinePoint.Start].DistanceSq(pt))
                    {
                        seg[(int)LineSeg.LinePoint.End] = pt;
                    }
                }
                else
                {
                    if (seg.LengthSq() < seg[(int)LineSeg.LinePoint.End].DistanceSq(pt))
                    {
                        seg[(int)LineSeg.LinePoint.Start] = pt;
                    }
                }

                lnEq = new LineEq(seg);
            }

            public bool Used
            {
                get { return used; }
                set { used = value; }
            }

            public LineSeg DeflectionLineSegment
            {
                get { return seg; }
            }

            public Point3D MaxDeflectionLocation
            {
                get { return new Point3D(maxDeflLoc.X, maxDeflLoc.Y, maxDefl); }
            }

            public LineEq DeflectionLineEq
            {
                get { return lnEq; }
            }
        }

        /// <param name="normalizedDeflections">is a return variable</param>
        private static void AssignJoistDeflectionFromMapData(HashSet<Point3D> /*const ref */ points, ILinearStructural fcStruct, bool totalDeflections, IJobPortalEx jp, BearingsCollection jobBearings, IEnumerable<IBearing> bearings, List<Point3D> normalizedDeflections)
        {
            // The member's centre line runs between the averages of its left and right side
            // endpoints. end1 and end2 are perpendiculars to the left side through the centre
            // line's two ends. A map point belongs to the member when the two side lines give
            // different Fsign results, and when the end lines give different, non-zero results.
            // That excludes points lying exactly on an end line.
            LineSeg fcLine = new LineSeg((FPoint)fcStruct.LeftSide[0].Average(fcStruct.RightSide[0]), (FPoint)fcStruct.LeftSide[1].Average(fcStruct.RightSide[1]));
            LineEq leftEq = new LineEq(fcStruct.LeftSide);
            LineEq rightEq = new LineEq(fcStruct.RightSide);
            LineEq end1 = leftEq.Perpendicular(fcLine[(int)LineSeg.LinePoint.Start]);
            LineEq end2 = leftEq.Perpendicular(fcLine[(int)LineSeg.LinePoint.End]);

            //  Work on each point in the mapping data
            HashSet<Point3D> spentPoints = new HashSet<Point3D>();
            float lowest = float.MaxValue;
            Point3D maxDeflectedPoint = null;
            foreach (var point in points)
            {
                var pt2 = new FPoint(point.X, point.Y);
                if (leftEq.Fsign(pt2) != rightEq.Fsign(pt2))
                {
                    if (end1.Fsign(pt2) != end2.Fsign(pt2))
                    {
                        if (end1.Fsign(pt2) != 0.0f)
                        {
                            if (end2.Fsign(pt2) != 0.0f)
                            {
                                // Every point inside the footprint is consumed, even when no
                                // normalized value is produced for it. The member's maximum uses
                                // the raw Z before normalizing.
                                spentPoints.Add(point);
                                if (point.Z < lowest)
                                {
                                    maxDeflectedPoint = point;
                                    lowest = point.Z;
                                }

                                float distStartPt = fcLine[(int)LineSeg.LinePoint.Start].Distance(pt2);
                                float distEndPt = fcLine[(int)LineSeg.LinePoint.End].Distance(pt2);
                                // The distance from the centre line's start is nudged by twice the
                                // tolerance toward the middle of the member, and the point is
                                // replaced by a centre-line point found from that distance. This
                                // is a straight-line distance from the original point, not a
                                // projection.
                                if (distStartPt > distEndPt)
                                {
                                    distStartPt = distStartPt - (Units.ToleranceDistance * 2);
                                }
                                else
                                {
                                    distStartPt = distStartPt + (Units.ToleranceDistance * 2);
                                }

                                pt2 = fcLine.FindPointDistFromEnd(distStartPt, 0);

                                float ptZ = NormalizeDeflection(point.Z);

                                IBearing upstreamBearing, downstreamBearing;
                                float distToUpstream, distToDownstream;
                                // The upstream result is the nearest connected bearing on the
                                // positive side, with a distance of zero or more. The downstream
                                // result is the nearest on the other side, with a negative
                                // distance. A side with no bearing returns null.
                                SearchSpanningRegion(pt2, leftEq, bearings, out upstreamBearing, out distToUpstream, out downstreamBearing, out distToDownstream);

                                // Over an interior span...
                                if (upstreamBearing != null && downstreamBearing != null)
                                {
                                    // The two distances have opposite signs, so this is their
                                    // total. Example: upstream 6 and downstream -4 give a span of
                                    // 10.
                                    float distSpanned = distToUpstream - distToDownstream;
                                    // A point at a bearing records only
                                    // FindSpanningRegionDeflection's term, which is zero unless
                                    // that bearing's supporter is a beam with supports on both
                                    // sides.
                                    if (distToUpstream < Units.ToleranceDistance)
                                    {
                                        //  Standard center of the span
                                        float defl_cc = FindSpanningRegionDeflection(ptZ, distSpanned, upstreamBearing, jobBearings);
                                        normalizedDeflections.Add(new Point3D(pt2.X, pt2.Y, defl_cc));
                                    }
                                    else if (-distToDownstream < Units.ToleranceDistance)
                                    {
                                        //  Standard center of the span
                                        float defl_cc = FindSpanningRegionDeflection(ptZ, distSpanned, downstreamBearing, jobBearings);
                                        normalizedDeflections.Add(new Point3D(pt2.X, pt2.Y, defl_cc));
                                    }
                                    else
                                    {
                                        //  This works for e.g. walls at the far edge of cantilevered segments.
                                        float defl_up = ptZ * (-distToDownstream / distSpanned);
                                        float defl_down = ptZ * (distToUpstream / distSpanned);

                                        float defl_cc_down = FindSpanningRegionDeflection(defl_down, distSpanned, downstreamBearing, jobBearings);
                                        float defl_cc_up = FindSpanningRegionDeflection(defl_up, distSpanned, upstreamBearing, jobBearings);

                                        float defl_sig = ptZ / distSpanned;

                                        float newDeflectionZ = FindWeightedAverage(defl_sig, defl_cc_down, defl_cc_up, distSpanned, distToDownstream, distToUpstream);
                                        normalizedDeflections.Add(new Point3D(pt2.X, pt2.Y, newDeflectionZ));
                                    }
                                }
                                else if (upstreamBearing != null)
                                {
                                    // Cantilever section into the lot? Normalize w/e the cantilever part...
                                    PolygonN assistReg = new PolygonN(upstreamBearing.ContactPlanPolygon), assistRegOut = new PolygonN();
                                    // The point is skipped when it lies inside the bearing's
                                    // contact polygon expanded by the tolerance. It is processed
                                    // when expansion fails or gives fewer than three points.
                                    if (!assistReg.Expand(Units.ToleranceDistance, out assistRegOut) || assistRegOut.NumPoints <= 2 || !assistRegOut.IsPointInside(pt2))
                                    {
                                        float distSpanTmp = distToUpstream;
                                        // The missing downstream distance is taken from the
                                        // end-line value at the point: end1 when it is negative,
                                        // end2 when it is positive. A zero value zeroes the span,
                                        // so no value is recorded. The point is recorded only when
                                        // the span exceeds both the tolerance and the magnitude of
                                        // that end distance.
                                        if (end1.Evaluate(pt2) < 0)
                                        {
                                            distSpanTmp -= end1.Evaluate(pt2);
                                            distToDownstream = end1.Evaluate(pt2);
                                        }
                                        else if (end1.Evaluate(pt2) > 0)
                                        {
                                            distSpanTmp -= end2.Evaluate(pt2);
                                            distToDownstream = end2.Evaluate(pt2);
                                        }
                                        else
                                        {
                                            distSpanTmp = 0;
                                        }

                                        if (distSpanTmp > Units.ToleranceDistance && distSpanTmp > Math.Abs(distToDownstream))
                                        {
                                            float defl_down = ptZ * (-distToDownstream / distSpanTmp);
                                            float defl_cc_down = FindSpanningRegionDeflection(defl_down, distSpanTmp, upstreamBearing, jobBearings);
                                            float newDeflectionZ = FindWeightedAverage(defl_down, defl_down, defl_cc_down, distSpanTmp, distToDownstream, distToUpstream);
                                            normalizedDeflections.Add(new Point3D(pt2.X, pt2.Y, newDeflectionZ));
                                        }
                                    }
                                }
                                else if (downstreamBearing != null)
                                {
                                    // Cantilever section into the lot? Normalize w/e the cantilever part...
                                    PolygonN assistReg = new PolygonN(downstreamBearing.ContactPlanPolygon), assistRegOut = new PolygonN();
                                    if (!assistReg.Expand(Units.ToleranceDistance, out assistRegOut) || assistRegOut.NumPoints <= 2 || !assistRegOut.IsPointInside(pt2))
                                    {
                                        // This mirrors the upstream-only case with signs flipped.
                                        // The missing upstream distance comes from end1 when it is
                                        // positive and from end2 when it is negative, and the span
                                        // must exceed the tolerance and that distance.
                                        float distSpanTmp = -distToDownstream;
                                        if (end1.Evaluate(pt2) > 0)
                                        {
                                            distSpanTmp += end1.Evaluate(pt2);
                                            distToUpstream = end1.Evaluate(pt2);
                                        }
                                        else if (end1.Evaluate(pt2) < 0)
                                        {
                                            distSpanTmp += end2.Evaluate(pt2);
                                            distToUpstream = end2.Evaluate(pt2);
                                        }
                                        else
                                        {
                                            distSpanTmp = 0;
                                        }

                                        if (distSpanTmp > Units.ToleranceDistance && distSpanTmp > distToUpstream)
                                        {
                                            float defl_down = ptZ * (distToUpstream / distSpanTmp);
                                            float defl_cc_down = FindSpanningRegionDeflection(defl_down, distSpanTmp, downstreamBearing, jobBearings);
                                            float newDeflectionZ = FindWeightedAverage(defl_down, defl_cc_down, defl_down, distSpanTmp, distToDownstream, distToUpstream);
                                            normalizedDeflections.Add(new Point3D(pt2.X, pt2.Y, newDeflectionZ));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Store it all down...   Mapping framework sets
            if (maxDeflectedPoint != null)
            {
                // The raw lowest point in internal units is stored as the member's maximum
                // total-load or nodal deflection, and the parent is notified. Both are skipped
                // when no map point fell inside the member.
                if (totalDeflections)
                {
                    fcStruct.MaxTotalLoadDeflection = maxDeflectedPoint;
                }
                else
                {
                    fcStruct.MaxNodalDeflection = maxDeflectedPoint;
                }

                fcStruct.Parent.EntityChanged(fcStruct, EntityChangeType.AddItem);
            }

            // Remove the points they don't need anymore
            points.ExceptWith(spentPoints);
        }

        // Re-proportions the deflection to each cantilever section.
        private static float FindWeightedAverage(float myDefl, float negDefl, float posDefl, float span, float closestNegative, float closestPositive)
        {
            // The result is (myDefl + negDefl)×closestPositive/span - (myDefl +
            // posDefl)×closestNegative/span. Since closestNegative is not positive, both terms add
            // up. Example: myDefl -0.05, zero beam terms, +6 and -4 over span 10 give -0.03 - 0.02
            // = -0.05.
            negDefl = myDefl + negDefl;
            posDefl = myDefl + posDefl;

            // Weight the deflections...
            float newDeflectionZ = negDefl * closestPositive / span - posDefl * closestNegative / span;
            return newDeflectionZ;
        }

        // If the bearing is a beam, we find the nearby reactions and scale down the deflection.
        private static float FindSpanningRegionDeflection(float ptZ, float parentSpan, IBearing bearing, BearingsCollection jobBearings)
        {
            // The result is zero unless the bearing's supporter is a beam. That beam also needs
            // connected bearings on both sides of this bearing's centroid along its left side. The
            // result is then ptZ × min(up/beamSpan, -down/beamSpan) / parentSpan.
            float outNormalizingFactor = 0;// Zero is neutral factor that won't change our Zval.

                if (bearing.ISupporter.StructureType == StructuralType.Beam)
                {
                    IEnumerable<IBearing> constBearings = jobBearings.GetConstantSupportedBearings(bearing.ISupporter);
                    LineEq leftEq = new LineEq(((ILinearStructural)bearing.ISupporter).LeftSide);
                    IBearing downstreamBeamBearing, upstreamBeamBearing;
                    float distToUpstream, distToDownstreamBeam;
                    SearchSpanningRegion(bearing.WorldCentroid.Point2D(), leftEq, constBearings, out downstreamBeamBearing, out distToUpstream, out upstreamBeamBearing, out distToDownstreamBeam);
                    if (downstreamBeamBearing != null && upstreamBeamBearing != null)
                    {
                        // Example: ptZ -0.5 and beam bearings at +3 and -7 give a beam span of 10,
                        // so -0.05. Scaling by min(0.3, 0.7) gives -0.015, and by 10/20 for a
                        // parent span of 20 gives -0.0075.
                        outNormalizingFactor = ptZ / (distToUpstream - distToDownstreamBeam);// this means we normalized the beam deflection to zero...
                        float distSpanned = distToUpstream - distToDownstreamBeam;
                        float limitMultiplier = Math.Min(distToUpstream / distSpanned, -distToDownstreamBeam / distSpanned);
                        outNormalizingFactor *= limitMultiplier;// scale it to avoid negative patching in a nan
                        //  account for the support of all of the span related deflection
                        //  SPAN - section within span
                        outNormalizingFactor *= distSpanned / parentSpan;
                    }
                }

            return outNormalizingFactor;
        }

        /// <summary>
        /// Only bearings with status Connected count. For each one, a line perpendicular to leftEq
        /// through its world centroid is evaluated at the point. Positive values compete for the
        /// smallest positive result; zero or negative values compete for the largest. The winning
        /// values are then replaced by straight-line distances to each centroid, negated on the
        /// negative side. A side with no bearing keeps its null bearing and the sentinel
        /// float.MaxValue or float.MinValue.
        /// </summary>
        private static void SearchSpanningRegion(FPoint pt2, LineEq leftEq, IEnumerable<IBearing> bearings, out IBearing bearingInPositiveDirection, out float closestPositive, out IBearing bearingInNegativeDirection, out float closestNegative)
        {
            // Search for the beams nearest the point...
            bearingInPositiveDirection = null;
            bearingInNegativeDirection = null;

            // Determine which beam...
            closestNegative = float.MinValue;
            closestPositive = float.MaxValue;

            foreach (IBearing bearing in bearings)
            {
                if (bearing.Status == BearingStatus.Connected)
                {
                    FPoint wrldCtr = (bearing).WorldCentroid.Point2D();
                    LineEq bearingPerp = leftEq.Perpendicular(wrldCtr);
                    float bearingEvalPos = bearingPerp.Evaluate(pt2);
                    if (bearingEvalPos > 0)
                    {
                        if (bearingEvalPos < closestPositive)
                        {
                            // The bearing
                            bearingInPositiveDirection = bearing;
                            closestPositive = bearingEvalPos;
                        }
                    }
                    else
                    {
                        if (
                            bearingEvalPos > closestNegative)
                        {
                            bearingInNegativeDirection = bearing;
                            closestNegative = bearingEvalPos;
                        }
                    }
            }
            }

            if (bearingInNegativeDirection != null)
            {
                closestNegative = -pt2.Distance((bearingInNegativeDirection).WorldCentroid.Point2D());
            }

            if (bearingInPositiveDirection != null)
            {
                closestPositive = pt2.Distance((bearingInPositiveDirection).WorldCentroid.Point2D());
            }
        }

        #endregion IFEMSystemsAssembler Members

        /******************************************************************************/

        /* Required IFEMSystemsAssembler Members: */

        public Dictionary<FEMFloorSystem, FEMSystemDesignResults> Recommendations(IJobPortalEx jp)
        {
            // Returns the dictionary saved for this job portal. It returns null when nothing was
            // saved on this instance or the entry was cleared.
            Dictionary<FEMFloorSystem, FEMSystemDesignResults> retVal;
            if (_resultsMap != null)
            {
                if (_resultsMap.TryGetValue(jp, out retVal))
                {
                    return retVal;
                }
            }

            return null;
        }

        public void ClearJobRecommendations(IJobPortalEx jp)
        {
            // A job with no saved entry, or an instance that never saved, is a no-op.
            if (_resultsMap != null)
            {
                if (_resultsMap.Keys.Contains(jp))
                {
                    _resultsMap.Remove(jp);
                }
            }
        }

        /// <summary>
        /// The dictionary passed in is stored as is, not copied, so later changes to it by the
        /// caller show up in Recommendations. Saving again for the same job replaces the earlier
        /// entry.
        /// </summary>
        public void SaveRecommendations(IJobPortalEx jp, Dictionary<FEMFloorSystem, FEMSystemDesignResults> results)
        {
            if (_resultsMap == null)
            {
                _resultsMap = new Dictionary<IJobPortalEx, Dictionary<FEMFloorSystem, FEMSystemDesignResults>>();
            }

            if (_resultsMap.ContainsKey(jp))
            {
                _resultsMap[jp] = results;
            }
            else
            {
                _resultsMap.Add(jp, results);
            }
        }

        public DisplayPropertiesBase CreateReframingSettings(IJobPortalEx jp, Dictionary<FEMFloorSystem, FEMSystemDesignResults> recommendations, PriceCalculator pc)
        {
            // Each call creates a new properties object from the job, the recommendations and the
            // price calculator.
            return new DisplayFloorPerformanceProperties(jp, recommendations, pc);
        }

        /* Request the child reframing settings form data */
        public Type DesignedReframingForm
        {
            // Returns the dialog's type, not an instance; the caller decides when and how to
            // create it.
            get { return typeof(RecommendationDialog); }
        }

        /* Request some number of actions to which MiveLor responds with form data.  form data will be attributed with data from the designed form also. */
        public List<IReframingAction> FloorReframingActions(DisplayPropertiesBase props)
        {
            // Null input, or properties of any other type, gives a new empty list. Matching
            // properties return their own list object.
            if (props == null)
            {
                return new List<IReframingAction>();
            }

            if (props is DisplayFloorPerformanceProperties)
            {
                return ((DisplayFloorPerformanceProperties)props).FloorReframingActions;
            }

            return new List<IReframingAction>();
        }

        /// <summary>
        /// The dialog is shown modally only when it reports that it needs to be. canProceed is
        /// false only when it was shown and closed without OK. The dialog is disposed after either
        /// path.
        /// </summary>
        public void ShowPriceWarningControl(List<FEMFloorSystem> systems, out bool canProceed)
        {
            FloorPerformanceCostDialog dialog = new FloorPerformanceCostDialog(systems);
            if (dialog.NeedToShow)
            {
                dialog.ShowDialog();
                if (dialog.DialogResult == DialogResult.OK)
                {
                    canProceed = true;
                }
                else
                {
                    canProceed = false;
                }
            }
            else
            {
                canProceed = true;
            }

            dialog.Dispose();
        }

        /// <summary>
        /// A new report properties object is built on each call, and only its level list is
        /// returned.
        /// </summary>
        public List<FloorPerformanceReportPropertiesData> CreateFloorPerformanceReportPropertiesLevelList(IEngineeringProcessManager mgr)
        {
            return new FloorPerformanceReportProperties(mgr).LevelList;
        }
    }
}
