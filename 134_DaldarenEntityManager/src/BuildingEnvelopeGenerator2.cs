using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Geometry;
using Daldaren.Entity;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Interfaces;
using LormeNix.Settings;

namespace Daldaren.EntityManager
{
    using Configuration = LormeNix.Settings.Configuration;

	/// <summary>
	/// Holds no instance state. Every helper works on its arguments or on the static proximity
	/// tolerance declared at the end of the class, so one instance can be called repeatedly.
	/// </summary>
	internal class BuildingEnvelopeGenerator2 : IBuildingEnvelopeGenerator
	{
        internal BuildingEnvelopeGenerator2()
        {

        }

        #region IBuildingEnvelopeGenerator Members

        /// <summary>
        /// The four out lists are always created fresh here. They are filled by
        /// CreateVerticalHorizontalAndOverhangEnvelopePolygons at each cut and by CreateVerticals
        /// when the last open sets are closed. Cut spacing comes from
        /// BuildingEnvelopeAnalyzer.HorizontalSliceOffset and
        /// BuildingEnvelopeAnalyzer.HorizontalSliceMaxDistBetween.
        /// </summary>
        public void GenerateEnvelopes(IJobPortalEx jobPortal, EntityCollection structurals,
            float horizontalSliceOffset, float horizontalSliceMaxDistBetween, bool createScripts,
            Hashtable specialSurfaces, Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces,
            ArrayList heightArrays, Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary,
            out List<IStructureOverhangEnvelopePolygon> structureOverhangList,
            out List<IVerticalEnvelopePolygon> verticalList, out List<IHorizontalEnvelopePolygon> horizontalList,
            out List<IInternalVerticalEnvelopePolygon> internalVerticalList)
        {
            IJob job = jobPortal.Job;
            structureOverhangList = new List<IStructureOverhangEnvelopePolygon>();
            verticalList = new List<IVerticalEnvelopePolygon>();
            horizontalList = new List<IHorizontalEnvelopePolygon>();
            internalVerticalList = new List<IInternalVerticalEnvelopePolygon>();

            // Ascending and free of near-duplicates, so walking it from the last index downward
            // visits heights from the top of the building to the bottom.
            float[] sortedHeights = GetSortedHeights(heightArrays);
            // prevSliceHeight is only read in the else branch, which the first iteration never
            // takes, so the infinite start is never subtracted from. prevAppendHeight is likewise
            // ignored while prevSlices is still null.
            float prevSliceHeight = float.PositiveInfinity;
            float prevAppendHeight = float.PositiveInfinity;
            float sliceHeight;
            // prevSlices and prevAppendHeight are owned by
            // CreateVerticalHorizontalAndOverhangEnvelopePolygons through ref parameters. Each
            // call compares its cut with them and then overwrites both, so every call sees the cut
            // made just above it.
            IList<BuildingPolygon> prevSlices = null;
            IList<BuildingPolygon> slices;
            // Holds VerticalPolyConstructionLineCollection sets that are still growing across
            // cuts. A set is closed into vertical polygons once its LastHeight no longer matches
            // the cut being processed.
            ArrayList openVerticalSets = new ArrayList();
            // Built once from the cut ceiling decks and passed to every cut, where it supplies the
            // deck systems that may hold up an exposed overhang area.
            IPlaneHoleData planeHoleMakerDataData = PlaneHoleMaker.MakeHolesInPlanes(GetCeilingDeck(job), job);
            // Progress is counted per sorted height, not per cut, so the extra cuts between two
            // heights do not advance it.
            ProgressBarIncrementor progBarIncrementor = new ProgressBarIncrementor(jobPortal, sortedHeights.Length, 10);
            int progIndex = 0;
            for (int i = sortedHeights.Length - 1; i >= 0; i--)
            {
                // progIndex counts heights from the top, while i counts down, so the bar moves
                // forward as the loop descends.
                progBarIncrementor.Increment(progIndex++, "Creating Vertical/Horizontal Envelopes...");
                float sortedHeight = sortedHeights[i];
                // The descent starts with a cut HorizontalSliceOffset above the highest height, so
                // the first cut lies above every listed height.
                if (i == sortedHeights.Length - 1) //top of bldg
                {
                    sliceHeight = sortedHeight + BuildingEnvelopeAnalyzer.HorizontalSliceOffset;
                    slices = GetStructuralSlicesPolygon(job, sliceHeight, structurals, specialSurfaces,
                        abstractEnvelopeSurfaces, overhangEdgesDictionary, createScripts);
                    CreateVerticalHorizontalAndOverhangEnvelopePolygons(jobPortal, ref prevSlices, ref prevAppendHeight,
                        slices, sliceHeight, verticalList, structureOverhangList, horizontalList, internalVerticalList,
                        openVerticalSets, planeHoleMakerDataData);
                    // Every cut records its height here, because the next height's spacing is
                    // measured from the last cut made, not from the last sorted height.
                    prevSliceHeight = sliceHeight;
                }
                else
                {
                    float vertDist = prevSliceHeight - sortedHeight;
                    // A height within ToleranceDistance below the last cut is treated as already
                    // represented, and the loop moves straight to the next lower height without
                    // cutting.
                    if (vertDist < Units.ToleranceDistance)
                    {
                        continue;
                    }
                    // The first cut under a new gap sits HorizontalSliceOffset below the previous
                    // cut.
                    sliceHeight = prevSliceHeight - BuildingEnvelopeAnalyzer.HorizontalSliceOffset;
                    slices = GetStructuralSlicesPolygon(job, sliceHeight, structurals, specialSurfaces,
                        abstractEnvelopeSurfaces, overhangEdgesDictionary, createScripts);
                    CreateVerticalHorizontalAndOverhangEnvelopePolygons(jobPortal, ref prevSlices, ref prevAppendHeight,
                        slices, sliceHeight, verticalList, structureOverhangList, horizontalList, internalVerticalList,
                        openVerticalSets, planeHoleMakerDataData);
                    prevSliceHeight = sliceHeight;
                    // The remaining distance is recomputed from the new cut before deciding
                    // whether more intermediate cuts are needed.
                    vertDist = prevSliceHeight - sortedHeight;
                    // Fills the gap down to the height with cuts stepped by
                    // CalcDistanceToNextSlice. Example with offset 1 and maximum spacing 10, from
                    // a cut at 30 toward height 4.5: remaining 25.5 steps 10 to 20, 15.5 steps 10
                    // to 10, then 5.5, 4.5, 3.5 and 2.5 step 1 each down to 6. Remaining 1.5 is
                    // under twice the offset, so the step is 0.75 to 5.25, and 0.75 ends the loop.
                    // The cut at 4.5 itself is made below.
                    while (vertDist.IsGreaterThan(BuildingEnvelopeAnalyzer.HorizontalSliceOffset, Units.ToleranceDistance))
                    {
                        float distToNextSlice = CalcDistanceToNextSlice(vertDist);
                        sliceHeight = prevSliceHeight - distToNextSlice;
                        slices = GetStructuralSlicesPolygon(job, sliceHeight, structurals, specialSurfaces,
                            abstractEnvelopeSurfaces, overhangEdgesDictionary, createScripts);
                        CreateVerticalHorizontalAndOverhangEnvelopePolygons(jobPortal, ref prevSlices,
                            ref prevAppendHeight, slices, sliceHeight, verticalList, structureOverhangList,
                            horizontalList, internalVerticalList, openVerticalSets, planeHoleMakerDataData);
                        prevSliceHeight = sliceHeight;

                        vertDist = prevSliceHeight - sortedHeight;
                    }
                }

                // Places a cut exactly at the height whenever the last cut is still above it by
                // more than tolerance. A height skipped by the earlier continue never reaches this
                // point.
                if (sortedHeight.IsLessThan(prevSliceHeight, Units.ToleranceDistance))
                {
                    sliceHeight = sortedHeight;
                    slices = GetStructuralSlicesPolygon(job, sliceHeight, structurals, specialSurfaces,
                        abstractEnvelopeSurfaces, overhangEdgesDictionary, createScripts);
                    CreateVerticalHorizontalAndOverhangEnvelopePolygons(jobPortal, ref prevSlices, ref prevAppendHeight,
                        slices, sliceHeight, verticalList, structureOverhangList, horizontalList, internalVerticalList,
                        openVerticalSets, planeHoleMakerDataData);
                    prevSliceHeight = sliceHeight;
                }
            }
            // Sets still open after the lowest cut have no later cut that could close them, so
            // they are turned into vertical polygons here. Without this step their construction
            // lines would produce no polygons.
            foreach (VerticalPolyConstructionLineCollection set in openVerticalSets)
            {
                CreateVerticals(set, verticalList, internalVerticalList);
            }
            // Completes the progress display after all cuts and the final closing of vertical
            // sets.
            progBarIncrementor.Finished();
        }

        /// <summary>
        /// Runs GenerateEnvelopes on parapet entities alone, with their ParapetSurfaces as special
        /// surfaces, and appends only the resulting vertical polygons to verticalList. Overhang,
        /// horizontal and internal results are discarded. The caller's heightArrays is extended in
        /// place with parapet heights, which remain there after the call. An entity may appear only
        /// once across both collections, because Hashtable.Add throws on a repeated key.
        /// </summary>
        public void GenerateParapetEnvelopes(IJobPortalEx jobPortal, EntityCollection parapetStructurals,
            float horizontalSliceOffset, float horizontalSliceMaxDistBetween, EntityCollection parapetAttachments, ArrayList heightArrays, bool createScripts, List<IVerticalEnvelopePolygon> verticalList)
        {
            // These outputs of GenerateEnvelopes are received only to satisfy its signature and
            // are dropped.
            List<IStructureOverhangEnvelopePolygon> notUsed1;
            List<IHorizontalEnvelopePolygon> notUsed2;
            List<IInternalVerticalEnvelopePolygon> notUsed3;
            // Maps each parapet entity, cast to IStructural, to its ParapetSurfaces.
            // GetSlicesFromStructurals looks candidates up in this table by key to decide how to
            // cut them.
            Hashtable specialSurfaces = new Hashtable();
            EntityCollection parapets = new EntityCollection();

            // Attachments contribute surfaces for slicing but add no heights, unlike the parapet
            // structurals handled in the next loop.
            foreach (IEntity entity in parapetAttachments)
            {
                IExposesParapetData expParapetEntity = entity as IExposesParapetData;
                if (expParapetEntity != null)
                {
                    if (expParapetEntity != null && expParapetEntity.ParapetSurfaces != null &&
                                expParapetEntity.ParapetSurfaces.Any())
                    {
                        parapets.Add(entity);
                        specialSurfaces.Add(entity as IStructural, expParapetEntity.ParapetSurfaces);
                    }
                }
            }

            foreach (IEntity entity in parapetStructurals)
            {
                IExposesParapetData expParapetEntity = entity as IExposesParapetData;
                if (expParapetEntity != null)
                {
                    if (expParapetEntity != null && expParapetEntity.ParapetSurfaces != null && expParapetEntity.ParapetSurfaces.Any())
                    {

                        parapets.Add(entity);
                        specialSurfaces.Add(entity as IStructural, expParapetEntity.ParapetSurfaces);

                        foreach (ContactSurface contactSurface in expParapetEntity.ParapetSurfaces)
                        {
                            if (contactSurface.Face == ContactFaceType.Left || contactSurface.Face == ContactFaceType.Right)
                            {
                                // Each left or right parapet face adds one height, its highest
                                // vertex, so the slicing gains a cut at the parapet top. Other
                                // faces add no heights.
                                heightArrays.Add(new float[]
                                {
                                    contactSurface.Vertices.MaxZ()
                                });
                            }
                        }
                    }
                }
            }

            // With no qualifying parapet the slicing is skipped and verticalList is left as it
            // was.
            if (parapets.Any())
            {

                // The overhang edge and abstract surface dictionaries are empty, so these cuts
                // contain structural slices only, with no overhang volumes subtracted.
                GenerateEnvelopes(jobPortal, parapets, horizontalSliceOffset, horizontalSliceMaxDistBetween,
                createScripts, specialSurfaces, new Dictionary<IStructural, ContactSurfaceCollection>(),
                heightArrays, new Dictionary<IHaveRoofDecking, LineSeg3DCollection>(), out notUsed1, out List<IVerticalEnvelopePolygon> newVerticalList,
                out notUsed2, out notUsed3);
                if (newVerticalList.Any())
                {
                    verticalList.AddRange(newVerticalList);
                }
            }
        }

        /// <summary>
        /// When any member of a given StructureOverhangEnvelopePolygon's "Supporters" is the child of 1 or more
        /// others, we need to cut away the portion over the child.
        /// </summary>
        /// <param name="structureOverhangList"></param>
        /// <param name="overhangEdgesDictionary"></param>
        public void FixupOverhangList(List<IStructureOverhangEnvelopePolygon> structureOverhangList,
            Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary)
        {
            // Only overhangs whose first supporter is an IRoofDecking on a sloped plane with an
            // IPlane parent are grouped. All other overhangs keep their place and are never merged
            // or removed.
            Dictionary<IRoofDecking, List<int>> roofDeckingDictionary = GetRoofDeckingDictionary(structureOverhangList);

            List<int> polyRemovalList = new List<int>();

            //Loop through the roof deckings and find where multiple structure overhang polygons share the same supporter,
            //which would suggest that each structure overhang polygon is overlapping the other. Compute the union Poly of the 
            //group and add the indexes to the polyRemovalList of the remaining envelopes. The first envelope becomes the
            //envelope representing the group.
            foreach (IRoofDecking supporter in roofDeckingDictionary.Keys)
            {
                List<int> overhangIndexes = roofDeckingDictionary[supporter];
                // A decking that supports a single overhang needs no merge.
                if (overhangIndexes.Count > 1)
                {
                    // Filled by the union helper with positions within overhangIndexes, not list
                    // indexes. Only those positions are queued for removal below.
                    List<int> toRemoveThisMerge = new List<int>();
                    PolygonN unionPoly;

                    // The union helper seeds from the first index in the group and marks every
                    // later position it absorbs or finds invalid.
                    UnionOverhangSlicePolygons(supporter, overhangIndexes, structureOverhangList, toRemoveThisMerge, out unionPoly);

                    IStructureOverhangEnvelopePolygon replacementEnvelope;
                    // The group is rebuilt on the decking's plane from the union polygon, keeping
                    // the first member's Supporters. If the factory refuses the union, the group
                    // stays exactly as it was and none of its members are queued for removal.
                    if (BuildingEnvelopePolygonFactory.CreateStructureOverhangPolygon(supporter.PlaneEqn, unionPoly,
                        structureOverhangList[overhangIndexes[0]].Supporters, out replacementEnvelope))
                    {
                        structureOverhangList[overhangIndexes[0]] = replacementEnvelope;

                        // Each marked position is translated back into an index of
                        // structureOverhangList, and AddUnique keeps an index from being queued
                        // twice. Position 0, the slot that now holds the replacement, is never
                        // marked, because the union helper only marks positions from 1 upward.
                        for (int i = toRemoveThisMerge.Count - 1; i >= 0; i--)
                        {
                            polyRemovalList.AddUnique(overhangIndexes[toRemoveThisMerge[i]]);
                        }
                    }

                }
            }

            //Remove the merged envelopes by descending order of index.
            polyRemovalList.Sort();
            // Removing from the highest index down keeps the lower indexes valid. With queued
            // indexes 2 and 5, removing 5 first leaves 2 pointing at the same entry, whereas
            // removing 2 first would shift the old entry 5 to index 4.
            for (int i = polyRemovalList.Count - 1; i >= 0; i--)
            {
                structureOverhangList.RemoveAt(polyRemovalList[i]);
            }
        }

        /// <summary>
        /// Subtracts removalPolygons with no minimum-area filter on the resulting pieces.
        /// </summary>
        public IList<PolygonN> RemoveMultiplePolygons(PolygonN poly, IList<PolygonN> removalPolygons)
        {
            return RemoveMultiplePolygons(poly, removalPolygons, false, 0);
        }

        /// <summary>
        /// Returns what is left of poly after subtracting each removal polygon in turn, as a list
        /// of pieces. An invalid poly yields an empty list, and invalid removal polygons are
        /// skipped. Pieces that a removal polygon does not overlap stay untouched. When
        /// checkForValidArea is set, the area filter applies only to pieces created by a
        /// subtraction. The outer loop stops as soon as no pieces remain.
        /// </summary>
        public IList<PolygonN> RemoveMultiplePolygons(PolygonN poly, IList<PolygonN> removalPolygons, bool checkForValidArea, float requiredArea)
        {
            if (InvalidPolygon(poly))
            {
                return new List<PolygonN>();
            }

            // The list starts from the simple pieces of poly, so if that split yields nothing the
            // result is empty.
            List<PolygonN> combinedPolyList = poly.BreakToSimplePolygons(Units.ToleranceDistance);

            for (int i = 0; i < removalPolygons.Count && combinedPolyList.Count > 0; i++)
            {
                PolygonN removalPolygon = removalPolygons[i];
                if (InvalidPolygon(removalPolygon))
                {
                    continue;
                }

                // Walking backward lets RemoveAt and the appends at the end leave the unvisited
                // lower indexes in place. New pieces appended beyond j are not tested again
                // against the same removal polygon.
                for (int j = combinedPolyList.Count - 1; j >= 0; j--)
                {
                    PolygonN combinedPoly = combinedPolyList[j];
                    if (combinedPoly.Overlaps(removalPolygon))
                    {
                        // The overlapped piece is taken out before its difference is added back,
                        // so it never appears alongside its own remainder.
                        combinedPolyList.RemoveAt(j);

                        // If Difference returns null, nothing replaces the overlapped piece and
                        // that whole piece is dropped.
                        ArrayList differences = PolygonN.Difference(combinedPoly, removalPolygon);
                        if (differences != null)
                        {
                            for (int k = 0; k < differences.Count; k++)
                            {
                                combinedPoly = differences[k] as PolygonN;
                                // Each difference piece is cleaned in three steps: duplicate
                                // points are removed, then collinear points are removed and
                                // overlapping segments resolved. A piece is discarded as soon as
                                // any step leaves it with fewer than three points.
                                if (InvalidPolygon(combinedPoly))
                                {
                                    continue;
                                }
                                combinedPoly = combinedPoly.RemovedDuplicatePoints(Units.ToleranceDistance);
                                if (InvalidPolygon(combinedPoly))
                                {
                                    continue;
                                }
                                combinedPoly = combinedPoly.RemoveCollinearPoints_ResolveOverlapSegments(Units.ToleranceDistance);
                                if (InvalidPolygon(combinedPoly))
                                {
                                    continue;
                                }

                                // Pieces under requiredArea are dropped only when the filter is
                                // on; the two-argument overload passes false and zero.
                                if (checkForValidArea && combinedPoly.Area() < requiredArea)
                                    continue;

                                List<PolygonN> polyList = combinedPoly.BreakToSimplePolygons(Units.ToleranceDistance);
                                // A piece that cannot be split into simple polygons is kept in its
                                // cleaned form rather than lost.
                                if (polyList.Any())
                                {
                                    foreach (PolygonN newPoly in polyList)
                                    {
                                        combinedPolyList.Add(newPoly);
                                    }
                                }
                                else
                                {
                                    combinedPolyList.Add(combinedPoly);
                                }
                            }
                        }
                    }

                }
            }

            // The caller receives pieces of the original poly only; the removal polygons
            // themselves are never added.
            return combinedPolyList;
        }

        /// <summary>
        /// Selects holes whose entity is an IRoofDecking on a cut plane whose properties mark it as
        /// a ceiling. These are the decks PlaneHoleMaker processes in GenerateEnvelopes.
        /// </summary>
        private static List<IHoleInPlane> GetCeilingDeck(IJob job)
        {
            return new List<IHoleInPlane>(job.Entities
                .Filter<IHoleInPlane>(true).Where(deck => deck is IRoofDecking && (deck as IRoofDecking).Plane.Properties.IsCeiling && (deck as IRoofDecking).Plane.IsCut));
        }

        /// <summary>
        /// Narrows the ceiling decks to non-vertical ones whose ceiling-supported material is not
        /// wind permeable. The result feeds the internal pressure polygons and the internal
        /// vertical clipping.
        /// </summary>
        private static List<IHoleInPlane> GetCeilingDeckWithoutWindPermeability(IJob job)
        {
            return new List<IHoleInPlane>(GetCeilingDeck(job).Filter<IHoleInPlane>(true).Where(deck => { IRoofDecking roofDecking = deck as IRoofDecking; return roofDecking != null && !roofDecking.Plane.IsVertical && !DoesPlaneHaveWindPermeableMaterial(roofDecking.Plane); }));
        }

        /// <summary>
        /// Outside the Florida configuration both out lists stay empty. Otherwise it produces
        /// internal pressure polygons for ceiling decks without wind-permeable material. For each
        /// connected deck system it also produces the shadow polygons that
        /// CreateRoofPlaneInternalEnvelopes later subtracts from each roof's internal area.
        /// </summary>
        private static void CreateCeilingPlanesInternalEnvelopes(IJob job, out List<IInternalEnvelopePolygon> internalList, out List<PolygonN> ceilingShadows)
        {
            internalList = new List<IInternalEnvelopePolygon>();
            ceilingShadows = new List<PolygonN>();

            if (!ProgramConfiguration.IsCurrentConfiguration(Configuration.Florida))
                return;

            // A null hole result leaves both lists empty.
            IPlaneHoleData planeHoleMakerDataData = PlaneHoleMaker.MakeHolesInPlanes(GetCeilingDeckWithoutWindPermeability(job), job);
            if (planeHoleMakerDataData == null)
                return;

            // Each system yields its grown union outline plus any holes that would not join it, as
            // built by FormShadowPolygon.
            foreach (HashSet<IHoleInPlane> system in planeHoleMakerDataData.PlaneSystems)
            {
                ceilingShadows.AddRange(FormShadowPolygon(system));
            }

            foreach (var child in planeHoleMakerDataData.ChildSystems)
            {
                // Each entry pairs a parent hole with its related holes. A parent whose plane
                // holds wind-permeable material contributes nothing at all, not even its siblings.
                IRoofDecking parentRoofDecking = child.Key as IRoofDecking;
                if (parentRoofDecking != null && DoesPlaneHaveWindPermeableMaterial(parentRoofDecking.Plane))
                {
                    // we don't want to create child internal pressure envelopes for this plane as
                    // the plane contains a material that's wind permeable (think corrogated fiberglass, etc)
                    continue;
                }

                Point3D[] holeCutPolygon;
                IList<PolygonN> tesselations;
                // When tessellations exist for the parent, they replace its own hole outline as
                // the source of its polygons.
                bool parentHasChildTesselations = planeHoleMakerDataData.ChildTessellations.TryGetValue(child.Key, out tesselations);
                if (parentHasChildTesselations)
                {
                    // For a vertical hole plane with exactly one tessellation, that tessellation
                    // is used only if it matches the hole cut polygon vertex by vertex in plan,
                    // within tolerance. A match produces one polygon built from the hole cut
                    // polygon itself. If any vertex differs, the parent gets no polygon from this
                    // branch.
                    if (child.Key.HolePlaneEqn.IsVertical() && tesselations.Count == 1 && child.Key.HoleCutPolygon.Length == tesselations[0].Points.Length)
                    {
                        // this is the duplication of L shaped cuts
                        bool match = true;
                        for (int i = 0; i < child.Key.HoleCutPolygon.Length; i++)
                        {
                            if (!child.Key.HoleCutPolygon[i].Point2D().Equal(tesselations[0].Points[i], Units.ToleranceDistance))
                            {
                                match = false;
                                break;
                            }
                        }
                        if (match)
                        {
                            IInternalEnvelopePolygon newinternalPoly;
                            BuildingEnvelopePolygonFactory.CreateInternalPressurePolygon(out newinternalPoly, child.Key.HoleCutPolygon, child.Key);
                            internalList.Add(newinternalPoly);
                        }
                    }
                    else
                    {
                        // add internal pressure envelopes for the child plane intersecting it with its siblings
                        foreach (var tesselation in tesselations)
                        {
                            holeCutPolygon = child.Key.HoleCutPolygon;
                            // Each tessellation is lifted from plan onto the hole plane by
                            // vertical projection before becoming an internal pressure polygon
                            // owned by the parent.
                            Point3D[] slicePoly = child.Key.HolePlaneEqn.ProjectPointsVertically(tesselation.Points);
                            //create the internal pressure polygon
                            IInternalEnvelopePolygon newinternalPoly;
                            BuildingEnvelopePolygonFactory.CreateInternalPressurePolygon(
                                out newinternalPoly,
                                slicePoly,
                                child.Key);

                            internalList.Add(newinternalPoly);
                        }
                    }
                }

                // now add internal pressure envelopes for any sibling that does not intersect it
                foreach (IHoleInPlane sibling in child.Value)
                {
                    // The parent is skipped only when tessellations were found, since they already
                    // covered it. Without tessellations it is treated like any sibling and its
                    // hole cut polygon is used directly.
                    if (parentHasChildTesselations && sibling == child.Key)
                        continue;

                    holeCutPolygon = sibling.HoleCutPolygon;
                    //create the internal pressure polygon
                    IInternalEnvelopePolygon newinternalPoly;
                    BuildingEnvelopePolygonFactory.CreateInternalPressurePolygon(
                        out newinternalPoly,
                        holeCutPolygon,
                        sibling);

                    internalList.Add(newinternalPoly);
                }
            }
        }

