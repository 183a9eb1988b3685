/*
 * Turns a member's applied loads into analog load fragments grouped by identifier in a MultiMap.
 * CreateLoadingFragments is the entry point: it computes the slope cosine and span boundaries,
 * squeezes each concentrated and distributed load onto the member's length, turning overhanging
 * parts of line loads into point loads at the ends, resolves magnitudes into normal and axial
 * parts, and keys each fragment by load type and origin, plus span index and direction sign for
 * pattern-loaded types. Distributed pieces are further split at span boundaries and at sign
 * changes. Office-safe or roof moving live loads are appended on request, and other helpers trim
 * fragments to one span and flatten the map into results.
 */
using LormeNix.Analysis;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Support;
using System;
using System.Collections.Generic;
using System.Linq;
using Lormenix.Design;

namespace LormeNix.LoadingDefinitions
{
    public static class FragmentUtility
    {
        public static readonly float ToleranceMinimumCantileverLength_Feet = 0.7291667f; // 8 3/4 inch
        public static readonly float ToleranceDistance_Feet = 0.0026041667f;  // 1/32 inch in feet
        /// <summary>
        /// The squeeze helpers zero any point-load magnitude or line-load end value whose absolute
        /// value is under this, e.g. 0.04 becomes 0.
        /// </summary>
        public static readonly float ToleranceForce_Pounds = 0.05f;
        public static readonly float ToleranceForce_PoundsPerFoot = 0.05f;
        /// <summary>
        /// Also the cutoff in IsSloped: slopes up to one degree are treated as flat.
        /// </summary>
        static readonly float OneDegree_Radians = 0.017453292f;
        public static readonly float ToleranceAngle_Radians = 0.1f * OneDegree_Radians;

        /// <summary>
        /// Concentrated loads are processed first, then distributed loads, then the optional
        /// live-load sets, all into the same map; a pattern-loaded line load also adds its squeezed
        /// end point loads into it from inside BreakDistributedLoadsAcrossSpans. supports and holes
        /// are read only in the roof moving-load case and may be null.
        /// </summary>
        public static MultiMap<LoadFragmentIdentifier, IAnalogLoad> CreateLoadingFragments(ILoadingContainer loads, MemberAnalog analog, bool useOfficeSafeLoading, bool isRoof, IEnumerable<ISupport> supports, IEnumerable<IHole> holes)
        {
            float cosSlope = CosSlope(analog.Slope(AngleMeasurementUnit.Radians));
            // Last() needs at least one node; analogEnd is the last node's position and is the
            // upper clamp for all squeezing in this method.
            float analogEnd = analog.Nodes.Last().Location(LengthMeasurementUnit.Feet);
            // The comparer decides which identifiers share a list, so fragments whose identifiers
            // compare equal accumulate under one key.
            MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments = new MultiMap<LoadFragmentIdentifier, IAnalogLoad>(new LoadFragmentIdentifierComparer());
            // These are span boundaries rather than raw nodes: short cantilever segments are
            // merged away, see CalculateSpanNodeLocations.
            IList<float> spanNodeLocations = CalculateSpanNodeLocations(analog);

            foreach (IConcentratedLoad conLoad in loads.GetConcentratedLoads())
            {
                float loadLoc = conLoad.Location(LengthMeasurementUnit.Feet);
                float loadMag = conLoad.Magnitude(ForceMeasurementUnit.Pounds);
                // Clamps the location into [0, analogEnd] and zeroes a negligible magnitude before
                // resolution, so an off-member point load keeps its full magnitude at the nearer
                // end.
                LoadSqueezeConcentratedLoad(analogEnd, ref loadLoc, ref loadMag);
                IConcentratedAnalogLoad loadFragment = new ConcentratedAnalogLoad(loadLoc, conLoad.Direction, cosSlope, loadMag);
                // Pattern-loaded types get a span-specific key from the squeezed location.
                AddConcentratedLoad(conLoad.LoadType, conLoad.Origin, conLoad.LoadType.UsesPatternLoading(), loadFragment, spanNodeLocations, loadFragments);
            }

            foreach (IDistributedLoad distLoad in loads.GetDistributedLoads())
            {
                // Pattern-loaded line loads take a separate path that splits them at every span
                // boundary so each span's share gets its own key.
                if (distLoad.LoadType.UsesPatternLoading())
                {
                    BreakLoadAcrossSpansAndAddAllToMap(loadFragments, distLoad, cosSlope, distLoad.Origin, spanNodeLocations);
                    continue;
                }

                // Every distributed piece of a non-patterned line load, including both pieces from
                // a sign change, goes under this one identifier.
                LoadFragmentIdentifier lfi = LoadFragmentIdentifier.NewLoadFragment(distLoad.LoadType, distLoad.Origin);
                float loadStart = distLoad.Start(LengthMeasurementUnit.Feet);
                float loadEnd = distLoad.End(LengthMeasurementUnit.Feet);
                float startMag = distLoad.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);
                float endMag = distLoad.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);