        /// <summary>
        /// All out collections are new on each call, and internalList starts with the ceiling
        /// polygons from CreateCeilingPlanesInternalEnvelopes. For each IHaveRoofDecking whose roof
        /// polygon the factory accepts, the method records the roof polygon and builds the overhang
        /// volume edges. It then finds the parts of the roof plan that no structural below the
        /// overhang cutting plane holds up, and keeps those lying along an overhang edge as
        /// overhang polygons. The caller's heightArrays gains overhang edge and support heights for
        /// later slicing.
        /// </summary>
        public void CreateRoofEnvelopeInformation(
            IJobPortalEx jobPortal,
            EntityCollection structurals,
            Hashtable specialSurfaces,
            ArrayList heightArrays,
            out List<IRoofEnvelopePolygon> roofList,
            out List<IRoofPlaneOverhangEnvelopePolygon> overhangList,
            out List<IInternalEnvelopePolygon> internalList,
            out Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesList,
            bool createScripts,
            float overhangOverlapTolerance)
        {
            IJob job = jobPortal.Job;
            roofList = new List<IRoofEnvelopePolygon>();
            overhangList = new List<IRoofPlaneOverhangEnvelopePolygon>();
            overhangEdgesList = new Dictionary<IHaveRoofDecking, LineSeg3DCollection>();

            List<PolygonN> ceilingShadows;
            // The ceiling shadows built here are subtracted from every roof's internal area
            // further down.
            CreateCeilingPlanesInternalEnvelopes(job, out internalList, out ceilingShadows);

            EntityCollection ents = job.GetAllEntitiesOfType(typeof(IHaveRoofDecking), true);
            // Bearings are read once for the whole job and filtered per decking when each cutting
            // plane is built.
            BearingsCollection bearings = job.ConnectionManager.GetAllBearings(job);
            ProgressBarIncrementor progBarIncrementor = new ProgressBarIncrementor(jobPortal, ents.Count, 10);
            int progIndex = 0;
            foreach (IHaveRoofDecking deckingHolder in ents)
            {
                progBarIncrementor.Increment(progIndex++, "Creating Roof Envelopes...");
                IRoofEnvelopePolygon newRoofPoly;
                // A holder the factory rejects produces nothing: no roof polygon, no overhang
                // edges and no heights.
                if (BuildingEnvelopePolygonFactory.CreateRoofPolygon(deckingHolder, out newRoofPoly))
                {
                    roofList.Add(newRoofPoly);

                    // START THE OVERHANG PORTION
                    IStructural theDecking = deckingHolder.Deck;
                    PolygonN roofPoly = theDecking.PlanPolygon;
                    // The overhang cutting plane is parallel to the deck, lowered by the deepest
                    // supporting top chord plus an adjustment.
                    Plane3D overhangPlane = GetOverhangCuttingPlane(deckingHolder, bearings);
                    // The edge set is keyed by holder and later passed back to GenerateEnvelopes,
                    // which turns it into overhang slices at every horizontal cut. A plan polygon
                    // that cleans to fewer than three points returns null and gets no entry.
                    LineSeg3DCollection overhangEdges = CreateOverhangVolumeEdges(deckingHolder.PlaneEqn, overhangPlane, roofPoly);
                    if (overhangEdges != null)
                    {
                        overhangEdgesList.Add(deckingHolder, overhangEdges);
                    }

                    // The cutting plane shares the deck plane's A, B and C, so the vertical gap
                    // between them is the same at every plan point, and sampling at the origin is
                    // enough. With the deck at Z 3.0 and the cutting plane at 2.7 there,
                    // verticalDrop is 0.3 everywhere.
                    float verticalDrop = deckingHolder.PlaneEqn.ZatXYonPlane(0, 0) - overhangPlane.ZatXYonPlane(0, 0);

                    // Collects the jack and gable raked overhang edges in plan and appends their
                    // heights, lowered by verticalDrop, to heightArrays.
                    ArrayList overhangLineSegs = GatherOverhangLineSegments(newRoofPoly, verticalDrop, heightArrays);
                    // Slices candidate structurals on the cutting plane within the deck's expanded
                    // plan. The same call trims overhangLineSegs by removing the parts that
                    // structural slice edges overlap.
                    IList<BuildingPolygon> supportBuildingPolys = GetOverhangSupportPolygons(job, theDecking, roofPoly, deckingHolder, overhangPlane, verticalDrop, structurals,
                                                specialSurfaces, ref overhangLineSegs, createScripts);
                    ArrayList overhangPolys = new ArrayList();
                    // Overhang candidates start as the whole roof plan and shrink as each support
                    // polygon is subtracted.
                    overhangPolys.Add(roofPoly);

                    HashSet<IStructural> supportStructurals = new HashSet<IStructural>();
                    if (supportBuildingPolys.Count > 0)
                    {
                        // Adds cutting-plane and deck-level heights at every support vertex, so
                        // GenerateEnvelopes places cuts at these levels.
                        AddOverhangIntersectionHeights(supportBuildingPolys, overhangPlane, verticalDrop, heightArrays);
                        for (int j = 0; j < supportBuildingPolys.Count; j++)
                        {
                            BuildingPolygon supportBuildingPoly = supportBuildingPolys[j];

                            // Every structural behind any support polygon is collected, whether or
                            // not its polygon ends up trimming an overhang.
                            foreach (IStructural structural in supportBuildingPoly.RelatedStructurals)
                            {
                                supportStructurals.Add(structural);
                            }

                            PolygonN supportPoly = supportBuildingPoly.Poly;
                            ArrayList tempOverhangPolys = new ArrayList();
                            // Every current piece is differenced against this support. Results
                            // that clean to a valid polygon are split into simple pieces, and only
                            // those pieces carry on to the next support. A piece whose Difference
                            // is null or empty is not carried forward.
                            for (int i = overhangPolys.Count - 1; i >= 0; i--)
                            {
                                ArrayList diffPolys = PolygonN.Difference((PolygonN)overhangPolys[i], supportPoly);
                                if (diffPolys != null && diffPolys.Count > 0)
                                {
                                    for (int k = 0; k < diffPolys.Count; k++)
                                    {
                                        PolygonN newPoly = ((PolygonN)diffPolys[k]);
                                        newPoly = newPoly.CleanUp(Units.ToleranceDistance);
                                        if (!InvalidPolygon(newPoly))
                                        {
                                            List<PolygonN> simplePolyList = newPoly.BreakToSimplePolygons(Units.ToleranceDistance);
                                            foreach (PolygonN simplePoly in simplePolyList)
                                            {
                                                if (!InvalidPolygon(simplePoly))
                                                {
                                                    tempOverhangPolys.Add(simplePoly);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            overhangPolys = tempOverhangPolys;
                        }
                    }

                    // With no surviving overhang edge, no overhang polygon is made and
                    // CreateRoofPlaneInternalEnvelopes is not called for this holder.
                    if (overhangPolys.Count > 0 && overhangLineSegs.Count > 0)
                    {
                        List<PolygonN> goodOverhangs = new List<PolygonN>();
                        foreach (PolygonN polyn in overhangPolys)
                        {
                            // A piece is confirmed only when one of its sides runs along a
                            // remaining overhang edge over most of its length.
                            if (ConfirmPolyContainsOverhangLine(polyn, overhangLineSegs, overhangOverlapTolerance))
                            {
                                IRoofPlaneOverhangEnvelopePolygon newOverhangPoly;
                                if (BuildingEnvelopePolygonFactory.CreateRoofPlaneOverhangPolygon(overhangPlane, polyn, deckingHolder, out newOverhangPoly))
                                {
                                    overhangList.Add(newOverhangPoly);
                                }

                                // A confirmed piece counts as overhang for the internal envelopes
                                // even when the factory declines to build its envelope.
                                goodOverhangs.Add(polyn);
                            }
                        }
                        // The roof area left after taking out the confirmed overhangs and the
                        // ceiling shadows becomes internal pressure polygons.
                        CreateRoofPlaneInternalEnvelopes(deckingHolder, supportStructurals, goodOverhangs, internalList, ceilingShadows);
                    }

                    // Load obstructions are generated only in the Florida configuration and attach
                    // to the roof envelope just built.
                    if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Florida))
                        CreateLoadObstructionPolygons(jobPortal, deckingHolder, newRoofPoly);
                }
            }
            progBarIncrementor.Finished();
        }

        /// <summary>
        /// Returns true only for a gable raked overhang line with a vertical plane rising above its
        /// highest point. PlaneRef1, then PlaneRef2, decides alone when it is vertical and has a
        /// cut polygon; only when neither qualifies are the obstructions searched. There, a
        /// vertical plane's cantilever line must pass through both segment ends in plan, and its
        /// top must be above the segment's top by more than tolerance but by no more than 1.5 ft.
        /// With the segment top at 10 ft, a plane top at 11 ft qualifies and one at 12 ft does not.
        /// </summary>
        static bool IsUnderGableRakedOverhangLine(TrussSetGeometricLine geometricLine, List<IGeometriLineLoadObstruction> geometricLineLoadObstructions)
        {
            if ((geometricLine == null) || (geometricLine.LineType != RoofLineType.GableRakedOverhang))
                return false;

            LineSeg3D geometricSegment = geometricLine.Segment;

            if (geometricLine.PlaneRef1 != null && geometricLine.PlaneRef1.IsVertical && geometricLine.PlaneRef1.CutPlanePoly != null)
                return geometricLine.PlaneRef1.CutPlanePoly.MaxZ().IsGreaterThan(geometricSegment.MaxZ(), Units.ToleranceDistance);

            if (geometricLine.PlaneRef2 != null && geometricLine.PlaneRef2.IsVertical && geometricLine.PlaneRef2.CutPlanePoly != null)
                return geometricLine.PlaneRef2.CutPlanePoly.MaxZ().IsGreaterThan(geometricSegment.MaxZ(), Units.ToleranceDistance);

            // The 1.5 ft limit is converted to internal units on every call.
            float maxVerticalPlaneHeight = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Units.LengthUnits.Feet);

            foreach (IGeometriLineLoadObstruction geometriLineLoadObstruction in geometricLineLoadObstructions)
            {
                foreach (IEntity entity in geometriLineLoadObstruction.Entities)
                {
                    IPlane geomObstructinPlane = entity as IPlane;
                    if ((geomObstructinPlane == null) || (geomObstructinPlane.IsVertical == false))
                        continue;

                    // The cantilever segment gives the plane's trace in plan; the geometric line
                    // must lie on it to be under that plane.
                    LineEq planeProjectionLine = new LineEq(geomObstructinPlane.CantileverSeg);
                    if (planeProjectionLine.IsPointOn(geometricLine.Segment.StartPoint.Point2D()) == false)
                        continue;

                    if (planeProjectionLine.IsPointOn(geometricLine.Segment.EndPoint.Point2D()) == false)
                        continue;

                    if (geomObstructinPlane.CutPlanePoly == null)
                        continue;

                    if (geomObstructinPlane.CutPlanePoly.MaxZ().IsGreaterThan(geometricSegment.MaxZ(), Units.ToleranceDistance) == false)
                        continue;

                    if ((geomObstructinPlane.CutPlanePoly.MaxZ() - geometricSegment.MaxZ()).IsLessThanOrEqual(maxVerticalPlaneHeight, Units.ToleranceDistance) == false)
                        continue;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks each edge of the roof envelope against the plane's overhang lines: gable raked,
        /// jack, chord and eave. For the first overhang line parallel to and overlapping an edge,
        /// it finds the walls and roof planes just beyond that line and turns them into load
        /// obstruction info. The factory then converts each info and adds it to the envelope's
        /// collection. Roofs pitched below 10 degrees start out drift-only. Once any edge sets the
        /// flag it stays set for all later edges, because one local is shared by the loop.
        /// </summary>
        private static void CreateLoadObstructionPolygons(IJobPortalEx jobPortal, IHaveRoofDecking roofPlane, IRoofEnvelopePolygon roofEnvelope)
        {
            bool applicableForDriftOnly = (Math.Abs(roofPlane.Pitch).IsLessThan(UnitsFactory.DefaultInstance.AngleToInternal(10.0f, Units.AngleUnits.Degrees), Units.ToleranceAngle));
            TrussSetGeometricLineCollection geometricLines = roofPlane.GeometricLines;
            Polygon3DImmutable envelopePolygon = roofEnvelope.Polygon;
            PolygonN envelopePolygon2D = new PolygonN(envelopePolygon);
            List<IEnvelopeLoadObstructionInfo> loadObstructionInfoCollection = new List<IEnvelopeLoadObstructionInfo>();
            Plane3D envelopePlane = roofEnvelope.Polygon.Plane;
            // Candidates are gathered once per roof and reused for every edge.
            List<IEntity> possibleObstructionEntities = GetPossibleLoadObstructionEntities(jobPortal, roofPlane, roofEnvelope);
            LineEq planeDelimitingLine = roofPlane.DelimitingLine.Line2D();
            // The pitch line runs from the tag base midpoint to the tag point, both projected onto
            // the envelope plane, and is passed to every obstruction created here.
            Point3D refPoint = envelopePlane.ProjectPointVertically(roofPlane.TagBaseLineSeg.MidPoint);
            Point3D refPoint2 = envelopePlane.ProjectPointVertically(roofPlane.TagPolyPt);
            LineEq3D pitchLine = new LineEq3D(refPoint, refPoint2);

            for (int iEnvelopeEdgeIndex = 0; iEnvelopeEdgeIndex < envelopePolygon.NumberOfVertices; iEnvelopeEdgeIndex++)
            {
                LineSeg3D envelopeEdge = envelopePolygon.GetEdge(iEnvelopeEdgeIndex);
                foreach (TrussSetGeometricLine geometricLine in geometricLines)
                {
                    LineSeg3D geometricSegment = geometricLine.Segment;

                    if ((geometricLine.LineType == RoofLineType.GableRakedOverhang) || (geometricLine.LineType == RoofLineType.JackOverhang) || (geometricLine.LineType == RoofLineType.ChordOverhang) || (geometricLine.LineType == RoofLineType.EaveOverhang))
                    {
                        LineSeg3D overlapSegment = null;
                        // overlapSegment receives the common part of the edge and the overhang
                        // line. Its lowest Z later serves as the obstructing height reference.
                        if (geometricSegment.IsParallelTo(envelopeEdge) && geometricSegment.Overlap(envelopeEdge, out overlapSegment))
                        {
                            // p0 is the segment midpoint pushed half an inch sideways. If it lands
                            // outside the envelope, the other side is used, so p0 marks the
                            // envelope side of the line for the side tests in the obstruction
                            // search.
                            FPoint p0 = new LineEq(geometricSegment.LineSeg2D()).ParallelDis(Units.TolHalfInchToInternal).Project(geometricSegment.MidPoint.Point2D());

                            if (envelopePolygon2D.IsPointInside(p0) == false)
                            {
                                p0 = new LineEq(geometricSegment.LineSeg2D()).ParallelDis(-Units.TolHalfInchToInternal).Project(geometricSegment.MidPoint.Point2D());
                            }

                            List<IGeometriLineLoadObstruction> geometricLineLoadObstructions;
                            IdentifyGeometricLineLoadObstructions(roofPlane, envelopePolygon, geometricLine, p0, possibleObstructionEntities, out geometricLineLoadObstructions);
                            // The break ends the search for this edge whether or not obstructions
                            // were found, so each edge is paired with at most one overhang line.
                            if (geometricLineLoadObstructions.Any() == false)
                                break;

                            if (IsUnderGableRakedOverhangLine(geometricLine, geometricLineLoadObstructions))
                                applicableForDriftOnly = true;

                            // Infos collected across edges share one list, so later edges can
                            // replace or suppress entries made by earlier ones.
                            GenerateLoadObstructionInfoForLineSegment(applicableForDriftOnly, planeDelimitingLine, envelopePlane, envelopePolygon2D, overlapSegment, geometricLineLoadObstructions, loadObstructionInfoCollection);

                            break;
                        }
                    }
                }
            }

            foreach (IEnvelopeLoadObstructionInfo loadObstructionInfo in loadObstructionInfoCollection)
            {
                IEnvelopeLoadObstruction loadObstruction;
                // Every obstruction receives the same pitch line; only infos the factory accepts
                // are added to the envelope.
                if (BuildingEnvelopePolygonFactory.CreateRoofEnvelopeLoadObstruction(envelopePlane, loadObstructionInfo.ObstructionType, loadObstructionInfo.Polygon, pitchLine, loadObstructionInfo.Entities, loadObstructionInfo.Segment,
                    loadObstructionInfo.MaxHeight, loadObstructionInfo.ForDriftOnly, loadObstructionInfo.DirectionLine, out loadObstruction))
                {
                    roofEnvelope.EnvelopeLoadObstructionCollection.Add(loadObstruction);
                }
            }
        }

        /// <summary>
        /// For each obstruction, the envelope is cut along two lines parallel to its DirectionLine
        /// through the ends of its segment, and only the strip between the two lines is kept. Strip
        /// pieces with an edge overlapping the obstruction segment become obstruction info.
        /// applicableForDriftOnly is a copy, and every |= in this call carries over to the later
        /// obstructions handled by the same call.
        /// </summary>
        private static void GenerateLoadObstructionInfoForLineSegment(bool applicableForDriftOnly, LineEq planeDelimitingLine, Plane3D envelopePlane, PolygonN planePolygon2D, LineSeg3D overlapSegment, List<IGeometriLineLoadObstruction> geometricLineLoadObstructions, List<IEnvelopeLoadObstructionInfo> loadObstructionInfoCollection)
        {
            foreach (IGeometriLineLoadObstruction geometricLineLoadObstruction in geometricLineLoadObstructions)
            {
                LineEq geomObstructionLine = new LineEq(geometricLineLoadObstruction.DirectionLine);
                LineEq breakingLine1 = geomObstructionLine.ParallelPoint(geometricLineLoadObstruction.Segment.StartPoint);
                LineEq breakingLine2 = geomObstructionLine.ParallelPoint(geometricLineLoadObstruction.Segment.EndPoint);

                ArrayList planeHalfPolygons = planePolygon2D.BreakAlongLine(breakingLine1);
                // Keeps only pieces whose centre lies on the same side of breakingLine1 as the
                // segment's end point.
                RemovePolygonsNotBetweenLines(planeHalfPolygons, breakingLine1, geometricLineLoadObstruction.Segment.EndPoint);

                List<PolygonN> unusableEnvelopePolygonList = new List<PolygonN>();
                foreach (PolygonN planeHalfPoly in planeHalfPolygons)
                {
                    ArrayList unusableEnvelopeSplitInHalf = planeHalfPoly.BreakAlongLine(breakingLine2);
                    // The second cut keeps the side facing the start point, so only the band
                    // between the two lines survives.
                    RemovePolygonsNotBetweenLines(unusableEnvelopeSplitInHalf, breakingLine2, geometricLineLoadObstruction.Segment.StartPoint);
                    if (unusableEnvelopeSplitInHalf.Count > 0)
                    {
                        foreach (PolygonN unusablePoly in unusableEnvelopeSplitInHalf)
                        {
                            unusableEnvelopePolygonList.Add(unusablePoly);
                        }
                    }
                }

                // The lowest Z of the overlap between the envelope edge and the overhang line,
                // shared by all obstructions in this call.
                float obstructingEntityMinHeight = overlapSegment.MinZ();
                if (unusableEnvelopePolygonList.Any())
                {
                    // A delimiting line perpendicular to the obstruction segment makes this and
                    // every later result in the call drift-only.
                    applicableForDriftOnly |= planeDelimitingLine.IsPerpendicular(new LineEq(geometricLineLoadObstruction.Segment));

                    foreach (PolygonN unusableEnvelopePolygon in unusableEnvelopePolygonList)
                    {
                        // Strip pieces not touching the obstruction segment are skipped, so only
                        // areas directly beside the obstruction are recorded.
                        if (unusableEnvelopePolygon.IsLineSegmentOverlappingPolygonEdge(geometricLineLoadObstruction.Segment, Units.ToleranceDistance) == false)
                            continue;

                        // The piece's centre, projected onto the envelope plane, gives its roof
                        // height. A height below obstructingEntityMinHeight, beyond tolerance,
                        // switches the result to drift-only.
                        float maxHeightOfPoly = envelopePlane.ProjectPointVertically(unusableEnvelopePolygon.Centre()).Z;

                        applicableForDriftOnly |= ((maxHeightOfPoly.IsGreaterThanOrEqual(obstructingEntityMinHeight, Units.ToleranceDistance)) == false);

                        bool shouldAddObstructionPolygon = true;
                        // An existing info on the same line with an equivalent polygon blocks the
                        // new one. The exception is a drift-only entry, which is replaced by a new
                        // entry that is not drift-only: the old entry is removed and
                        // shouldAddObstructionPolygon stays true. The break right after Remove
                        // stops the foreach before the changed list is enumerated again.
                        foreach (IEnvelopeLoadObstructionInfo loadObstructionInfo in loadObstructionInfoCollection)
                        {
                            PolygonN loadObstructionPolygon = loadObstructionInfo.Polygon;
                            if (new LineEq(loadObstructionInfo.Segment).IsPointOn(geometricLineLoadObstruction.Segment.StartPoint, Units.ToleranceDistance) &&
                                new LineEq(loadObstructionInfo.Segment).IsPointOn(geometricLineLoadObstruction.Segment.EndPoint, Units.ToleranceDistance) &&
                                PolygonN.Equivalent(unusableEnvelopePolygon, loadObstructionPolygon))
                            {
                                if (loadObstructionInfo.ForDriftOnly && (applicableForDriftOnly == false))
                                {
                                    loadObstructionInfoCollection.Remove(loadObstructionInfo);
                                    break;
                                }

                                shouldAddObstructionPolygon = false;
                                break;
                            }
                        }

                        if (shouldAddObstructionPolygon)
                        {
                            loadObstructionInfoCollection.Add(new EnvelopLoadObstructionInfo(geometricLineLoadObstruction.TypeOfLoadObstruction, unusableEnvelopePolygon, geometricLineLoadObstruction.Entities, geometricLineLoadObstruction.Segment, geometricLineLoadObstruction.MaxHeight, geometricLineLoadObstruction.DirectionLine, applicableForDriftOnly));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A record of one obstruction area, handed to BuildingEnvelopePolygonFactory. Its members
        /// are reachable only through IEnvelopeLoadObstructionInfo. The entity list is a new list
        /// filled at construction, so later changes to the source sequence do not show here.
        /// </summary>
        internal class EnvelopLoadObstructionInfo : IEnvelopeLoadObstructionInfo
        {
            private LoadObstructionType _loadObstructionType;
            private PolygonN _obstructionPolygon;
            private List<IEntity> _obstructionEntities;
            private LineSeg _obstructionSegment;
            private float _maxHeight;
            private bool _applicableForDriftOnly;
            private LineSeg _directionLine;

            public EnvelopLoadObstructionInfo(LoadObstructionType loadObstructionType, PolygonN obstructionPolygon, IEnumerable<IEntity> obstructionEntities, LineSeg obstructionSegment, float maxHeight, LineSeg directionLine, bool applicableForDriftOnly)
            {
                _loadObstructionType = loadObstructionType;
                _obstructionPolygon = obstructionPolygon;
                _obstructionEntities = new List<IEntity>();
                _obstructionEntities.AddRange(obstructionEntities);
                _obstructionSegment = obstructionSegment;
                _maxHeight = maxHeight;
                _directionLine = directionLine;
                _applicableForDriftOnly = applicableForDriftOnly;
            }

            LoadObstructionType IEnvelopeLoadObstructionInfo.ObstructionType
            {
                get { return _loadObstructionType; }
            }

            PolygonN IEnvelopeLoadObstructionInfo.Polygon
            {
                get { return _obstructionPolygon; }
            }

            IEnumerable<IEntity> IEnvelopeLoadObstructionInfo.Entities
            {
                get { return _obstructionEntities; }
            }

            LineSeg IEnvelopeLoadObstructionInfo.Segment
            {
                get { return _obstructionSegment; }
            }

            float IEnvelopeLoadObstructionInfo.MaxHeight
            {
                get { return _maxHeight; }
                set { _maxHeight = value; }
            }

            bool IEnvelopeLoadObstructionInfo.ForDriftOnly
            {
                get { return _applicableForDriftOnly; }
            }

            LineSeg IEnvelopeLoadObstructionInfo.DirectionLine
            {
                get { return _directionLine; }
                set { _directionLine = value; }
            }
        }

        /// <summary>
        /// Drops every polygon whose centre gets a different Fsign value from the reference point;
        /// the two values are compared for exact equality. The index steps back after RemoveAt so
        /// the element moved into slot j is still checked.
        /// </summary>
        private static void RemovePolygonsNotBetweenLines(ArrayList polygonsOfInterest, LineEq lineOfBreak, FPoint pointOnDesiredSideOfLine)
        {
            float desiredSign = lineOfBreak.Fsign(pointOnDesiredSideOfLine);
            for (int j = 0; j < polygonsOfInterest.Count; j++)
            {
                PolygonN polygon = (PolygonN)polygonsOfInterest[j];
                if (lineOfBreak.Fsign(polygon.Centre()) != desiredSign)
                {
                    polygonsOfInterest.RemoveAt(j);
                    j--;
                }
            }
        }

        /// <summary>
        /// Prefilters the job's walls and roof planes once per roof envelope. A wall qualifies when
        /// IsCandidateLoadObstructionWall and DoesPlaneSeeWall accept it and neither its left nor
        /// its right segment midpoint lies inside the envelope in plan. A roof plane qualifies when
        /// it is not this roof, shares no PlaneOverhang line with this roof, and passes
        /// IsCandidateLoadObstructionPlane and DoesPlaneSeePlane.
        /// </summary>
        static List<IEntity> GetPossibleLoadObstructionEntities(IJobPortalEx jobPortal, IHaveRoofDecking roofPlane, IRoofEnvelopePolygon roofEnvelope)
        {
            Polygon3DImmutable envelopePolygon = roofEnvelope.Polygon;
            List<IEntity> possibleWallAndPlaneLoadObstructions = new List<IEntity>();
            // The envelope's lowest vertex is the reference height for the candidate tests.
            float minHeight = envelopePolygon.MinZ();

            PolygonN envelopePoly2D = new PolygonN(envelopePolygon);

            foreach (IWall candidateWall in jobPortal.Job.Entities.GetAllEntitiesOfType(typeof(IWall), true))
            {
                if (IsCandidateLoadObstructionWall(envelopePolygon, minHeight, candidateWall))
                {
                    if (DoesPlaneSeeWall(roofPlane, envelopePolygon, candidateWall)
                        && !envelopePoly2D.IsPointInside(candidateWall.LeftSegment.MidPoint, false)
                        && !envelopePoly2D.IsPointInside(candidateWall.RightSegment.MidPoint, false))
                        possibleWallAndPlaneLoadObstructions.Add(candidateWall);
                }
            }

            IEnumerable<IPlane> candidatePlanes = jobPortal.Job.Entities.Filter<IPlane>(true).Where(plane => plane.Properties.IsRoof);
            
            // Lines of type PlaneOverhang name the two planes they join in PlaneRef1 and
            // PlaneRef2; either order counts below.
            IEnumerable<TrussSetGeometricLine> overhangLines = from geomLine in roofPlane.GeometricLines where geomLine.LineType == RoofLineType.PlaneOverhang select geomLine;
            foreach (IPlane candidatePlane in candidatePlanes)
            {
                // Reference comparison: skips the entity that is this roof object itself.
                if (roofPlane == candidatePlane) continue;

                bool overhangPerpPlane = false;
                foreach (var overHang in overhangLines)
                {
                    if (overHang.PlaneRef1 == roofPlane && overHang.PlaneRef2 == candidatePlane ||
                        overHang.PlaneRef1 == candidatePlane && overHang.PlaneRef2 == roofPlane)
                    {
                        overhangPerpPlane = true;
                        break;
                    }
                }

                // A plane joined to this roof by a PlaneOverhang line is excluded.
                if (overhangPerpPlane)
                    continue;

                if (IsCandidateLoadObstructionPlane(envelopePolygon, minHeight, candidatePlane))
                {
                    if (DoesPlaneSeePlane(roofPlane, envelopePolygon, candidatePlane))
                        possibleWallAndPlaneLoadObstructions.Add(candidatePlane);
                }
            }

            return possibleWallAndPlaneLoadObstructions;
        }

        /// <summary>
        /// Returns true when any of the wall's four plan segments overlaps an envelope edge.
        /// Otherwise it builds a plan line from the tag points. bcPointInside ends up as whichever
        /// of the tag point and its projection on the tag base line is higher on the roof plane,
        /// and ridgePointInside as the other; when the two are level, bcPointInside is the
        /// projection. The wall is seen when its side nearest ridgePointInside lies within ninety
        /// degrees of that line and is closer to ridgePointInside than to bcPointInside.
        /// </summary>
        private static bool DoesPlaneSeeWall(IHaveRoofDecking roofPlane, Polygon3DImmutable envelopePolygon, IWall possibleLoadObstructionWall)
        {
            PolygonN envelopePoly2D = new PolygonN(envelopePolygon);

            if (envelopePoly2D.IsLineSegmentOverlappingPolygonEdge(possibleLoadObstructionWall.LeftSegment, Units.ToleranceDistance) ||
                envelopePoly2D.IsLineSegmentOverlappingPolygonEdge(possibleLoadObstructionWall.RightSegment, Units.ToleranceDistance) ||
                envelopePoly2D.IsLineSegmentOverlappingPolygonEdge(possibleLoadObstructionWall.StartSegment, Units.ToleranceDistance) ||
                envelopePoly2D.IsLineSegmentOverlappingPolygonEdge(possibleLoadObstructionWall.EndSegment, Units.ToleranceDistance))
            {
                return true;
            }

            FPoint tagPointInside = roofPlane.TagPolyPt;
            FPoint tagLineMidPoint = new LineEq(roofPlane.TagBaseLineSeg).Project(tagPointInside);

            float tagLineMidPointZ = roofPlane.PlaneEqn.ProjectPointVertically(tagLineMidPoint).Z;
            bool tagPointInsideAboveTagLineMidPoint = (roofPlane.PlaneEqn.ProjectPointVertically(tagPointInside).Z.IsGreaterThan(tagLineMidPointZ, Units.ToleranceDistance));
            FPoint bcPointInside = tagPointInsideAboveTagLineMidPoint ? tagPointInside : tagLineMidPoint;
            FPoint ridgePointInside = tagPointInsideAboveTagLineMidPoint ? tagLineMidPoint : tagPointInside;
            LineSeg planeLlnseg = new LineSeg(bcPointInside, ridgePointInside);

            LineSeg wallClosestSeg;
            int wallSideIndex;
            // The wall side closest to ridgePointInside is the one tested for angle and distance.
            wallClosestSeg = possibleLoadObstructionWall.PlanPolygon.ClosestSideToPoint(ridgePointInside, out wallSideIndex);

            bool inHandedness;
            if (planeLlnseg.Angle(wallClosestSeg, out inHandedness).IsLessThanOrEqual((double)Units.TolNinetyDegreesToInternal, Units.ToleranceAngle))
            {
                float ridgeRefDistSq = wallClosestSeg.DistanceSq(bcPointInside);
                if (wallClosestSeg.DistanceSq(ridgePointInside).IsLessThan(ridgeRefDistSq, Units.ToleranceDistance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A horizontal roof sees every plane. Otherwise the same tag point pair is built as in
        /// DoesPlaneSeeWall, and the candidate's cut polygon edges are scanned for the one facing
        /// the roof.
        /// </summary>
        private static bool DoesPlaneSeePlane(IHaveRoofDecking roofPlane, Polygon3DImmutable envelopePolygon, IPlane possibleLoadObstructionPlane)
        {
            if (roofPlane.IsHorizontal)
                return true;

            PolygonN envelopePoly2D = new PolygonN(envelopePolygon);

            LineSeg tagSeg = roofPlane.TagBaseLineSeg;
            LineEq tagLine = new LineEq(tagSeg);
            FPoint tagPointInside = roofPlane.TagPolyPt;
            FPoint tagLineMidPoint = new LineEq(tagSeg).Project(tagPointInside);

            float tagLineMidPointZ = roofPlane.PlaneEqn.ProjectPointVertically(tagLineMidPoint).Z;
            bool tagPointInsideAboveTagLineMidPoint = (roofPlane.PlaneEqn.ProjectPointVertically(tagPointInside).Z.IsGreaterThan(tagLineMidPointZ, Units.ToleranceDistance));
            FPoint bcPointInside = tagPointInsideAboveTagLineMidPoint ? tagPointInside : tagLineMidPoint;
            FPoint ridgePointInside = tagPointInsideAboveTagLineMidPoint ? tagLineMidPoint : tagPointInside;
            LineSeg planeLlnseg = new LineSeg(bcPointInside, ridgePointInside);

            LineSeg obstrPlaneClosestSeg = null;

            float obstrClosestDistSq = float.MaxValue;
            float obstrClosestAngle = float.MaxValue;
            // The cut polygon is wrapped once so its edges can be walked in 3D.
            Polygon3DImmutable cutPlanePoly = Polygon3DImmutable.Create(possibleLoadObstructionPlane.CutPlanePoly);

            bool overlappingAnObstructionPlaneCutPolyline = false;

            // An edge replaces the current choice only when it is at least as close to
            // ridgePointInside and makes a smaller angle with the tag line. Angles are folded into
            // zero to ninety degrees so opposite directions count alike. The first edge always
            // wins against the MaxValue start. Any edge overlapping an envelope edge in plan sets
            // the overlap flag whether or not it is chosen.
            foreach (LineSeg3D obstrPlaneCutPolyLine in cutPlanePoly.Edges)
            {
                if (envelopePoly2D.IsLineSegmentOverlappingPolygonEdge(obstrPlaneCutPolyLine.GetProjectedTo2DLnSeg(), Units.ToleranceDistance))
                {
                    overlappingAnObstructionPlaneCutPolyline = true;
                }

                LineSeg obstrPlaneSeg = obstrPlaneCutPolyLine.LineSeg2D();
                float ridgeInsidePointDistSq = obstrPlaneSeg.DistanceSq(ridgePointInside);
                float angle = Math.Abs(tagLine.Angle(new LineEq(obstrPlaneSeg)));
                if (angle > ((float)(Math.PI / 2)))
                {
                    angle = (float)(Math.PI - angle);
                }

                if (ridgeInsidePointDistSq.IsLessThanOrEqual(obstrClosestDistSq, Units.ToleranceDistance) && angle.IsLessThan(obstrClosestAngle, Units.ToleranceAngleInRadians))
                {
                    obstrPlaneClosestSeg = obstrPlaneSeg;
                    obstrClosestDistSq = ridgeInsidePointDistSq;
                    obstrClosestAngle = angle;
                }
            }

            if (obstrPlaneClosestSeg != null)
            {
                // Once an edge was chosen, an overlap with the envelope is enough. Otherwise the
                // chosen edge must lie within ninety degrees of the tag line and nearer
                // ridgePointInside than bcPointInside.
                if (overlappingAnObstructionPlaneCutPolyline)
                    return true;

                bool inHandedness;
                if (Math.Abs(planeLlnseg.Angle(obstrPlaneClosestSeg, out inHandedness)).IsLessThanOrEqual((double)Units.TolNinetyDegreesToInternal, Units.ToleranceAngle))
                {
                    float ridgeRefDistSq = obstrPlaneClosestSeg.DistanceSq(bcPointInside);
                    if (obstrPlaneClosestSeg.DistanceSq(ridgePointInside).IsLessThan(ridgeRefDistSq, Units.ToleranceDistance))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the walls and planes beside the line, then merges obstructions whose segments
        /// overlap, or lie parallel within tolerance of each other. After each merge the scan
        /// restarts from the first entry, since RemoveAt changes the indexes. It ends after a full
        /// pass with no merge. The kept entry takes the joined segment, the union of entities and
        /// the larger MaxHeight.
        /// </summary>
        private static void IdentifyGeometricLineLoadObstructions(IHaveRoofDecking roofPlane, Polygon3DImmutable envelopePolygon, TrussSetGeometricLine geometricLine, FPoint refPoint, List<IEntity> possibleLoadObstructionEntities, out List<IGeometriLineLoadObstruction> geometricLineLoadObstructions)
        {
            IdentifyLoadObstructionsAdjacentToGeometricLine(roofPlane, envelopePolygon, geometricLine, refPoint, possibleLoadObstructionEntities, out geometricLineLoadObstructions);

            bool didUnion = true;
            while (didUnion)
            {
                didUnion = false;
                for (int j = 0; j < geometricLineLoadObstructions.Count - 1; j++)
                {
                    IGeometriLineLoadObstruction jGeometriLineLoadObstruction = geometricLineLoadObstructions[j];
                    for (int k = j + 1; k < geometricLineLoadObstructions.Count; k++)
                    {
                        IGeometriLineLoadObstruction kGeometriLineLoadObstruction = geometricLineLoadObstructions[k];
                        LineSeg jLineSeg = jGeometriLineLoadObstruction.Segment;
                        LineSeg kLineSeg = kGeometriLineLoadObstruction.Segment;
                        // Two segments qualify for merging when they overlap, or when they are
                        // parallel and closer than tolerance.
                        if (jLineSeg.Overlap(kLineSeg, Units.ToleranceDistance) || (jLineSeg.Distance(kLineSeg) < Units.ToleranceDistance && jLineSeg.IsParallel(kLineSeg)))
                        {
                            if (jLineSeg.UnionLine(kLineSeg))
                            {
                                jGeometriLineLoadObstruction.Segment = jLineSeg;
                                jGeometriLineLoadObstruction.AddEntities(kGeometriLineLoadObstruction.Entities);
                                geometricLineLoadObstructions.RemoveAt(k);
                                jGeometriLineLoadObstruction.MaxHeight = Math.Max(jGeometriLineLoadObstruction.MaxHeight, kGeometriLineLoadObstruction.MaxHeight);
                                didUnion = true;
                                break;
                            }
                        }

                    }
                    if (didUnion)
                        break;
                }
            }
        }

        /// <summary>
        /// Walls and planes go to their own routines; any other entity in the list is ignored.
        /// </summary>
        private static void IdentifyLoadObstructionsAdjacentToGeometricLine(IHaveRoofDecking roofPlane, Polygon3DImmutable envelopePolygon,  TrussSetGeometricLine geometricLine,
            FPoint refPoint, List<IEntity> possibleLoadObstructionEntities,
            out List<IGeometriLineLoadObstruction> geometricLineLoadObstructions)
        {
            geometricLineLoadObstructions = new List<IGeometriLineLoadObstruction>();
            foreach (IEntity entity in possibleLoadObstructionEntities)
            {
                IWall wall = entity as IWall;
                if (wall != null)
                {
                    IdentifyWallLoadObstructionsAdjacentToGeometricLine(roofPlane, envelopePolygon, geometricLine, refPoint, wall, geometricLineLoadObstructions);
                }
                else
                {
                    IPlane plane = entity as IPlane;
                    if (plane != null)
                    {
                        IdentifyPlaneLoadObstructionsAdjacentToGeometricLine(roofPlane, envelopePolygon, geometricLine, refPoint, plane, geometricLineLoadObstructions);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the obstruction's plan centre lies on the line, or on the side
        /// opposite refPoint, which sits just inside the envelope. An obstruction whose centre is
        /// on the envelope side is rejected.
        /// </summary>
        private static bool IsObstructionOnValidSideOfGeometricalLine(LineEq geomLineEq, FPoint refPoint, PolygonN obstructionPlanPoly)
        {
            FPoint planPointInSide = obstructionPlanPoly.Centre();
            if (geomLineEq.IsPointOn(planPointInSide, Units.ToleranceDistance) ||
                (geomLineEq.Fsign(planPointInSide) != geomLineEq.Fsign(refPoint)))
                return true;

            return false;
        }

        /// <summary>
        /// Uses the line's start Z as the reference height for IsCandidateLoadObstructionPlane.
        /// Every cut polygon point is carried onto the line along the perpendicular to the plane's
        /// delimiting line, and its distance to the line is recorded. Only a plane with some point
        /// within _loadObstructionProximityTolerance, 600 mm, of the line counts. The two most
        /// distant carried points span the obstruction, and their overlap with the geometric line
        /// becomes the segment of a Parapet obstruction whose MaxHeight is the cut polygon's top Z.
        /// </summary>
        private static void IdentifyPlaneLoadObstructionsAdjacentToGeometricLine(IHaveRoofDecking roofPlane, Polygon3DImmutable envelopePolygon, TrussSetGeometricLine geometricLine, FPoint refPoint, IPlane obstructingPlane, List<IGeometriLineLoadObstruction> geometricLineLoadObstructions)
        {
            if (IsCandidateLoadObstructionPlane(envelopePolygon, geometricLine.Segment.StartPoint.Z, obstructingPlane))
            {
                if (DoesPlaneSeePlane(roofPlane, envelopePolygon, obstructingPlane))
                {
                    LineSeg geometricLineSeg = geometricLine.Segment.LineSeg2D();

                    LineEq geomLineEq = new LineEq(geometricLineSeg);
                    if (IsObstructionOnValidSideOfGeometricalLine(geomLineEq, refPoint, obstructingPlane.Get2DCutPlanePoly()) == false)
                        return;

                    LineEq overlapPlaneLine = obstructingPlane.DelimitingLine.Line2D();
                    FPointArray overlapPoints = new FPointArray();
                    float minDist = float.MaxValue;
                    foreach (Point3D pt in obstructingPlane.CutPlanePoly)        // dont use the plan poly here
                    {
                        FPoint p = pt.Point2D();
                        // The perpendicular through each point is intersected with the geometric
                        // line, so the span follows the plane's own direction rather than a square
                        // projection.
                        FPoint overlapPoint = geomLineEq.Intersect(overlapPlaneLine.Perpendicular(p));
                        overlapPoints.Add(overlapPoint);
                        float dist = geomLineEq.Distance(p);
                        if (dist.IsLessThan(minDist, Units.ToleranceDistance))
                        {
                            minDist = dist;
                        }
                    }

                    if (minDist.IsLessThanOrEqual(_loadObstructionProximityTolerance, Units.ToleranceDistance))
                    {
                        FPoint p0;
                        FPoint p1;
                        // The two carried points farthest apart define the plane's extent along
                        // the line.
                        overlapPoints.GetMostDistantPoints(out p0, out p1);
                        LineSeg overlapPlaneLineSeg = new LineSeg(p0, p1);

                        float obstructingEntityMaxHeight = obstructingPlane.CutPlanePoly.MaxZ();

                        LineSeg adjacentLineSegment;
                        // A zero-length overlap means the plane lies beside the line but not along
                        // the geometric segment, so nothing is added.
                        geometricLineSeg.Overlap(overlapPlaneLineSeg, Units.ToleranceDistance, out adjacentLineSegment);
                        if (adjacentLineSegment.Length().IsNotZero(Units.ToleranceDistance))
                        {
                            LineSeg planePitchLine = new LineSeg(roofPlane.TagBaseLineSeg.MidPoint, roofPlane.TagPolyPt);
                            // The direction line defaults to the roof's pitch line. When the
                            // plane's delimiting line is parallel to it, a segment from p0 to its
                            // projection on the parallel through refPoint is used instead; that
                            // segment runs square to the delimiting line.
                            if (overlapPlaneLine.IsParallel(new LineEq(planePitchLine)))
                            {
                                planePitchLine = new LineSeg(overlapPlaneLine.ParallelPoint(refPoint).Project(p0), p0);
                            }

                            geometricLineLoadObstructions.Add(new GeometricLineLoadObstruction(LoadObstructionType.Parapet, new List<IEntity>() { obstructingPlane }, adjacentLineSegment, minDist, obstructingEntityMaxHeight, planePitchLine));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as the plane version, with the wall's plan polygon points projected straight
        /// onto the geometric line. The obstruction height is read along the wall between the two
        /// extreme points. Those points are converted into the wall's own X through its
        /// PlanViewTransformer and ordered so that p0 has the smaller X.
        /// </summary>
        private static void IdentifyWallLoadObstructionsAdjacentToGeometricLine(IHaveRoofDecking roofPlane, 
            Polygon3DImmutable envelopePolygon, 
            TrussSetGeometricLine geometricLine, 
            FPoint refPoint, 
            IWall obstructingWall,
            List<IGeometriLineLoadObstruction> geometricLineLoadObstructions)
        {
            // The seen test runs before the candidate test, with the line's start Z as the
            // reference height.
            if (DoesPlaneSeeWall(roofPlane, envelopePolygon, obstructingWall) && IsCandidateLoadObstructionWall(envelopePolygon, geometricLine.Segment.StartPoint.Z, obstructingWall))
            {
                LineSeg geometricLineSeg = geometricLine.Segment.LineSeg2D();
                LineEq geomLineEq = new LineEq(geometricLineSeg);
                if (IsObstructionOnValidSideOfGeometricalLine(geomLineEq, refPoint, new PolygonN(obstructingWall.GetWallPlanPolygon())) == false)
                    return;

                Polygon4 obstructionWallLines = obstructingWall.GetWallPlanPolygon();

                FPointArray overlapPoints = new FPointArray();

                float minDist = float.MaxValue;

                foreach (FPoint p in obstructionWallLines.Points)
                {
                    FPoint overlapPoint = geomLineEq.Project(p);
                    overlapPoints.Add(overlapPoint);

                    float dist = geomLineEq.Distance(p);
                    if (dist.IsLessThan(minDist, Units.ToleranceDistance))
                    {
                        minDist = dist;
                    }
                }

                // Only a wall with a plan corner within the 600 mm proximity tolerance of the line
                // becomes an obstruction.
                if (minDist.IsLessThanOrEqual(_loadObstructionProximityTolerance, Units.ToleranceDistance))
                {
                    FPoint p0;
                    FPoint p1;
                    overlapPoints.GetMostDistantPoints(out p0, out p1);

                    PlanViewTransformer transform = obstructingWall.PlanViewTransformer;
                    // The transformer maps plan points into the wall's own frame, where X runs
                    // along the wall and the wall height can be sampled.
                    FPoint p0_obstructionWall = (FPoint)transform.Reverse(p0);
                    FPoint p1_obstructionWall = (FPoint)transform.Reverse(p1);
                    if (p1_obstructionWall.X.IsLessThan(p0_obstructionWall.X, Units.ToleranceDistance))
                    {
                        FPoint temp = p1_obstructionWall;
                        p1_obstructionWall = p0_obstructionWall;
                        p0_obstructionWall = temp;
                    }

                    // Starts from the wall height at both ends. Rake break points past p0 can
                    // raise it, and the scan stops at the first rake segment whose end is past
                    // p1.
                    float obstructingEntityMaxHeight = Math.Max(obstructingWall.GetPoint3DAtX(p0_obstructionWall.X, true, true, true).Z, obstructingWall.GetPoint3DAtX(p1_obstructionWall.X, true, true, true).Z);
                    foreach (LineSeg topRakeSegment in obstructingWall.TopRakeSegments)
                    {
                        // Rake segments starting at or before p0 are skipped entirely, even if
                        // they end inside the span.
                        if (topRakeSegment.StartPoint.X.IsGreaterThan(p0_obstructionWall.X, Units.ToleranceDistance))
                        {
                            Point3D topRakePoint = obstructingWall.GetPoint3DAtX(topRakeSegment.StartPoint.X, true, true, true);
                            if (topRakePoint.Z.IsGreaterThan(obstructingEntityMaxHeight, Units.ToleranceDistance))
                            {
                                obstructingEntityMaxHeight = topRakePoint.Z;
                            }

                            if (topRakeSegment.EndPoint.X.IsGreaterThan(p1_obstructionWall.X, Units.ToleranceDistance))
                            {
                                break;
                            }

                            topRakePoint = obstructingWall.GetPoint3DAtX(topRakeSegment.EndPoint.X, true, true, true);
                            if (topRakePoint.Z.IsGreaterThan(obstructingEntityMaxHeight, Units.ToleranceDistance))
                            {
                                obstructingEntityMaxHeight = topRakePoint.Z;
                            }
                        }
                    }

                    // The wall's span is projected back onto the line and clipped to the geometric
                    // segment; a zero-length overlap adds nothing.
                    LineSeg obstructionLineAdjacentToGeomLineSeg = new LineSeg(geomLineEq.Project(p0), geomLineEq.Project(p1));
                    LineSeg adjacentLineSegment;
                    geometricLineSeg.Overlap(obstructionLineAdjacentToGeomLineSeg, Units.ToleranceDistance, out adjacentLineSegment);
                    if (adjacentLineSegment.Length().IsNotZero(Units.ToleranceDistance))
                    {
                        LineSeg pitchLine = new LineSeg(roofPlane.TagBaseLineSeg.MidPoint, roofPlane.TagPolyPt);
                        // The direction defaults to the roof pitch line. When a line through the
                        // wall centre, parallel to the geometric line, is also parallel to the
                        // pitch line, a segment from p0 running square to that direction through
                        // refPoint's parallel replaces it.
                        LineEq eqLineToUse = new LineEq(geomLineEq.ParallelPoint(obstructionWallLines.Centre()));
                        if (eqLineToUse.IsParallel(new LineEq(pitchLine)))
                        {
                            pitchLine = new LineSeg(eqLineToUse.ParallelPoint(refPoint).Project(p0), p0);
                        }

                        geometricLineLoadObstructions.Add(new GeometricLineLoadObstruction(LoadObstructionType.Parapet, new List<IEntity>() { obstructingWall }, adjacentLineSegment, minDist, obstructingEntityMaxHeight, pitchLine));
                    }
                }
            }
        }

        /// <summary>
        /// A wall is a candidate when either end of any top rake segment, lifted to 3D on the wall,
        /// passes IsWallTopPointNearEnvelope. Null arguments give false, as does a wall with no
        /// rake segments.
        /// </summary>
        private static bool IsCandidateLoadObstructionWall(Polygon3DImmutable envelopePolygon, float minHeight, IWall candidateWall)
        {
            if (envelopePolygon == null || candidateWall == null)
                return false;

            PolygonN envelopePoly2D = new PolygonN(envelopePolygon);
            foreach (LineSeg topRakeSegment in candidateWall.TopRakeSegments)
            {
                Point3D rakeStartPoint = candidateWall.GetPoint3DAtX(topRakeSegment.StartPoint.X, true, true, true);
                Point3D rakeEndPoint = candidateWall.GetPoint3DAtX(topRakeSegment.EndPoint.X, true, true, true);
                LineSeg wallTopSeg = new LineSeg(rakeStartPoint.Point2D(), rakeEndPoint.Point2D());

                if (IsWallTopPointNearEnvelope(envelopePolygon, envelopePoly2D, rakeStartPoint, wallTopSeg))
                    return true;

                if (IsWallTopPointNearEnvelope(envelopePolygon, envelopePoly2D, rakeEndPoint, wallTopSeg))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A wall top point counts only if it is higher than the envelope's lowest vertex and above
        /// the envelope plane. It is then near when the envelope side closest to it in plan is
        /// within the 600 mm tolerance, or when the whole top segment comes within that distance of
        /// that side.
        /// </summary>
        private static bool IsWallTopPointNearEnvelope(Polygon3DImmutable envelopePolygon, PolygonN envelopePoly2D, Point3D wallTopPoint, LineSeg wallTopSeg)
        {
            if (wallTopPoint.Z.IsGreaterThan(envelopePolygon.MinZ(), Units.ToleranceDistance) == false)
                return false;

            if (envelopePolygon.Plane.IsPointAbove(wallTopPoint, Units.ToleranceDistance) == false)
                return false;

            FPoint wallTopPoint2D = wallTopPoint.Point2D();
            int closestSideIndex = -1;
            if (envelopePoly2D.ClosestSideToPoint(wallTopPoint2D, out closestSideIndex).Distance(wallTopPoint2D).IsLessThanOrEqual(_loadObstructionProximityTolerance, Units.ToleranceDistance))
                return true;

            // The segment test catches a wall top that runs past the envelope even though its end
            // point is farther away than the tolerance.
            return closestSideIndex > -1 && wallTopSeg.Distance(envelopePoly2D.Side(closestSideIndex)).IsLessThanOrEqual(_loadObstructionProximityTolerance, Units.ToleranceDistance);
        }

        /// <summary>
        /// Only a cut plane pitched at least 10 degrees can obstruct. A non-vertical plane must
        /// start less than one foot above minHeight: a plane starting 0.5 ft above passes, one at 1
        /// ft does not. Vertical planes skip this height test. Finally, some cut point above the
        /// envelope plane must have the cut polygon come within 600 mm of the envelope side nearest
        /// that point.
        /// </summary>
        private static bool IsCandidateLoadObstructionPlane(Polygon3DImmutable envelopePolygon, float minHeight, IPlane candidatePlane)
        {
            if (envelopePolygon == null || candidatePlane == null || !candidatePlane.IsCut)
                return false;

            if (Math.Abs(candidatePlane.Pitch).IsLessThan(UnitsFactory.DefaultInstance.AngleToInternal(10.0f, Units.AngleUnits.Degrees), Units.ToleranceAngle))
                return false;

            if (!candidatePlane.IsVertical)
            {
                float heightAboveEnvelope = candidatePlane.CutPlanePoly.MinZ() - minHeight;
                float maxHeightAboveEnvelope = UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.Feet);
                if (heightAboveEnvelope.IsGreaterThanOrEqual(maxHeightAboveEnvelope, Units.ToleranceDistance))
                    return false;
            }

            PolygonN envelopePoly2D = new PolygonN(envelopePolygon);
            foreach (Point3D cutPoint in candidatePlane.CutPlanePoly)
            {
                if (envelopePolygon.Plane.IsPointAbove(cutPoint, Units.ToleranceDistance))
                {
                    FPoint cutPoint2D = cutPoint.Point2D();
                    int closestSideIndex;
                    LineSeg closestSide = envelopePoly2D.ClosestSideToPoint(cutPoint2D, out closestSideIndex);
                    // The cut polygon's closest point to that envelope side, not the cut point
                    // itself, is measured, so a plane edge reaching toward the envelope counts.
                    FPoint closestPoint = candidatePlane.Get2DCutPlanePoly().ClosestPoint(closestSide);
                    if (closestSide.Distance(closestPoint).IsLessThanOrEqual(_loadObstructionProximityTolerance, Units.ToleranceDistance))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A mutable record built while searching beside one geometric line.
        /// IdentifyGeometricLineLoadObstructions rewrites Segment and MaxHeight when merging and
        /// adds entities without duplicates.
        /// </summary>
        private class GeometricLineLoadObstruction : IGeometriLineLoadObstruction
        {
            private LoadObstructionType _loadObstructionType;
            private List<IEntity> _loadObstructionEntities;
            private LineSeg _loadObstructionSegment;
            private float _distanceToGeometricLine;
            private float _maxHeight;
            private LineSeg _directionLine;

            public LoadObstructionType TypeOfLoadObstruction
            {
                get { return _loadObstructionType; }
            }

            public IEnumerable<IEntity> Entities
            {
                get { return _loadObstructionEntities; }
            }

            public void AddEntities(IEnumerable<IEntity> entities)
            {
                foreach (IEntity entity in entities)
                {
                    _loadObstructionEntities.AddUnique(entity);
                }
            }

            public LineSeg Segment
            {
                get { return _loadObstructionSegment; }
                set { _loadObstructionSegment = value; }
            }

            public float DistanceToGeometricLine
            {
                get { return _distanceToGeometricLine; }
            }

            public float MaxHeight
            {
                get { return _maxHeight; }
                set { _maxHeight = value; }
            }

            public LineSeg DirectionLine
            {
                get { return _directionLine; }
                set { _directionLine = value; }
            }

            public GeometricLineLoadObstruction(LoadObstructionType typeOfLoadObstruction, IEnumerable<IEntity> loadObstructionEntities, LineSeg loadObstructionSegment, float distanceToGeometricLine, float maxHeight, LineSeg directionLine)
            {
                _loadObstructionType = typeOfLoadObstruction;
                // The entity sequence is copied into a new list, so AddEntities never changes the
                // caller's collection.
                _loadObstructionEntities = new List<IEntity>(loadObstructionEntities);
                _loadObstructionSegment = loadObstructionSegment;
                _distanceToGeometricLine = distanceToGeometricLine;
                _maxHeight = maxHeight;
                _directionLine = directionLine;
            }
        }

        /// <summary>
        /// Grows one outline from the largest hole cut polygon by unioning the other holes into it,
        /// pass after pass, until a pass joins nothing. A hole whose union with the outline gives
        /// anything other than one polygon stays out, and its own polygon is added to the result.
        /// The final outline is added last. Seeding with the largest hole means the smaller holes
        /// join it rather than each other.
        /// </summary>
        private static List<PolygonN> FormShadowPolygon(HashSet<IHoleInPlane> system)
        {
            HashSet<IHoleInPlane> used = new HashSet<IHoleInPlane>();
            IHoleInPlane biggest = null;
            float size = 0;

            List<PolygonN> willAreaSingulgariThingy = new List<PolygonN>();
            //Find the biggest
            foreach (IHoleInPlane hole in system)
            {
                // Holes are compared by plan area, so the largest footprint becomes the seed.
                float newSize = new PolygonN(hole.HoleCutPolygon).Area();
                if (newSize > size)
                {
                    biggest = hole;
                    size = newSize;
                }
            }
            PolygonN iDontKnowWhatImDoing = new PolygonN(biggest.HoleCutPolygon);
            used.Add(biggest);
            while (true)
            {
                bool changed = false;
                foreach (IHoleInPlane hole in system)
                {
                    if (!used.Contains(hole))
                    {
                        PolygonN poly = new PolygonN(hole.HoleCutPolygon);
                        // Snapping the hole's vertices onto the outline first lets edges that
                        // differ only within tolerance meet exactly before the union.
                        PreparePolygonsForUnion(iDontKnowWhatImDoing, poly, Units.ToleranceDistance);
                        ArrayList combinationOfIDontKnowWhatImDoingWithTheNextEntity = PolygonN.Union(iDontKnowWhatImDoing, poly, false);
                        // A single result means the hole touched or overlapped the outline and
                        // joined it.
                        if (combinationOfIDontKnowWhatImDoingWithTheNextEntity.Count == 1)
                        {
                            iDontKnowWhatImDoing = ((PolygonN)combinationOfIDontKnowWhatImDoingWithTheNextEntity[0]).CleanUp(Units.ToleranceDistance);
                            if (!InvalidPolygon(iDontKnowWhatImDoing))
                            {
                                used.Add(hole);
                                changed = true;
                            }
                        }
                        else
                        {
                            willAreaSingulgariThingy.Add(poly);
                        }
                    }
                }
                // The loop ends only after a full pass in which no hole joined the outline.
                if (!changed) break;
            }
            willAreaSingulgariThingy.Add(iDontKnowWhatImDoing);
            return willAreaSingulgariThingy;
        }

        /// <summary>
        /// Moves polygon2's vertices in place onto polygon1. A vertex within polyTol of a polygon1
        /// vertex takes that vertex; one within polyTol of the infinite line through a polygon1
        /// edge is projected onto that line. polygon1 is never changed. Edges are taken in order,
        /// the last wrapping to the first vertex, and a later edge may move a vertex again.
        /// </summary>
        private static void PreparePolygonsForUnion(PolygonN polygon1, PolygonN polygon2, float polyTol)
        {
            if ((polygon1 == null) || (polygon2 == null))
                return;

            for (int i = 0; i < polygon1.NumPoints; i++)
            {
                int oldY = i == polygon1.NumPoints - 1 ? 0 : i + 1;
                LineEq lineEq = new LineEq(polygon1.Points[i], polygon1.Points[oldY]);
                for (int j = 0; j < polygon2.NumPoints; j++)
                {
                    if (polygon1.Points[i].Equal(polygon2.Points[j], polyTol))
                    {
                        polygon2[j] = polygon1[i];
                    }
                    else if (lineEq.Distance(polygon2.Points[j]) < polyTol)
                    {
                        polygon2.Points[j] = lineEq.Project(polygon2.Points[j]);
                    }
                }
            }
        }

        /// <summary>
        /// The decking outline, minus the confirmed overhangs and minus the ceiling shadows, is
        /// split into simple pieces. Each piece becomes an internal pressure polygon lying on the
        /// roof plane lowered by the drawing projection offset, owned by plane.Deck.
        /// </summary>
        private void CreateRoofPlaneInternalEnvelopes(
            IHaveRoofDecking plane,
            HashSet<IStructural> supportStructurals,
            IList<PolygonN> goodOverhangs,
            List<IInternalEnvelopePolygon> internalList,
            IList<PolygonN> ceilingShadows)
        {

            IList<PolygonN> nextOverhangOutline = new List<PolygonN>();

            PolygonN roofOutline = ((IPlane)plane).DeckingPlanPolygon;

            PolygonN.AdjustVertexForCliping(roofOutline, Units.ToleranceDistance);

            foreach (PolygonN good in RemoveMultiplePolygons(roofOutline, goodOverhangs))
            {
                // Pieces with an area of at most 0.001 are ignored.
                if (good.Area() <= 0.001f)
                    continue;

                // A null collinear clean-up drops the piece; otherwise it is adjusted before the
                // shadow subtraction.
                PolygonN newGood = good.RemoveCollinearPoints(Units.ToleranceDistance, false);
                if (newGood == null)
                {
                    continue;
                }

                PolygonN.AdjustVertexForCliping(newGood, Units.ToleranceDistance);

                nextOverhangOutline.Add(newGood);
            }

            foreach (PolygonN supportOutline in nextOverhangOutline)
            {

                PolygonN adjustedSupportOutline = new PolygonN(supportOutline);

                if (adjustedSupportOutline == null)
                    continue;

                // Areas under a ceiling shadow are removed, since those ceiling decks receive
                // their own internal polygons from CreateCeilingPlanesInternalEnvelopes.
                foreach (PolygonN dodgyOutline in RemoveMultiplePolygons(adjustedSupportOutline, ceilingShadows))
                {
                    // Each remainder is split again, so only simple polygons reach the factory.
                    List<PolygonN> dodgyOutlines = dodgyOutline.BreakToSimplePolygons(Units.ToleranceDistance);

                    foreach (PolygonN uncheckedPolygon in dodgyOutlines)
                    {
                        PolygonN checkedUnionPolygon = uncheckedPolygon.RemoveCollinearPoints(Units.ToleranceDistance, false);
                        if (InvalidPolygon(checkedUnionPolygon))
                            continue;

                        //convert the 2D cut plane polygon into 3D points
                        Point3D[] slicePoly = OffsetZ(plane.PlaneEqn.ProjectPointsVertically(checkedUnionPolygon.Points));

                        //create the internal pressure polygon
                        IInternalEnvelopePolygon newinternalPoly;
                        // The lowered 3D polygon is built from the cleaned plan piece, projected
                        // vertically onto the roof plane.
                        BuildingEnvelopePolygonFactory.CreateInternalPressurePolygon(
                            out newinternalPoly,
                            slicePoly,
                            plane.Deck);

                        internalList.Add(newinternalPoly);

                    }
                }
            }
        }

        /// <summary>
        /// Lowers every point by ProjectionOffset and writes the results back into the given array,
        /// which is also returned.
        /// </summary>
        private static Point3D[] OffsetZ(Point3D[] cutPlanePoly)
        {
            for (int i = 0; i < cutPlanePoly.Length; i++)
                cutPlanePoly[i] = cutPlanePoly[i].Translation(0, 0, -DefaultConstants.Drawing3D.ProjectionOffset);

            return cutPlanePoly;
        }

        /// <summary>
        /// Sums Area() over the list; RemovePolygons uses it to ignore clip results with negligible
        /// area.
        /// </summary>
        private static float SumArea(ArrayList polygons)
        {
            float totalArea = 0f;
            foreach (PolygonN polygon in polygons)
            {
                totalArea += polygon.Area();
            }
            return totalArea;
        }

        /// <summary>
        /// For each support polygon vertex, two heights go into one array: the cutting plane's Z
        /// there, and that value plus verticalDrop, the deck level above it. A vertex where the
        /// cutting plane is at 2.7, with a drop of 0.3, adds 2.7 and 3.0.
        /// </summary>
        private static void AddOverhangIntersectionHeights(IList<BuildingPolygon> supportBuildingPolys, Plane3D overhangPlane, float verticalDrop, ArrayList heightArrays)
        {
            foreach (BuildingPolygon overhangSupportPoly in supportBuildingPolys)
            {
                PolygonN supportPoly = overhangSupportPoly.Poly;
                float[] heights = new float[2 * supportPoly.NumPoints];
                for (int k = 0; k < supportPoly.NumPoints; k++)
                {
                    heights[2 * k] = overhangPlane.ZatXYonPlane(supportPoly[k].X, supportPoly[k].Y);
                    heights[2 * k + 1] = heights[2 * k] + verticalDrop;
                }
                heightArrays.Add(heights);
            }
        }

        /// <summary>
        /// Returns null when the holder has no deck. The depth is the larger of
        /// DefaultOverhangDepth and the top chord depth of every truss bearing on the deck whose
        /// supporter is an IRoofSupport, plus OverhangAdjustmentDepth.
        /// </summary>
        private static Plane3D GetOverhangCuttingPlane(IHaveRoofDecking roofPlane, BearingsCollection bearings)
        {
            Plane3D overhangPlane = null;
            IStructural theDecking = roofPlane.Deck;
            if (theDecking != null)
            {
                // Attempt to discover overhanging support depth.  If no direct support exists, use the default depth.
                float overhangDepth = BuildingEnvelopeAnalyzer.DefaultOverhangDepth;
				
                // Only truss bearings on this deck are considered; other supporters cannot raise
                // the depth.
                BearingsCollection bearingsCollection = bearings.Filter(BearingFilter.Truss, theDecking, false);
                foreach (IBearing eachBearing in bearingsCollection)
                {
                    IRoofSupport roofSupport = eachBearing.ISupporter as IRoofSupport;
                    if (roofSupport != null)
                    {
                        overhangDepth = Math.Max(overhangDepth, roofSupport.TopChordDepth);
                    }
                }

                // Drop overhang cutting plane below top chord depth 
                float finalOverhangDepth = overhangDepth + BuildingEnvelopeAnalyzer.OverhangAdjustmentDepth;
                Plane3D planeTop = roofPlane.PlaneEqn;
                // Z on the plane is -(Ax + By + D) / C, so raising D lowers the plane when C is
                // positive, and lowering D does so when C is negative. For z = 3 written as (0, 0,
                // 1, -3), a depth of 0.5 gives D = -2.5 and z = 2.5; written as (0, 0, -1, 3), D
                // becomes 2.5 and again z = 2.5.
                if (planeTop.C > 0.0f)
                {
                    overhangPlane = new Plane3D(planeTop.A, planeTop.B, planeTop.C, planeTop.D + finalOverhangDepth);
                }
                else
                {
                    overhangPlane = new Plane3D(planeTop.A, planeTop.B, planeTop.C, planeTop.D - finalOverhangDepth);
                }
            }

            return overhangPlane;
        }

        /// <summary>
        /// The deck plan is grown by one inch, or used as is when Expand fails, and it also serves
        /// as the clip polygon for the slices. A structural counts when its height range meets the
        /// band from the deck bottom less verticalDrop up to the deck top, and its plan overlaps
        /// the grown deck. Northlight decking and beams running along an overhang edge are left
        /// out.
        /// </summary>
        private IList<BuildingPolygon> GetOverhangSupportPolygons(IJob job, IStructural theDecking, PolygonN roofPoly, IHaveRoofDecking plane,
            Plane3D overhangPlane, float verticalDrop, EntityCollection structurals, Hashtable specialSurfaces, ref ArrayList overhangLineSegs, bool createScripts)
        {
            PolygonN decking;
            if (roofPoly.Expand(Units.TolInchToInternal, out decking) == false)
            {
                decking = roofPoly;
            }
            float topHeight = theDecking.TopHeight;
            // The lower bound of the band reaches down to the cutting plane level below the deck's
            // underside.
            float deckUnderlineBottom = theDecking.BottomHeight - verticalDrop;

            EntityCollection overhangSupportCandidates = new EntityCollection();

            foreach (IStructural candidateIStructural in structurals)
            {
                // Include structurals from the building slice (above deck underline and below deck surface)
                // that at least partially under the plan view of the deck
                if (!(deckUnderlineBottom > candidateIStructural.TopHeight) 
                    && !(topHeight < candidateIStructural.BottomHeight) 
                    && decking.Overlaps(candidateIStructural.PlanPolygon))
                {

                    // The logic for 'if' is: IF
                    // -- The candidate is not a roof decking
                    // -- OR
                    // -- The candidate IS a decking AND NOT a northlight

                    if (!(candidateIStructural is IRoofDecking) || !(((IRoofDecking)candidateIStructural).Plane.IsNorthlightPlane))
                    {
                        // Ignore any supports parallel to the overhang edges
                        if (IgnoreOverhangSupportBeam(candidateIStructural, overhangPlane, overhangLineSegs) == false)
                        {
                            overhangSupportCandidates.Add(candidateIStructural);
                        }

                    }
                }
            }


            // The cut uses the inclined overhang plane instead of a horizontal one, and the holder
            // is passed as the plane for special-surface handling.
            return GetStructuralSlicesPolygon(job, (IPlane)plane, overhangPlane, overhangSupportCandidates, specialSurfaces,
                new Dictionary<IStructural, ContactSurfaceCollection>(), decking, ref overhangLineSegs, createScripts);
        }

        /// <summary>
        /// Only beams can be ignored. A beam is ignored when the point above its plan centre, at
        /// its top height, is within 500 mm of the cutting plane, and any of its plan sides is
        /// parallel to an overhang line and less than 100 mm from it.
        /// </summary>
        private static bool IgnoreOverhangSupportBeam(IStructural structural, Plane3D overhangPlane, ArrayList overhangLineSegs)
        {
            bool isBeam = structural.StructureType == StructuralType.Beam;
            if (isBeam == false)
                return false;

            float verticalTol = UnitsFactory.DefaultInstance.DistanceToInternal(500f, Units.LengthUnits.MM);
            //only ignore beams close to the overhang plane (from a vertical perspective)
            Point3D beamTopCentre = new Point3D(structural.PlanPolygon.Centre(), structural.TopHeight);
            if (Math.Abs(overhangPlane.Distance(beamTopCentre)) > verticalTol)
                return false;

            var overhangs = overhangLineSegs.Cast<LineSeg>();
            float horizontalTol = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.MM);
            return structural.PlanPolygon.Sides.Any(beamSide => overhangs.Any(overhang => beamSide.IsParallel(overhang) && overhang.Distance(beamSide) < horizontalTol));
        }

        /// <summary>
        /// Line type j describes polygon edge j, so each jack or gable raked overhang edge is added
        /// in plan. A level edge adds one height and a sloping edge adds two, each lowered by
        /// verticalDrop to the cutting plane. An edge at Z 4.0 with a drop of 0.3 adds 3.7.
        /// </summary>
        private static ArrayList GatherOverhangLineSegments(IRoofEnvelopePolygon roofEnvelope, float verticalDrop, ArrayList heightArrays)
        {
            ArrayList overhangLineSegs = new ArrayList();
            for (int j = 0; j < roofEnvelope.LineTypes.Length; j++)
            {
                RoofLineType lineType = roofEnvelope.LineTypes[j];
                if (lineType == RoofLineType.JackOverhang || lineType == RoofLineType.GableRakedOverhang)
                {
                    LineSeg3D theEdge = roofEnvelope.Polygon.GetEdge(j);
                    if (theEdge != null)
                    {
                        LineSeg edge2d = new LineSeg(theEdge[0].Point2D(), theEdge[1].Point2D());
                        overhangLineSegs.Add(edge2d);

                        // The level test is exact equality, so ends differing by any amount add
                        // two heights.
                        if (theEdge[0].Z == theEdge[1].Z)
                        {
                            heightArrays.Add(new float[] { theEdge[0].Z - verticalDrop });
                        }
                        else
                        {
                            heightArrays.Add(new float[] { theEdge[0].Z - verticalDrop, theEdge[1].Z - verticalDrop });
                        }
                    }
                }
            }
            return overhangLineSegs;
        }

        /// <summary>
        /// Removes from overhangLineSegs every part overlapped by a side of a structural slice, so
        /// the remaining parts are those no slice side covers. A null list, as passed by horizontal
        /// slicing, is left alone, and the loop stops once the list is empty.
        /// </summary>
        private static void UpdateOverhangLineSegments(IList<EntityPolygon> entityPolygons, ref ArrayList overhangLineSegs)
        {
            if (overhangLineSegs != null)
            {
                for (int j = 0; j < entityPolygons.Count && overhangLineSegs.Count > 0; j++)
                {
                    PolygonN poly = entityPolygons[j].Poly;
                    for (int k = 0; k < poly.NumPoints; k++)
                    {
                        LineSeg seg = poly.Side(k);
                        // The helper returns a new list, which is why the argument is passed by
                        // ref.
                        overhangLineSegs = seg.RemoveOverlapFromSegmentList(overhangLineSegs, Units.ToleranceDistance);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when some side overlaps some overhang line by more than
        /// overhangOverlapTolerance and by more than half that side's length. A side 4 long
        /// overlapping by 2.5 passes; one overlapping by 1.5 does not.
        /// </summary>
        private static bool ConfirmPolyContainsOverhangLine(PolygonN overhangCandidate, ArrayList overhangLineSegs, float overhangOverlapTolerance)
        {
            for (int j = 0; j < overhangCandidate.NumPoints; j++)
            {
                LineSeg candLine = overhangCandidate.Side(j);
                foreach (LineSeg overhangLine in overhangLineSegs)
                {
                    LineSeg overlapSeg;
                    if (candLine.Overlap(overhangLine, Units.ToleranceDistance, out overlapSeg))
                    {
                        float lengthOverlapSeg = overlapSeg.Length();
                        if (lengthOverlapSeg > overhangOverlapTolerance)
                        {
                            if (lengthOverlapSeg > candLine.Length() * 0.5f)
                            {
                                return true;       //check if this is the overhang
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a prism between the two planes over the cleaned plan polygon, in a fixed order
        /// that GetOverhangEdgeIntersection relies on. First come the N vertical edges, edge i
        /// running from top vertex i down to bottom vertex i. Then, for each side i, its top edge
        /// sits at N + 2i and its bottom edge at N + 2i + 1. A square gives twelve edges: verticals
        /// 0 to 3, side 0 at 4 and 5, side 1 at 6 and 7. An invalid cleaned polygon gives null.
        /// </summary>
        private static LineSeg3DCollection CreateOverhangVolumeEdges(Plane3D planeTop, Plane3D planeBtm, PolygonN poly)
        {
            LineSeg3DCollection overhangEdges = null;

            poly = poly.CleanUp(Units.ToleranceDistance);
            if (InvalidPolygon(poly))
                return null;

            int numPts = poly.NumPoints;
            overhangEdges = new LineSeg3DCollection();
            Point3DArray pts1 = new Point3DArray();
            Point3DArray pts2 = new Point3DArray();
            for (int j = 0; j < numPts; j++)
            {
                pts1.Add(planeTop.ProjectPointVertically(poly[j]));
                pts2.Add(planeBtm.ProjectPointVertically(poly[j]));
                overhangEdges.Add(new LineSeg3D(pts1[j], pts2[j]));
            }
            for (int j = 0; j < numPts; j++)
            {
                // The last side wraps from vertex N - 1 back to vertex 0.
                int k = j + 1 == numPts ? 0 : j + 1;
                overhangEdges.Add(new LineSeg3D(pts1[j], pts1[k]));
                overhangEdges.Add(new LineSeg3D(pts2[j], pts2[k]));
            }
            return overhangEdges;
        }

        #endregion

        /// <summary>
        /// Sloped planes can always carry a structure overhang; ceiling planes only in the Florida
        /// configuration.
        /// </summary>
        private static bool IsValidPlaneTypeForOverhangSupport(IPlane thePlane)
        {
            if (thePlane.Properties.Type == PlaneType.Sloped)
                return true;

            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Florida))
            {
                if (thePlane.Properties.Type == PlaneType.Ceiling)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Handles one cut against the cut above it. Areas present above but absent now become
        /// structure overhang candidates. When this cut is empty, all of the previous slices are
        /// candidates; otherwise it is what remains of each previous slice after subtracting the
        /// current slices, with pieces under MinAreaOfEnvelopePolygon dropped. The supporting edges
        /// of the current slices then extend or open vertical line sets, and sets not extended are
        /// closed into verticals. Finally the current cut becomes the previous one; when both cuts
        /// are empty, the early return leaves everything unchanged.
        /// </summary>
        private void CreateVerticalHorizontalAndOverhangEnvelopePolygons(IJobPortalEx jobPortal,
            ref IList<BuildingPolygon> prevSlices,
            ref float prevSliceHeight,
            IList<BuildingPolygon> slices,
            float sliceHeight,
            IList<IVerticalEnvelopePolygon> verticalList,
            IList<IStructureOverhangEnvelopePolygon> structureOverhangList,
            IList<IHorizontalEnvelopePolygon> horizontalList,
            IList<IInternalVerticalEnvelopePolygon> internalVerticalList,
            ArrayList openVerticalSets,
            IPlaneHoleData planeHoleMakerDataData)
        {
            bool previousIsEmpty = prevSlices == null || prevSlices.Count == 0;
            bool currentIsEmpty = slices == null || slices.Count == 0;
            if (previousIsEmpty && currentIsEmpty)
            {
                return;
            }
            if (!previousIsEmpty)
            {
                float prevHeight = prevSliceHeight;
                if (currentIsEmpty && prevSlices != null)
                {
                    foreach (BuildingPolygon prevSlice in prevSlices)
                    {
                        PolygonN prevPoly = new PolygonN(prevSlice.Poly);
                        List<Tuple<PolygonN, EntityCollection>> newCandidates;
                        // The whole previous slice is the candidate here, with checkSideSupport
                        // false.
                        if (ValidOverhang(jobPortal, prevHeight, prevPoly, prevSlice, false, planeHoleMakerDataData, out newCandidates))
                        {
                            foreach (Tuple<PolygonN, EntityCollection> candidate in newCandidates)
                            {
                                PolygonN newCand = candidate.Item1;
                                EntityCollection supporter = candidate.Item2;
                                // The first supporter picks the branch. A roof decking gives an
                                // overhang on the decking plane, subject to its plane type;
                                // anything else gives a level overhang at the previous cut height,
                                // unless every supporter is a roof truss.
                                IRoofDecking roofDecking = supporter[0] as IRoofDecking;
                                if (roofDecking != null)
                                {
                                    IStructureOverhangEnvelopePolygon structureOverhang;
                                    if (IsValidPlaneTypeForOverhangSupport(roofDecking.Plane)
                                        && BuildingEnvelopePolygonFactory.CreateStructureOverhangPolygon(
                                            roofDecking.PlaneEqn, newCand, supporter, out structureOverhang))
                                    {
                                        structureOverhangList.Add(structureOverhang);
                                    }
                                }
                                else
                                {
                                    IStructureOverhangEnvelopePolygon structureOverhang;
                                    if (OnlyRoofTruss(supporter) == false 
                                        && BuildingEnvelopePolygonFactory.CreateStructureOverhangPolygon(
                                            newCand, prevHeight, supporter, out structureOverhang))
                                    {
                                        structureOverhangList.Add(structureOverhang);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The current cut, split into simple pieces, is subtracted from each previous
                    // slice.
                    IList<PolygonN> unionedTestAreaPolyList = new List<PolygonN>(); //this is the total slices area in the current slice;
                    foreach (BuildingPolygon buildingPoly in slices)
                    {
                        foreach (PolygonN simplifiedPoly in buildingPoly.Poly.BreakToSimplePolygons(Units.ToleranceDistance))
                        {
                            unionedTestAreaPolyList.Add(simplifiedPoly);
                        }
                    }

                    foreach (BuildingPolygon prevSlice in prevSlices)
                    {
                        PolygonN prevPoly = prevSlice.Poly;
                        foreach (PolygonN newPoly in RemoveMultiplePolygons(prevPoly, unionedTestAreaPolyList, true, BuildingEnvelopeAnalyzer.MinAreaOfEnvelopePolygon))
                        {
                            List<Tuple<PolygonN, EntityCollection>> newCandidates;
                            // Overhangs found this way sit at the height of the cut above, where
                            // the area still existed.
                            float height = prevHeight;
                            if (ValidOverhang(jobPortal, height, newPoly, prevSlice, true, planeHoleMakerDataData, out newCandidates))
                            {
                                foreach (Tuple<PolygonN, EntityCollection> candidate in newCandidates)
                                {
                                    PolygonN newCand = candidate.Item1;
                                    EntityCollection supporter = candidate.Item2;
                                    IRoofDecking roofDecking = supporter[0] as IRoofDecking;
                                    if (roofDecking != null)
                                    {
                                        IStructureOverhangEnvelopePolygon structureOverhang;
                                        if (IsValidPlaneTypeForOverhangSupport(roofDecking.Plane)
                                            && BuildingEnvelopePolygonFactory.CreateStructureOverhangPolygon(
                                                roofDecking.PlaneEqn, newCand, supporter, out structureOverhang))
                                        {
                                            structureOverhangList.Add(structureOverhang);
                                        }
                                    }
                                    else
                                    {
                                        IStructureOverhangEnvelopePolygon structureOverhang;
                                        if (OnlyRoofTruss(supporter) == false 
                                            && BuildingEnvelopePolygonFactory.CreateStructureOverhangPolygon(
                                                newCand, height, supporter, out structureOverhang))
                                        {
                                            structureOverhangList.Add(structureOverhang);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (slices != null)
            {
                //for each unique entity, build up a new construction line to build up a structural 
                //need to test along edge lines whether there is an overlap by combining the edges with a set of parallel lines but differing heights
                foreach (BuildingPolygon slice in slices)
                {
                    if (slice.ContainsStructurals)
                    {
                        // Each slice edge whose type provides structural support becomes a
                        // construction line at this cut height. It joins the first open set whose
                        // line contains both its ends within tolerance; otherwise it starts a new
                        // set.
                        for (int j = 0; j < slice.Size; j++)
                        {
                            if (BuildingEnvelopeAnalyzer.ProvidesStructuralSupport(slice.Type(j)))
                            {
                                VerticalPolyConstructionLine construction = new VerticalPolyConstructionLine(slice, j, sliceHeight);
                                LineSeg constructionSeg = construction.Segment;
                                bool addedToSet = false;
                                foreach (VerticalPolyConstructionLineCollection openLineSet in openVerticalSets)
                                {
                                    LineEq setLineEq = openLineSet.Line;
                                    if (setLineEq.IsPointOn(constructionSeg[0], Units.ToleranceDistance) && setLineEq.IsPointOn(constructionSeg[1], Units.ToleranceDistance))
                                    {
                                        openLineSet.Add(construction);
                                        addedToSet = true;
                                        break;
                                    }
                                }
                                if (!addedToSet)
                                {
                                    VerticalPolyConstructionLineCollection newSet = new VerticalPolyConstructionLineCollection(construction);
                                    openVerticalSets.Add(newSet);
                                }
                            }
                        }
                    }
                }
                // Construction lines made in this call carry sliceHeight, so a set whose
                // LastHeight differs exactly from sliceHeight is taken as not extended here and is
                // closed. Walking backward keeps RemoveAt from skipping sets.
                for (int i = openVerticalSets.Count - 1; i >= 0; i--)
                {
                    VerticalPolyConstructionLineCollection verticalSet = (VerticalPolyConstructionLineCollection)openVerticalSets[i];
                    if (verticalSet.LastHeight != sliceHeight)
                    {
                        openVerticalSets.RemoveAt(i);
                        CreateVerticals(verticalSet, verticalList, internalVerticalList);
                    }
                }
            }

            // The null or empty current cut is stored too, so the next call sees that nothing
            // existed here.
            prevSlices = slices;
            prevSliceHeight = sliceHeight;

        }

        /// <summary>
        /// Returns true when every entity is a roof truss, which includes an empty collection.
        /// </summary>
        private static bool OnlyRoofTruss(EntityCollection entities)
        {
            foreach (IEntity entity in entities)
            {
                if (!(entity is IRoofTruss))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Needs at least two construction lines. Lines are expressed in a frame along the first
        /// line, where X runs along that line and the second coordinate is height. Lines are
        /// grouped by height in the order given: set1 holds the first height, set2 the next. A
        /// third height first closes the band between set1 and set2 and then shifts down. Heights
        /// 10, 10, 8, 6 give the band 10 to 8 when 6 arrives, then the band 8 to 6 at the end.
        /// </summary>
        private static void CreateVerticals(VerticalPolyConstructionLineCollection verticalSet, IList<IVerticalEnvelopePolygon> verticalEnvelopePolyList, IList<IInternalVerticalEnvelopePolygon> internalVerticalEnvelopePolyList)
        {
            if (verticalSet.Count < 2)
            {
                return;
            }
            LineSeg baseLineSeg = verticalSet[0].Segment;
            float length = baseLineSeg.Length();
            // A first line shorter than tolerance cannot define the frame, so it is dropped and
            // the rest is retried. The recursion ends once fewer than two lines remain.
            if (length < Units.ToleranceDistance)
            {
                verticalSet.RemoveAt(0);
                CreateVerticals(verticalSet, verticalEnvelopePolyList, internalVerticalEnvelopePolyList);
                return;
            }
            float axisX = (baseLineSeg[1].X - baseLineSeg[0].X) / length;
            float axisY = (baseLineSeg[1].Y - baseLineSeg[0].Y) / length;
            // The frame's origin is the first line's start and its axis is the unit direction of
            // that line.
            PlanViewTransformer transformer = new PlanViewTransformer(baseLineSeg[0].X, baseLineSeg[0].Y, axisX, axisY);
            float hiTopHeight = float.PositiveInfinity;
            float loTopHeight = hiTopHeight;
            ArrayList set1TopHeightSegs = new ArrayList();
            ArrayList set2TopHeightSegs = new ArrayList();
            ArrayList polygons = new ArrayList();
            ArrayList entityCollections = new ArrayList();
            for (int i = 0; i < verticalSet.Count; i++)
            {
                float topHeight = verticalSet[i].Height;
                // Heights are compared exactly, so lines differing by any amount fall into
                // separate groups.
                if (float.IsInfinity(hiTopHeight) || hiTopHeight == topHeight)
                {
                    hiTopHeight = topHeight;
                    set1TopHeightSegs.Add(verticalSet[i]);
                }
                else if (float.IsInfinity(loTopHeight) || loTopHeight == topHeight)
                {
                    loTopHeight = topHeight;
                    set2TopHeightSegs.Add(verticalSet[i]);
                }
                else
                {
                    // A new height closes the band between the two current groups before the lower
                    // group becomes the upper one.
                    SetupVerticalPolygons(transformer, set1TopHeightSegs, set2TopHeightSegs, polygons, entityCollections);
                    hiTopHeight = loTopHeight;
                    set1TopHeightSegs = set2TopHeightSegs;
                    loTopHeight = topHeight;
                    set2TopHeightSegs = new ArrayList(); ;
                    set2TopHeightSegs.Add(verticalSet[i]);
                }
            }
            // The last pair of groups is closed here, since no further height arrives to trigger
            // it.
            SetupVerticalPolygons(transformer, set1TopHeightSegs, set2TopHeightSegs, polygons, entityCollections);

            //the vertical polygons are largely complete at this stage. Now only have to add tails to seal off faces where necessary.
            for (int i = 0; i < polygons.Count; i++)
            {
                //interim clean up
                PolygonN poly = ((PolygonN)polygons[i]);
                // Merged bands may have gathered collinear vertices; they are removed before the
                // height check.
                poly = poly.RemoveCollinearPoints(Units.ToleranceDistance, false);
                if (InvalidPolygon(poly))
                    continue;

                //minimum height check
                float minHeight = poly[0].Y;
                float maxHeight = poly[0].Y;
                for (int j = 1; j < poly.NumPoints; j++)
                {
                    float z = poly[j].Y;
                    if (z < minHeight)
                        minHeight = z;
                    if (z > maxHeight)
                        maxHeight = z;
                }
                // Y is height in this frame, so the spread of Y over the vertices is the polygon's
                // height. Bands shorter than MinHeightOfVerticalEnvelopePolygon are dropped.
                if (maxHeight - minHeight < BuildingEnvelopeAnalyzer.MinHeightOfVerticalEnvelopePolygon)
                    continue;

                //now we can finish the vertical polygon
                EntityCollection entities = (EntityCollection)entityCollections[i];
                // The same band feeds both the standard vertical list and the internal vertical
                // list.
                CreateStandardEnvelopeVerticals(poly, transformer, entities, verticalEnvelopePolyList);
                CreateInternalEnvelopeVerticals(poly, transformer, entities, internalVerticalEnvelopePolyList);
            }
            return;
        }

        /// <summary>
        /// Each simple piece is mapped back to 3D by placing frame X on the local x axis and height
        /// on z, then moving it through the transformer. Pieces the factory rejects are skipped.
        /// </summary>
        private static void CreateStandardEnvelopeVerticals(PolygonN poly, PlanViewTransformer transformer, EntityCollection entities, IList<IVerticalEnvelopePolygon> verticalEnvelopePolyList)
        {
            foreach (PolygonN transformedPoly in poly.BreakToSimplePolygons(Units.ToleranceDistance))
            {
                Point3DArray pts = new Point3DArray();
                foreach (FPoint pt in transformedPoly.Points)
                {
                    pts.Add(transformer.Move(new Point3D(pt.X, 0, pt.Y)));
                }
                pts = pts.RemoveCollinearPoints(Units.ToleranceDistance, 0);
                IVerticalEnvelopePolygon newPoly;
                if (BuildingEnvelopePolygonFactory.CreateVerticalPolygon(pts, entities, out newPoly))
                {
                    verticalEnvelopePolyList.Add(newPoly);
                }
            }
        }

        /// <summary>
        /// Uses the same mapping as the standard verticals, applied to the pieces that
        /// CreateInternalVerticalPolygons leaves.
        /// </summary>
        private static void CreateInternalEnvelopeVerticals(PolygonN poly, PlanViewTransformer transformer, EntityCollection entities, IList<IInternalVerticalEnvelopePolygon> internalVerticalEnvelopePolyList)
        {
            foreach (PolygonN internalPoly in CreateInternalVerticalPolygons(transformer, poly, entities))
            {
                foreach (PolygonN transformedPoly in internalPoly.BreakToSimplePolygons(Units.ToleranceDistance))
                {
                    Point3DArray pts = new Point3DArray();
                    for (int i = 0; i < transformedPoly.NumPoints; i++)
                    {
                        FPoint pt = transformedPoly[i];
                        pts.Add(transformer.Move(new Point3D(pt.X, 0, pt.Y)));
                    }
                    pts = pts.RemoveCollinearPoints(Units.ToleranceDistance, 0);
                    IInternalVerticalEnvelopePolygon newPoly;
                    if (BuildingEnvelopePolygonFactory.CreateInternalVerticalPolygon(pts, entities, out newPoly))
                    {
                        internalVerticalEnvelopePolyList.Add(newPoly);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the whole vertical polygon. Ceiling decks are considered only when the first
        /// entity's parent is an IPlane. Each non-permeable ceiling deck lying wholly at or below
        /// the plane's lowest cut point is tested. If one of its sides runs parallel to a roof
        /// decking edge within 150 mm, the polygon pieces are cut at that side's ends. When no deck
        /// qualifies, the input polygon is returned unchanged, so the internal vertical matches the
        /// standard one.
        /// </summary>
        private static List<PolygonN> CreateInternalVerticalPolygons(PlanViewTransformer transformer, PolygonN poly, EntityCollection entities)
        {
            float minimumStringerHeight = UnitsFactory.DefaultInstance.DistanceToInternal(150f, Units.LengthUnits.MM); // we wont create a tail smaller than this
            List<PolygonN> internalAndExternalPolys = new List<PolygonN>() { poly };

            if (entities != null && entities.Any())
            {
                IPlane plane = entities[0].Parent as IPlane;
                if (plane != null)
                {
                    foreach (IHoleInPlane ceiling in GetCeilingDeckWithoutWindPermeability(plane.ContainingJob))
                    {
                        // The ceiling must sit entirely at or below the lowest point of the
                        // plane's cut polygon.
                        if (plane.CutPlanePoly.MinZ().IsGreaterThanOrEqual(ceiling.HoleCutPolygon.MaxZ(),
                                Units.ToleranceDistance))
                        {
                            float minDist = float.MaxValue;
                            LineSeg closestPolyLine = new LineSeg();
                            // Finds the ceiling side with the smallest parallel distance to any
                            // non-degenerate roof decking edge. Sides not parallel to any edge are
                            // never chosen.
                            foreach (LineSeg ceilingLine in new PolygonN(ceiling.HoleCutPolygon).Sides)
                            {
                                LineEq ceilingLineEq = new LineEq(ceilingLine);
                                foreach (LineSeg roofEdge in plane.DeckingPlanPolygon.Sides)
                                {
                                    if (roofEdge.Length() > Units.ToleranceDistance)
                                    {
                                        LineEq roofeq = new LineEq(roofEdge);
                                        if (ceilingLineEq.IsParallel(roofeq, Units.ToleranceDistance))
                                        {
                                            float distance = ceilingLineEq.ParallelDist(roofeq);
                                            if (distance < minDist)
                                            {
                                                minDist = distance;
                                                closestPolyLine = ceilingLine;
                                            }
                                        }
                                    }
                                }
                            }

                            if (minDist <= minimumStringerHeight)
                            {
                                List<PolygonN> externalPolys = new List<PolygonN>();
                                for (int i = 0; i < internalAndExternalPolys.Count; i++)
                                {
                                    PolygonN externalPoly = internalAndExternalPolys[i];
                                    bool validClip = false;
                                    // The piece's first edge, moved into plan, is where the
                                    // perpendiculars through the ceiling side's ends are
                                    // intersected. The hits are then taken back into frame X.
                                    LineSeg closestPolyLine2d = new LineSeg(
                                            transformer.Move(new Point3D(externalPoly[0].X, 0, externalPoly[0].Y)).Point2D(),
                                            transformer.Move(new Point3D(externalPoly[1].X, 0, externalPoly[1].Y))
                                                .Point2D()
                                        );

                                    FPoint midPointClosestPolyLine = closestPolyLine.MidPoint;
                                    Point3D midPointClosestPolyLine3d = transformer.Reverse(new Point3D(midPointClosestPolyLine.X, midPointClosestPolyLine.Y, 0));
                                    // A line through two points with the same frame X is vertical
                                    // in the frame. The one through the ceiling side's midpoint
                                    // marks the part that is left out of externalPolys.
                                    LineEq isExteriorPolyIntersectMidPoint = new LineEq(new FPoint(midPointClosestPolyLine3d.X, 0), new FPoint(midPointClosestPolyLine3d.X, 100));

                                    LineEq perpEq = closestPolyLine.PerpendicularBisector();
                                    LineEq perpEqStart = perpEq.ParallelPoint(closestPolyLine.StartPoint);
                                    LineEq perpEqEnd = perpEq.ParallelPoint(closestPolyLine.EndPoint);
                                    FPoint start = new FPoint();
                                    FPoint end = new FPoint();
                                    if (perpEqStart.Intersect(closestPolyLine2d, ref start))
                                    {
                                        Point3D startPoint = transformer.Reverse(new Point3D(start.X, start.Y, 0));
                                        LineEq perpEqStart3d = new LineEq(new FPoint(startPoint.X, 0), new FPoint(startPoint.X, 100));

                                        ArrayList lines = externalPoly.BreakAlongLine(perpEqStart3d);
                                        foreach (PolygonN brokenLine in lines)
                                        {
                                            // After a cut, pieces crossing the midpoint line are
                                            // dropped, and the others are kept only if at least
                                            // 150 mm wide. Both end cuts add their pieces
                                            // separately.
                                            if (!brokenLine.IsLineIntersecting(isExteriorPolyIntersectMidPoint) &&
                                                (brokenLine.Right() - brokenLine.Left()) >= minimumStringerHeight)
                                            {
                                                externalPolys.Add(brokenLine);
                                            }
                                        }

                                        validClip = true;
                                    }
                                    if (perpEqEnd.Intersect(closestPolyLine2d, ref end))
                                    {
                                        Point3D endPoint = transformer.Reverse(new Point3D(end.X, end.Y, 0));
                                        LineEq perpEqEnd3d = new LineEq(new FPoint(endPoint.X, 0), new FPoint(endPoint.X, 100));

                                        ArrayList lines = externalPoly.BreakAlongLine(perpEqEnd3d);
                                        foreach (PolygonN brokenLine in lines)
                                        {
                                            if (brokenLine.IsLineIntersecting(isExteriorPolyIntersectMidPoint))
                                            {
                                                brokenLine.Right();
                                                brokenLine.Left();
                                            }
                                            else if ((brokenLine.Right() - brokenLine.Left()) >= minimumStringerHeight)
                                            {
                                                externalPolys.Add(brokenLine);
                                            }
                                        }

                                        validClip = true;
                                    }

                                    // A piece that was cut is replaced by the kept pieces. i steps
                                    // back after Remove, and the new pieces are appended only
                                    // after the loop, so this ceiling does not cut them again.
                                    if (validClip)
                                    {
                                        internalAndExternalPolys.Remove(externalPoly);
                                        i--;
                                    }
                                }

                                if (externalPolys.Any())
                                {
                                    internalAndExternalPolys.AddRange(externalPolys);
                                }
                            }
                        }
                    }
                }
            }

            return internalAndExternalPolys;
        }

        /// <summary>
        /// Pairs every line of the upper group with every line of the lower group. Each overlapping
        /// pair gives a band polygon that is merged into what has been built so far.
        /// </summary>
        private static void SetupVerticalPolygons(PlanViewTransformer transformer, ArrayList topHtSegs, ArrayList btmHtSegs, ArrayList polygons, ArrayList entityCollections)
        {
            for (int i = 0; i < topHtSegs.Count; i++)
            {
                VerticalPolyConstructionLine topHtSeg = (VerticalPolyConstructionLine)topHtSegs[i];
                for (int j = 0; j < btmHtSegs.Count; j++)
                {
                    VerticalPolyConstructionLine btmHtSeg = (VerticalPolyConstructionLine)btmHtSegs[j];
                    PolygonN poly;
                    EntityCollection entities;
                    if (ConstructVerticalPolygon(topHtSeg, btmHtSeg, transformer, out poly, out entities))
                    {
                        MergeVerticalConstructionPolys(polygons, entityCollections, poly, entities);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with null outputs when the construction segments do not overlap or either
        /// structural segment is missing.
        /// </summary>
        private static bool ConstructVerticalPolygon(VerticalPolyConstructionLine constructionLineTop, VerticalPolyConstructionLine constructionLineBtm, PlanViewTransformer transformer, out PolygonN poly, out EntityCollection entities)
        {
            LineSeg mergedSeg;
            if (constructionLineTop.Segment.Overlap(constructionLineBtm.Segment, Units.ToleranceDistance, out mergedSeg))
            {
                // Use structural segment instead of construction line because the transient cut delimiters do not
                // represent the actual given slice structural plane's base line segment.  They are just constructs used to 
                // help determine whether transitioning from one slice to the next results in an exposed vertical surface area.
                // By the time we get here, the min/max height test will have already been performed using the 
                // construction line's height.
                LineSeg topSeg = constructionLineTop.GetStructuralSegment();
                LineSeg btmSeg = constructionLineBtm.GetStructuralSegment();
                if (topSeg != null && btmSeg != null)
                {
                    topSeg = transformer.Reverse(topSeg);
                    btmSeg = transformer.Reverse(btmSeg);
                    // Corners are placed in the frame as (x along the line, height), one segment
                    // at each construction line's height.
                    FPoint topFrontPoint = new FPoint(topSeg[0].X, constructionLineTop.Height);
                    FPoint topBackPoint = new FPoint(topSeg[1].X, constructionLineTop.Height);
                    FPoint btmFrontPoint = new FPoint(btmSeg[1].X, constructionLineBtm.Height);
                    FPoint btmBackPoint = new FPoint(btmSeg[0].X, constructionLineBtm.Height);
                    FPoint intersection;
                    LineSeg sideSeg1 = new LineSeg(topBackPoint, btmFrontPoint);
                    // If the two end sides would cross, the bottom corners are swapped so the
                    // outline does not twist. With the top running X 0 to 10 at height h and the
                    // bottom running 10 to 0 at height l, the sides cross and the order becomes
                    // (0,h), (10,h), (10,l), (0,l).
                    if (sideSeg1.Intersect(new LineSeg(btmBackPoint, topFrontPoint), out intersection))
                    {
                        poly = new PolygonN(topFrontPoint, topBackPoint, btmBackPoint, btmFrontPoint);
                    }
                    else
                    {
                        poly = new PolygonN(topFrontPoint, topBackPoint, btmFrontPoint, btmBackPoint);
                    }
                    // The band belongs to the entities of both lines combined.
                    HashSet<IEntity> entsSet = constructionLineTop.Entities.ToHashSet();
                    entsSet.UnionWith(constructionLineBtm.Entities);
                    entities = new EntityCollection(entsSet);
                    return true;
                }
            }
            entities = null;
            poly = null;
            return false;
        }

        /// <summary>
        /// Folds poly into every stored polygon it can merge with into one simple polygon without a
        /// hole, scanning from the end. Each matched entry is removed and the combined result
        /// carries on; the result is then stored with its entities. The passed EntityCollection is
        /// cleared and refilled in place with the union, so the caller's collection object is
        /// changed.
        /// </summary>
        private static void MergeVerticalConstructionPolys(ArrayList polygons, ArrayList entityCollections, PolygonN poly, EntityCollection entities)
        {
            for (int i = polygons.Count - 1; i >= 0; i--)
            {
                PolygonN mergedPoly;
                if (MergePolygons((PolygonN)polygons[i], poly, false, false, Units.ToleranceDistance, out mergedPoly))
                {
                    EntityCollection otherEntities = (EntityCollection)entityCollections[i];
                    polygons.RemoveAt(i);
                    entityCollections.RemoveAt(i);
                    // Collinear points are removed with a hundredth of the tolerance. The merged
                    // polygon is kept as is if that removal leaves it invalid.
                    PolygonN polyNoCollinearPoints = mergedPoly.RemoveCollinearPoints(Units.ToleranceDistance / 100, false);
                    if (!InvalidPolygon(polyNoCollinearPoints))
                    {
                        poly = polyNoCollinearPoints;
                    }
                    else
                    {
                        poly = mergedPoly;
                    }
                    var mergedEntities = entities.ToHashSet();
                    mergedEntities.UnionWith(otherEntities);
                    entities.Clear();
                    entities.Add(mergedEntities.ToArray());
                }
            }
            polygons.Add(poly);
            entityCollections.Add(entities);
        }

        /// <summary>
        /// Looks for decks within 4 m above the cut that cover the candidate, recording their
        /// shadow outlines. If any deck was found, the shadows are subtracted and only the rest is
        /// checked for structural support in the slice; otherwise the whole candidate is checked.
        /// Returns true when either search produced a candidate.
        /// </summary>
        private static bool ValidOverhangSupport(IJobPortalEx jobPortal, float height, PolygonN originalPolygon, BuildingPolygon slice, bool checkSideSupport, IPlaneHoleData planeHoleMakerDataData, out List<Tuple<PolygonN, EntityCollection>> newCandidates)
        {
            newCandidates = new List<Tuple<PolygonN, EntityCollection>>();

            float maxDistanceForRoofPlaneSupport = UnitsFactory.DefaultInstance.DistanceToInternal(4f, Units.LengthUnits.Meters);

            var ceilingShadows = new List<PolygonN>();
            newCandidates.AddRange(FindSupportsForOverhang(jobPortal, height, originalPolygon, maxDistanceForRoofPlaneSupport, planeHoleMakerDataData, ceilingShadows));
            //now run through the external overhangs for shadows
            var remainingCandidatesPoly = new List<PolygonN>();
            if (newCandidates.Count > 0)
            {
                remainingCandidatesPoly = RemovePolygons(originalPolygon, ceilingShadows);
            }
            else
            {
                remainingCandidatesPoly.Add(originalPolygon);
            }
            // Structural supports are searched with the shadows known, so beams under a shadow are
            // not counted.
            newCandidates.AddRange(FindAdditionalOverhangSupports(slice, remainingCandidatesPoly, ceilingShadows));
            return newCandidates.Count > 0;
        }

        /// <summary>
        /// For each remaining piece, slice entities that can provide external ceiling support and
        /// overlap it are collected as supporters. A floor container contributes its inner
        /// structurals that overlap the piece, except fascia and giro. A beam contributes itself
        /// unless a ceiling shadow overlaps its slice polygon. Other types contribute nothing. A
        /// piece with supporters is split into simple pieces that all share one supporter
        /// collection.
        /// </summary>
        private static List<Tuple<PolygonN, EntityCollection>> FindAdditionalOverhangSupports(BuildingPolygon slice, IList<PolygonN> remainingCandidatesPoly, List<PolygonN> ceilingShadows)
        {
            List<Tuple<PolygonN, EntityCollection>> newCandidates = new List<Tuple<PolygonN, EntityCollection>>();
            foreach (PolygonN cand in remainingCandidatesPoly)
            {
                EntityCollection supportStructurals = new EntityCollection();
                foreach (EntityPolygon eer in slice.EntityPolysAll)
                {
                    IStructural structural = eer.Entity as IStructural;
                    if (structural != null && structural.CanProvideExternalCeilingSupport)
                    {
                        if (cand.Overlaps(eer.Poly))
                        {
                            // An entity already collected is not examined again for this piece.
                            if (supportStructurals.Contains(structural) == false)
                            {
                                IFloorContainer floorContainer = structural as IFloorContainer;
                                if (floorContainer != null)
                                {
                                    foreach (IStructural innerStructural in floorContainer.Entities.Filter<IStructural>(true))
                                    {
                                        if (innerStructural.StructureType != StructuralType.Fascia &&
                                            innerStructural.StructureType != StructuralType.Giro &&
                                            cand.Overlaps(innerStructural.PlanPolygon))
                                        {
                                            if (supportStructurals.Contains(innerStructural) == false)
                                            {
                                                supportStructurals.Add(innerStructural);
                                            }
                                        }
                                    }
                                }
                                else if (structural.StructureType == StructuralType.Beam)
                                {
                                    bool beamShadows = true;
                                    foreach (PolygonN shadowPoly in ceilingShadows)
                                    {
                                        if (shadowPoly.Overlaps(eer.Poly))
                                        {
                                            beamShadows = false;
                                            break;
                                        }
                                    }
                                    if (beamShadows)
                                    {
                                        supportStructurals.Add(structural);
                                    }
                                }
                            }
                        }
                    }
                }
                if (supportStructurals.Count != 0)
                {
                    foreach (PolygonN brokenupPolygon in cand.BreakToSimplePolygons(Units.ToleranceDistance))
                    {
                        newCandidates.Add(new Tuple<PolygonN, EntityCollection>(brokenupPolygon, supportStructurals));
                    }
                }
            }
            return newCandidates;
        }

        private static bool DoesPlaneHaveWindPermeableMaterial(IPlane parentPlane)
        {
            if (parentPlane.Properties.RoofMaterialProps.CeilingSupportedMaterial.WindPermeability)
            {
                return true;    
            }

            return false;
        }

        /// <summary>
        /// Removes from supporters, in place, each roof decking whose parent plane holds
        /// wind-permeable material, and adds the shadows of those decks to ceilingShadows. For each
        /// removed deck, every non-vertical cut roof decking in the job is clipped against the
        /// deck's hole polygon. Each clip piece becomes a candidate supported by that decking
        /// alone.
        /// </summary>
        private static List<Tuple<PolygonN, EntityCollection>> HandlePermeableDecking(IJobPortalEx jobPortal, HashSet<IHoleInPlane> supporters, List<PolygonN> ceilingShadows)
        {
            List<Tuple<PolygonN, EntityCollection>> newCandidates = new List<Tuple<PolygonN, EntityCollection>>();

            // Pull the planes that we identified as supporters which have wind permeable materials
            HashSet<IHoleInPlane> roofSupportersWithWindPermeability = new HashSet<IHoleInPlane>();
            foreach (IHoleInPlane supporter in supporters)
            {
                IRoofDecking roofDecking = supporter as IRoofDecking;
                if (roofDecking != null)
                {
                    IPlane roofDeckingSupporter = ((IEntity)roofDecking).Parent as IPlane;
                    if (roofDeckingSupporter != null && DoesPlaneHaveWindPermeableMaterial(roofDeckingSupporter))
                    {
                        roofSupportersWithWindPermeability.Add(supporter); // add it to our list to handle later
                    }
                }
            }

            // break up the supporters wind permeable areas into shadows
            if (roofSupportersWithWindPermeability.Any())
            {
                ceilingShadows.AddRange(FormShadowPolygon(roofSupportersWithWindPermeability));
            }

            // no need to create overhangs for the wind permeable areas since they will never exist
            // however since we have supporters which are over areas which are wind permeable, we need to create
            // overhangs above those areas not supported by said wind permeable areas
            foreach (IHoleInPlane hole in roofSupportersWithWindPermeability)
            {
                supporters.Remove(hole); // remove our wind permeable supporters as we want to process any SIBLINGS of this plane wind permeable plane (so we generate envelopes on any nonpermeable areas)

                // The list is taken from all roof deckings in the job, not only those in this
                // system.
                foreach (IRoofDecking sibling in new List<IRoofDecking>(jobPortal.Job.Entities.Filter<IRoofDecking>(true).Where(deck => deck.Plane.Properties.IsRoof && deck.Plane.IsCut)))
                {
                    IPlane siblingPlane = ((IEntity)sibling).Parent as IPlane;
                    if (siblingPlane != null && !siblingPlane.IsVertical)
                    {
                        PolygonN siblingsPlanPolygon = new PolygonN(sibling.PlanPolygon);
                        PolygonN holePolygon = new PolygonN(hole.HoleCutPolygon);

                        foreach (PolygonN unusedPolygons in PolygonN.GenericClip(siblingsPlanPolygon, holePolygon))
                        {
                            newCandidates.Add(new Tuple<PolygonN, EntityCollection>(unusedPolygons, new EntityCollection() { sibling }));
                        }
                    }
                }
            }
            
            return newCandidates;
        }

        /// <summary>
        /// Only deck systems with some deck within maxOffset above height over the candidate are
        /// used. In the Florida configuration, permeable decks are handled first and leave the set.
        /// The remaining decks add their shadow. Then the system key's tessellations and the cut
        /// plane polygons of the other decks are clipped to the candidate, and each simple clip
        /// piece becomes a candidate supported by that one deck. A null hole result gives no
        /// candidates.
        /// </summary>
        private static List<Tuple<PolygonN, EntityCollection>> FindSupportsForOverhang(IJobPortalEx jobPortal, float height, 
            PolygonN origPolygon, float maxOffset, IPlaneHoleData planeHoleMakerDataData,
            List<PolygonN> ceilingShadows)
        {
            List<Tuple<PolygonN, EntityCollection>> newCandidates = new List<Tuple<PolygonN, EntityCollection>>();

            if (planeHoleMakerDataData != null)
            {
                foreach (var child in planeHoleMakerDataData.ChildSystems)
                {
                    if (IsDecksAboveSlice(child.Value, origPolygon, height, maxOffset))
                    {
                        HashSet<IHoleInPlane> supporters = new HashSet<IHoleInPlane>(child.Value);

                        if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Florida))
                        {
                            newCandidates.AddRange(HandlePermeableDecking(jobPortal, supporters, ceilingShadows));
                        }

                        // If every supporter was permeable, no shadow or tessellation candidates
                        // are produced for this system.
                        if (supporters.Any())
                        {
                            ceilingShadows.AddRange(FormShadowPolygon(supporters));
                            IList<PolygonN> tesselations;
                            bool hasTeselations = planeHoleMakerDataData.ChildTessellations.TryGetValue(child.Key, out tesselations);

                            if (hasTeselations)
                            {
                                foreach (PolygonN polyn in tesselations)
                                {
                                    if (polyn.Overlaps(origPolygon))
                                    {
                                        foreach (PolygonN supportPoly in PolygonN.GenericClip(polyn, origPolygon))
                                        {
                                            List<Tuple<PolygonN, EntityCollection>> results = GenerateSimplePolygonCandidates(supportPoly, new EntityCollection() { child.Key });
                                            newCandidates.AddRange(results);
                                        }
                                    }
                                }
                            }

                            foreach (IHoleInPlane supporter in supporters)
                            {
                                IRoofDecking roofDecking = supporter as IRoofDecking;
                                if (roofDecking != null)
                                {
                                    // The key deck's cut polygon is used only when it had no
                                    // tessellations, since those already stand for it.
                                    if (!hasTeselations || roofDecking != child.Key)
                                    {
                                        PolygonN polyn = roofDecking.Plane.Get2DCutPlanePoly();
                                        if (polyn.Overlaps(origPolygon))
                                        {
                                            foreach (PolygonN supportPoly in PolygonN.GenericClip(polyn, origPolygon))
                                            {
                                                List<Tuple<PolygonN, EntityCollection>> results = GenerateSimplePolygonCandidates(supportPoly, new EntityCollection() { roofDecking });
                                                newCandidates.AddRange(results);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return newCandidates;
        }

        /// <summary>
        /// Repeatedly subtracts every shadow from the remaining pieces. A piece is differenced only
        /// when its clip with the shadow has a total area above 0.01; its cleaned, valid difference
        /// pieces replace it, and other pieces are kept. After each shadow, the new list replaces
        /// the old one unless it matches it piece by piece within tolerance. Passes repeat while
        /// some difference produced a piece and the last shadow changed the list.
        /// </summary>
        private static List<PolygonN> RemovePolygons(PolygonN poly, List<PolygonN> ceilingShadows)
        {
            List<PolygonN> unusedPolygons = new List<PolygonN>();
            unusedPolygons.Add(poly);
            List<PolygonN> testPolygons = new List<PolygonN>(); //this is the unusused overhang portion cut by the ceiling portions
            bool foundOverlap = false;
            do
            {
                foundOverlap = false;
                foreach (PolygonN shadows in ceilingShadows)
                {
                    bool compareFlag;
                    foreach (PolygonN unusedPoly in unusedPolygons)
                    {
                        ArrayList subtendringArray = PolygonN.GenericClip(unusedPoly, shadows);
                        // Clips with negligible area are treated as no overlap, so the piece is
                        // kept whole.
                        if (subtendringArray.Count > 0 && SumArea(subtendringArray) > 0.01f)
                        {
                            ArrayList unusedOverhangPieceArray = PolygonN.Difference(unusedPoly, shadows);
                            foreach (PolygonN itemOverhangPiece in unusedOverhangPieceArray)
                            {
                                PolygonN cleanedUp = ((PolygonN)itemOverhangPiece).CleanUp(Units.ToleranceDistance);
                                if (!InvalidPolygon(cleanedUp))
                                {
                                    foundOverlap = true;
                                    // Contains uses the list's default equality, so a piece
                                    // already present is not added twice.
                                    if (!testPolygons.Contains(cleanedUp))
                                    {
                                        testPolygons.Add(cleanedUp);
                                    }
                                }
                            }
                            continue;
                        }
                        if (!testPolygons.Contains(unusedPoly))
                        {
                            testPolygons.Add(unusedPoly);
                        }
                    }
                    compareFlag = true;
                    if (unusedPolygons.Count == testPolygons.Count)
                    {
                        for (int j = 0; j < unusedPolygons.Count; j++)
                        {
                            PolygonN polyZero = unusedPolygons[j];
                            PolygonN polyOne = testPolygons[j];
                            //this is good when the ceiling polygon doesnt touch the unused overhangs features, to prevent a useless re-iteration that exceeds the MS Bug 'maximum transform timeout'
                            if (!polyZero.Equals(polyOne, Units.ToleranceDistance))
                            {
                                compareFlag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        compareFlag = false;
                    }
                    if (compareFlag)
                    {
                        foundOverlap = false;
                    }
                    else
                    {
                        unusedPolygons.Clear();
                        unusedPolygons.AddRange(testPolygons);
                        testPolygons.Clear();
                    }
                }
            } while (foundOverlap);
            return unusedPolygons;
        }

        /// <summary>
        /// Returns true when some non-vertical deck overlaps the slice in plan and, at any vertex
        /// of its clip with the slice, its plane lies above height by more than minus tolerance and
        /// by less than maxOffset. With height 3.0 and maxOffset 4.0, a clip vertex where the deck
        /// is at 5.0 gives 2.0 and passes; one at 7.5 gives 4.5 and does not.
        /// </summary>
        private static bool IsDecksAboveSlice(HashSet<IHoleInPlane> system, PolygonN slicePoly, float height, float maxOffset)
        {
            foreach (IHoleInPlane supporter in system)
            {
                if (!supporter.HolePlaneEqn.IsVertical())
                {
                    PolygonN supporterPoly = new PolygonN(supporter.HoleCutPolygon);
                    if (supporterPoly.Overlaps(slicePoly))
                    {
                        var points = new List<FPoint>();
                        // A collinear polygon is replaced by its cleaned form, which is what
                        // gets tested next.
                        if (supporterPoly.Collinear(Units.ToleranceDistance))
                            supporterPoly = supporterPoly.CleanUp(Units.ToleranceDistance);
                        if (!InvalidPolygon(supporterPoly))
                        {
                            foreach (PolygonN poly in PolygonN.GenericClip(supporterPoly, slicePoly))
                            {
                                points.AddRange(poly.Points);
                            }
                            // A negative lower bound lets a deck level with the cut, within
                            // tolerance, still count as above it.
                            float tol = -Units.ToleranceDistance;
                            foreach (FPoint point in points)
                            {
                                float offsetFromHeight = supporter.HolePlaneEqn.ZatXYonPlane(point.X, point.Y) - height;
                                if (offsetFromHeight > tol && offsetFromHeight < maxOffset)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Cleans the candidate and removes collinear points. If either step leaves it invalid, the
        /// result is false with an empty list and no support search runs.
        /// </summary>
        private static bool ValidOverhang(IJobPortalEx jobPortal, float height, PolygonN origCandidate, BuildingPolygon slice, bool checkSideSupport, IPlaneHoleData planeHoleMakerDataData, out List<Tuple<PolygonN, EntityCollection>> newCandidates)
        {
            bool allGood = false;
            origCandidate = origCandidate.CleanUp(Units.ToleranceDistance);


            if (!InvalidPolygon(origCandidate))
            {
                origCandidate = origCandidate.RemoveCollinearPoints(Units.ToleranceDistance, false);
                if (!InvalidPolygon(origCandidate))
                {
                    allGood = true;
                }
            }

            if (allGood && ValidOverhangSupport(jobPortal, height, origCandidate, slice, checkSideSupport, planeHoleMakerDataData, out newCandidates))
            {
                return true;
            }
            else
            {
                newCandidates = new List<Tuple<PolygonN, EntityCollection>>();
                return false;
            }
        }

        /// <summary>
        /// An insertion sort that drops near-duplicates. Each height goes before the first entry it
        /// does not exceed beyond tolerance, unless it equals that entry within tolerance, in which
        /// case the first-seen value stays. Inputs 3.0, 1.0, 3.0 plus a sub-tolerance amount, and
        /// 2.0 give 1.0, 2.0, 3.0.
        /// </summary>
        private static float[] GetSortedHeights(ArrayList heightArrays)
        {
            var sortedHeightsList = new List<float>();
            foreach (float[] heights in heightArrays)
            {
                for (int j = 0; j < heights.Length; j++)
                {
                    float height = heights[j];
                    // No entry at or above the height means it is the largest so far and is
                    // appended.
                    int index = sortedHeightsList.FindIndex(entry => height.IsLessThanOrEqual(entry, Units.ToleranceDistance));
                    if (index < 0)
                    {
                        sortedHeightsList.Add(height);
                    }
                    else if (height.IsNotEqual(sortedHeightsList[index], Units.ToleranceDistance))
                    {
                        sortedHeightsList.Insert(index, height);
                    }
                }
            }

            return sortedHeightsList.ToArray();
        }

        /// <summary>
        /// Slices on an arbitrary plane with a clip polygon and no overhang volumes.
        /// </summary>
        private IList<BuildingPolygon> GetStructuralSlicesPolygon(
            IJob job,
            IPlane plane,
            Plane3D slicingPlane,
            EntityCollection candidates,
            Hashtable specialSurfaces,
            Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces,
            PolygonN clippingPoly,
            ref ArrayList overhangLineSegs,
            bool createScripts)
        {
            return GetStructuralSlicesPolygon(job, plane, slicingPlane, candidates, specialSurfaces, abstractEnvelopeSurfaces, null, clippingPoly, ref overhangLineSegs, createScripts);
        }

        /// <summary>
        /// A horizontal cut at sliceHeight: the plane (0, 0, 1, -sliceHeight) is z = sliceHeight.
        /// No plane or clip polygon is given, and overhang segments are not tracked.
        /// </summary>
        private IList<BuildingPolygon> GetStructuralSlicesPolygon(
            IJob job,
            float sliceHeight,
            EntityCollection candidates,
            Hashtable specialSurfaces,
            Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces,
            Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary,
            bool createScripts)
        {
            ArrayList notUsed = null;
            return GetStructuralSlicesPolygon(job, null, new Plane3D(0, 0, 1, -sliceHeight), candidates, specialSurfaces,
                abstractEnvelopeSurfaces, overhangEdgesDictionary, null, ref notUsed, createScripts);
        }

        /// <summary>
        /// Order matters here. Overhang volume slices are made first because the structural slices
        /// have them subtracted. overhangLineSegs is trimmed by the structural slices alone, before
        /// the overhang slices join the same list. Buffer polygons are then added between parallel
        /// truss pairs, and the whole list is hulled into building slices. With createScripts set,
        /// each stage is also drawn into a DXF file through AutoCADScriptWriter.
        /// </summary>
        private IList<BuildingPolygon> GetStructuralSlicesPolygon(
            IJob job,
            IPlane plane,
            Plane3D slicingPlane,
            EntityCollection candidates,
            Hashtable specialSurfaces,
            Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces,
            Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary,
            PolygonN clippingPoly,
            ref ArrayList overhangLineSegs,
            bool createScripts)
        {
            StringBuilder dxfBuilder = null;

            if (createScripts)
            {
                dxfBuilder = AutoCADScriptWriter.SetupDrawingParagraphDXF(AutoCADScriptWriter.DebugTarget.General);
                AutoCADScriptWriter.DrawPolyDXF(dxfBuilder, "Input", clippingPoly, 1);
            }

            // create overhang
            IList<EntityPolygon> entityPolys = GetSlicesFromOverhangVolumes(overhangEdgesDictionary, slicingPlane);
            if (createScripts)
            {
                AutoCADScriptWriter.DrawEntityPolygonListDXF(dxfBuilder, "OverhangSlices", entityPolys);
            }

            List<EntityPolygon> structuralEntityPolys = GetSlicesFromStructurals(job, candidates, specialSurfaces, abstractEnvelopeSurfaces, plane, slicingPlane, entityPolys, clippingPoly);
            if (createScripts)
            {
                AutoCADScriptWriter.DrawEntityPolygonListDXF(dxfBuilder, "StructuralSlices", structuralEntityPolys);
            }

            UpdateOverhangLineSegments(structuralEntityPolys, ref overhangLineSegs);
            structuralEntityPolys.AddRange(entityPolys);
            // Buffers go in after the overhang slices are added, and they see the full list they
            // extend.
            AddBufferPolygons(structuralEntityPolys);
            string traceName = String.Empty;   //Use this as a trace when debugin in order grab only the slice of interest.
            IList<BuildingPolygon> slices = FindBuildingSliceHulls(structuralEntityPolys, traceName);

            if (createScripts)
            {
                foreach (BuildingPolygon bldgSlice in slices)
                {
                    AutoCADScriptWriter.DrawBuildingSliceHullsDXF(dxfBuilder, "BuildingSliceHull", bldgSlice);
                }
                AutoCADScriptWriter.DXFEnd(dxfBuilder);
                AutoCADScriptWriter.WriteBuildingSliceFileDXF(dxfBuilder, job, slicingPlane);
            }
            return slices;
        }

        /// <summary>
        /// Starts from the convex hull of all entity polygons and lets BuildingPolygon.AdjustSides
        /// split it into slices. A slice that ends up with no entity polygons is given every entity
        /// polygon it overlaps. No hull means no slices.
        /// </summary>
        private static IList<BuildingPolygon> FindBuildingSliceHulls(IList<EntityPolygon> entityPolys, String traceName)
        {
            //The second Iteration is notVey well defined at this point and is dependent upon the correct handling of the vector weights for the points
            //in the first iteration. The vector weights help control control the way in which the hull is rotated out to the points in the 
            //convex hull. In this case the Vector Weights are used to shift the edges of the convex hull towards the roof polys, ensuring that
            //the roof deck attachment points are included in the resulting Convex Hull.
            FPointArray convexHullPointArrayForVectorWeights;
            IList<EntityPolygon> trussPoints;
            PolygonN convexHullPoly = BuildingPolygon.FindConvexHullPolygon(entityPolys, null, out convexHullPointArrayForVectorWeights, out trussPoints);

            if (convexHullPoly != null)
            {
                BuildingPolygon buildingSlicePolygon = new BuildingPolygon(convexHullPoly, entityPolys);
                int iNumEntites = entityPolys.Count;

                //-------------------------------------------
                //We have to ensure that we at least have
                //at least one Structural Entity
                //as a seed for the convex hull. 
                //Only when we have convex hulls lets say for a checker board
                //pattern, with structurals in the " on color", we get two sub 
                //Convex Hulls, that we have more than one structural that can
                //seed those convex hulls at the boundary of the hulls.
                //This is necessary to ensure that we have something to latch 
                //vertical polygons to. 
                //-------------------------------------------

                List<BuildingPolygon> buildingSlices = buildingSlicePolygon.AdjustSides(convexHullPointArrayForVectorWeights, entityPolys, ref iNumEntites, traceName);
                foreach (BuildingPolygon buildingSlice in buildingSlices)
                {
                    if (buildingSlice.EntityPolysAll.Count == 0)
                    {
                        foreach (EntityPolygon entityPolygon in entityPolys)
                        {
                            if (buildingSlice.Poly.Overlaps(entityPolygon.Poly))
                            {
                                buildingSlice.EntityPolysAll.Add(entityPolygon);
                            }
                        }
                    }
                }

                return buildingSlices;
            }
            else
                return new List<BuildingPolygon>();
        }

        /// <summary>
        /// Groups the roof truss polygons by parallel reference edges in plan, taking the last
        /// remaining one as each group's seed. A group of two or more gets buffer polygons between
        /// neighbours, appended to entityPolys. Non-truss entries are neither grouped nor changed.
        /// </summary>
        private static void AddBufferPolygons(IList<EntityPolygon> entityPolys)
        {
            //There is currently no attempt to check geometric overlaps, only that they are truss objects.

            //Create a list of truss objects in the slice.
            List<KeyValuePair<EntityPolygon, LineSeg>> 
                entityPolyTruss = new List<KeyValuePair<EntityPolygon, LineSeg>>();
            foreach (EntityPolygon entityPolygon in entityPolys)
            {
                if (entityPolygon.Entity is IRoofTruss)
                {
                    LineSeg referenceLineSeg = ((IRoofTruss)entityPolygon.Entity).ReferenceEdge.GetProjectedTo2DLnSeg();
                    entityPolyTruss.Add(new KeyValuePair<EntityPolygon, LineSeg>(entityPolygon, referenceLineSeg));
                }
            }

            //Construct the bottom Chord bearings for each framing group (EntityPolygons whose reference edges are parallel).
            while (entityPolyTruss.Count > 0)
            {
                KeyValuePair<EntityPolygon, LineSeg> entityPolyOrigin = entityPolyTruss[entityPolyTruss.Count - 1];
                entityPolyTruss.RemoveAt(entityPolyTruss.Count - 1);
                List<KeyValuePair<EntityPolygon, LineSeg>> entityPolyOrientedGroup =
                    new List<KeyValuePair<EntityPolygon, LineSeg>>();
                entityPolyOrientedGroup.Add(entityPolyOrigin);
                LineSeg orientationLine = entityPolyOrigin.Value;
                // Each truss joins the first group whose seed edge it parallels, and it is removed
                // so it is never grouped again.
                for (int i = entityPolyTruss.Count - 1; i >= 0; i--)
                {
                    KeyValuePair<EntityPolygon, LineSeg> entityPolyCheck = entityPolyTruss[i];
                    if (entityPolyCheck.Value.IsParallel(orientationLine, Units.ToleranceAngle))
                    {
                        entityPolyTruss.RemoveAt(i);
                        entityPolyOrientedGroup.Add(entityPolyCheck);
                    }
                }

                //Now we have a group of EntityPolygons that frame in the same direction.
                if (entityPolyOrientedGroup.Count > 1)
                {
                    LineEq hostLine = new LineEq(orientationLine);
                    AddBufferPolygonsToRoofFramingGroup(entityPolyOrientedGroup, hostLine, entityPolys);
                }
            }
        }

        /// <summary>
        /// Members are sorted by the Evaluate value of each reference edge's start on the parallel
        /// line, then paired forward. Member i's far parallel side, at the greatest Evaluate, is
        /// paired with the near side, at the least Evaluate, of each later member whose start lies
        /// no more than MaximumRoofFramingMemberSpacing further on. Where the two sides overlap
        /// when projected on the line, the quadrilateral between them becomes a Buffer entity
        /// polygon with no entity.
        /// </summary>
        private static void AddBufferPolygonsToRoofFramingGroup(List<KeyValuePair<EntityPolygon, LineSeg>> entityPolyOrientedGroup, LineEq parallelLine, IList<EntityPolygon> entityPolys)
        {
            entityPolyOrientedGroup.Sort(new ParallelEntityPolygonSorter(parallelLine));
            LineEq perpendicular = parallelLine.Perpendicular(new FPoint());
            for (int i = 0; i < entityPolyOrientedGroup.Count; i++)
            {
                KeyValuePair<EntityPolygon, LineSeg> entityPolyIGroup = entityPolyOrientedGroup[i];
                float parallelValue = parallelLine.Evaluate(entityPolyIGroup.Value[0]);
                  
                //Find the furthest extreme from the parallel with the min perpendicular
                //and the furthest extreme of the parallel with the min perpendicular

                LineSeg lineSegAtMaxERuleEvaluation;
                if (FindParallelSegment(entityPolyIGroup.Key.Poly, parallelLine, perpendicular, true, out lineSegAtMaxERuleEvaluation))
                {
                    LineSeg paralAtMaxEvaluation = parallelLine.Project(lineSegAtMaxERuleEvaluation);
                    //let us find the next one in the list that has an overlap with the projections of this polygon. 
                    for (int j = i + 1; j < entityPolyOrientedGroup.Count; j++)
                    {
                        KeyValuePair<EntityPolygon, LineSeg> entityPolyJGroup = entityPolyOrientedGroup[j];
                        float nextParallelValue = parallelLine.Evaluate(entityPolyJGroup.Value[0]);
                        
                        // Sorting puts every later member further along, so the first one beyond
                        // the spacing ends the inner scan.
                        if ((nextParallelValue - parallelValue) > BuildingEnvelopeAnalyzer.MaximumRoofFramingMemberSpacing)
                            break;
                        
                        LineSeg lineSegAtMinERuleEvaluation;
                        // Members at the same position within tolerance are skipped, since they
                        // face no gap.
                        if (!((nextParallelValue - parallelValue) < Units.ToleranceDistance)) 
                        {
                            if (FindParallelSegment(entityPolyJGroup.Key.Poly, parallelLine, perpendicular, false, out lineSegAtMinERuleEvaluation))
                            {
                                LineSeg paralAtMinperpDist = parallelLine.Project(lineSegAtMinERuleEvaluation);
                                LineSeg overlap;
                                if (paralAtMaxEvaluation.Overlap(paralAtMinperpDist, Units.ToleranceDistance, out overlap))
                                {
                                    // The overlap ends are ordered along the perpendicular, like
                                    // both sides, so the four corners run around the gap in one
                                    // direction.
                                    if (perpendicular.Evaluate(overlap[0]) > perpendicular.Evaluate(overlap[1]))
                                    {
                                        overlap.SwapEnds();
                                    }
                                    FPoint fromOverlap0 = lineSegAtMinERuleEvaluation.PerpPoint(overlap[0]);
                                    FPoint fromOverlap1 = lineSegAtMinERuleEvaluation.PerpPoint(overlap[1]);
                                    FPoint fromOverlap2 = lineSegAtMaxERuleEvaluation.PerpPoint(overlap[1]);
                                    FPoint fromOverlap3 = lineSegAtMaxERuleEvaluation.PerpPoint(overlap[0]);
                                    // Corners within tolerance of a side's end snap to that end,
                                    // so the buffer shares vertices exactly with the framing
                                    // polygons.
                                    if (fromOverlap0.Distance(lineSegAtMinERuleEvaluation[0]) < Units.ToleranceDistance)
                                        fromOverlap0 = lineSegAtMinERuleEvaluation[0];
                                    if (fromOverlap1.Distance(lineSegAtMinERuleEvaluation[1]) < Units.ToleranceDistance)
                                        fromOverlap1 = lineSegAtMinERuleEvaluation[1];
                                    if (fromOverlap2.Distance(lineSegAtMaxERuleEvaluation[1]) < Units.ToleranceDistance)
                                        fromOverlap2 = lineSegAtMaxERuleEvaluation[1];
                                    if (fromOverlap3.Distance(lineSegAtMaxERuleEvaluation[0]) < Units.ToleranceDistance)
                                        fromOverlap3 = lineSegAtMaxERuleEvaluation[0];
                                    
                                    PolygonN overlapPoly = new PolygonN(fromOverlap0, fromOverlap1, fromOverlap2, fromOverlap3);
                                    entityPolys.Add(new EntityPolygon(overlapPoly, null, BuildingSliceType.Buffer));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the vertices for the greatest Evaluate value, or the least when
        /// atGreatestEvaluation is false. The side starting at that vertex is kept only if it is
        /// parallel to the line, so a higher-valued vertex whose side is not parallel does not
        /// displace an earlier parallel one. The chosen side is oriented to run up the
        /// perpendicular's Evaluate. Returns false when no side is parallel.
        /// </summary>
        private static bool FindParallelSegment(PolygonN poly, LineEq parallelLine, LineEq perpendicular, bool atGreatestEvaluation, out LineSeg segment)
        {
            float dist = float.MinValue;
            segment = null;
            for (int i = 0; i < poly.NumPoints; i++)
            {
                float evaluation;
                if (atGreatestEvaluation)
                {
                    evaluation = parallelLine.Evaluate(poly[i]);
                }
                else
                {
                    evaluation = -parallelLine.Evaluate(poly[i]);
                }
                if (evaluation > dist)
                {
                    LineSeg seg = poly.Side(i);
                    if (parallelLine.IsParallel(new LineEq(seg), Units.ToleranceAngle))
                    {
                        dist = evaluation;
                        segment = seg;
                    }
                }
            }
            if (segment != null)
            {
                if (perpendicular.Evaluate(segment[0]) > perpendicular.Evaluate(segment[1]))
                {
                    segment.SwapEnds();
                }

                return true;

            }
            return false;
        }

        /// <summary>
        /// Cuts the overhang prism from CreateOverhangVolumeEdges with slicingPlane and chains the
        /// pieces into plan polygons. Each side face yields a segment when exactly two distinct cut
        /// points come from its two verticals, its top edge and its bottom edge; the segment is
        /// oriented by the top edge's start. Faces cut at more or fewer points give nothing. Gaps
        /// between face segments are bridged by the cut of the bottom-level parallel plane, or by
        /// the cut of the roof plane within the roof's cut polygon.
        /// </summary>
        private static List<PolygonN> GetOverhangEdgeIntersection(IHaveRoofDecking plane, LineSeg3DCollection overhangEdges, Plane3D slicingPlane)
        {
            List<PolygonN> overhangPolys = new List<PolygonN>();
            // Depends on the three-edges-per-vertex layout of the prism, so the count divided by
            // three is the vertex count.
            int numPts = overhangEdges.Count / 3;

            Plane3D rafterPlane = plane.PlaneEqn;
            PolygonN roofPoly = new PolygonN(((IPlane)plane).CutPlanePoly);
            List<LineSeg3D> sideIntersectionSegments = IntersectPolygonWithPlane(roofPoly, rafterPlane, slicingPlane);

            // This parallel plane passes through the bottom end of vertical edge 0, which is the
            // cutting-plane level.
            Plane3D rafterPlane2 = rafterPlane.ParallelPlane(overhangEdges[0].EndPoint);
            List<LineSeg3D> planeIntersectionSegments = IntersectPolygonWithPlane(roofPoly, rafterPlane2, slicingPlane);
            List<LineSeg3D> allIntersectionSegments = new List<LineSeg3D>();
            for (int i = 0; i < numPts; i++)
            {
                int j = i == numPts - 1 ? 0 : i + 1;
                Point3DArray pts = new Point3DArray();
                IntersectPlaneWithSegment(overhangEdges[i], slicingPlane, pts);
                IntersectPlaneWithSegment(overhangEdges[j], slicingPlane, pts);
                IntersectPlaneWithSegment(overhangEdges[2 * i + numPts], slicingPlane, pts);
                IntersectPlaneWithSegment(overhangEdges[2 * i + 1 + numPts], slicingPlane, pts);
                // Two points mean the plane passes through this face; a face merely touched at one
                // point, or lying in the plane, adds no segment.
                if (pts.Count() == 2)          //these are all within the slicingPlane
                {
                    LineSeg3D sideEdge = overhangEdges[2 * i + numPts];
                    if (sideEdge.StartPoint.Distance(pts[0]) < sideEdge.StartPoint.Distance(pts[1]))
                    {
                        allIntersectionSegments.Add(new LineSeg3D(pts[0], pts[1]));
                    }
                    else
                    {
                        allIntersectionSegments.Add(new LineSeg3D(pts[1], pts[0]));
                    }
                }
            }

            // The tolerance is squared because endpoints are compared with SqDistance.
            float tol = Units.ToleranceDistance * Units.ToleranceDistance;
            while (allIntersectionSegments.Count() > 0)
            {
                List<LineSeg3D> foundLines = new List<LineSeg3D>();
                
                // A segment whose start meets the chain's end is appended. Otherwise a bridging
                // segment from the plane or roof cuts is tried, and j steps back so the same face
                // segment is tried again against the longer chain.
                for (int j = 0; j < allIntersectionSegments.Count; j++)
                {
                    LineSeg3D allSeg = allIntersectionSegments[j];
                    if (foundLines.Count() == 0)           //initialise with the first found segment
                    {
                        foundLines.Add(allSeg);
                    }
                    else if (foundLines.Last().EndPoint.SqDistance(allSeg.StartPoint) < tol)
                    {
                        foundLines.Add(allSeg);
                    }
                    else if (AddSegmentToEndList(foundLines, planeIntersectionSegments, tol))
                    {
                        j -= 1;
                    }
                    else if (AddSegmentToEndList(foundLines, sideIntersectionSegments, tol))
                    {
                        j -= 1;
                    }
                }

                // If the chain does not close, one more bridge is attempted; a polygon is formed
                // from the start points whatever the outcome.
                if (foundLines.First().StartPoint.SqDistance(foundLines.Last().EndPoint) > tol)
                {
                    if (!AddSegmentToEndList(foundLines, planeIntersectionSegments, tol))
                    {
                        AddSegmentToEndList(foundLines, sideIntersectionSegments, tol);
                    }
                }
                foreach (LineSeg3D found in foundLines)
                {
                    allIntersectionSegments.Remove(found);
                }

                PolygonN newPoly = new PolygonN();
                foreach (LineSeg3D seg in foundLines)
                {
                    newPoly.AddPoint(seg.StartPoint.Point2D());
                }

                overhangPolys.Add(newPoly);

            }
            return overhangPolys;
        }

        /// <summary>
        /// The first parameter is the chain being built and the second the pool of bridging
        /// segments. The first pool segment with either end at the chain's end, within the squared
        /// tolerance, is appended, turned around in place when needed, and removed from the pool so
        /// it is used only once. Returning right after Remove keeps the foreach from enumerating
        /// the changed list.
        /// </summary>
        private static bool AddSegmentToEndList(List<LineSeg3D> sideIntersectionSegments, List<LineSeg3D> planeIntersectionSegments, float sqTol)
        {
            foreach (LineSeg3D item in planeIntersectionSegments)
            {
                if (sideIntersectionSegments.Last().EndPoint.SqDistance(item.StartPoint) < sqTol)
                {
                    sideIntersectionSegments.Add(item);
                    planeIntersectionSegments.Remove(item);
                    return true;
                }
                if (sideIntersectionSegments.Last().EndPoint.SqDistance(item.EndPoint) < sqTol)
                {
                    item.SwapEnds();
                    sideIntersectionSegments.Add(item);
                    planeIntersectionSegments.Remove(item);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Intersects the two planes and keeps the parts of that line that lie inside planPoly in
        /// plan, lifting each end to the line's Z there. Parallel planes have no intersection line
        /// and give an empty list.
        /// </summary>
        private static List<LineSeg3D> IntersectPolygonWithPlane(PolygonN planPoly, Plane3D plane, Plane3D slicingPlane)
        {
            List<LineSeg3D> segments = new List<LineSeg3D>();
            LineEq3D line3D = null;
            if (plane.Intersect(slicingPlane, out line3D))
            {
                List<LineSeg> lines = planPoly.GetIntersectLineSegments(line3D.Line2D());
                foreach (LineSeg line in lines)
                {
                    segments.Add(new LineSeg3D(new Point3D(line[0], line3D.ZatXYonLine(line[0].X, line[0].Y, Units.ToleranceAngle)), new Point3D(line[1], line3D.ZatXYonLine(line[1].X, line[1].Y, Units.ToleranceAngle))));
                }
            }
            return segments;
        }

        /// <summary>
        /// Adds at most one point: the first endpoint lying on the plane within 0.001, otherwise
        /// the second, otherwise the line intersection when it falls on the segment. AddUnique lets
        /// neighbouring faces share vertex points without doubling them.
        /// </summary>
        private static void IntersectPlaneWithSegment(LineSeg3D theEdge, Plane3D slicingPlane, Point3DArray intersectionEdge)
        {
            if (slicingPlane.IsPointOnPlane(theEdge[0], 0.001f))
            {
                intersectionEdge.AddUnique(theEdge[0]);
            }
            else if (slicingPlane.IsPointOnPlane(theEdge[1], 0.001f))
            {
                intersectionEdge.AddUnique(theEdge[1]);
            }
            else
            {
                Point3D intersectionPt;
                if (slicingPlane.Intersect(theEdge.ToLineEq3D(), Units.ToleranceDistance, out intersectionPt))
                {
                    if (theEdge.IsPointOnEdge(intersectionPt, Units.ToleranceDistance))
                    {
                        intersectionEdge.AddUnique(intersectionPt);
                    }
                }
            }
        }

        /// <summary>
        /// Unions the two polygons. A single result has duplicate points and any hole removed,
        /// optionally collinear points too, and must be simple. Two results of opposite orientation
        /// form an outline with a hole; this is accepted only when mergedWithHole is set, and the
        /// one for which IsClockwise is true is returned. Any other outcome, or a non-simple
        /// result, gives false and null.
        /// </summary>
        private static bool MergePolygons(PolygonN poly1, PolygonN poly2, bool removeCollinear, bool mergedWithHole, 
            float polyTol, out PolygonN mergedPoly)
        {
            System.Collections.ArrayList unionPoly = poly1 + poly2;

            if (unionPoly != null)
            {
                if (unionPoly.Count == 1)
                {
                    mergedPoly = (PolygonN)unionPoly[0];
                    PolygonN duplicatesRemoved = mergedPoly.RemovedDuplicatePoints(polyTol);
                    if (duplicatesRemoved != null)
                        mergedPoly = duplicatesRemoved;

                    PolygonN holeRemoved = duplicatesRemoved;
                    // RemoveHole overwrites holeRemoved through its out parameter, and the merged
                    // polygon changes only when a hole was actually removed.
                    if (mergedPoly.RemoveHole(out holeRemoved))
                        mergedPoly = holeRemoved;

                    if (removeCollinear)
                    {
                        PolygonN collinearRemoved = mergedPoly.RemoveCollinearPoints(polyTol, false);
                        if (collinearRemoved != null)
                            mergedPoly = collinearRemoved;
                    }

                    if (mergedPoly.IsSimple(Units.ToleranceDistance))
                        return true;
                    else
                    {
                        mergedPoly = null;
                        return false;
                    }
                }
                else if (unionPoly.Count == 2)
                {
                    PolygonN holePoly = ((PolygonN)unionPoly[0]).RemovedDuplicatePoints(polyTol);
                    PolygonN otherPoly = ((PolygonN)unionPoly[1]).RemovedDuplicatePoints(polyTol);
                    if (!InvalidPolygon(holePoly) && !InvalidPolygon(otherPoly))
                    {
                        bool ccw0 = holePoly.IsClockwise();
                        bool ccw1 = otherPoly.IsClockwise();

                        // Equal orientation means two separate pieces rather than an outline and
                        // its hole, so the merge fails.
                        if (ccw0 != ccw1)
                        {
                            if (mergedWithHole == false)
                            {
                                mergedPoly = null;
                                return false;
                            }

                            mergedPoly = (ccw0 ? holePoly : otherPoly);
                            if (removeCollinear)
                            {
                                PolygonN collinearRemoved = mergedPoly.RemoveCollinearPoints(polyTol, false);
                                if (collinearRemoved != null)
                                    mergedPoly = collinearRemoved;
                            }

                            if (mergedPoly.IsSimple(Units.ToleranceDistance))
                                return true;
                            else
                            {
                                mergedPoly = null;
                                return false;
                            }
                        }
                    }
                }
            }
            mergedPoly = null;
            return false;
        }

        /// <summary>
        /// Cuts every overhang prism with slicingPlane, cleans the pieces, and merges them pairwise
        /// until no two merge. After a merge the merged piece stays at i, and i steps back so it is
        /// compared again with every later piece. Each result becomes an Overhang entity polygon
        /// with no entity. A null dictionary gives an empty list.
        /// </summary>
        private static IList<EntityPolygon> GetSlicesFromOverhangVolumes(Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary, Plane3D slicingPlane)
        {
            IList<PolygonN> overhangSlices = new List<PolygonN>();

            if (overhangEdgesDictionary != null)
            {
                foreach (KeyValuePair<IHaveRoofDecking, LineSeg3DCollection> kvp in overhangEdgesDictionary)
                {
                    LineSeg3DCollection overhangEdges = kvp.Value;
                    List<PolygonN> intersectionPolys = GetOverhangEdgeIntersection(kvp.Key, overhangEdges, slicingPlane);
                    foreach (PolygonN overhangSlice in intersectionPolys)
                    {
                        if (InvalidPolygon(overhangSlice))
                            continue;

                        PolygonN collinearRemoved = overhangSlice.RemoveCollinearPoints(Units.ToleranceDistance);
                        if (!InvalidPolygon(collinearRemoved))
                            overhangSlices.Add(collinearRemoved);
                    }
                }

                for (int i = 0; i < overhangSlices.Count; i++)
                {
                    PolygonN iPoly = overhangSlices[i];
                    for (int j = i + 1; j < overhangSlices.Count; j++)
                    {
                        PolygonN jPoly = overhangSlices[j];
                        PolygonN poly;
                        if (MergePolygons(iPoly, jPoly, true, true, Units.ToleranceDistance, out poly))
                        {
                            overhangSlices[i] = poly;    //use the last merged polygon to keep processing 
                            overhangSlices.RemoveAt(j);         //remove the just merged polygon from the list
                            i--;
                            break;
                        }
                    }
                }
            }

            IList<EntityPolygon> overhangEntityPolys = new List<EntityPolygon>();

            for (int i = 0; i < overhangSlices.Count; i++)
            {
                overhangEntityPolys.Add(new EntityPolygon(overhangSlices[i], null, BuildingSliceType.Overhang));
            }

            return overhangEntityPolys;
        }

        /// <summary>
        /// Cuts each candidate with slicingPlane and turns the cut points into plan polygons, each
        /// tagged with its structural. Trusses whose bottom chord lies wholly above a horizontal
        /// cut are skipped.
        /// </summary>
        private List<EntityPolygon> GetSlicesFromStructurals(IJob job, EntityCollection candidates, Hashtable specialSurfaces, Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces, IPlane plane, Plane3D slicingPlane, IList<EntityPolygon> overhangEntityPolys, PolygonN clippingPoly)
        {
            List<EntityPolygon> structuralEntityPolys = new List<EntityPolygon>();

            IList<PolygonN> overhangPolys = new List<PolygonN>();
            for (int i = 0; i < overhangEntityPolys.Count; i++)
            {
                EntityPolygon overhang = overhangEntityPolys[i];
                if (overhang != null)
                    overhangPolys.Add(overhang.Poly);
            }

            foreach (IStructural candidateIStructural in candidates)
            {
                // Handle 'slicing' a top chord truss into two models/slices: dont slice the truss(s) here
                if (!IsBotomChordAboveSlicingPlane(candidateIStructural as ITruss, slicingPlane))
                {
                    Point3DArray pts = null;
                    bool sliced = false;
                    // Entities in specialSurfaces are cut through GetSlicesFromSpecialSurfaces;
                    // all others go through the connection manager.
                    if (specialSurfaces.ContainsKey(candidateIStructural))
                    {
                        sliced = GetSlicesFromSpecialSurfaces(job, candidateIStructural, (ContactSurfaceCollection)specialSurfaces[candidateIStructural], plane, slicingPlane, out pts);
                    }
                    else
                    {
                        sliced = job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(slicingPlane, candidateIStructural, ref pts);
                    }

                    // Abstract envelope surfaces, when given for the candidate, replace its own
                    // contact surfaces both for the fallback cut and for the face split below.
                    ContactSurfaceCollection candidateSurfaces = abstractEnvelopeSurfaces.ContainsKey(candidateIStructural)
                                                               ? abstractEnvelopeSurfaces[candidateIStructural]
                                                               : candidateIStructural.ContactSurfaces;

                    // Include slice surfaces from top chord and bottom velum surfaces specified
                    // by member description files.
                    if (!sliced && slicingPlane.IsHorizontal())
                    {
                        // If the candidate structural contains contact surfaces other than the top or bottom by definition,
                        // the face type is possibly 'None'.  We need to supply the candidate's contact surfaces collection, 
                        // unfiltered by face type, and pass along to the FindIntersectionBetweenAStructuralAndStructural 
                        // method to figure out if/where the plane And structural's extents overlap.  This logic only
                        // applies to horizontal cutting planes.
                        sliced = job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(slicingPlane,
                                candidateIStructural, candidateSurfaces, out pts);
                    }

                    // An intersection reported without points produces no slice.
                    if (sliced && pts != null)
                    {
                        List<Point3DArray> ptsArrays = new List<Point3DArray>();
                        ContactSurface left = null;
                        ContactSurface right = null;
                        List<ContactFaceType> orientedFaces;
                        // Sheathing is split by its front and back faces, and other structurals by
                        // top and LF/RF faces. Left is the first matching face, and right is the
                        // first later one not coplanar with it.
                        if (!StructuralUtilities.IsSheathing(candidateIStructural))
                        {
                            orientedFaces = new List<ContactFaceType>()
                            {
                                ContactFaceType.Top, ContactFaceType.LF, ContactFaceType.RF
                            };
                        }
                        else
                        {
                            orientedFaces = new List<ContactFaceType>()
                            {
                                ContactFaceType.Front, ContactFaceType.Back
                            };
                        }
                        foreach (ContactSurface contactSurface in candidateSurfaces)
                        {
                            if (orientedFaces.Contains(contactSurface.Face))
                            {
                                if (left == null)
                                {
                                    left = contactSurface;
                                }
                                else if (!contactSurface.IsCoplanar(left))
                                {
                                    right = contactSurface;
                                    break;
                                }
                            }
                        }
                        if (left != null && right != null)
                        {
                            List<Point3D> leftPts = new List<Point3D>();
                            List<Point3D> rightPts = new List<Point3D>();
                            Plane3D leftPlane = left.Plane;
                            Plane3D rightPlane = right.Plane;
                            foreach (Point3D pt in pts)
                            {
                                // Points on the left plane go left and all others go right.
                                if (leftPlane.IsPointOnPlane(pt, Units.ToleranceDistance))
                                {
                                    leftPts.Add(pt);
                                }
                                else
                                {
                                    rightPts.Add(pt);
                                }
                            }
                            // The cut is divided into quads only when both sides have at least
                            // four points and equal counts. Otherwise all the points form one
                            // hull.
                            if (leftPts.Count < 4 || rightPts.Count < 4 || leftPts.Count != rightPts.Count)
                            {
                                ptsArrays.Add(pts);
                            }
                            else
                            {
                                LineSeg3D refSeg = ((IStructural)candidateIStructural).ReferenceEdge;
                                Point3D refPoint = leftPlane.Project(refSeg.StartPoint);
                                // Each side is sorted by plan distance from the reference edge's
                                // start, projected onto that side's plane.
                                leftPts.Sort((a, b) => refPoint.Point2D().Distance(a.Point2D()).CompareTo(refPoint.Point2D().Distance(b.Point2D())));
                                refPoint = rightPlane.Project(refSeg.StartPoint);
                                rightPts.Sort((a, b) => refPoint.Point2D().Distance(a.Point2D()).CompareTo(refPoint.Point2D().Distance(b.Point2D())));

                                // Sides are consumed two points at a time, so six and six give
                                // three quads, each ordered left 0, left 1, right 1, right 0. With
                                // five and five, the fifth points are left out.
                                while (leftPts.Count > 1 && rightPts.Count > 1)
                                {
                                    List<Point3D> newPts = new List<Point3D>();
                                    newPts.Add(leftPts[0]);
                                    newPts.Add(leftPts[1]);
                                    newPts.Add(rightPts[1]);
                                    newPts.Add(rightPts[0]);
                                    ptsArrays.Add(new Point3DArray(newPts));

                                    leftPts.RemoveRange(0, 2);
                                    rightPts.RemoveRange(0, 2);
                                }
                            }
                        }
                        else
                        {
                            ptsArrays.Add(pts);
                        }

                        foreach (Point3DArray faceData in ptsArrays)
                        {
                            // The convex hull of each point group becomes the slice; an invalid
                            // hull is skipped.
                            PolygonN convexHullPoly = new PolygonN(faceData.ConvexHull(Units.ToleranceDistance, true));

                            if (InvalidPolygon(convexHullPoly))
                                continue;

                            //if a wall slicing poly is peresent then intersect the clipping area
                            if (clippingPoly != null)
                            {
                                // The clip polygon limits the slice: no overlap skips it, one
                                // piece replaces it, and several pieces leave the hull unclipped.
                                ArrayList clippedRegion = PolygonN.GenericClip(convexHullPoly, clippingPoly);
                                if (clippedRegion.Count == 0)
                                    continue;
                                if (clippedRegion.Count == 1)
                                {
                                    convexHullPoly = clippedRegion[0] as PolygonN;
                                    if (InvalidPolygon(convexHullPoly))
                                        continue;
                                }
                            }

                            // Remove chord beam intersection points
                            RemoveTopChordTrussIntersectionPoints(candidateIStructural as ITruss, ref convexHullPoly);

                            if (!InvalidPolygon(convexHullPoly))
                            {
                                // A kicker slice is further clipped to the kicker's plan polygon
                                // with the same one-piece rule, and it is skipped when it does not
                                // overlap.
                                if (candidateIStructural.StructureType == StructuralType.Kicker)
                                {
                                    ArrayList clippedRegionTest = PolygonN.GenericClip(convexHullPoly, candidateIStructural.PlanPolygon);
                                    if (clippedRegionTest.Count == 0)
                                        continue;
                                    if (clippedRegionTest.Count == 1)
                                    {
                                        convexHullPoly = clippedRegionTest[0] as PolygonN;
                                    }
                                }


                                // Overhang slice areas are subtracted, so structural and overhang
                                // polygons do not cover the same ground. Only pieces passing
                                // ValidateArea are kept.
                                IList<PolygonN> unusedPolygons = RemoveMultiplePolygons(convexHullPoly, overhangPolys);
                                foreach (PolygonN poly in unusedPolygons)
                                {
                                    if (poly.ValidateArea())
                                    {
                                        EntityPolygon eer = new EntityPolygon(poly, candidateIStructural, BuildingSliceType.Structural);
                                        structuralEntityPolys.Add(eer);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return structuralEntityPolys;
        }

        /// <summary>
        /// With a plane given and a roof rafter truss that is also an IRoofSupport, the special
        /// surfaces are cut with the roof plane lowered by the top chord depth, using the same sign
        /// rule on C as GetOverhangCuttingPlane. The resulting points are projected onto
        /// slicingPlane. In every other case the candidate is cut with slicingPlane through the
        /// connection manager, without the special surfaces.
        /// </summary>
        private static bool GetSlicesFromSpecialSurfaces(IJob job, IStructural candidate, ContactSurfaceCollection specialSurfaces, IPlane plane, Plane3D slicingPlane, out Point3DArray intersection)
        {
            bool sliced = false;
            intersection = null;
            if (plane != null)
            {
                // Initial roof parapet handling:  For top chord trusses and rafters try to figure out if we got
                // the overhang depth from a valid supporting candidate.  This depth delta should be accounted for
                // when executing special surface intersection logic.
                IRoofTruss roofTruss = candidate as IRoofTruss;
                if (roofTruss != null && roofTruss.IsRoofRafter())
                {
                    IRoofSupport roofSupport = candidate as IRoofSupport;
                    if (roofSupport != null)
                    {
                        Plane3D tagLevelSlicingPlane = plane.PlaneEqn;
                        float tagLevelOverhang = tagLevelSlicingPlane.C > 0 ? roofSupport.TopChordDepth : -roofSupport.TopChordDepth;
                        tagLevelSlicingPlane = new Plane3D(tagLevelSlicingPlane.A, tagLevelSlicingPlane.B, tagLevelSlicingPlane.C, tagLevelSlicingPlane.D + tagLevelOverhang);
                        Point3DArray otherIntersection;
                        sliced = job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(tagLevelSlicingPlane, candidate, specialSurfaces, out otherIntersection);
                        if (sliced)
                        {
                            intersection = new Point3DArray();
                            foreach (Point3D pt in otherIntersection)
                            {
                                // Projecting keeps the slice on slicingPlane even though the cut
                                // was made at the lowered roof level.
                                intersection.Add(slicingPlane.Project(pt));
                            }
                        }
                        return sliced;
                    }
                }
            }
            sliced = job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(slicingPlane, candidate, ref intersection);
            return sliced;
        }

        /// <summary>
        /// For a truss and a horizontal plane, -D is the cut height. The result is true only when
        /// every bottom chord point is at least tolerance above that height. With a cut at 3.0,
        /// points at 3.2 and 3.5 give true, while a point at 2.9 or at exactly 3.0 gives false. A
        /// truss with no bottom chord points gives true, and a non-truss or non-horizontal plane
        /// gives false.
        /// </summary>
        private static bool IsBotomChordAboveSlicingPlane(ITruss candidate, Plane3D slicingPlane)
        {
            if (candidate != null && slicingPlane.IsHorizontal())
            {
                foreach (Point3D point in candidate.BCPoints)
                {
                    if (point.Z < -slicingPlane.D + Units.ToleranceDistance)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For a truss, the slice is clipped to the plan polygon of its chord from
        /// GetChordPlanPoly(false), and duplicate points are removed. The clip may leave null,
        /// which the caller's InvalidPolygon check catches.
        /// </summary>
        private static void RemoveTopChordTrussIntersectionPoints(ITruss candidate, ref PolygonN intersection)
        {
            if (candidate != null)
            {
                // Remove chord beam intersection points INCASE the beam is coplanar due to energy line pitch matching
                PolygonN topPlanPoly = candidate.GetChordPlanPoly(false);
                if (!InvalidPolygon(topPlanPoly))
                {
                    intersection = intersection.ClipConvexToConvex(topPlanPoly);
                    if (intersection != null)
                    {
                        intersection = intersection.RemovedDuplicatePoints(Units.ToleranceDistance);
                    }
                }
            }
        }

        /// <summary>
        /// Null or fewer than three points: the common validity test used throughout this class.
        /// </summary>
        private static bool InvalidPolygon(PolygonN poly)
        {
            return (poly == null || poly.NumPoints < 3);
        }

        /// <summary>
        /// Steps by the maximum spacing while more than that remains, by half the remainder once
        /// less than twice the offset remains, and by the offset in between. With offset 1 and
        /// maximum 10, a remainder of 25 gives 10, 5 gives 1, and 1.5 gives 0.75.
        /// </summary>
        private static float CalcDistanceToNextSlice(float remainingSliceHeight)
        {
            if (remainingSliceHeight.IsGreaterThan(BuildingEnvelopeAnalyzer.HorizontalSliceMaxDistBetween, Units.ToleranceDistance))
            {
                return BuildingEnvelopeAnalyzer.HorizontalSliceMaxDistBetween;
            }
            else if (remainingSliceHeight.IsLessThan(2 * BuildingEnvelopeAnalyzer.HorizontalSliceOffset, Units.ToleranceDistance))
            {
                return remainingSliceHeight * 0.5f;
            }
            else
            {
                return BuildingEnvelopeAnalyzer.HorizontalSliceOffset;
            }
        }


        /// <summary>
        /// Seeds the union with the first listed overhang, cleaned; if that is invalid it returns
        /// at once with nothing marked. It then scans positions 1 and up, skipping marked ones. An
        /// invalid piece is marked and so queued for removal by the caller, while a valid one is
        /// snapped onto the union with twice the tolerance and merged with holes allowed. A
        /// clockwise result that is not coincident with the current union replaces it, marks the
        /// position and restarts the scan. Pieces that never merge stay unmarked and remain in the
        /// list. A complex final union is replaced by its simple split only when that split gives
        /// exactly one piece.
        /// </summary>
        private static void UnionOverhangSlicePolygons(IRoofDecking supporter, List<int> overhangIndexes, List<IStructureOverhangEnvelopePolygon> structureOverhangList, List<int> toRemoveThisMerge, out PolygonN mergedPolygon)
        {
            float overhangTolerance = Units.ToleranceDistance;

            mergedPolygon = new PolygonN(structureOverhangList[overhangIndexes[0]].Polygon);
            mergedPolygon = mergedPolygon.CleanUp(overhangTolerance);

            if (InvalidPolygon(mergedPolygon))
                return;

            if (overhangIndexes.Count > 1)
            {
                bool changed = true;

                while (changed)
                {
                    changed = false;
                    for (int j = 1; j < overhangIndexes.Count; j++)
                    {
                        // Positions already absorbed are not merged a second time.
                        if (toRemoveThisMerge.Contains(j))
                            continue;

                        int e2Index = overhangIndexes[j];
                        PolygonN poly = new PolygonN(structureOverhangList[e2Index].Polygon);
                        poly = poly.CleanUp(overhangTolerance);

                        if (InvalidPolygon(poly))
                        {
                            toRemoveThisMerge.Add(j);
                            continue;
                        }

                        else
                        {
                            PreparePolygonsForUnion(mergedPolygon, poly, Units.ToleranceDistance * 2.0f);

                            System.Collections.ArrayList unionPoly = new System.Collections.ArrayList();

                            PolygonN conditionedPoly = poly.CleanUp(overhangTolerance);
                            PolygonN mergedPoly;
                            if (!InvalidPolygon(conditionedPoly) && MergePolygons(mergedPolygon, conditionedPoly, true, true, overhangTolerance, out mergedPoly))
                            {
                                unionPoly.Add(mergedPoly);
                            }


                            if (unionPoly.Count > 0)
                            {
                                //need to check for the primary polygon still being there.
                                foreach (PolygonN newPoly in unionPoly)
                                {
                                    if (newPoly.IsClockwise())
                                    {
                                        // A union no different from the current one adds nothing,
                                        // so the position is not marked and the scan continues.
                                        if (mergedPolygon.IsCoincident(newPoly, overhangTolerance))
                                        {
                                            break;
                                        }

                                        mergedPolygon = newPoly.CleanUp(overhangTolerance);
                                        changed = true;
                                        break;
                                    }
                                }
                            }

                            if (changed)
                            {
                                toRemoveThisMerge.AddUnique(j);
                                break;
                            }
                        }
                    }
                }

                // A complex union with several simple pieces is left as it is.
                if (mergedPolygon.IsComplex())
                {
                    var onPieces = mergedPolygon.BreakToSimplePolygons(Units.ToleranceDistance);

                    if (onPieces.Count == 1)
                        mergedPolygon = onPieces[0];
                }
            }
        }

        /// <summary>
        /// Maps each IRoofDecking to the indexes of the overhangs it supports first. Only decking
        /// on a sloped plane whose parent is an IPlane is included, and indexes are added in
        /// ascending order, so the first index in each list is the lowest.
        /// </summary>
        private static Dictionary<IRoofDecking, List<int>> GetRoofDeckingDictionary(List<IStructureOverhangEnvelopePolygon> structureOverhangList)
        {
            Dictionary<IRoofDecking, List<int>> result = new Dictionary<IRoofDecking, List<int>>();

            //Populate the dictionary with lists of indexes of the overhang polygons by supporting roofDecking
            for (int i = 0; i < structureOverhangList.Count; i++)
            {
                // Only the first supporter of each overhang is looked at.
                IRoofDecking supporter = ((IEnvelopePolygon)structureOverhangList[i]).Supporters[0] as IRoofDecking;
                if (supporter != null)
                {
                    if (supporter.Plane.Properties.Type == PlaneType.Sloped && ((IEntity)supporter).Parent is IPlane)
                    {
                        if (result.ContainsKey(supporter))
                        {
                            result[supporter].Add(i);
                        }
                        else
                        {
                            result.Add(supporter, new List<int>() { i });
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// All pieces share the same supportingEntities instance.
        /// </summary>
        private static List<Tuple<PolygonN, EntityCollection>> GenerateSimplePolygonCandidates(PolygonN exposedShadowPoly, EntityCollection supportingEntities)
        {
            List<Tuple<PolygonN, EntityCollection>> newCandidates = new List<Tuple<PolygonN, EntityCollection>>();
            foreach (PolygonN c in exposedShadowPoly.BreakToSimplePolygons(Units.ToleranceDistance))
            {
                newCandidates.Add(new Tuple<PolygonN, EntityCollection>(c, supportingEntities));
            }

            return newCandidates;
        }

        #region Helper Methods

        /// <summary>
        /// Orders pairs by the Evaluate value of their segment's start point on the sorting line,
        /// ascending.
        /// </summary>
        private class ParallelEntityPolygonSorter : IComparer<KeyValuePair<EntityPolygon, LineSeg>>
        {
            private LineEq sortingLine;

            internal ParallelEntityPolygonSorter(LineEq sortingLine)
            {
                this.sortingLine = sortingLine;
            }

            int IComparer<KeyValuePair<EntityPolygon, LineSeg>>.Compare(KeyValuePair<EntityPolygon, LineSeg> x, KeyValuePair<EntityPolygon, LineSeg> y)
            {
                float xEval = sortingLine.Evaluate(x.Value[0]);
                float yEval = sortingLine.Evaluate(y.Value[0]);
                return xEval.CompareTo(yEval);
            }
        }

        #endregion
        /// <summary>
        /// 600 mm in internal units, computed once when the class is first used. It bounds how far
        /// a wall or plane may lie from the envelope or from a geometric line to count as a load
        /// obstruction.
        /// </summary>
        static float _loadObstructionProximityTolerance = UnitsFactory.DefaultInstance.DistanceToInternal(600, Units.LengthUnits.MM);
    }
}