                // returns partial concentrated loads such if a dist load starts or ends off the analog.
                // values are squeezed by reference to signal if the two corrected loads should not be made to prevent zero lengths
                foreach (ConcentratedAnalogLoad cLoad in LoadSqueezeDistributedLoad(cosSlope, distLoad.Direction, analogEnd, ref loadStart, ref loadEnd, ref startMag, ref endMag))
                {
                    // UsesPatternLoading() is false on this path, so these end point loads get the
                    // plain type-and-origin identifier.
                    AddConcentratedLoad(distLoad.LoadType, distLoad.Origin, distLoad.LoadType.UsesPatternLoading(), cLoad, spanNodeLocations, loadFragments);
                }

                // A load wholly off the member is squeezed to zero length (both ends at 0 or at
                // analogEnd), and a load shorter than 1/32 inch is dropped here; in both cases
                // only its point-load remainders are kept.
                if (Math.Abs(loadEnd - loadStart) < ToleranceDistance_Feet)
                {
                    continue;
                }

                // The iterator is enumerated by AddRange; splitting at a sign change gives pieces
                // of one sign each.
                IEnumerable<IDistributedAnalogLoad> dLoads = CreateDistAnalogLoadsBreakingAtZero(loadStart, loadEnd, distLoad.Direction, cosSlope, startMag, endMag);
                loadFragments.AddRange(lfi, dLoads);
            }

            // Both conditions must hold: the container must also implement
            // IExtendedLoadingContainer and the caller must ask for office-safe loading; isRoof
            // then picks moving point loads over sliding 2.5 ft patches.
            if (loads is IExtendedLoadingContainer extendedLoads && useOfficeSafeLoading)
            {
                if (isRoof)
                {
                    CreateRoofMovingLiveLoadFragments(analog, loadFragments, extendedLoads.OfficeSafeLoadMagnitude, supports, holes);
                }
                else
                {
                    CreateOfficeSafeLiveLoadFragments(analog, loadFragments, extendedLoads.OfficeSafeLoadMagnitude);
                }
            }

            return loadFragments;
        }

        /// <summary>
        /// Places concentrated moving loads of one magnitude at each support's midpoint and at
        /// offsets beside it, and at offsets around each hole's far edge, passing each load a new
        /// index for its identifier. minDistanceBetweenLoads is 0.5 ft scaled by the raw Math.Cos
        /// of the slope rather than CosSlope, e.g. 0.5 on a flat member.
        /// </summary>
        private static void CreateRoofMovingLiveLoadFragments(MemberAnalog analog, MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments, float movingLoadMagnitude, IEnumerable<ISupport> supports, IEnumerable<IHole> holes)
        {
            int loadIndex = 0;
            float minDistanceBetweenLoads = 0.5f * (float)Math.Cos(analog.Slope(AngleMeasurementUnit.Radians));
            // Either collection may be null; that set is then skipped.
            if(supports != null)
            {
                foreach (ISupport support in supports)
                {
                    // Midpoint of the support's bearing, e.g. start 9.75 and end 10.25 give 10.
                    float supportLocation = (support.Start(LengthMeasurementUnit.Feet) + support.End(LengthMeasurementUnit.Feet)) / 2;
                    AddMovingLoad(loadFragments, supportLocation, movingLoadMagnitude, loadIndex++);

                    // After the first support's midpoint load loadIndex is 1, so this never fires
                    // for the first support but does for every later one, giving each later
                    // support a second midpoint load under the next index.
                    if (loadIndex > 1)
                    {
                        AddMovingLoad(loadFragments, supportLocation, movingLoadMagnitude, loadIndex++);
                    }

                    // Offset loads are added only where they stay on the member within the 0.001
                    // ft slack of ValidateLoadLocation.
                    if (ValidateLoadLocation(analog, supportLocation + minDistanceBetweenLoads))
                    {
                        AddMovingLoad(loadFragments, supportLocation + minDistanceBetweenLoads, movingLoadMagnitude, loadIndex++);
                    }

                    if (ValidateLoadLocation(analog, supportLocation - minDistanceBetweenLoads))
                    {
                        AddMovingLoad(loadFragments, supportLocation - minDistanceBetweenLoads, movingLoadMagnitude, loadIndex++);
                    }
                }
            }

            if (holes != null)
            {
                foreach (IHole hole in holes)
                {
                    float holeX = hole.X(LengthMeasurementUnit.Feet);

                    // This adds the hole X and the width, both in feet.
                    if (ValidateLoadLocation(analog, hole.X(LengthMeasurementUnit.Feet) + hole.Width(LengthMeasurementUnit.Feet) + minDistanceBetweenLoads))
                    {
                        // Offsets are taken on both sides of the hole's far edge, X plus Width.
                        AddMovingLoad(loadFragments, holeX + hole.Width(LengthMeasurementUnit.Feet) + minDistanceBetweenLoads, movingLoadMagnitude, loadIndex++);
                    }

                    if (ValidateLoadLocation(analog, hole.X(LengthMeasurementUnit.Feet) + hole.Width(LengthMeasurementUnit.Feet) - minDistanceBetweenLoads))
                    {
                        AddMovingLoad(loadFragments, holeX + hole.Width(LengthMeasurementUnit.Feet) - minDistanceBetweenLoads, movingLoadMagnitude, loadIndex++);
                    }
                }
            }
        }

        /// <summary>
        /// The check allows 0.001 of slack at both ends. The upper bound is the member length in
        /// feet, as are the locations passed in.
        /// </summary>
        private static bool ValidateLoadLocation(MemberAnalog analog, float location)
        {
            if(location < -0.001)
            {
                return false;
            }

            if (location > analog.Length(LengthMeasurementUnit.Feet) + 0.001)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each moving load is a pure normal force with no axial part and no slope resolution,
        /// keyed as MovingRoofLoad with Floor origin, Upward sign and the given index, whatever the
        /// magnitude's sign.
        /// </summary>
        private static void AddMovingLoad(MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments, float location, float movingLoadMagnitude, int loadIndex)
        {
            IConcentratedAnalogLoad loadFragment = new ConcentratedAnalogLoad(location, movingLoadMagnitude, 0f);
            LoadFragmentIdentifier lfi = LoadFragmentIdentifier.NewOfficeSafeLiveLoadFragment(LoadType.MovingRoofLoad, LoadOriginType.Floor, LoadDirectionSign.Upward, loadIndex);
            loadFragments.Add(lfi, loadFragment);
        }

        /// <summary>
        /// Builds uniform 2.5 ft patches stepped 1 ft apart from 0, each under its own index, then
        /// one final patch flush with the member end. For a 6 ft member the loop makes patches
        /// starting at 0, 1, 2 and 3 (3 + 2.5 &lt; 6, but 4 + 2.5 is not), and the last patch runs
        /// 3.5 to 6 ft with index 4.
        /// </summary>
        private static void CreateOfficeSafeLiveLoadFragments(MemberAnalog analog, MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments, float officeSafeLoadMagnitude)
        {
            int loadIndex = 0;

            for (float x = 0; x + 2.5f < analog.Length(LengthMeasurementUnit.Feet); x++)
            {
                // Equal start and end normal values with zero axial parts make each patch uniform,
                // with no slope resolution.
                IDistributedAnalogLoad loadFragment = new DistributedAnalogLoad(x, x + 2.5f, officeSafeLoadMagnitude, 0f, officeSafeLoadMagnitude, 0f);
                LoadFragmentIdentifier lfi = LoadFragmentIdentifier.NewOfficeSafeLiveLoadFragment(LoadType.OfficeSafeLiveLoad, LoadOriginType.Floor, LoadDirectionSign.Upward, loadIndex);
                loadFragments.Add(lfi, loadFragment);

                loadIndex++;
            }

            // For a member shorter than 2.5 ft the loop adds nothing and this patch begins before
            // 0, e.g. -0.5 to 2 ft for a 2 ft member.
            float end = analog.Length(LengthMeasurementUnit.Feet) - 2.5f;
            IDistributedAnalogLoad officeSafeLoadFragment = new DistributedAnalogLoad(end, end + 2.5f, officeSafeLoadMagnitude, 0f, officeSafeLoadMagnitude, 0f);
            LoadFragmentIdentifier officeSafeLfi = LoadFragmentIdentifier.NewOfficeSafeLiveLoadFragment(LoadType.OfficeSafeLiveLoad, LoadOriginType.Floor, LoadDirectionSign.Upward, loadIndex);
            loadFragments.Add(officeSafeLfi, officeSafeLoadFragment);
        }

        /// <summary>
        /// The key is built from the fragment's own location and direction sign after squeezing and
        /// resolution, so a negative magnitude yields a different patterned key than a positive one
        /// at the same spot.
        /// </summary>
        private static void AddConcentratedLoad(LoadType loadType, LoadOriginType loadOrigin, bool usesPatternLoading, IConcentratedAnalogLoad concentratedAnalogLoad, IList<float> spanNodeLocations, MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments)
        {
            LoadFragmentIdentifier lfi = CreateLoadFragmentIdentifier(loadType, loadOrigin, concentratedAnalogLoad.Location, concentratedAnalogLoad.LoadDirectionSign, usesPatternLoading, spanNodeLocations);
            loadFragments.Add(lfi, concentratedAnalogLoad);
        }

        /// <summary>
        /// Patterned keys carry the span index and direction sign; all other loads of the same type
        /// and origin share one plain key.
        /// </summary>
        private static LoadFragmentIdentifier CreateLoadFragmentIdentifier(LoadType loadType, LoadOriginType loadOrigin, float location, LoadDirectionSign loadDirectionSign, bool usesPatternLoading, IList<float> spanNodeLocations)
        {
            if (usesPatternLoading)
            {
                int spanIndex = CalculateSpanIndex(location, spanNodeLocations);
                return LoadFragmentIdentifier.NewPatternedLoadFragment(loadType, loadOrigin, loadDirectionSign, spanIndex);
            }

            return LoadFragmentIdentifier.NewLoadFragment(loadType, loadOrigin);
        }

        /// <summary>
        /// Trims loads to fit the current member's span. New loads are mapped to their previous references in the returned map
        /// </summary>
        /// <param name="loads">analog loads</param>
        /// <param name="nodeStart">start node location, in feet</param>
        /// <param name="nodeEnd">end node location, in feet</param>
        /// <param name="isEndNodeLast">flags if this is the last span in the analog member</param>
        /// <returns>Map of source analog loads to new analog loads that fit the span</returns>
        public static Dictionary<IAnalogLoad, IAnalogLoad> TrimAnalogLoadsBetweenNodes(IEnumerable<IAnalogLoad> loads, float nodeStart, float nodeEnd, bool isEndNodeLast)
        {
            // Keys are the trimmed loads and values the source loads; a concentrated load is
            // stored as the same instance, so passing one instance twice makes Add throw.
            Dictionary<IAnalogLoad, IAnalogLoad> spanLoads = new Dictionary<IAnalogLoad, IAnalogLoad>();

            foreach (IAnalogLoad load in loads)
            {
                IAnalogLoad spanLoad = null;

                IConcentratedAnalogLoad loadCon = load as IConcentratedAnalogLoad;
                // Point loads belong to the half-open span [nodeStart, nodeEnd); only the last
                // span also takes a load exactly on its end node, so a load on an interior node
                // goes to the span starting there.
                if (loadCon != null && nodeStart <= loadCon.Location)
                {
                    if (loadCon.Location < nodeEnd || (isEndNodeLast && loadCon.Location == nodeEnd))
                    {
                        spanLoad = loadCon;
                    }
                }

                IDistributedAnalogLoad loadDist = load as IDistributedAnalogLoad;
                if (loadDist != null)
                {
                    // Line loads that overlap the span by less than ToleranceDistance_Feet at
                    // either end are skipped.
                    if (loadDist.Start> nodeEnd - ToleranceDistance_Feet)
                    {
                        continue;
                    }

                    if(loadDist.End < nodeStart + ToleranceDistance_Feet)
                    {
                        continue;
                    }

                    float loadStart = loadDist.Start;
                    float loadEnd = loadDist.End;

                    float startMagNorm = loadDist.StartMagnitudeNormal;
                    float startMagAxial = loadDist.StartMagnitudeAxial;
                    float endMagNorm = loadDist.EndMagnitudeNormal;
                    float endMagAxial = loadDist.EndMagnitudeAxial;

                    // Only a load crossing a boundary is cut there, with the magnitude
                    // interpolated at the cut; e.g. a 0 to 10 ft load going 100 to 200 lb/ft, cut
                    // at nodeStart 4, begins at 140.
                    if(loadDist.Start < nodeStart && nodeStart < loadDist.End)
                    {
                        loadStart = nodeStart;
                        MagnitudeAtLocation(loadDist, nodeStart, out startMagNorm, out startMagAxial);
                    }

                    if(loadDist.Start < nodeEnd && nodeEnd < loadDist.End)
                    {
                        loadEnd = nodeEnd;
                        MagnitudeAtLocation(loadDist, nodeEnd, out endMagNorm, out endMagAxial);
                    }

                    // A new instance is made even when no cut happened.
                    spanLoad = new DistributedAnalogLoad(loadStart, loadEnd,
                        startMagNorm, startMagAxial,
                        endMagNorm, endMagAxial);
                }

                if(spanLoad != null)
                {
                    spanLoads.Add(spanLoad, load);
                }
            }
            return spanLoads;
        }

        /// <summary>
        /// A Vertical load is projected onto the member: normal = mag·cos and axial = mag·sin, with
        /// sin rebuilt as √(1 − cos²) and so never negative; e.g. 100 lb at cosSlope 0.8 gives 80
        /// normal and 60 axial. A Normal load has no axial part, and any other direction throws.
        /// </summary>
        public static void GetVectorMagnitudes(float mag, LoadApplicationDirection direction, float cosSlope, out float normalMagnitude, out float axialMagnitude)
        {
            switch (direction)
            {
                case LoadApplicationDirection.Vertical:
                    normalMagnitude = mag * cosSlope;
                    float sinSlope = (float)Math.Sqrt(1 - cosSlope * cosSlope);
                    axialMagnitude = mag * sinSlope;
                    break;
                case LoadApplicationDirection.Normal:
                    axialMagnitude = 0;
                    normalMagnitude = mag;
                    break;
                default:
                    throw new Exception("Unhandled LoadApplicationDirection");
            }
        }

        /// <summary>
        /// Interpolates both components along the load's own extent.
        /// </summary>
        private static void MagnitudeAtLocation(IDistributedAnalogLoad lineLoad, float location, out float normalMag, out float axialMag)
        {
            normalMag = MagnitudeAtLocation(location, lineLoad.Start, lineLoad.End, lineLoad.StartMagnitudeNormal, lineLoad.EndMagnitudeNormal);
            axialMag = MagnitudeAtLocation(location, lineLoad.Start, lineLoad.End, lineLoad.StartMagnitudeAxial, lineLoad.EndMagnitudeAxial);
        }

        /// <summary>
        /// Linear interpolation between the end values; e.g. a load from 2 ft at 100 to 6 ft at 300
        /// gives 150 at 3 ft. A zero-length load divides by zero, which in float arithmetic yields
        /// Infinity or NaN rather than throwing.
        /// </summary>
        private static float MagnitudeAtLocation(float location, float lineLoadStart, float lineLoadEnd, float startMag, float endMag)
        {
            return startMag + (location - lineLoadStart) * (endMag - startMag) / (lineLoadEnd - lineLoadStart);
        }

        /// <summary>
        /// Returns the index i of the first boundary strictly beyond loadLoc, span i lying between
        /// entries i − 1 and i. With boundaries [0, 10, 20], 5 gives 1, 10 gives 2 (a load on an
        /// interior node goes to the next span), and 25 gives 2 since the last span is kept past
        /// the end. Fewer than two boundaries give -1.
        /// </summary>
        private static int CalculateSpanIndex(float loadLoc, IList<float> spanNodeLocations)
        {
            int spanIndex = -1;
            for (int i = 1; i < spanNodeLocations.Count; i++)
            {
                spanIndex = i;
                if (spanNodeLocations[i] > loadLoc)
                {
                    break;
                }
            }
            return spanIndex;
        }

        /// <summary>
        /// Builds the ordered span boundary locations in feet from the analog's nodes. A segment
        /// starting at a Cantilever node and no longer than 8 3/4 inch times the slope cosine is
        /// skipped without advancing prevNode, so the next segment is measured from that same node;
        /// each kept segment adds its starting node's location.
        /// </summary>
        private static IList<float> CalculateSpanNodeLocations(MemberAnalog analog)
        {
            List<float> spanLocations = new List<float>();
            float minCantileverLength = ToleranceMinimumCantileverLength_Feet * CosSlope(analog.Slope(AngleMeasurementUnit.Radians));
            INode prevNode = null;
            foreach (INode node in analog.Nodes)
            {
                float nodeLocation = node.Location(LengthMeasurementUnit.Feet);
                if (prevNode != null)
                {
                    float prevNodeLocation = prevNode.Location(LengthMeasurementUnit.Feet);
                    // E.g. flat nodes at 0 (Cantilever), 0.5, 10 and 20, the rest non-cantilever,
                    // give [0, 10, 20]: the 0.5 ft segment is within the 0.729 ft limit, so 0.5
                    // never becomes a boundary.
                    if (prevNode.Fixity == SupportFixity.Cantilever && nodeLocation - prevNodeLocation <= minCantileverLength)
                    {
                        continue;
                    }
                    spanLocations.Add(prevNodeLocation);
                }
                prevNode = node;
            }

            // The loop never adds the final node, so it is added here, unless it is a Cantilever
            // end within the limit of the last boundary, which it then replaces: non-cantilever
            // nodes 0 and 10 plus a Cantilever at 10.5 give [0, 10.5]. A single node yields an
            // empty list.
            INode lastNode = prevNode;
            if (lastNode != null && spanLocations.Count > 0)
            {
                float prevLocation = spanLocations.Last();
                float endLocation = lastNode.Location(LengthMeasurementUnit.Feet);
                if (lastNode.Fixity == SupportFixity.Cantilever && endLocation - prevLocation <= minCantileverLength)
                {
                    spanLocations[spanLocations.Count - 1] = endLocation;
                }
                else
                {
                    spanLocations.Add(endLocation);
                }
            }
            return spanLocations;
        }

        /// <summary>
        /// Each piece is keyed by its span index and its own direction sign, so a load changing
        /// sign within a span lands under two keys for that span.
        /// </summary>
        static void BreakLoadAcrossSpansAndAddAllToMap(MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments, IDistributedLoad load, float cosSlope, LoadOriginType origin, IList<float> spanNodeLocations)
        {
            foreach (Tuple<int, IDistributedAnalogLoad> brokenDistLoad in BreakDistributedLoadsAcrossSpans(loadFragments, load, cosSlope, spanNodeLocations))
            {
                IAnalogLoad analogLoad = brokenDistLoad.Item2;
                int spanIndex = brokenDistLoad.Item1;
                var lfi = LoadFragmentIdentifier.NewPatternedLoadFragment(load.LoadType, origin, analogLoad.LoadDirectionSign, spanIndex);
                loadFragments.Add(lfi, analogLoad);
            }
        }

        /// <summary>
        /// Squeezes the load against the last span boundary, adding overhangs as patterned point
        /// loads straight into loadFragments, then walks the spans in order, cutting the remaining
        /// load at each boundary it crosses; spanNodeLocations must be non-empty. With boundaries
        /// [0, 10, 20] and a load from 5 to 15 ft going 100 to 200, span 1 gets 5 to 10 at 100 to
        /// 150 and span 2 gets 10 to 15 at 150 to 200.
        /// </summary>
        static IEnumerable<Tuple<int, IDistributedAnalogLoad>> BreakDistributedLoadsAcrossSpans(MultiMap<LoadFragmentIdentifier, IAnalogLoad> loadFragments, IDistributedLoad load, float cosSlope, IList<float> spanNodeLocations)
        {
            List<Tuple<int, IDistributedAnalogLoad>> parts = new List<Tuple<int, IDistributedAnalogLoad>>();
            float loadStart = load.Start(LengthMeasurementUnit.Feet);
            float loadEnd = load.End(LengthMeasurementUnit.Feet);
            float loadStartMag = load.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);
            float loadEndMag = load.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);

            // split up any loads that end on the end of the analog before computing loads
            foreach (ConcentratedAnalogLoad squeezedLoad in LoadSqueezeDistributedLoad(cosSlope, load.Direction, spanNodeLocations[spanNodeLocations.Count - 1], ref loadStart, ref loadEnd, ref loadStartMag, ref loadEndMag))
            {
                AddConcentratedLoad(load.LoadType, load.Origin, load.LoadType.UsesPatternLoading(), squeezedLoad, spanNodeLocations, loadFragments);
            }

            // A load wholly off the member or shorter than 1/32 inch yields no distributed pieces,
            // only the point loads already added.
            if (Math.Abs(loadEnd - loadStart) < ToleranceDistance_Feet)
            {
                return Enumerable.Empty<Tuple<int, IDistributedAnalogLoad>>();
            }

            for (int i = 1; i < spanNodeLocations.Count; i++)
            {
                float nodeStart = spanNodeLocations[i - 1];
                float nodeEnd = spanNodeLocations[i];

                // skip to next value of i if this dist load is completely along the next node segment
                if (loadStart > nodeEnd - ToleranceDistance_Feet)
                {
                    continue;
                }

                // if the load ends within the current span then add the remaining part and stop
                if (loadEnd < nodeEnd + ToleranceDistance_Feet)
                {
                    foreach (IDistributedAnalogLoad curLoad in CreateDistAnalogLoadsBreakingAtZero(Math.Max(loadStart, nodeStart), Math.Min(loadEnd, nodeEnd), load.Direction, cosSlope, loadStartMag, loadEndMag))
                    {
                        parts.Add(new Tuple<int, IDistributedAnalogLoad>(i, curLoad));
                    }
                    break;
                }

                // if the current node is between the start and end of the load, then break it at the node
                if (loadStart < nodeEnd && nodeEnd < loadEnd)
                {
                    // The cut magnitude is interpolated on the remaining segment, whose start was
                    // moved by earlier cuts; each cut lies on the same straight line, so values
                    // match the original load.
                    float curEndMag = MagnitudeAtLocation(nodeEnd, loadStart, loadEnd, loadStartMag, loadEndMag);
                    float curEndLoc = nodeEnd;

                    foreach (IDistributedAnalogLoad curLoad in CreateDistAnalogLoadsBreakingAtZero(loadStart, curEndLoc, load.Direction, cosSlope, loadStartMag, curEndMag))
                    {
                        parts.Add(new Tuple<int, IDistributedAnalogLoad>(i, curLoad));
                    }
                    // The next span's piece starts exactly at this boundary with the matching
                    // magnitude.
                    loadStart = nodeEnd;
                    loadStartMag = curEndMag;
                }
            }

            return parts;
        }

        /// <summary>
        /// Snaps a location within 1/32 inch of either end onto that end, zeroes a magnitude under
        /// 0.05 lb, then clamps the location into [0, analogEnd]; e.g. -0.5 becomes 0 and analogEnd
        /// + 2 becomes analogEnd, the magnitude unchanged.
        /// </summary>
        private static void LoadSqueezeConcentratedLoad(float analogEnd, ref float location, ref float magnitude)
        {
            if (Math.Abs(location) < ToleranceDistance_Feet)
            {
                location = 0;
            }
            if (Math.Abs(analogEnd - location) < ToleranceDistance_Feet)
            {
                location = analogEnd;
            }

            if (Math.Abs(magnitude) < ToleranceForce_Pounds)
            {
                magnitude = 0;
            }

            if (location < 0)
            {
                location = 0;
            }
            if (location > analogEnd)
            {
                location = analogEnd;
            }
        }

        /// <summary>
        /// Trims a line load to [0, analogEnd], returning each trimmed-off part as a point load at
        /// 0 or at analogEnd and rewriting the ref arguments to the part left on the member. E.g.
        /// with analogEnd 10 on a flat member, a load from -2 to 8 ft going 100 to 200 lb/ft
        /// becomes 0 to 8 at 120 to 200 plus a 220 lb point load at 0. It returns at most two point
        /// loads, and none for a load already on the member.
        /// </summary>
        static IEnumerable<ConcentratedAnalogLoad> LoadSqueezeDistributedLoad(float cosSlope, LoadApplicationDirection direction, float analogEnd, ref float loadStart, ref float loadEnd, ref float startMag, ref float endMag)
        {
            List<ConcentratedAnalogLoad> squeezeLoads = new List<ConcentratedAnalogLoad>();

            if (Math.Abs(loadStart) < ToleranceDistance_Feet)
            {
                loadStart = 0;
            }
            if (Math.Abs(analogEnd - loadEnd) < ToleranceDistance_Feet)
            {
                loadEnd = analogEnd;
            }

            if (Math.Abs(startMag) < ToleranceForce_Pounds)
            {
                startMag = 0;
            }
            if (Math.Abs(endMag) < ToleranceForce_Pounds)
            {
                endMag = 0;
            }

            // load starts before the start of the analog
            if (loadStart < 0)
            {
                // if whole load is off analog, clear load values
                float squeezeStart;
                float squeezeStartMag;
                float squeezeEnd;
                float squeezeEndMag;
                // Wholly before the start: the whole load becomes one point load at 0 and the ref
                // values collapse to a zero-length, zero-magnitude load at 0, which callers skip.
                if (loadEnd < 0)
                {
                    squeezeStart = loadStart;
                    squeezeStartMag = startMag;
                    squeezeEnd = loadEnd;
                    squeezeEndMag = endMag;

                    loadStart = 0;
                    loadEnd = 0;
                    startMag = 0;
                    endMag = 0;
                }
                else // only part of the load is off the end, clear off the amount that is off
                {
                    squeezeStart = loadStart;
                    squeezeStartMag = startMag;

                    squeezeEnd = 0;
                    // Value at the cut, reused as the new start magnitude so the remaining piece
                    // continues the same line.
                    squeezeEndMag = MagnitudeAtLocation(0, loadStart, loadEnd, startMag, endMag);

                    loadStart = 0;
                    startMag = squeezeEndMag;
                }

                ConcentratedAnalogLoad squeezeLoad = CreateSqueezeLoad(0, squeezeStart, squeezeStartMag, squeezeEnd, squeezeEndMag, cosSlope, direction);

                squeezeLoads.Add(squeezeLoad);
            }

            // load ends past the end of the analog
            if (loadEnd > analogEnd)
            {
                float squeezeStart;
                float squeezeStartMag;
                float squeezeEnd;
                float squeezeEndMag;
                // Wholly past the end: collapses to zero length at analogEnd. A load overhanging
                // both ends was already trimmed at 0 above, and this branch interpolates on those
                // trimmed values, which lie on the same line.
                if (loadStart > analogEnd)
                {
                    squeezeStart = loadStart;
                    squeezeStartMag = startMag;
                    squeezeEnd = loadEnd;
                    squeezeEndMag = endMag;

                    loadStart = analogEnd;
                    startMag = 0;
                    loadEnd = analogEnd;
                    endMag = 0;
                }
                else // only part of the load is off the end, clear off the amount that is off
                {
                    squeezeStart = analogEnd;
                    squeezeStartMag = MagnitudeAtLocation(analogEnd, loadStart, loadEnd, startMag, endMag);

                    squeezeEnd = loadEnd;
                    squeezeEndMag = endMag;

                    loadEnd = analogEnd;
                    endMag = squeezeStartMag;
                }

                ConcentratedAnalogLoad squeezeLoad = CreateSqueezeLoad(analogEnd, squeezeStart, squeezeStartMag, squeezeEnd, squeezeEndMag, cosSlope, direction);
                squeezeLoads.Add(squeezeLoad);
            }

            return squeezeLoads;
        }

        /// <summary>
        /// The absolute trimmed length is divided by cosSlope before being multiplied by the
        /// average intensity, and the resultant is resolved by direction at newLoadLoc. E.g. 2 ft
        /// trimmed at 100 and 120 gives 220 lb when flat, and 275 lb at cosSlope 0.8; the sign
        /// follows the intensities, not the order of start and end.
        /// </summary>
        static ConcentratedAnalogLoad CreateSqueezeLoad(float newLoadLoc, float squeezeStart, float squeezeStartMag, float squeezeEnd, float squeezeEndMag, float cosSlope, LoadApplicationDirection direction)
        {
            // create a concentrated force from the trimmed part of the line load
            float loadMag = (Math.Abs(squeezeEnd - squeezeStart) / cosSlope) * ((squeezeStartMag + squeezeEndMag) / 2);   // trimmed length * average line load
            ConcentratedAnalogLoad squeezeLoad = new ConcentratedAnalogLoad(newLoadLoc, direction, cosSlope, loadMag);
            return squeezeLoad;
        }

        /// <summary>
        /// Lazy iterator: nothing is built until enumerated. E.g. 0 to 4 ft going 100 to -300
        /// crosses zero at 0 + (-100)(4)/(-400) = 1 ft, giving 0 to 1 at 100 to 0 and 1 to 4 at 0
        /// to -300. A load with a zero end value, or of one sign, is returned whole.
        /// </summary>
        private static IEnumerable<IDistributedAnalogLoad> CreateDistAnalogLoadsBreakingAtZero(float start, float end, LoadApplicationDirection direction, float cosSlope, float startMagnitude, float endMagnitude)
        {
            // if the magnitude changes sign along the load
            if (startMagnitude != 0 && endMagnitude != 0 && Math.Sign(startMagnitude) != Math.Sign(endMagnitude))
            {
                // location of zero pounds in units of feet where the line y = mx+b = 0
                float locOfZeroMag = start + (0 - startMagnitude) * (end - start) / (endMagnitude - startMagnitude);

                // creates the two loads, the first ends at zero and the second starts at zero
                yield return new DistributedAnalogLoad(start, locOfZeroMag, direction, cosSlope, startMagnitude, 0);
                yield return new DistributedAnalogLoad(locOfZeroMag, end, direction, cosSlope, 0, endMagnitude);
            }
            else // the load does not change sign
            {
                yield return new DistributedAnalogLoad(start, end, direction, cosSlope, startMagnitude, endMagnitude);
            }
        }

        /// <summary>
        /// Slopes of one degree or less count as flat and give exactly 1 here (and 0 in SinSlope),
        /// e.g. 0.01 rad gives 1 rather than 0.99995.
        /// </summary>
        public static float CosSlope(float slope)
        {
            if (!IsSloped(slope))
            {
                return 1;
            }

            return (float)Math.Cos(slope);
        }

        public static float SinSlope(float slope)
        {
            if (!IsSloped(slope))
            {
                return 0;
            }

            return (float)Math.Sin(slope);
        }

        /// <summary>
        /// The strict test makes exactly one degree count as flat.
        /// </summary>
        public static bool IsSloped(float slope)
        {
            return Math.Abs(slope) > OneDegree_Radians;
        }

        /// <summary>
        /// Produces one result per key in map.Keys order, each holding a new List filled from that
        /// key's values, so later additions to the map do not appear in the returned lists.
        /// </summary>
        public static List<LoadingResult<LoadFragmentIdentifier, List<T>>> ConvertMapToFragments<T>(MultiMap<LoadFragmentIdentifier, T> map)
        {
            List<LoadingResult<LoadFragmentIdentifier, List<T>>> fragments = new List<LoadingResult<LoadFragmentIdentifier, List<T>>>();
            foreach (var key in map.Keys)
            {
                fragments.Add(new LoadingResult<LoadFragmentIdentifier, List<T>>(key, new List<T>(map.GetValues(key))));
            }
            return fragments;
        }
    }
}
