/*
 * Helpers for horizontal-member design. They pick load duration factors and controlling
 * combinations, find supports, screen fasteners, and build shear, cantilever-reinforcement and
 * reaction results from analysed load combinations. GetSupportSolutionUtility first fills a
 * load-duration-factor map and then, reading that map, records the worst reaction per location in
 * ControllingLoadCombinations; GetMaxReactions later regenerates those reactions. For ply-to-ply
 * connections, front-face and back-face loads are split off and combined separately, then spread
 * over one-inch SideZones, turned into load line segments, and merged by unique load level, short
 * length and equal neighbours. Shear design scans ultimate-limit combinations for the worst
 * demand-to-capacity ratio, may cut capacity at notched ends, and can raise the capacity of a
 * short overhang with reinforcement, while XML trace output is written only when design tracing is
 * active.
 */
using LormeNix.LoadingDefinitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Foundation.Units;
using Lormenix.Design;
using Lormenix.Design.Utilities;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Geometry;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload.Objects;
using LormeNix.Analysis;
using LormeNix.Support;
using LormeNix.SingleMemberDesign.NorthAmerica;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public static class MemberDesignUtilities
    {
        /// <summary>
        /// Upper cap on the per-side reinforcement resistance Rosb in
        /// CreateCantileverReinforcement. It is applied after the shear-based and bending-based
        /// values, so it can only lower Rosb, never raise it.
        /// </summary>
        private const float OneSidedOSBMaxShear = 704.0f;

        /// <summary>
        /// Maps a reaction location to a pair of controlling combinations, one per force sign. The
        /// distance tolerance goes to the FloatDictionary base. PopulateWorstReactionCache fills it
        /// through ControllingLoadCombinations.MaximumReactionAtLocations, and GetMaxReactions
        /// walks it to rebuild the reactions.
        /// </summary>
        public class LoadCombinationDictionary : FloatDictionary<LoadCombinationIdentifierPair>
        {
            public LoadCombinationDictionary(float tolerance)
                : base(tolerance)
            {
            }

            /// <summary>
            /// Updates the pair already stored at the location, or inserts a new one. A repeated
            /// call with the same force sign overwrites that sign's slot, so callers must only call
            /// when the new reaction is worse than the one held.
            /// </summary>
            public void AddIdentifier(float location, LoadCombinationIdentifier identifier, float forceNormal)
            {
                LoadCombinationIdentifierPair identifierPair;
                if (TryGetValue(location, out identifierPair))
                {
                    identifierPair.SetIdentifier(identifier, forceNormal);
                }
                else
                {
                    identifierPair = new LoadCombinationIdentifierPair();

                    identifierPair.SetIdentifier(identifier, forceNormal);

                    Add(location, identifierPair);
                }
            }
        }

        /// <summary>
        /// Holds at most one combination for upward (zero or positive) and one for negative normal
        /// reaction force at a single location, plus the largest-magnitude force seen, which
        /// decides AbsoluteMaxIdentifier when both slots are filled.
        /// </summary>
        public class LoadCombinationIdentifierPair
        {
            private LoadCombinationIdentifier _positiveIdentifier;
            private LoadCombinationIdentifier _negativeIdentifier;
            /// <summary>
            /// Starts at 0 and only ever takes a value of larger magnitude (see AddForceNormal), so
            /// it tracks the single worst force across both signs, not the last one set.
            /// </summary>
            private float _forceNormal;

            public LoadCombinationIdentifier PositiveIdentifier
            {
                get { return _positiveIdentifier; }
                private set { _positiveIdentifier = value; }
            }

            public void SetIdentifier(LoadCombinationIdentifier identifier, float forceNormal)
            {
                // A force of exactly 0 counts as positive, so it goes to the positive slot.
                if (forceNormal < 0.0f)
                    NegativeIdentifier = identifier;
                else
                    PositiveIdentifier = identifier;

                // Runs whichever slot was written, so _forceNormal sees every force that passes
                // through this pair.
                AddForceNormal(forceNormal);
            }

            public LoadCombinationIdentifier NegativeIdentifier
            {
                get { return _negativeIdentifier; }
                private set { _negativeIdentifier = value; }
            }

            /// <summary>
            /// Chooses by the sign of the worst force when both slots exist. Example: forces +300
            /// then -500 leave _forceNormal at -500, so the negative combination is returned.
            /// </summary>
            public LoadCombinationIdentifier AbsoluteMaxIdentifier
            {
                get
                {
                    if (_negativeIdentifier != null && _positiveIdentifier != null)
                    {
                        if (_forceNormal < 0.0f)
                            return _negativeIdentifier;
                        return _positiveIdentifier;
                    }
                    // With only one slot filled that one is returned; with neither filled the
                    // result is null.
                    return _negativeIdentifier ?? _positiveIdentifier;
                }
            }

            private void AddForceNormal(float forceNormal)
            {
                // Strict comparison, so a tie keeps the earlier value. Example: -300 after +300
                // leaves _forceNormal at +300.
                if (Math.Abs(forceNormal) > Math.Abs(_forceNormal))
                    _forceNormal = forceNormal;
            }
        }

        /// <summary>
        /// Location-keyed store of the last positive and negative normal force accepted at each
        /// reaction location. The distance tolerance goes to the FloatDictionary base, and
        /// PopulateWorstReactionCache compares new reactions against these stored forces.
        /// </summary>
        public class ForceNormalPairDictionary : FloatDictionary<ForceNormalPair>
        {
            public ForceNormalPairDictionary(float tolerance)
                : base(tolerance)
            {
            }

            /// <summary>
            /// Creates an empty pair on first use at a location; SetForce then writes the slot for
            /// the force's sign without comparing magnitudes.
            /// </summary>
            public void AddForceNormal(float location, float forceNormal)
            {
                ForceNormalPair forceNormalPair;
                if (!TryGetValue(location, out forceNormalPair))
                {
                    forceNormalPair = new ForceNormalPair();
                    Add(location, forceNormalPair);
                }

                forceNormalPair.SetForce(forceNormal);
            }
        }

        /// <summary>
        /// Both forces start at 0 and are overwritten as given. Magnitude comparison is the
        /// caller's job, in PopulateWorstReactionCache.
        /// </summary>
        public class ForceNormalPair
        {
            private float _positiveForce;
            private float _negativeForce;

            public void SetForce(float forceNormal)
            {
                // Zero goes to PositiveForce, matching
                // LoadCombinationIdentifierPair.SetIdentifier.
                if (forceNormal < 0.0f)
                    NegativeForce = forceNormal;
                else
                    PositiveForce = forceNormal;
            }

            public float PositiveForce
            {
                get { return _positiveForce; }
                private set { _positiveForce = value; }
            }

            public float NegativeForce
            {
                get { return _negativeForce; }
                private set { _negativeForce = value; }
            }
        }

        /// <summary>
        /// Gets the load duration factor of the specified load combination, falling back to the smallest factor of equivalent or similar combinations.
        /// </summary>
        public static double GetLdf(this Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, LoadCombinationIdentifier identifier)
        {
            float ldf;
            // An exact key hit (under the map's comparer) returns the stored factor as is; the
            // fallback only runs on a miss.
            if (!defaultProductLdfMap.TryGetValue(identifier, out ldf))
            {
                // Default when neither equivalent nor similar entries exist.
                ldf = 1.0f;
                var similarLdfs = defaultProductLdfMap.GetEquivalentSubsets(identifier);
                // Similar subsets are consulted only when no equivalent subset is found, so
                // equivalents take precedence even if a similar entry has a smaller factor.
                if (!similarLdfs.Any())
                {
                    similarLdfs = defaultProductLdfMap.GetSimilarSubsets(identifier);
                }
                // float.MaxValue marks "nothing found". Example: similar factors {1.15, 1.0, 1.25}
                // give 1.0; an empty sequence leaves the default 1.0.
                float smallestSimilarLdf = float.MaxValue;
                foreach (var similarLdf in similarLdfs)
                {
                    if (similarLdf < smallestSimilarLdf)
                    {
                        smallestSimilarLdf = similarLdf;
                    }
                }
                if (smallestSimilarLdf != float.MaxValue)
                {
                    ldf = smallestSimilarLdf;
                }
            }
            return ldf;
        }

        internal static bool IsRoofBeam(this DesignEngineMemberType memberType)
        {
            return memberType == DesignEngineMemberType.RoofBeamVertical || memberType == DesignEngineMemberType.RoofBeamSloped;
        }

        internal static LoadingResult<LoadCombinationIdentifier, TLoadObject> GetDeadServiceabilityLoadCombination<TLoadObject>(DesignStandard designStandard, LoadCombinationAssembler<TLoadObject> assembler, float weightRatio, float spacingRatio)
        {

            // Takes the first serviceability combination with zero wind, live, snow and trib
            // factors. Load cases outside those four are not checked here.
            var deadCombination = designStandard.CombinationsUsedForServicabilityChecks(assembler).FirstOrDefault(result =>
            result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Wind) == 0.0f &&
            result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Live) == 0.0f &&
            result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Snow) == 0.0f &&
            result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Trib) == 0.0f);

            // No such combination: callers treat null as zero dead load.
            if (deadCombination == null)
            {
                return null;
            }

            // Exact float comparison; both ratios must be exactly 1.0 for the analysed combination
            // to be reused unchanged.
            if (weightRatio == 1.0f && spacingRatio == 1.0f)
            {
                return deadCombination;
            }

            // Otherwise the same combination is rebuilt by the assembler for the scaled product
            // weight and spacing, keeping the original identifier.
            return new LoadingResult<LoadCombinationIdentifier, TLoadObject>(deadCombination.LoadIdentifier, assembler.GetLoadCombination(deadCombination.LoadIdentifier, weightRatio, spacingRatio));
        }

        internal static void GetStrongAndWeakAxes(IProduct product, out AxisOrientation strongAxis, out AxisOrientation weakAxis)
        {
            // Total width is the number of plies times one ply's width. Both sides use decimal
            // feet, so only the ratio matters.
            var width = product.Plies * product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.DecimalFeet);
            var depth = product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.DecimalFeet);
            // Ties favour width. Example: 3 plies of 1.75 in give 5.25 in against a depth of
            // 11.875 in, so depth is the strong axis and ply width the weak one.
            bool widthIsStrongerThanDepth = width >= depth;
            strongAxis = widthIsStrongerThanDepth ? AxisOrientation.AlongMaterialSinglePlyWidth : AxisOrientation.AlongMaterialDepth;
            weakAxis = widthIsStrongerThanDepth ? AxisOrientation.AlongMaterialDepth : AxisOrientation.AlongMaterialSinglePlyWidth;
        }

        internal static double ProductAxisDistance(ProductProperties productProperties, bool isRotated)
        {
            // Depth is returned when the design values run along material depth and the member is
            // not rotated, or when they do not and it is rotated; the other two cases return
            // Width.
            bool axisDesignMatchesOrientation = productProperties.AxisDesignValues == AxisOrientation.AlongMaterialDepth;
            if (isRotated)
            {
                axisDesignMatchesOrientation = !axisDesignMatchesOrientation;
            }
            return axisDesignMatchesOrientation ? productProperties.Depth : productProperties.Width;
        }

        internal static bool IsWeakProduct(bool isVertical, double sizeFactor, double strength)
        {
            // Refer to PR21062 and Exhibit C in Deign Value Adjustment Memorandum from Versa-Lam for values as to how this is defined.
            const double VerticalLimit = 750.0;
            const double HorizontalLimit = 1150.0;
            // The vertical and horizontal limits are taken in psi.
            var compareValue = isVertical ? VerticalLimit : HorizontalLimit;

            // The limit is converted from psi to psf, so sizeFactor times strength must be in psf.
            // Example: vertical gives 750 psi = 108000 psf; size factor 1.0 and strength 100000
            // psf is at or under that, so the product is weak.
            return sizeFactor * strength <= UnitsAPI.Convert<PressureMeasurementUnit, double>(compareValue, PressureMeasurementUnit.PoundForcePerSquareInch, PressureMeasurementUnit.PoundForcePerSquareFoot);
        }

        internal static double TRACE_PsfToPsi(double squareFeet)
        {
            // Divides by 144 square inches per square foot, turning a psf value into psi. Example:
            // 28800 psf becomes 200 psi.
            return squareFeet / 144.0;
        }

        internal static void CheckDesignInput(IMemberPayload payload, out List<Note> errors)
        {
            // Always a new, non-null list; an empty list means the supports passed these checks.
            errors = new List<Note>();

            if (!payload.Supports.Any())
            {
                // No supports at all.
                errors.Add(DesignEngine.InadequateSupports);
            }
            else if (payload.Supports.Count() == 1 && payload.Supports.First().DefaultNodes.Count() < 2)
            {
                // A single support with fewer than two default nodes is also rejected. A single
                // support with two or more nodes passes.
                errors.Add(DesignEngine.InadequateSupports);
            }
        }

        internal static SupportSolutionUtility GetSupportSolutionUtility(IHorizontalMemberPayload payload, HorizontalMemberDesignParameters designParameters, DesignStandard designStandard)
        {
            // Starts empty; PopulateWorstReactionCache fills its reaction map, and the same object
            // is handed to DevelopSupportSolutionUtility.
            ControllingLoadCombinations identifiers = new ControllingLoadCombinations();

            // Both ratios are 1, so everything below works on the default product's analysis
            // without scaling.
            float weightRatio = 1.0f;
            float spacingRatio = 1.0f;
            var loadDurationFactors = designParameters.LoadDurationFactorsBuilder.GetLoadDurationFactors(weightRatio);
            var deadCombination = GetDeadServiceabilityLoadCombination(designStandard, designParameters.Assembler, spacingRatio, weightRatio);
            // Total normal load of the dead-only combination, or 0 when none exists. It feeds both
            // the load duration factors and the support utility.
            float deadLoad = deadCombination != null ? DesignStandard.CalculateTotalNormalLoad(deadCombination.LoadObject.NodeSolutions) : 0.0f;
            // With no payload an empty map is used; the dictionary maps a float key to a float
            // value taken from the supports, the concentrated loads and the default product's
            // depth.
            var deadLoadQPrimeR = payload != null ? DesignStandard.CalculateTotalDeadLoadQPrimeR(payload.Supports, payload.Loads.GetConcentratedLoads(), payload.DefaultProduct.MaterialDetails.MaterialDepth(LengthMeasurementUnit.DecimalFeet)) : new Dictionary<float, float>();

            // Keys are compared by LoadCombinationIdentifierComparer rather than by reference, so
            // GetLdf finds identifiers that the comparer treats as equal.
            Dictionary<LoadCombinationIdentifier, float> ldfMap = new Dictionary<LoadCombinationIdentifier, float>(new LoadCombinationIdentifierComparer());

            // Must run before PopulateWorstReactionCache, which reads this map through GetLdf to
            // divide each reaction by its factor; an empty map would make every lookup fall back
            // to 1.0.
            PopulateLdfCache(ldfMap, designStandard, designParameters.Assembler, deadLoad, loadDurationFactors);

            PopulateWorstReactionCache(designParameters, identifiers, ldfMap);

            // Side-load zoning gets the dead combination's name, or null when there is none.
            LoadLineList maxSideLoadForPlyToPlyPerSeg = ValidForPlyToPlyConnectionDesign(payload) ?
                CalculateMaximumSideLoadDifferenceSections(payload, designParameters, loadDurationFactors, deadCombination != null ? deadCombination.LoadIdentifier.Name : null, designParameters.CosSlope) :
                null;

            // The builder gets the controlling identifiers, dead data, side-load segments (null
            // when no ply-to-ply fasteners are listed) and the ldf map together.
            var builder = SupportSolutionUtility.DevelopSupportSolutionUtility(designParameters, identifiers, deadCombination, deadLoad, loadDurationFactors, maxSideLoadForPlyToPlyPerSeg, deadLoadQPrimeR, payload, ldfMap);
            // Copied after creation because DevelopSupportSolutionUtility does not receive it.
            builder.MaximumNodeReactions = designParameters.MaximumNodeReactions;
            return builder;
        }

        internal static void GetRatiosToDefaultProduct(ProductProperties product, ProductProperties defaultProduct, out float weightRatio, out float spacingRatio)
        {
            // Same product gives both ratios 1 without computing anything.
            if (product == defaultProduct)
            {
                weightRatio = 1.0f;
                spacingRatio = 1.0f;
                return;
            }

            // The weight ratio falls back to 1 when either weight is zero, which avoids a 0 ratio
            // or a division by zero. Example: 4.2 against 3.0 plf gives 1.4.
            if (product.WeightPerUnitLength != 0.0 && defaultProduct.WeightPerUnitLength != 0.0)
            {
                weightRatio = (float)(product.WeightPerUnitLength / defaultProduct.WeightPerUnitLength);
            }
            else
            {
                weightRatio = 1.0f;
            }

            // Computed without a guard. Example: spacing 16 against 24 gives about 0.667.
            spacingRatio = product.Spacing / defaultProduct.Spacing;
        }

        internal static ISupport FindSupportUnderLocation(float xLocation, IEnumerable<ISupport> sortedSupports)
        {
            // A null support list gives null.
            if (sortedSupports != null)
            {
                foreach (var support in sortedSupports)
                {
                    float supportStart = support.Start(LengthMeasurementUnit.DecimalFeet);
                    float supportEnd = support.End(LengthMeasurementUnit.DecimalFeet);
                    // The supports must be sorted by start. The scan stops at the first support
                    // that begins past the location plus the distance tolerance.
                    if (supportStart > xLocation + FragmentUtility.ToleranceDistance_Feet)
                    {
                        break;
                    }

                    // A support matches when the location falls within [start - tolerance, end +
                    // tolerance]. Example: supports at 0–0.5 ft and 10–10.5 ft with x = 10.2 give
                    // the second support.
                    if (supportStart <= xLocation + FragmentUtility.ToleranceDistance_Feet && xLocation <= supportEnd + FragmentUtility.ToleranceDistance_Feet)
                    {
                        return support;
                    }
                }
            }
            return null;
        }

        internal static void PlyToPlyValidFastenersTrace(IList<IFastener> validFasteners, float memberWidth, int plies)
        {
            // All output is skipped when tracing is off.
            if (DesignTraceBuilder.IsTracingActive)
            {
                var xmlFactory = new XmlRepresentationBuilder();
                string validPlyToPlyFasteners = "ValidPlyToPlyFasteners";

                // An empty list gives a single trace element saying so.
                if (!validFasteners.Any())
                {
                    string description = "No valid fasteners for material list";
                    DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(validPlyToPlyFasteners, description));
                    return;
                }

                foreach (var fastener in validFasteners)
                {
                    // Each fastener gives one element holding its name, diameter and length in
                    // inches, separated by tabs.
                    var description = new StringBuilder();
                    description.Append(fastener.Name);
                    description.Append("\tDiameter = ");
                    description.Append(fastener.Diameter(LengthMeasurementUnit.Inch));
                    description.Append("\tLength = ");
                    description.Append(fastener.Length(LengthMeasurementUnit.Inch));
                    DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(validPlyToPlyFasteners, description.ToString()));
                }
            }
        }

        private static void PopulateLdfCache(Dictionary<LoadCombinationIdentifier, float> ldfMap, DesignStandard designStandard, LoadCombinationAssembler<AnalysisSolution> assembler, float wfDead, LoadDurationFactors loadDurationFactors)
        {
            // Each ultimate-limit combination's factor is computed with the member's total dead
            // load wfDead.
            var loadCombinations = designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
            foreach (var result in loadCombinations)
            {
                var ldf = loadDurationFactors.GetLoadDurationFactor(result.LoadIdentifier, wfDead, false);
                // Indexer assignment, so identifiers the comparer treats as equal overwrite each
                // other and the last one wins.
                ldfMap[result.LoadIdentifier] = ldf;
            }
        }

        internal static bool ValidForPlyToPlyConnectionDesign(IHorizontalMemberPayload payload)
        {
            // True only when the consider list exists and has at least one fastener.
            if (payload.PlyToPlyFastenerConsiderList == null || payload.PlyToPlyFastenerConsiderList.Count() == 0)
            {
                return false;
            }

            return true;
        }

        private static LoadLineList CalculateMaximumSideLoadDifferenceSections(IHorizontalMemberPayload payload, HorizontalMemberDesignParameters designParameters, LoadDurationFactors loadDurationFactors, string deadCombinationIdentifier, float cosSlope)
        {
            // Builds a fresh analysis analog over the member's horizontal length, slope and
            // supports; the side loads are fragmented on it.
            var analog = ((IMemberAnalysisEngine)new LormeNix.Structure.SingleMemberAnalysis.AnalysisEngine()).CreateMemberAnalog(designParameters.HorizontalLength, designParameters.Slope, payload.Supports, true);
            List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> backSideAppliedLoadFragments;
            List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> frontSideAppliedLoadFragments;
            // Loads are split by face, because ply-to-ply demand is judged per face.
            CalculateAppliedBackAndFrontSideLoadFragments(analog, payload.Loads, out backSideAppliedLoadFragments, out frontSideAppliedLoadFragments);

            var analogLoadObjectBuilder = new AnalogLoadObjectBuilder();

            // Back and front fragments are combined separately with the same provider and load
            // object builder; the roof-beam flag comes from the member type.
            var backAnalogLoadCombinations = new LoadCombinationAssembler<IEnumerable<IAnalogLoad>>(backSideAppliedLoadFragments, designParameters.Provider, analogLoadObjectBuilder, IsRoofBeam(payload.MemberType), false).GetLoadCombinations();

            var frontAnalogLoadCombinations = new LoadCombinationAssembler<IEnumerable<IAnalogLoad>>(frontSideAppliedLoadFragments, designParameters.Provider, analogLoadObjectBuilder, IsRoofBeam(payload.MemberType), false).GetLoadCombinations();

            // The dead combination name lets the zone pass find the dead loads used for each
            // load's duration factor.
            return FindMaxSideLoadForPlyToPlyByZones(analog, backAnalogLoadCombinations, frontAnalogLoadCombinations, loadDurationFactors, payload, deadCombinationIdentifier, cosSlope);
        }

        private static void CalculateAppliedBackAndFrontSideLoadFragments(MemberAnalog analog, ILoadingContainer loads, out List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> backSideAppliedLoadFragments, out List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> frontSideAppliedLoadFragments)
        {
            List<IConcentratedLoad> backSideConcentratedLoad = new List<IConcentratedLoad>();
            List<IDistributedLoad> backSideDistributedLoad = new List<IDistributedLoad>();
            List<IConcentratedLoad> frontSideConcentratedLoad = new List<IConcentratedLoad>();
            List<IDistributedLoad> frontSideDistributedLoad = new List<IDistributedLoad>();

            // Loads on any location other than BackSide or FrontSide are dropped here, so they
            // never reach the ply-to-ply zones.
            foreach (var load in loads.GetConcentratedLoads())
            {
                if (load.LoadApplication.LoadLocation == MemberLoadLocation.BackSide)
                {
                    // A new ConcentratedLoad is built from the payload load and added to the face
                    // list.
                    var newLoad = new ConcentratedLoad(load);
                    backSideConcentratedLoad.Add(newLoad);
                }
                else if (load.LoadApplication.LoadLocation == MemberLoadLocation.FrontSide)
                {
                    var newLoad = new ConcentratedLoad(load);
                    frontSideConcentratedLoad.Add(newLoad);
                }
            }

            foreach (var load in loads.GetDistributedLoads())
            {
                if (load.LoadApplication.LoadLocation == MemberLoadLocation.BackSide)
                {
                    var newLoad = new DistributedLoad(load);
                    backSideDistributedLoad.Add(newLoad);
                }
                else if (load.LoadApplication.LoadLocation == MemberLoadLocation.FrontSide)
                {
                    var newLoad = new DistributedLoad(load);
                    frontSideDistributedLoad.Add(newLoad);
                }
            }

            // Each face is fragmented against the same analog.
            backSideAppliedLoadFragments = CalculateAppliedSideLoadFragments(analog, backSideConcentratedLoad, backSideDistributedLoad);
            frontSideAppliedLoadFragments = CalculateAppliedSideLoadFragments(analog, frontSideConcentratedLoad, frontSideDistributedLoad);
        }

        private static List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> CalculateAppliedSideLoadFragments(MemberAnalog analog, List<IConcentratedLoad> concentratedSideLoads, List<IDistributedLoad> distributedSideLoads)
        {
            List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>> appliedSideLoadFragments = new List<LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>>();

            // Only the face's concentrated and distributed loads go in; the axial list and the
            // other two load lists are empty, the factor is 1.0 and lengths are decimal feet.
            LoadingContainer sideLoads = new LoadingContainer(concentratedSideLoads, distributedSideLoads, new List<IAxialLoad>(), new List<IConcentratedLoad>(), new List<IDistributedLoad>(), 1.0f, LengthMeasurementUnit.DecimalFeet);

            var sideLoadingFragments = FragmentUtility.CreateLoadingFragments(sideLoads, analog, false, false, null, null);

            // Each fragment identifier becomes one LoadingResult holding its analog loads, ready
            // for LoadCombinationAssembler.
            foreach (var fragmentIdentifier in sideLoadingFragments.Keys)
            {
                var fragments = sideLoadingFragments.GetValues(fragmentIdentifier);

                appliedSideLoadFragments.Add(new LoadingResult<LoadFragmentIdentifier, IEnumerable<IAnalogLoad>>(fragmentIdentifier, fragments));
            }
            return appliedSideLoadFragments;
        }

        private static LoadLineList FindMaxSideLoadForPlyToPlyByZones(MemberAnalog analog, IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<IAnalogLoad>>> analogBackSideLoadCombinations, IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<IAnalogLoad>>> analogFrontSideLoadCombinations, LoadDurationFactors loadDurationFactors, IHorizontalMemberPayload payload, string deadCombinationIdentifier, float cosSlope)
        {
            LoadLineList maxSideLoadForPlyToPlyPerZon = new LoadLineList();
            // With no combinations on either face the result is an empty list, and the zone steps
            // are skipped.
            if ((!analogBackSideLoadCombinations.Any()) && (!analogFrontSideLoadCombinations.Any()))
            {
                return maxSideLoadForPlyToPlyPerZon;
            }
            // Zone width is one inch in feet. Example: a 10.05 ft member gives (int)(120.6) = 120
            // zones, so the last 0.05 ft is not covered by any zone.
            float distMove = 1.0f / 12.0f;
            List<SideZone> zones = new List<SideZone>();
            { //one-inch zones
                int numOfZones = (int)(analog.Length(LengthMeasurementUnit.DecimalFeet) / distMove);

                for (int zoneIndex = 0; zoneIndex < numOfZones; zoneIndex++)
                {
                    float startZone = zoneIndex * distMove;
                    float endZone = startZone + distMove;
                    SideZone zone = new SideZone(startZone, endZone);
                    zones.Add(zone);
                }
            }

            // The front pass and then the back pass write into the same zone list; each pass only
            // replaces a zone component with one of larger magnitude.
            ApplyLoadsOnSideZones(analogFrontSideLoadCombinations, zones, loadDurationFactors, deadCombinationIdentifier, cosSlope, true, distMove, payload.SupportedConnections, payload.AvoidLaminationAtHangerLocation);

            ApplyLoadsOnSideZones(analogBackSideLoadCombinations, zones, loadDurationFactors, deadCombinationIdentifier, cosSlope, false, distMove, payload.SupportedConnections, payload.AvoidLaminationAtHangerLocation);

            // CreateLineLoadSegs also returns the largest, smallest and smallest non-zero segment
            // loads, which set the level range for ConsolidateByUniqueSolutions.
            LoadLineSeg maxLoad;
            LoadLineSeg minLoad;
            LoadLineSeg minNoZeroLoad;
            // convert from zones to line segments
            maxSideLoadForPlyToPlyPerZon = CreateLineLoadSegs(zones, out maxLoad, out minLoad, out minNoZeroLoad);

            // Traces the per-zone face loads before they are merged.
            PlyToPlyZonesTrace(zones);

            PlyToPlyLoadSegmentsTrace("BeforeConsolidation", maxSideLoadForPlyToPlyPerZon);

            // Rewrites the segment list in place: it snaps loads to a few levels, then merges
            // short and equal neighbouring segments.
            ConsolidateByUniqueSolutions(maxSideLoadForPlyToPlyPerZon, payload, maxLoad, minLoad, minNoZeroLoad);

            PlyToPlyLoadSegmentsTrace("AfterUniqueSolutionConsolidation", maxSideLoadForPlyToPlyPerZon);

            return maxSideLoadForPlyToPlyPerZon;
        }

        private static void ConsolidateByUniqueSolutions(LoadLineList maxSideLoadForPlyToPlyPerSeg, IHorizontalMemberPayload payload, LoadLineSeg maxLoad, LoadLineSeg minLoad, LoadLineSeg minNoZeroLoad)
        {
            // A payload value of 0 is treated as one solution level.
            int localNumOfUniqueSolutions = payload.MaxUniqueSolutions == 0 ? 1 : payload.MaxUniqueSolutions;
            // Range between the largest and smallest segment loads; it decides how many levels are
            // worth keeping.
            float range = Math.Abs(maxLoad.Load - minLoad.Load);

            // Levels are dropped while each level would span less than the "same solution" load
            // band. Example: range 500 plf, 4 levels, band 200 plf: 125 and 166 are too small, 250
            // is not, so 2 levels remain.
            while (localNumOfUniqueSolutions > 1 && range / localNumOfUniqueSolutions < payload.UseSameSolutionForLoadsWithin(LineLoadMeasurementUnit.PoundForce_Foot))
            {
                localNumOfUniqueSolutions--;
            }

            //intended grouping
            List<float> loadUpperLimits = new List<float>();
            // Level spacing runs from the smallest non-zero load up to the maximum.
            float step = (maxLoad.Load - minNoZeroLoad.Load) / (localNumOfUniqueSolutions - 1);
            //always include the lower load and keep it as a separate solution. This ensures flexibility in fastener counts.
            loadUpperLimits.Add(minLoad.Load);
            // Snapshot of the segments; loads are read from it while the live list is rewritten by
            // the same index.
            LoadLineList initialMaxSideLoads = new LoadLineList(maxSideLoadForPlyToPlyPerSeg);

            //the final value equals the max load.
            for (int j = 1; j < localNumOfUniqueSolutions + 1; j++)
            {
                //add a value for this stage
                loadUpperLimits.Add(minNoZeroLoad.Load + step * j);
                // Stays float.MinValue when no segment load falls between the previous limit and
                // this one, and is then stored as the limit.
                var closestValue = float.MinValue;

                // Walks segments from the largest load down, looking at magnitudes.
                foreach (LoadLineSeg segWork in maxSideLoadForPlyToPlyPerSeg.OrderByDescending(key => key.Load))
                {
                    float load = Math.Abs(segWork.Load);
                    // The tolerance shrinks the upper bound for the level at index
                    // localNumOfUniqueSolutions - 1 and widens it for the others.
                    if (loadUpperLimits[j] > load + FragmentUtility.ToleranceForce_Pounds * (j == localNumOfUniqueSolutions - 1 ? -1 : 1))
                    {
                        // Keeps the largest magnitude lying above the previous limit, so each
                        // provisional limit is replaced by a real segment load.
                        if (loadUpperLimits[j - 1] < load + FragmentUtility.ToleranceForce_Pounds * (j == 0 ? -1 : 1) && load > closestValue)
                        {
                            closestValue = load;
                        }
                    }
                }
                // The snapped value becomes the limit; the next level's lower bound is this value.
                loadUpperLimits[j] = closestValue;
            }

            //reset the loads of the line segments to the values inside the loadUpperLimits list.
            for (int k = 0; k < initialMaxSideLoads.Count; k++)
            {
                LoadLineSeg segWork = initialMaxSideLoads[k];
                for (int q = 1; q < loadUpperLimits.Count; q++)
                {
                    var absoluteLoadValue = Math.Abs(segWork.Load);
                    // Segments at about zero load keep their load. Any other segment takes the
                    // first limit above it. Example: limits [0, 240, 500] turn 180 into 240 and
                    // keep 500.
                    if (absoluteLoadValue > FragmentUtility.ToleranceForce_Pounds && absoluteLoadValue < loadUpperLimits[q] + FragmentUtility.ToleranceForce_Pounds && absoluteLoadValue > loadUpperLimits[q - 1] - FragmentUtility.ToleranceForce_Pounds)
                    {
                        maxSideLoadForPlyToPlyPerSeg[k].Load = loadUpperLimits[q];
                        break;
                    }
                }
            }

            // Short segments are merged first, because that can create equal neighbours for the
            // next step.
            ConsolidateShortLineSegLoads(maxSideLoadForPlyToPlyPerSeg, payload.MinLaminationLength);

            // Then touching neighbours with equal loads are joined.
            ConsolidateAlignedLineSegLoads(maxSideLoadForPlyToPlyPerSeg);
        }

        private static void ConsolidateAlignedLineSegLoads(LoadLineList maxSideLoadForPlyToPlyPerSeg)
        {
            if (maxSideLoadForPlyToPlyPerSeg.Count > 1)
            {
                bool reiterate = false;
                // Scans pairs from the end toward the start.
                for (int ind = maxSideLoadForPlyToPlyPerSeg.Count - 2; ind > -1; ind--)
                {
                    var segAndLoad1 = maxSideLoadForPlyToPlyPerSeg[ind];
                    var segAndLoad2 = maxSideLoadForPlyToPlyPerSeg[ind + 1];

                    // Loads within the force tolerance count as equal.
                    if (Math.Abs(maxSideLoadForPlyToPlyPerSeg[ind].Load - maxSideLoadForPlyToPlyPerSeg[ind + 1].Load) < FragmentUtility.ToleranceForce_Pounds)
                    {
                        // The pair must also touch in x, so equal loads with a gap between them
                        // stay separate.
                        if (Math.Abs(segAndLoad1.LineSeg.End.X - segAndLoad2.LineSeg.Start.X) < FragmentUtility.ToleranceDistance_Feet)
                        {
                            // The merged segment spans from the first segment's start to the
                            // second's end, and takes the second's load and the lower duration
                            // factor of the two.
                            var newSeg = new LineSeg2D(segAndLoad1.LineSeg.Start, segAndLoad2.LineSeg.End);
                            var newLoad = segAndLoad2.Load;
                            maxSideLoadForPlyToPlyPerSeg.Delete(segAndLoad1);
                            maxSideLoadForPlyToPlyPerSeg.Delete(segAndLoad2);
                            maxSideLoadForPlyToPlyPerSeg.Add(new LoadLineSeg(newSeg, newLoad, GetMinLoadDurationFactor(segAndLoad1.LoadDurationFactor, segAndLoad2.LoadDurationFactor)));
                            // The list changed, so the scan stops and starts again; recursion ends
                            // when no pair merges.
                            reiterate = true;
                            break;
                        }
                    }
                }
                if (reiterate)
                {
                    ConsolidateAlignedLineSegLoads(maxSideLoadForPlyToPlyPerSeg);
                }
            }
        }

        private static void ConsolidateShortLineSegLoads(LoadLineList maxSideLoadForPlyToPlyPerSeg, float minLaminationLength)
        {
            bool reiterate = false;
            if (maxSideLoadForPlyToPlyPerSeg.Count > 1)
            {
                // Restarts from the first segment after every change. A single segment is never
                // touched.
                for (int index = 0; index < maxSideLoadForPlyToPlyPerSeg.Count; index++)
                {
                    LoadLineSeg segAndLoad = maxSideLoadForPlyToPlyPerSeg.ElementAt(index);
                    // Only segments shorter than the minimum lamination length, less the distance
                    // tolerance, are fixed.
                    if (segAndLoad.LineSeg.Length < minLaminationLength - FragmentUtility.ToleranceDistance_Feet)
                    {
                        // The default partner is the next segment, or the previous one for the
                        // last segment.
                        LoadLineSeg adjacentSegAndLoad = index == maxSideLoadForPlyToPlyPerSeg.Count - 1 ? maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1) : maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1);
                        // A short interior segment whose neighbours are both lower is a local
                        // peak: it is lengthened rather than merged, so the higher load is not
                        // spread over a neighbour.
                        if (index > 0 && index < maxSideLoadForPlyToPlyPerSeg.Count - 1 && maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1).Load < segAndLoad.Load &&
                            maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1).Load < segAndLoad.Load)
                        {
                            var maxExtensionLength = minLaminationLength - segAndLoad.LineSeg.Length;
                            // The next segment must stay longer than the minimum after giving up
                            // the shortfall. Example: min 2 ft, [0,4]@100, [4,5]@300, [5,10]@100
                            // give shortfall 1, so the peak becomes [4,6] and the next segment
                            // [6,10].
                            if (adjacentSegAndLoad.LineSeg.Length - maxExtensionLength > minLaminationLength)
                            {
                                adjacentSegAndLoad = maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1);
                                segAndLoad.LineSeg.End = new Point2D(segAndLoad.LineSeg.End.X + maxExtensionLength, segAndLoad.LineSeg.End.Y);
                                adjacentSegAndLoad.LineSeg.Start = new Point2D(adjacentSegAndLoad.LineSeg.Start.X + maxExtensionLength, adjacentSegAndLoad.LineSeg.Start.Y);
                                reiterate = true;
                                break;
                            }
                        }
                        if (index != 0 && index + 1 < maxSideLoadForPlyToPlyPerSeg.Count)
                        {
                            // Between a higher previous and a lower next neighbour, the short
                            // segment merges into the higher previous one.
                            if (maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1).Load > segAndLoad.Load && maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1).Load < segAndLoad.Load)
                            {
                                adjacentSegAndLoad = maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1);
                            }
                        }

                        if (index != 0 && index + 1 < maxSideLoadForPlyToPlyPerSeg.Count)
                        {
                            // Between two higher neighbours it merges into the lower of them, so
                            // the merged load rises as little as possible.
                            if (maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1).Load > segAndLoad.Load && maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1).Load > segAndLoad.Load)
                            {
                                if (maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1).Load < maxSideLoadForPlyToPlyPerSeg.ElementAt(index + 1).Load)
                                {
                                    adjacentSegAndLoad = maxSideLoadForPlyToPlyPerSeg.ElementAt(index - 1);
                                }
                            }
                        }

                        LineSeg2D newSeg = null;

                        // Merging requires the partner to touch on either side; otherwise nothing
                        // changes for this segment.
                        if (Math.Abs(segAndLoad.LineSeg.Start.X - adjacentSegAndLoad.LineSeg.End.X) < FragmentUtility.ToleranceDistance_Feet)
                        {
                            newSeg = new LineSeg2D(adjacentSegAndLoad.LineSeg.Start, segAndLoad.LineSeg.End);
                        }
                        else if (Math.Abs(segAndLoad.LineSeg.End.X - adjacentSegAndLoad.LineSeg.Start.X) < FragmentUtility.ToleranceDistance_Feet)
                        {
                            newSeg = new LineSeg2D(segAndLoad.LineSeg.Start, adjacentSegAndLoad.LineSeg.End);
                        }

                        if (newSeg != null)
                        {
                            // The merged segment carries the larger load of the two, so demand is
                            // never understated.
                            var newLoad = Math.Max(adjacentSegAndLoad.Load, segAndLoad.Load);

                            // The partner is removed and the short segment takes over the combined
                            // span and the lower duration factor.
                            maxSideLoadForPlyToPlyPerSeg.Remove(adjacentSegAndLoad);

                            segAndLoad.LineSeg = newSeg;
                            segAndLoad.Load = newLoad;
                            segAndLoad.LoadDurationFactor = GetMinLoadDurationFactor(adjacentSegAndLoad.LoadDurationFactor, segAndLoad.LoadDurationFactor);
                            reiterate = true;
                            break;
                        }
                    }
                }
            }
            // Every change restarts the whole pass; it ends when no short segment can be merged or
            // extended.
            if (reiterate)
            {
                ConsolidateShortLineSegLoads(maxSideLoadForPlyToPlyPerSeg, minLaminationLength);
            }
        }

        private static LoadLineList CreateLineLoadSegs(List<SideZone> zones, out LoadLineSeg maxLoad, out LoadLineSeg minLoad, out LoadLineSeg minNoZeroLoad)
        {
            var load = 0f;
            LoadLineList maxSideLoadForPlyToPlyPerSeg = new LoadLineList();

            // Zone 0 seeds the first segment. The list must not be empty.
            float segStart = zones[0].Start;
            float segEnd = zones[0].End;
            float ldf = 0;
            float maxLoadForPlyToPly = Math.Abs(zones[0].MaximumLoad(out ldf));
            // Sentinels: min starts at float.MaxValue and max at float.MinValue, each with factor
            // 1; the first compared zone replaces them.
            minLoad = new LoadLineSeg(new LineSeg2D(), float.MaxValue, 1);
            maxLoad = new LoadLineSeg(new LineSeg2D(), float.MinValue, 1);
            minNoZeroLoad = new LoadLineSeg(new LineSeg2D(), float.MaxValue, 1);
            // Extremes are taken over zones from index 1 onward; zone 0 only seeds the first
            // segment.
            for (int i = 1; i < zones.Count; i++)
            {
                var combinedSides = false;
                var currentZone = zones[i];
                var loadByZote = 0f;

                load = Math.Abs(currentZone.MaximumLoad(out loadByZote));

                //set the max and min loads
                if (load > maxLoad.Load)
                {
                    maxLoad.Load = load;
                    maxLoad.LoadDurationFactor = loadByZote;
                }
                if (load < minLoad.Load)
                {
                    minLoad.Load = load;
                    minLoad.LoadDurationFactor = loadByZote;
                }
                if (load < minNoZeroLoad.Load && load > 0)
                {
                    minNoZeroLoad.Load = load;
                    minNoZeroLoad.LoadDurationFactor = loadByZote;
                }

                //if the new one is not very different than the previous
                if (Math.Abs(load - maxLoadForPlyToPly) < FragmentUtility.ToleranceForce_PoundsPerFoot)
                {
                    // A zone joins the open segment when its load is within the per-foot force
                    // tolerance of the segment's first load, not the previous zone's, so a slow
                    // drift still starts new segments.
                    segEnd = currentZone.End;
                    combinedSides = true;
                    ldf = GetMinLoadDurationFactor(ldf, loadByZote);
                    // A merged factor of 0 means none was recorded; it is stored as 1.
                    if (ldf == 0)
                    {
                        ldf = 1f;
                    }
                }
                if (!combinedSides || i == zones.Count - 1)
                {
                    //don't keep extending. New that's over and on the next zone
                    var currentSeg = new LineSeg2D(new Point2D(segStart, 0), new Point2D(segEnd, 0));
                    // The segment closes carrying the load of its first zone, and the current zone
                    // opens the next one.
                    maxSideLoadForPlyToPlyPerSeg.Add(new LoadLineSeg(currentSeg, maxLoadForPlyToPly, ldf));
                    segStart = currentZone.Start;
                    segEnd = currentZone.End;

                    loadByZote = 0f;
                    // loadByZote was just set to 0, so the next call returns this zone's own
                    // factor, and an unset 0 becomes 1.
                    maxLoadForPlyToPly = Math.Abs(currentZone.MaximumLoad(out ldf));
                    ldf = GetMinLoadDurationFactor(ldf, loadByZote);
                    if (ldf == 0)
                    {
                        ldf = 1f;
                    }

                    //the last zone is new and different from the previous one
                    if (i == zones.Count - 1)
                    {
                        // The last zone gets its own segment only when it did not join the one
                        // just emitted. Example: when the last zone joined, both ends match and
                        // nothing is added; when it differed, its one-inch segment is added.
                        if (Math.Abs(segEnd - currentSeg.End.X) > FragmentUtility.ToleranceDistance_Feet)
                        {
                            currentSeg = new LineSeg2D(new Point2D(segStart, 0), new Point2D(segEnd, 0));
                            maxSideLoadForPlyToPlyPerSeg.Add(new LoadLineSeg(currentSeg, maxLoadForPlyToPly, ldf));
                        }
                    }
                }
            }

            return maxSideLoadForPlyToPlyPerSeg;
        }

        private static bool IsLoadOnCorrectFace(ISupportedConnection conn, bool front)
        {
            // True when the connection's load face matches the requested side; a LoadFace other
            // than FrontSide or BackSide always gives false.
            if (conn.LoadFace == MemberLoadLocation.FrontSide && front)
            {
                return true;
            }
            else if (conn.LoadFace == MemberLoadLocation.BackSide && !front)
            {
                return true;
            }
            return false;
        }

        private static List<LineSeg2D> GetHangerZones(List<ISupportedConnection> supportedConnections, bool front, bool checkFace)
        {
            List<LineSeg2D> hangerZones = new List<LineSeg2D>();
            foreach (var conn in supportedConnections)
            {
                var start = (float)conn.Start(LengthMeasurementUnit.DecimalFeet);
                var end = (float)conn.End(LengthMeasurementUnit.DecimalFeet);

                // With checkFace set, only connections on the requested face are kept, each as its
                // own zone without merging.
                if (checkFace)
                {
                    if (IsLoadOnCorrectFace(conn, front))
                    {
                        hangerZones.Add(new LineSeg2D(new Point2D(start, 0.0f), new Point2D(end, 0.0f)));
                    }
                }
                else
                {
                    // Without the face check, every connection is merged into an existing zone it
                    // overlaps. This relies on the caller's start-sorted order.
                    bool combined = false;
                    for (int i = 0; i < hangerZones.Count; i++)
                    {
                        var currentZone = hangerZones[i];
                        // A connection starting inside a zone and ending past its end extends that
                        // zone's end.
                        if (start > currentZone.Start.X - FragmentUtility.ToleranceDistance_Feet)
                        {
                            if (start < currentZone.End.X + FragmentUtility.ToleranceDistance_Feet)
                            {
                                if (end > currentZone.End.X - FragmentUtility.ToleranceDistance_Feet)
                                {
                                    currentZone.End = new Point2D(end, 0.0f);
                                    combined = true;
                                    break;
                                }
                            }
                        }
                        // A connection ending inside a zone and starting before its start extends
                        // that zone's start.
                        if (end > currentZone.Start.X - FragmentUtility.ToleranceDistance_Feet)
                        {
                            if (end < currentZone.End.X + FragmentUtility.ToleranceDistance_Feet)
                            {
                                if (start < currentZone.Start.X + FragmentUtility.ToleranceDistance_Feet)
                                {
                                    currentZone.Start = new Point2D(start, 0.0f);
                                    combined = true;
                                    break;
                                }
                            }
                        }
                    }
                    // A connection that merges with no zone becomes a new zone.
                    if (!combined)
                    {
                        hangerZones.Add(new LineSeg2D(new Point2D(start, 0.0f), new Point2D(end, 0.0f)));
                    }
                }
            }

            return hangerZones;
        }

        private static void DistanceForLoad(List<ISupportedConnection> supportedConnections, float loadLocation, bool front, bool avoidLaminationAtHangerLocation, out float left, out float right, out float avoidedDistance)
        {
            // By default a point load spreads 1 ft to each side and nothing is avoided.
            left = 1.0f;
            right = 1.0f;
            avoidedDistance = 0.0f;

            // Only hangers on the same face narrow the spread.
            var hangerZones = GetHangerZones(supportedConnections, front, true);

            //check on the left and right
            for (int i = 0; i < hangerZones.Count; i++)
            {
                var zone = hangerZones[i];
                // Applies only when the load sits within a hanger zone, tolerance included.
                if (zone.Start.X - FragmentUtility.ToleranceDistance_Feet < loadLocation)
                {
                    if (zone.End.X + FragmentUtility.ToleranceDistance_Feet > loadLocation)
                    {
                        var currentHangerZoneCenter = (zone.Start.X + zone.End.X) / 2.0f;
                        if (i > 0)
                        {
                            var previousZone = hangerZones[i - 1];
                            var previousHangerZoneCenter = (previousZone.Start.X + previousZone.End.X) / 2.0f;
                            var seperation = Math.Abs(currentHangerZoneCenter - previousHangerZoneCenter);
                            // The spread is cut to half the distance between hanger centres when
                            // that is under 1 ft. Example: centres at 5.0 and 6.2 ft give a right
                            // spread of 0.6 ft.
                            if (seperation / 2.0f < 1.0f)
                            {
                                left = seperation / 2.0f;
                            }
                        }

                        if (i < hangerZones.Count - 1)
                        {
                            var nextZone = hangerZones[i + 1];
                            var nextHangerZoneCenter = (nextZone.Start.X + nextZone.End.X) / 2.0f;
                            var seperation = Math.Abs(currentHangerZoneCenter - nextHangerZoneCenter);
                            if (seperation / 2.0f < 1.0f)
                            {
                                right = seperation / 2.0f;
                            }
                        }
                    }
                }
            }

            //calculate how much needs to be avoided for hanger lamination
            if (avoidLaminationAtHangerLocation)
            {
                // Hangers on both faces, merged where they overlap, set the length kept free of
                // lamination.
                hangerZones = GetHangerZones(supportedConnections, front, false);
                for (int i = 0; i < hangerZones.Count; i++)
                {
                    var zone = hangerZones[i];
                    if (zone.Start.X - FragmentUtility.ToleranceDistance_Feet < loadLocation)
                    {
                        if (zone.End.X + FragmentUtility.ToleranceDistance_Feet > loadLocation)
                        {
                            // Zone length plus 0.25 ft, taken from the first merged zone that
                            // contains the load. Example: a hanger from 4.9 to 5.1 ft gives 0.45
                            // ft.
                            avoidedDistance = Math.Abs(zone.Start.X - zone.End.X) + 0.25f;
                            break;
                        }
                    }
                }
            }
        }

        private static void ApplyConcentratedLoadToZones(IAnalogLoad load, Dictionary<int, List<SideZone>> maxSideLoadForPlyToPlyPerCombination, List<SideZone> sideLoadForPlyToPlyPerZones, float distMove, int index, bool front, float loadDurationFactor, IEnumerable<ISupportedConnection> supportedConnections, bool avoidLaminationAtHangerLocation, float cosSlope)
        {
            var conLoad = load as IConcentratedAnalogLoad;
            if (conLoad != null)
            {
                var isFrontFace = front;
                float leftDistance = 1.0f;
                float rightDistance = 1.0f;
                float avoidedRightDistance = 0.0f;

                // Connections are sorted by start because DistanceForLoad compares each hanger
                // zone with its neighbours by list index.
                DistanceForLoad(supportedConnections.OrderBy(x => x.Start(LengthMeasurementUnit.DecimalFeet)).ToList(), conLoad.Location, front, avoidLaminationAtHangerLocation, out leftDistance, out rightDistance, out avoidedRightDistance);

                float effectiveStartZone = conLoad.Location - leftDistance;
                float effectiveEndZone = conLoad.Location + rightDistance;
                // The spread window is clipped to the zoned length, from 0 to the zone count times
                // distMove.
                if (effectiveStartZone < 0)
                {
                    effectiveStartZone = 0;
                }
                if (effectiveEndZone > sideLoadForPlyToPlyPerZones.Count * distMove)
                {
                    effectiveEndZone = sideLoadForPlyToPlyPerZones.Count * distMove;
                }
                // The point load becomes a uniform load over the window less the avoided length.
                // Example: 600 lb at 5 ft with no hangers spreads over 4–6 ft at 300 plf; at 0.5
                // ft the window is 0–1.5 ft, giving 400 plf.
                float equivalentUniformLoad = conLoad.MagnitudeNormal / (effectiveEndZone - effectiveStartZone - avoidedRightDistance);
                // Truncation gives the zones containing the window ends, and the end index is held
                // to the last zone.
                int startZoneIndex = (int)(effectiveStartZone / distMove);
                int endZoneIndex = (int)(effectiveEndZone / distMove);

                if (startZoneIndex < 0)
                {
                    startZoneIndex = 0;
                }
                if (endZoneIndex >= sideLoadForPlyToPlyPerZones.Count)
                {
                    endZoneIndex = sideLoadForPlyToPlyPerZones.Count - 1;
                }

                bool leftSide = true;
                for (int i = startZoneIndex; i <= endZoneIndex; i++)
                {
                    var zone = maxSideLoadForPlyToPlyPerCombination[index][i];
                    // Before any zone is loaded, a zone is skipped when the window starts in its
                    // right half.
                    if (leftSide && effectiveStartZone > zone.Center + FragmentUtility.ToleranceDistance_Feet && effectiveStartZone < zone.End + FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }
                    // After loading starts, a zone is skipped when the window ends in its left
                    // half. Together these make a partly covered end zone count only when roughly
                    // half of it or more is covered.
                    if (!leftSide && effectiveEndZone < zone.Center + FragmentUtility.ToleranceDistance_Feet && effectiveEndZone > zone.Start + FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }
                    // Zones wholly outside the window are skipped.
                    if (effectiveStartZone > zone.End + FragmentUtility.ToleranceDistance_Feet || effectiveEndZone < zone.Start - FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }
                    leftSide = false;
                    // Dividing by cosSlope applies the load to every zone the window covers.
                    AddLoadOnSideZone(load, zone, effectiveStartZone, effectiveEndZone, loadDurationFactor, equivalentUniformLoad / cosSlope, isFrontFace);
                }
            }
        }

        private static void AddLoadOnSideZone(IAnalogLoad load, SideZone zone, float effectiveStartZone, float effectiveEndZone, float loadDurationFactor, float equivalentUniformLoad, bool frontFace)
        {
            // Each zone keeps four separate totals, for face (front or back) and direction. Any
            // direction other than Up is counted as down.
            if (frontFace)
            {
                if (load.LoadDirectionSign == LoadDirectionSign.Up)
                {
                    zone.UpFrontLoad += equivalentUniformLoad;
                    // The factor keeps the smaller of the new and existing values, ignoring unset
                    // values below 0.01.
                    zone.UpFrontLoadDurationFactor = GetMinLoadDurationFactor(loadDurationFactor, zone.UpFrontLoadDurationFactor);
                }
                else
                {
                    zone.DownFrontLoad += equivalentUniformLoad;
                    zone.DownFrontLoadDurationFactor = GetMinLoadDurationFactor(loadDurationFactor, zone.DownFrontLoadDurationFactor);
                }
            }
            else
            {
                if (load.LoadDirectionSign == LoadDirectionSign.Up)
                {
                    zone.UpBackLoad += equivalentUniformLoad;
                    zone.UpBackLoadDurationFactor = GetMinLoadDurationFactor(loadDurationFactor, zone.UpBackLoadDurationFactor);
                }
                else
                {
                    zone.DownBackLoad += equivalentUniformLoad;
                    zone.DownBackLoadDurationFactor = GetMinLoadDurationFactor(loadDurationFactor, zone.DownBackLoadDurationFactor);
                }
            }
        }

        private static void ApplyDistributedLoadToZones(IAnalogLoad load, Dictionary<int, List<SideZone>> maxSideLoadForPlyToPlyPerCombination, List<SideZone> sideLoadForPlyToPlyPerZones, float distMove, int index, bool front, float loadDurationFactor, float cosSlope)
        {
            var distLoad = load as IDistributedAnalogLoad;
            if (distLoad != null)
            {
                var isFrontFace = front;
                // The load's span is clipped to the zoned length before the zone indices are
                // found.
                float distLoadStart = Math.Max(distLoad.Start, 0.0f);
                float distLoadEnd = Math.Min(distLoad.End, sideLoadForPlyToPlyPerZones.Count * distMove);
                int startZoneIndex = Math.Max((int)(distLoadStart / distMove), 0);
                int endZoneIndex = Math.Min((int)(distLoadEnd / distMove), sideLoadForPlyToPlyPerZones.Count - 1);

                bool leftSide = true;
                for (int i = startZoneIndex; i <= endZoneIndex; i++)
                {
                    var zone = maxSideLoadForPlyToPlyPerCombination[index][i];

                    // The same half-zone skip rules as for point loads decide which end zones take
                    // this load.
                    if (leftSide && distLoadStart > zone.Center + FragmentUtility.ToleranceDistance_Feet && distLoadStart < zone.End + FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }
                    if (!leftSide && distLoadEnd < zone.Center + FragmentUtility.ToleranceDistance_Feet && distLoadEnd > zone.Start + FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }
                    if (distLoadStart > zone.End + FragmentUtility.ToleranceDistance_Feet || distLoadEnd < zone.Start - FragmentUtility.ToleranceDistance_Feet)
                    {
                        continue;
                    }

                    leftSide = false;

                    var equivalUniformLoadForZone = 0.0f;
                    // A load that is uniform within the force tolerance adds its end magnitude to
                    // every covered zone.
                    if (Math.Abs(distLoad.StartMagnitudeNormal - distLoad.EndMagnitudeNormal) < FragmentUtility.ToleranceForce_Pounds)
                    {
                        equivalUniformLoadForZone = distLoad.EndMagnitudeNormal;
                    }
                    else
                    {
                        // A varying load is read at the zone centre by linear interpolation.
                        // Example: 100 to 200 plf over 0–10 ft gives 125 plf at a centre of 2.5
                        // ft.
                        equivalUniformLoadForZone = distLoad.StartMagnitudeNormal + (distLoad.EndMagnitudeNormal - distLoad.StartMagnitudeNormal) / (distLoadEnd - distLoadStart) * (zone.Center - distLoadStart);
                    }
                    // The intensity is divided by cosSlope, as for point loads.
                    AddLoadOnSideZone(load, zone, distLoadStart, distLoadEnd, loadDurationFactor, equivalUniformLoadForZone / cosSlope, isFrontFace);
                }
            }
        }

        private static void ApplyLoadsOnSideZones(IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<IAnalogLoad>>> analogSideLoadCombinations, List<SideZone> sideLoadForPlyToPlyPerZones, LoadDurationFactors loadDurationFactors, string deadCombinationIdentifier, float cosSlope, bool front, float distMove, IEnumerable<ISupportedConnection> supportedConnections, bool avoidLaminationAtHangerLocation)
        {
            //first apply load for all the combinations
            Dictionary<int, List<SideZone>> maxSideLoadForPlyToPlyPerCombination = new Dictionary<int, List<SideZone>>();
            // Index keys the per-combination zone copies.
            var index = -1;

            List<IAnalogLoad> deadLoads = new List<IAnalogLoad>();
            foreach (var loadItem in analogSideLoadCombinations)
            {
                // Loads of the combination named as dead are kept for local duration factors; if
                // several share the name, the last one wins.
                if (loadItem.LoadIdentifier.Name == deadCombinationIdentifier)
                {
                    deadLoads = new List<IAnalogLoad>(loadItem.LoadObject.ToList());
                }
            }

            foreach (var loadItem in analogSideLoadCombinations)
            {
                index = index + 1;

                // Each combination gets its own SideZone objects built from the shared zones, so
                // its loads add up without mixing with other combinations.
                maxSideLoadForPlyToPlyPerCombination.Add(index, sideLoadForPlyToPlyPerZones.ConvertAll(zone => new SideZone(zone)));
                foreach (var load in loadItem.LoadObject)
                {
                    var conLoad = load as IConcentratedAnalogLoad;
                    if (conLoad != null)
                    {
                        // For a point load, the dead load near its location sets this
                        // combination's duration factor there.
                        var zoneDeadLoads = ZoneDeadLoads(deadLoads, conLoad.Location, conLoad.Location);
                        var ldf = loadDurationFactors.GetLoadDurationFactor(loadItem.LoadIdentifier, zoneDeadLoads, false);
                        ApplyConcentratedLoadToZones(load, maxSideLoadForPlyToPlyPerCombination, sideLoadForPlyToPlyPerZones, distMove, index, front, ldf, supportedConnections, avoidLaminationAtHangerLocation, cosSlope);
                    }
                    else
                    {
                        var distriLoad = load as IDistributedAnalogLoad;
                        if (distriLoad != null)
                        {
                            // For a distributed load, the dead load overlapping its start or end
                            // is used.
                            var zoneDeadLoads = ZoneDeadLoads(deadLoads, distriLoad.Start, distriLoad.End);
                            var ldf = loadDurationFactors.GetLoadDurationFactor(loadItem.LoadIdentifier, zoneDeadLoads, false);
                            ApplyDistributedLoadToZones(load, maxSideLoadForPlyToPlyPerCombination, sideLoadForPlyToPlyPerZones, distMove, index, front, ldf, cosSlope);
                        }
                    }
                }
            }

            //then find the max load
            for (var i = 0; i < sideLoadForPlyToPlyPerZones.Count; i++)
            {
                // Each shared zone keeps, per face and direction, the value of largest magnitude
                // from any combination, with that combination's factor. A zone's four values may
                // therefore come from different combinations.
                var zone = sideLoadForPlyToPlyPerZones[i];
                foreach (var combination in maxSideLoadForPlyToPlyPerCombination.Keys)
                {
                    if (Math.Abs(zone.DownBackLoad) < Math.Abs(maxSideLoadForPlyToPlyPerCombination[combination][i].DownBackLoad))
                    {
                        zone.DownBackLoad = maxSideLoadForPlyToPlyPerCombination[combination][i].DownBackLoad;
                        zone.DownBackLoadDurationFactor = maxSideLoadForPlyToPlyPerCombination[combination][i].DownBackLoadDurationFactor;
                    }

                    if (Math.Abs(zone.DownFrontLoad) < Math.Abs(maxSideLoadForPlyToPlyPerCombination[combination][i].DownFrontLoad))
                    {
                        zone.DownFrontLoad = maxSideLoadForPlyToPlyPerCombination[combination][i].DownFrontLoad;
                        zone.DownFrontLoadDurationFactor = maxSideLoadForPlyToPlyPerCombination[combination][i].DownFrontLoadDurationFactor;
                    }

                    if (Math.Abs(zone.UpBackLoad) < Math.Abs(maxSideLoadForPlyToPlyPerCombination[combination][i].UpBackLoad))
                    {
                        zone.UpBackLoad = maxSideLoadForPlyToPlyPerCombination[combination][i].UpBackLoad;
                        zone.UpBackLoadDurationFactor = maxSideLoadForPlyToPlyPerCombination[combination][i].UpBackLoadDurationFactor;
                    }

                    if (Math.Abs(zone.UpFrontLoad) < Math.Abs(maxSideLoadForPlyToPlyPerCombination[combination][i].UpFrontLoad))
                    {
                        zone.UpFrontLoad = maxSideLoadForPlyToPlyPerCombination[combination][i].UpFrontLoad;
                        zone.UpFrontLoadDurationFactor = maxSideLoadForPlyToPlyPerCombination[combination][i].UpFrontLoadDurationFactor;
                    }
                }
            }
        }

        private static float ZoneDeadLoads(List<IAnalogLoad> loads, float start, float end)
        {
            // Sums dead loads near a position; the result is handed to GetLoadDurationFactor in
            // place of the total dead load.
            float deadLoad = 0.0f;
            var tolerance = FragmentUtility.ToleranceDistance_Feet;
            foreach (var load in loads)
            {
                var conLoad = load as IConcentratedAnalogLoad;
                if (conLoad != null)
                {
                    // A dead point load counts when start or end lies within 1 ft of it, plus
                    // tolerance. Example: 200 lb at 5.0 ft adds 200 for a query at 5.6 ft.
                    if ((start > conLoad.Location - 1.0f - tolerance && start < conLoad.Location + 1.0f + tolerance) || (end > conLoad.Location - 1.0f - tolerance && end < conLoad.Location + 1.0f + tolerance))
                    {
                        deadLoad += conLoad.MagnitudeNormal;
                    }
                }
                else
                {
                    var distLoad = load as IDistributedAnalogLoad;
                    if (distLoad != null)
                    {
                        if ((start > distLoad.Start - tolerance && start < distLoad.End + tolerance) || (end > distLoad.Start - tolerance && end < distLoad.End + tolerance))
                        {
                            // A dead distributed load whose span contains start or end adds the
                            // mean of its end intensities, not its length-weighted total. Example:
                            // 40 to 60 plf adds 50.
                            deadLoad += (distLoad.StartMagnitudeNormal + distLoad.EndMagnitudeNormal) / 2.0f;
                        }
                    }
                }
            }
            return deadLoad;
        }

        private static float GetMinLoadDurationFactor(float factor1, float factor2)
        {
            // Values under 0.01 count as unset, so the other value is returned. Example: (0, 1.15)
            // gives 1.15, (1.0, 1.15) gives 1.0, and two unset values give the larger one.
            if (factor1 < 0.01 || factor2 < 0.01)
            {
                return Math.Max(factor1, factor2);
            }
            return Math.Min(factor1, factor2);
        }

        private static void PlyToPlyZonesTrace(int numberZone, float maximumSideLoad, LoadCombinationIdentifier loadCombination, float ldf)
        {
            // Writes one element per step: its index, its largest factored load, the combination
            // name (empty when none) and its factor, each to three decimals.
            if (DesignTraceBuilder.IsTracingActive)
            {
                var xmlFactory = new XmlRepresentationBuilder();
                string plyToPlyZone = "PlyToPlyZone";

                string loadName = loadCombination == null ? string.Empty : loadCombination.Name;
                string description = numberZone.ToString() + ": Max actual factored load =" + maximumSideLoad.ToString("F3") + ", " + loadName + ", ldf=" + ldf.ToString("F3");
                DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(plyToPlyZone, description));
            }
        }

        private static void PlyToPlyZonesTrace(List<SideZone> zones)
        {
            if (DesignTraceBuilder.IsTracingActive)
            {
                // Writes one element per zone with its start and the four face and direction
                // loads, each to two decimals.
                var xmlFactory = new XmlRepresentationBuilder();
                string plyToPlyZones = "PlyToPlyZones";

                foreach (var zone in zones)
                {
                    var description = " " + zone.Start.ToString("F2") + ": \tFront Up = " + zone.UpFrontLoad.ToString("F2") + "\tFront Down = " + zone.DownFrontLoad.ToString("F2") + "\tBack Up = " + zone.UpBackLoad.ToString("F2") + "\tBack Down = " + zone.DownBackLoad.ToString("F2");
                    DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(plyToPlyZones, description));
                }
            }
        }

        private static void PlyToPlyLoadSegmentsTrace(string elementName, LoadLineList maxSideLoadForPlyToPlyPerSeg)
        {
            // The element name is supplied by the caller, so the same routine traces both before
            // and after consolidation.
            if (DesignTraceBuilder.IsTracingActive)
            {
                var xmlFactory = new XmlRepresentationBuilder();

                foreach (var segment in maxSideLoadForPlyToPlyPerSeg)
                {
                    var load = segment.Load;
                    var description = " Start: " + segment.LineSeg.Start.X.ToString("F2") + "\tEnd: " + segment.LineSeg.End.X.ToString("F2") + "\tload: " + load.ToString("F2");
                    DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(elementName, description));
                }
            }
        }

        private static void PlyToPlyFinalZonesTrace(LoadLineList maxSideLoadForPlyToPlyPerZon)
        {
            // Writes one element per final segment with its load and its x range.
            if (DesignTraceBuilder.IsTracingActive)
            {
                var xmlFactory = new XmlRepresentationBuilder();

                foreach (var zone in maxSideLoadForPlyToPlyPerZon)
                {
                    var elementName = "PlyToPlyFinalZone";
                    string description = string.Format("i.ToString(): Max actual factored load ={0},  Start = {1}, End = {2}", zone.Load.ToString("F3"), zone.LineSeg.Start.X, zone.LineSeg.End.X);

                    DesignTraceBuilder.AddTraceElement(xmlFactory.CreateElement(elementName, description));
                }
            }
        }

        private static LoadLineList CombineZoneForPlyToPly(LoadLineList maxSideLoadForPlyToPlyPerSeg, int greaterThanAverage)
        {
            // Groups equal-width steps into zones of at least 2 ft, split where the load crosses a
            // threshold.
            float totalLoad = 0.0f;
            LoadLineList overridenLoadLines = new LoadLineList();

            foreach (LoadLineSeg loadSeg in maxSideLoadForPlyToPlyPerSeg)
            {
                totalLoad = totalLoad + loadSeg.Load;
            }

            // The threshold is the multiplier times the mean segment load. Example: multiplier 3
            // and mean 100 give 300.
            var averageLoad = greaterThanAverage * totalLoad / maxSideLoadForPlyToPlyPerSeg.Count;
            var segAndLoadCurrentStart = maxSideLoadForPlyToPlyPerSeg.First();
            Point2D currentStart = segAndLoadCurrentStart.LineSeg.Start;
            Point2D currentEnd = segAndLoadCurrentStart.LineSeg.End;
            float currentLdf = segAndLoadCurrentStart.LoadDurationFactor;
            float maxMembersForTheZone = 0.0f;

            foreach (LoadLineSeg currentSeg in maxSideLoadForPlyToPlyPerSeg)
            {
                if (currentSeg.Load > averageLoad)
                {
                    // A high segment after a low run of at least 2 ft closes that run at this
                    // segment's start and opens a high zone.
                    if (maxMembersForTheZone <= averageLoad)
                    {
                        //add zone if the next seg is different
                        if (currentSeg.LineSeg.Start.X - currentStart.X >= 2.0f)
                        {
                            Point2D setEnd = currentSeg.LineSeg.Start;
                            overridenLoadLines.Add(new LoadLineSeg(new LineSeg2D(new Point2D(currentStart), setEnd), maxMembersForTheZone, Math.Min(currentSeg.LoadDurationFactor, currentLdf)));
                            currentStart = setEnd;
                            currentLdf = currentSeg.LoadDurationFactor;
                            currentEnd = currentSeg.LineSeg.End;
                            maxMembersForTheZone = currentSeg.Load;
                            continue;
                        }
                    }
                    // Otherwise the high segment joins the open zone, raising its maximum and
                    // lowering its factor.
                    maxMembersForTheZone = Math.Max(maxMembersForTheZone, currentSeg.Load);
                    currentLdf = GetMinLoadDurationFactor(currentLdf, currentSeg.LoadDurationFactor);
                    currentEnd = currentSeg.LineSeg.End;
                    continue;
                }

                // A low segment after a high zone of at least 2 ft closes that zone at its current
                // end.
                if (maxMembersForTheZone > averageLoad && currentEnd.X - currentStart.X >= 2.0f)
                {
                    overridenLoadLines.Add(new LoadLineSeg(new LineSeg2D(new Point2D(currentStart), new Point2D(currentEnd)), maxMembersForTheZone, Math.Min(currentLdf, currentSeg.LoadDurationFactor)));
                    currentStart = new Point2D(currentEnd);
                    currentLdf = currentSeg.LoadDurationFactor;
                    currentEnd = currentSeg.LineSeg.End;
                    maxMembersForTheZone = currentSeg.Load;

                    continue;
                }

                maxMembersForTheZone = Math.Max(maxMembersForTheZone, currentSeg.Load);
                currentLdf = GetMinLoadDurationFactor(currentLdf, currentSeg.LoadDurationFactor);
                currentEnd = currentSeg.LineSeg.End;
            }
            // The last run becomes its own zone only if it is at least 2 ft long.
            if (currentEnd.X - currentStart.X >= 2.0f)
            {
                overridenLoadLines.Add(new LoadLineSeg(new LineSeg2D(new Point2D(currentStart), new Point2D(currentEnd)), maxMembersForTheZone, currentLdf));
            }
            else
            {
                // A shorter last run is folded into the previous zone, extending its end and
                // keeping the larger load.
                var lastOverridenLoag = overridenLoadLines.Last();
                overridenLoadLines.Remove(lastOverridenLoag);
                overridenLoadLines.Add(new LoadLineSeg(new LoadLineSeg(new LineSeg2D(lastOverridenLoag.LineSeg.Start, new Point2D(currentEnd)), Math.Max(maxMembersForTheZone, lastOverridenLoag.Load), currentLdf)));
            }
            return overridenLoadLines;
        }

        private static void PopulateWorstReactionCache(HorizontalMemberDesignParameters parameters, ControllingLoadCombinations identifiers, Dictionary<LoadCombinationIdentifier, float> ldfMap)
        {
            // Both dictionaries use the distance tolerance to key reaction locations.
            var reactionGroups = new ForceNormalPairDictionary(FragmentUtility.ToleranceDistance_Feet);
            IDictionary<float, float> ldfGroups = new FloatDictionary<float>(FragmentUtility.ToleranceDistance_Feet);
            var results = parameters.DesignStandard.CombinationsUsedForUltimateLimitChecks(parameters.Assembler);
            foreach (var result in results)
            {
                foreach (var reaction in result.LoadObject.NodeSolutions)
                {
                    // A reaction under a pass-through support counts only when it sits at an end
                    // node next to an overhang; all others there are skipped.
                    var support = FindSupportUnderLocation(reaction.Location, parameters.PassThruSupports);
                    var forceNormal = 0.0f;
                    if (support != null)
                    {
                        float forceX;
                        float forceY;
                        if (!HasReactionOverPassThroughSupport(reaction, support, parameters.HorizontalLength, parameters.CosSlope, out forceX, out forceY, out forceNormal))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        forceNormal = reaction.ForceNormal;
                    }

                    // Reactions are ranked after dividing by their combination's duration factor.
                    var ldf = (float)GetLdf(ldfMap, result.LoadIdentifier);

                    ForceNormalPair forceNormalPair;
                    if (reactionGroups.TryGetValue(reaction.Location, out forceNormalPair))
                    {
                        float previousGreatestLdf;
                        // A location with no stored factor is compared as if its previous factor
                        // were 1.
                        if (!ldfGroups.TryGetValue(reaction.Location, out previousGreatestLdf))
                        {
                            previousGreatestLdf = 1.0f;
                        }

                        float previousGreatestForceNormal;
                        // Positive and negative reactions are ranked separately, but against the
                        // factor of the last reaction accepted at the location, whichever its
                        // sign.
                        if (forceNormal < 0)
                        {
                            previousGreatestForceNormal = forceNormalPair.NegativeForce;
                        }
                        else
                        {
                            previousGreatestForceNormal = forceNormalPair.PositiveForce;
                        }

                        // Example: a stored +1000 at factor 1.0 is kept over a new +1100 at factor
                        // 1.15, because 1100 / 1.15 is about 956.5.
                        if (Math.Abs(forceNormal / ldf) > Math.Abs(previousGreatestForceNormal / previousGreatestLdf))
                        {
                            reactionGroups.AddForceNormal(reaction.Location, forceNormal);
                            identifiers.MaximumReactionAtLocations.AddIdentifier(reaction.Location, result.LoadIdentifier, forceNormal);
                            ldfGroups[reaction.Location] = ldf;
                        }
                    }
                    else
                    {
                        // The first reaction at a location is always recorded.
                        reactionGroups.AddForceNormal(reaction.Location, forceNormal);
                        ldfGroups.Add(reaction.Location, ldf);
                        identifiers.MaximumReactionAtLocations.AddIdentifier(reaction.Location, result.LoadIdentifier, forceNormal);
                    }
                }
            }
        }

        internal static IEnumerable<ReactionForce> GetMaxReactions(LoadCombinationAssembler<AnalysisSolution> assembler, LoadCombinationDictionary maximumReactionAtLocations, IEnumerable<ISupport> passThruLoadingSupports, float horizontalLength, float cosSlope, float weightRatio, float spacingRatio)
        {
            // Iterator: nothing runs until enumeration, and every pass regenerates the
            // combinations from the assembler.
            foreach (var kvp in maximumReactionAtLocations)
            {
                float reactionLocation = kvp.Key;
                // The horizontal location becomes a distance along the sloped member. Example: 10
                // ft with cosSlope 0.8 gives 12.5 ft.
                float reactionLocationInMemberCoords = reactionLocation / cosSlope;
                LoadCombinationIdentifierPair identifierPair = kvp.Value;
                // Up to two reactions per location: positive first, then negative. Combinations
                // with no matching reaction are skipped.
                if (identifierPair.PositiveIdentifier != null)
                {
                    ReactionForce reactionForce = GetReactionForce(identifierPair.PositiveIdentifier, assembler, reactionLocation, passThruLoadingSupports, horizontalLength, cosSlope, weightRatio, reactionLocationInMemberCoords, spacingRatio);
                    if (reactionForce != null)
                    {
                        yield return reactionForce;
                    }
                }

                if (identifierPair.NegativeIdentifier != null)
                {
                    ReactionForce reactionForce = GetReactionForce(identifierPair.NegativeIdentifier, assembler, reactionLocation, passThruLoadingSupports, horizontalLength, cosSlope, weightRatio, reactionLocationInMemberCoords, spacingRatio);
                    if (reactionForce != null)
                    {
                        yield return reactionForce;
                    }
                }
            }
        }

        private static bool HasReactionOverPassThroughSupport(AnalysisNodeSolution nodeSolution, ISupport passThruSupport, float horizontalLength, float cosSlope, out float forceX, out float forceY, out float forceNormal)
        {
            var uom = LengthMeasurementUnit.DecimalFeet;

            // NaN outputs mark a node that does not qualify.
            forceNormal = float.NaN;
            forceX = float.NaN;
            forceY = float.NaN;
            bool reaction = false;

            // Cantilever nodes are ignored when finding the support's first and last nodes.
            var firstSupport = passThruSupport.DefaultNodes.FirstOrDefault(r => r.Fixity != SupportFixity.Cantilever);
            var lastSupport = passThruSupport.DefaultNodes.LastOrDefault(r => r.Fixity != SupportFixity.Cantilever);

            // A support made only of cantilever nodes never qualifies.
            if (firstSupport == null || lastSupport == null)
            {
                return false;
            }

            if (Math.Abs(nodeSolution.Location - firstSupport.Location(uom)) < FragmentUtility.ToleranceDistance_Feet ||
                Math.Abs(nodeSolution.Location - lastSupport.Location(uom)) < FragmentUtility.ToleranceDistance_Feet)
            {
                // An overhang exists where the support starts at least the tolerance from the
                // member start, or ends at least the tolerance before its horizontal length.
                bool firstSupportOverhang = passThruSupport.Start(uom) >= FragmentUtility.ToleranceDistance_Feet;
                bool secondSupportOverhang = horizontalLength - passThruSupport.End(uom) >= FragmentUtility.ToleranceDistance_Feet;
                // Qualifies at the first node only with an overhang before it, and at the last
                // node only with an overhang after it.
                if (firstSupportOverhang && Math.Abs(nodeSolution.Location - firstSupport.Location(uom)) < FragmentUtility.ToleranceDistance_Feet ||
                    secondSupportOverhang && Math.Abs(nodeSolution.Location - lastSupport.Location(uom)) < FragmentUtility.ToleranceDistance_Feet)
                {
                    reaction = true;
                    forceNormal = nodeSolution.ForceNormal;
                    forceX = nodeSolution.ForceX;
                    forceY = nodeSolution.ForceY;
                }
            }
            return reaction;
        }

        private static ReactionForce GetReactionForce(LoadCombinationIdentifier identifier, LoadCombinationAssembler<AnalysisSolution> assembler, float reactionLocation, IEnumerable<ISupport> passThruLoadingSupports, float horizontalLength, float cosSlope, float weightRatio, float reactionLocationInMemberCoords, float spacingRatio)
        {
            // The combination is rebuilt for the given ratios, and the node within distance
            // tolerance of the location is used.
            AnalysisNodeSolution reaction = assembler.GetLoadCombination(identifier, weightRatio, spacingRatio).NodeSolutions.FirstOrDefault(r => Math.Abs(r.Location - reactionLocation) < FragmentUtility.ToleranceDistance_Feet);
            if (reaction == null)
            {
                return null;
            }

            var support = FindSupportUnderLocation(reactionLocation, passThruLoadingSupports);
            if (support == null)
            {
                // Away from pass-through supports the raw node forces are reported.
                return new ReactionForce(reaction.ForceX, reaction.ForceY, reaction.ForceNormal, reactionLocationInMemberCoords);
            }
            else
            {
                float forcePlumb;
                float forceShear;
                float forceNormal;
                // Under a pass-through support the reaction is reported only when
                // HasReactionOverPassThroughSupport accepts it; otherwise null.
                if (HasReactionOverPassThroughSupport(reaction, support, horizontalLength, cosSlope, out forceShear, out forcePlumb, out forceNormal))
                {
                    return new ReactionForce(forceShear, forcePlumb, forceNormal, reactionLocationInMemberCoords);
                }
            }
            return null;
        }

        internal static Shear CreateShearSolutionConsideringCantileverReinforcement(HorizontalMemberDesignParameters parameters, IHorizontalMemberPayload payload, ProductProperties productProperties, DesignStandard designStandard, float weightRatio, float spacingRatio, float wfDead, ControllingLoadCombinations identifiers, LoadDurationFactors loadDurationFactors, HorizontalSpanningSolutionBuilder spanningBuilder, out CantileverReinforcement cantReinforcementAtStart, out CantileverReinforcement cantReinforcementAtEnd)
        {
            // Both out values default to null instances, so callers always get an object.
            cantReinforcementAtStart = CantileverReinforcement.NullInstance();
            cantReinforcementAtEnd = CantileverReinforcement.NullInstance();
            List<Shear> individualShears = new List<Shear>();
            // Infinite bounds mean the main shear check covers the whole member until a cantilever
            // split narrows it.
            float startMemberSeg = float.NegativeInfinity;
            float endMemberSeg = float.PositiveInfinity;

            // Every material aside from dimensional lumber has a minimum fastener count, consider this to be a taper solution always.
            bool isEwp = productProperties.Product.MaterialDetails is IJoistEwpInfo;
            // EWP members are always treated as taperable.
            bool isMemberTaperable = true;
            // Requires at least one sorted support; loadStart and loadEnd are the outer bearing
            // edges.
            var loadStart = parameters.SortedSupports.First().Start(LengthMeasurementUnit.DecimalFeet);
            var loadEnd = parameters.SortedSupports.Last().End(LengthMeasurementUnit.DecimalFeet);

            // other materials are only considered for the taper checks when there are two supports and no overhang at either end.
            if (!isEwp)
            {
                // Other members are taperable only with exactly two supports flush with both
                // member ends.
                if (parameters.SortedSupports.Count != 2 || Math.Abs(loadStart) > FragmentUtility.ToleranceDistance_Feet || Math.Abs(loadEnd - payload.Length(LengthMeasurementUnit.DecimalFeet)) > FragmentUtility.ToleranceDistance_Feet)
                {
                    isMemberTaperable = false;
                }
            }

            const float Over2Ft = 2.0f;
            // Cantilever shear is split off only when the member type is dimensional lumber and
            // the material is EWP.
            if (payload.MemberType == DesignEngineMemberType.DimensionalLumber && isEwp)
            {
                float minOverhangDimensions = (float)productProperties.OffsetForShearConsideration;
                // Only an overhang longer than the shear offset and shorter than 2 ft gets its own
                // check.
                if (loadStart > minOverhangDimensions && loadStart < Over2Ft)
                {
                    Shear startCantileverShear = CreateShearSolution(payload, productProperties, designStandard, parameters.Assembler, weightRatio, spacingRatio, wfDead, parameters.SortedSupports, parameters.CosSlope, identifiers, loadDurationFactors, startMemberSeg, loadStart, false, spanningBuilder);
                    if (startCantileverShear != null)
                    {
                        // Reinforcement may replace the overhang shear with a higher capacity; the
                        // member segment then starts at the support edge.
                        cantReinforcementAtStart = CreateCantileverReinforcement(productProperties, loadStart, loadEnd - loadStart, ref startCantileverShear);
                        startMemberSeg = loadStart;
                        individualShears.Add(startCantileverShear);
                    }
                }

                // Same rule at the end overhang, measured back from the member length.
                if (payload.Length(LengthMeasurementUnit.DecimalFeet) - loadEnd > minOverhangDimensions && payload.Length(LengthMeasurementUnit.DecimalFeet) - loadEnd < Over2Ft)
                {
                    Shear endCantileverShear = CreateShearSolution(payload, productProperties, designStandard, parameters.Assembler, weightRatio, spacingRatio, wfDead, parameters.SortedSupports, parameters.CosSlope, identifiers, loadDurationFactors, loadEnd, endMemberSeg, false, spanningBuilder);
                    if (endCantileverShear != null)
                    {
                        cantReinforcementAtEnd = CreateCantileverReinforcement(productProperties, payload.Length(LengthMeasurementUnit.DecimalFeet) - loadEnd, loadEnd - loadStart, ref endCantileverShear);
                        endMemberSeg = loadEnd;
                        individualShears.Add(endCantileverShear);
                    }
                }
            }

            // The main check covers the segment between any cantilever splits and is the only one
            // that may use the taper check.
            var individualResults = CreateShearSolution(payload, productProperties, designStandard, parameters.Assembler, weightRatio, spacingRatio, wfDead, parameters.SortedSupports, parameters.CosSlope, identifiers, loadDurationFactors, startMemberSeg, endMemberSeg, isMemberTaperable, spanningBuilder);
            if (individualResults != null)
            {
                individualShears.Add(individualResults);
            }

            // The shear with the highest design-to-capacity ratio is returned. Example: 0.8 for
            // the main segment and 1.1 for an overhang returns the overhang.
            float worstPassingRatio = 0;
            Shear combinedCaseShear = null;
            foreach (var shear in individualShears)
            {
                // The ratio is taken as a magnitude; if every ratio is 0, the result is null.
                float shearRatio = Math.Abs(shear.DesignShear(ForceMeasurementUnit.Pound) / shear.ControlShear(ForceMeasurementUnit.Pound));
                if (shearRatio > worstPassingRatio)
                {
                    worstPassingRatio = shearRatio;
                    combinedCaseShear = shear;
                }
            }

            return combinedCaseShear;
        }

        private static Shear CreateShearSolution(IHorizontalMemberPayload payload, ProductProperties product, DesignStandard designStandard, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, float wfDead, List<ISupport> sortedSupports, float cosSlope, ControllingLoadCombinations identifiers, LoadDurationFactors loadDurationFactors, float startMemberSeg, float endMemberSeg, bool taperCheckNeeded, HorizontalSpanningSolutionBuilder spanningBuilder)
        {
            float minOverhangStartAndEndLoads = (float)product.OffsetForShearConsideration; // From SHE-0705: Member shear design shall disregard the uniform load along the lateral overhang length for assemblies with an overhang length that is less than [shear offset method value of truss plate in EngineeringProperties.xml]
            bool isDimensionalLumber = product.Product.MaterialDetails is IDimensionalLumberInfo;
            // Concentrated loads within member depth are never considered for a CSA design of
            // dimensional lumber; otherwise the standard's own setting applies.
            bool considerConcentratedLoadsAppliedWithinMemberDepth = !(designStandard is CsaDesignStandard) || !isDimensionalLumber ? designStandard.ConsiderConcentratedLoadsAppliedWithinMemberDepth : false;
            LoadCombinationIdentifier combinationWithMaxRatio = null;
            float loadDurationFactor;
            double shearCapacity;
            float maxShearForce;
            float maxShearLocation;

            // A preset controlling combination is used directly, without scanning.
            if (identifiers.Shear != null)
            {
                combinationWithMaxRatio = identifiers.Shear;
                var solution = assembler.GetLoadCombination(combinationWithMaxRatio, weightRatio, spacingRatio);
                // Factors are passed in the order dead, live, snow, wind, trib.
                float[] designFactor = new float[] { combinationWithMaxRatio.Definition.LoadCaseFactor(LoadCase.Dead), combinationWithMaxRatio.Definition.LoadCaseFactor(LoadCase.Live), combinationWithMaxRatio.Definition.LoadCaseFactor(LoadCase.Snow), combinationWithMaxRatio.Definition.LoadCaseFactor(LoadCase.Wind), combinationWithMaxRatio.Definition.LoadCaseFactor(LoadCase.Trib) };
                maxShearForce = AnalysisResultInspection.DetermineMaximumShear(solution.Shear, sortedSupports, minOverhangStartAndEndLoads, cosSlope, considerConcentratedLoadsAppliedWithinMemberDepth, startMemberSeg, endMemberSeg, payload.Loads, designFactor, out maxShearLocation);
                loadDurationFactor = loadDurationFactors.GetLoadDurationFactor(combinationWithMaxRatio, wfDead, false);
                shearCapacity = designStandard.GetShearCapacity(product, loadDurationFactor, solution);
            }
            else
            {
                maxShearForce = 0;
                // Starting from 0 force over a float.MaxValue capacity gives a 0 ratio, so the
                // first positive ratio wins.
                shearCapacity = float.MaxValue;
                loadDurationFactor = 1.0f;
                maxShearLocation = 0.0f;

                var results = designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
                foreach (var result in results)
                {
                    float[] designFactor = new float[] { result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Dead), result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Live), result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Snow), result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Wind), result.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Trib) };
                    float maxForce;
                    var shearForce = AnalysisResultInspection.DetermineMaximumShear(result.LoadObject.Shear, sortedSupports, minOverhangStartAndEndLoads, cosSlope, considerConcentratedLoadsAppliedWithinMemberDepth, startMemberSeg, endMemberSeg, payload.Loads, designFactor, out maxForce);

                    var ldf = loadDurationFactors.GetLoadDurationFactor(result.LoadIdentifier, wfDead, false);
                    var shearCap = designStandard.GetShearCapacity(product, ldf, result.LoadObject);
                    // Combinations are ranked by demand over capacity, not by raw force, because
                    // capacity changes with the duration factor.
                    if (shearForce / shearCap > maxShearForce / shearCapacity)
                    {
                        maxShearLocation = maxForce;
                        maxShearForce = shearForce;
                        loadDurationFactor = ldf;
                        shearCapacity = shearCap;
                        combinationWithMaxRatio = result.LoadIdentifier;
                    }

                    // Every combination's shear is also given to the spanning builder when one is
                    // supplied.
                    if (spanningBuilder != null)
                    {
                        var shearSolution = Shear.NewInstance((float)shearCap, shearForce, ForceMeasurementUnit.Pound, result.LoadIdentifier, ldf, maxForce, LengthMeasurementUnit.DecimalFeet, false, false);
                        spanningBuilder.SetShearSolutionForLoadCombination(shearSolution, result.LoadIdentifier);
                    }
                }
            }

            bool didNotCheckForctof = false;
            bool endCut = false;
            // Capacity adjustments apply only when either end is cut with notches.
            if (payload.StartEndCutCondition == EndCutCondition.CuttingNotches || payload.EndEndCutCondition == EndCutCondition.CuttingNotches)
            {
                bool isEwp = product.Product.MaterialDetails is IJoistEwpInfo;
                if (taperCheckNeeded && !isEwp)
                {
                    // A taper capacity of 0 means the taper rules did not apply.
                    float combinedCaseCTW = CheckShearForTaperCondition(payload, product, (float)shearCapacity);
                    if (combinedCaseCTW == 0)
                    {
                        didNotCheckForctof = true;
                    }
                    else if (Math.Abs(shearCapacity - combinedCaseCTW) < FragmentUtility.ToleranceForce_Pounds)
                    {
                        // An unchanged capacity is flagged as an end cut rather than replaced.
                        endCut = true;
                    }
                    else
                    {
                        // Otherwise the reduced taper capacity replaces the capacity.
                        shearCapacity = combinedCaseCTW;
                    }
                }
                else
                {
                    didNotCheckForctof = true;
                }
            }

            // No winning combination (none scanned, or all ratios at or below zero) gives null.
            if (combinationWithMaxRatio != null)
            {
                return Shear.NewInstance((float)shearCapacity, maxShearForce, ForceMeasurementUnit.Pound, combinationWithMaxRatio, loadDurationFactor, maxShearLocation, LengthMeasurementUnit.DecimalFeet, didNotCheckForctof, endCut);
            }
            return null;
        }

        private static float CheckShearForTaperCondition(IHorizontalMemberPayload payload, ProductProperties product, float shear)
        {
            float combinedCaseCtw = shear;
            float combinedCaseCtw2 = shear;
            // Each end with a cut detail is checked against its outer support; an end without one
            // keeps the full shear.
            if (payload.StartEndCutDetail != null)
            {
                combinedCaseCtw = CheckShearAtTaperEnd(payload, product, payload.Supports.First(), shear, payload.StartEndCutCondition, payload.StartEndCutDetail);
            }

            if (payload.EndEndCutDetail != null)
            {
                combinedCaseCtw2 = CheckShearAtTaperEnd(payload, product, payload.Supports.Last(), shear, payload.EndEndCutCondition, payload.EndEndCutDetail);
            }

            // The smaller result wins, so a 0 from either end tells the caller the check did not
            // apply.
            return Math.Min(combinedCaseCtw, combinedCaseCtw2);
        }

        private static float CheckShearAtTaperEnd(IHorizontalMemberPayload payload, ProductProperties product, ISupport support, float shear, EndCutCondition endCondition, IEndCutDetail endCutDetail)
        {
            // Only notched ends are reduced; other conditions return the shear unchanged.
            if (endCondition == EndCutCondition.CuttingNotches)
            {
                // Any concentrated or axial load gives 0, the "not checked" result.
                if (payload.Loads.GetConcentratedLoads().Any() || payload.Loads.GetAxialLoads().Any())
                {
                    return 0f;
                }

                // With no distributed loads the shear is returned unchanged.
                if (payload.Loads.GetDistributedLoads().Any()) // Section 3.4.2 of TR-6014
                {
                    float overallNotchLength = endCutDetail.NotchLength(LengthMeasurementUnit.Inch); //  Equation 3.4-5 of TR-6014
                    // A zero notch length gives 0 and also avoids dividing by it below.
                    if (overallNotchLength == 0)
                    {
                        return 0f;
                    }

                    float heelHeight = endCutDetail.HeelHeight(LengthMeasurementUnit.Inch); // Equation 3.4-3 and 3.4-4 of TR-6014
                    // All lengths here are in inches; depth is converted from feet.
                    float memberDepth = (float)product.Depth * 12f; //  Equation 3.4-1 of TR-6014

                    float supportLength = support != null ? Math.Abs(support.End(LengthMeasurementUnit.Inch) - support.Start(LengthMeasurementUnit.Inch)) : 0f; // Length of support bearing (supporting the two pieces of the members)
                    float restorationLength = supportLength * (memberDepth - heelHeight) / overallNotchLength; // Equation 3.4-7 of TR-6014
                    float remainingNotchLenth = overallNotchLength - supportLength; // Equation 3.4-8 of TR-6014

                    // Example: depth 11.875 in, heel 8, notch 24, support 4 give restoration 4 ×
                    // 3.875 / 24 ≈ 0.646 and an unreduced length of about 8.646 in.
                    float unreducedSectionLength = heelHeight + restorationLength; // Equation 3.4-6 of TR-6014
                    float taperRatio = overallNotchLength / payload.Length(LengthMeasurementUnit.Inch); // Equation 3.4-2 of TR-6014

                    if (taperRatio > 0.33433334f) // A limit less than 3-to-on. Changed as noted in BAR2018-20
                    {
                        return 0f;
                    }

                    if (unreducedSectionLength / memberDepth < 0.601f) // Effective depth consideration is less than 0.601 of member depth then no shear consideration is necessary due to Fv*' not being greater than 215
                    {
                        return 0f;  // less than Fv*' = 215 (1.15 * 1.15 * 1.0 * 180 = 238; 1.15 * 1.15 * 1.0 * 180 * 0.9025 (0.601^2) = 214.89 
                    }

                    // Continuing the example: the remaining notch is 20 in, not shorter than
                    // 8.646, so the plain depth factor 8.646 / 11.875 ≈ 0.728 is used. With an 18
                    // in support the remaining 6 in is shorter, giving a factor of about 0.955.
                    if (remainingNotchLenth < unreducedSectionLength + FragmentUtility.ToleranceDistance_Feet * 12.0f) // Section 3.4.2 of TR-6014
                    {
                        var effectiveDepthFactor = (memberDepth - (memberDepth - unreducedSectionLength) * remainingNotchLenth / (unreducedSectionLength)) / memberDepth; // Equation 3.4-11
                        return shear * effectiveDepthFactor;
                    }

                    var depthFactor = unreducedSectionLength / memberDepth; // Equation 3.4-10 of TR-2014
                    return shear * depthFactor;
                }
            }
            // Reached for conditions other than notches and for members with no distributed loads.
            return shear;
        }

        /// <summary>
        /// Calculates appropriate OSB or SP reinforcement for floor TJI's (see TR-6014 September 2022 Section 4)
        /// </summary>
        private static CantileverReinforcement CreateCantileverReinforcement(ProductProperties materialProperties, float cantileverLength, float backSpanLength, ref Shear cantileverShear)
        {
            // Default result: no reinforcement.
            CantileverReinforcement reinforcement = CantileverReinforcement.NullInstance();

            // Reinforcement calcs (Sections 4.1 through 4.3 of TR-6014 Jan 2019). Also see Exhibit B(7) for clarifications
            // Can be improved together (the 4 was 2 then adjusted due to BAR2019-20)
            if (cantileverShear == null || cantileverShear.Pass ||
                cantileverLength > 2 || backSpanLength < 2 ||
                materialProperties.Depth - FragmentUtility.ToleranceDistance_Feet > (16.0f / 12.0f))
            {
                // No reinforcement when the overhang already passes, is over 2 ft, has less than 2
                // ft of back span, or the member is deeper than 16 in.
                return reinforcement;
            }

            // Demand and wood capacity are read in pounds, together with the overhang's duration
            // factor.
            float plumbForce = cantileverShear.DesignShear(ForceMeasurementUnit.Pound);
            float woodCapacity = cantileverShear.ControlShear(ForceMeasurementUnit.Pound);
            float ldf = cantileverShear.LoadDurationFactor;

            // Both resistances grow with the duration factor; bending grows with the square of
            // depth in inches.
            float RShearPerOsb = (float)materialProperties.Depth * 53.0f * 12.0f * ldf; // See TR-6014 January 2019 Equation 4.1-1. There are also in/ft to lb/in conversions that follow.
            float RBendingPerOsb = (float)Math.Pow((materialProperties.Depth * 12.0), 2.0) * 71.9f * ldf / 24.0f; // See TR-6014 January 2019 Equation 4.1-2
            // The smallest of shear, bending and the cap is used. Example: 11.875 in depth at
            // factor 1.0 gives shear ≈ 629.4 and bending ≈ 422.5, so Rosb ≈ 422.5.
            float Rosb = Math.Min(Math.Min(RShearPerOsb, RBendingPerOsb), OneSidedOSBMaxShear); // See Exhibit B(7)

            // Options are tried from the lightest upward: one reinforcement sheet, then two, then
            // two-sided. Example: wood 1500 lb plus 422.5 beats a demand of 1800 lb, so one sheet
            // is used.
            if (woodCapacity + Rosb > plumbForce)
            {
                // Override the shear to avoid re-working console and single reinforcement computations
                cantileverShear = Shear.NewInstance(woodCapacity + Rosb, plumbForce, ForceMeasurementUnit.Pound, cantileverShear.ControllingCombination, cantileverShear.LoadDurationFactor, cantileverShear.Location(LengthMeasurementUnit.DecimalFeet), LengthMeasurementUnit.DecimalFeet);
                string reinforcementType = "OSB";
                // Reinforcement runs the overhang length plus 2 ft.
                reinforcement = CantileverReinforcement.NewInstance(CantileverReinforcementType.OneSidedSingleOsb, reinforcementType, cantileverLength + 2.0f, LengthMeasurementUnit.DecimalFeet);

                if (reinforcement != null)
                {
                    return reinforcement;
                }
            }
            else if (woodCapacity + 2.0f * Rosb > plumbForce)
            {
                // Override the shear to avoid re-working console and single reinforcement computations
                cantileverShear = Shear.NewInstance(woodCapacity + 2.0f * Rosb, plumbForce, ForceMeasurementUnit.Pound, cantileverShear.ControllingCombination, cantileverShear.LoadDurationFactor, cantileverShear.Location(LengthMeasurementUnit.DecimalFeet), LengthMeasurementUnit.DecimalFeet);
                string reinforcementType = "OSB";
                reinforcement = CantileverReinforcement.NewInstance(CantileverReinforcementType.OneSidedDoubleOsb, reinforcementType, cantileverLength + 2.0f, LengthMeasurementUnit.DecimalFeet);

                if (reinforcement != null)
                {
                    return reinforcement;
                }
            }
            else if (backSpanLength >= 4f) // (>= 4 ft condition due to BAR2019-20 problem statement)
            { // See TR-6014 January 2019 Figures 4.1.3, 4.1.4
                // Override the shear to avoid re-working console and single reinforcement computations
                cantileverShear = Shear.NewInstance(2.0f * woodCapacity, plumbForce, ForceMeasurementUnit.Pound, cantileverShear.ControllingCombination, cantileverShear.LoadDurationFactor, cantileverShear.Location(LengthMeasurementUnit.DecimalFeet), LengthMeasurementUnit.DecimalFeet);
                // The two-sided option doubles the wood capacity, needs at least 4 ft of back
                // span, is named after the member material and runs the overhang plus 4 ft.
                var reinforcementType = materialProperties.Product.MaterialDetails.Name;
                reinforcement = CantileverReinforcement.NewInstance(CantileverReinforcementType.TwoSidedSingleSp, reinforcementType, cantileverLength + 4f, LengthMeasurementUnit.DecimalFeet);


                if (reinforcement != null)
                {
                    return reinforcement;
                }
            }

            // Nothing fits: no reinforcement, and the overhang shear is left as it was.
            return CantileverReinforcement.NullInstance();
        }

        internal static void AddSupportSolutionsAndNotes(IHorizontalMemberPayload payload, SupportSolutionUtility supportSolutionUtility, HorizontalSpanningSolutionBuilder builder, SpanningDesignParameters parameters, IList<ReactionForce> maxReactions, float weightRatio, float spacingRatio, float wfDead, LoadDurationFactors loadDurationFactors, CantileverReinforcement startCantileverReinforcement, CantileverReinforcement endCantileverReinforcement, Dictionary<float, float> deadLoadQPrimeR, IList<MemberCapacityInformation> memberCapacityInformation)
        {
            // Nothing is added without a support utility.
            if (supportSolutionUtility != null)
            {
                var supports = parameters.SortedSupports;
                var supportedConnections = parameters.SortedSupportedConnections;
                var passThruLoadingSupports = parameters.PassThruSupports;
                var assembler = parameters.Assembler;
                var reactionFragments = parameters.ReactionFragments;
                var depth = (float)parameters.DefaultProperties.Depth;
                var minBearingLengthAtEndSupports = (float)parameters.DefaultProperties.MinimumEndSupportLength;
                var minBearingLengthAtIntermediateSupports = (float)parameters.DefaultProperties.MinimumIntermediateSupportLength;


                // The supports, connections, assembler, reaction fragments and default depth and
                // bearing minimums all come from the spanning parameters.
                supportSolutionUtility.AddSupportsSolutions(payload, builder, supports, supportedConnections, passThruLoadingSupports, maxReactions, weightRatio, spacingRatio, reactionFragments, startCantileverReinforcement, endCantileverReinforcement, memberCapacityInformation, assembler, depth, minBearingLengthAtEndSupports, minBearingLengthAtIntermediateSupports);

                // Notes the utility gathered are copied onto the solution builder.
                foreach (Note note in supportSolutionUtility.Notes)
                {
                    builder.AddNote(note);
                }
            }
        }

        internal static bool IsFastenerInvalid(IFastener fastener, float plyWidth, float plies, bool isCanadaDesign)
        {
            // Only nails and screws are screened; any other fastener type is invalid.
            if (fastener.TypeFastener == PreferredFastener.Nail)
            {
                return IsNailInvalid(fastener, plyWidth, plies);
            }
            else if (fastener.TypeFastener == PreferredFastener.Screw)
            {
                return IsScrewInvalid(fastener, plyWidth, plies, isCanadaDesign);
            }
            return true;
        }

        private static bool IsNailInvalid(IFastener fastener, float plyWidth, float plies)
        {
            // More than 3 plies, or a ply wider than 1.75, rules out nails.
            if (plies > 3 || plyWidth > 1.75)
            {
                return true;
            }
            // The width tests are exact comparisons; other widths up to 1.75 pass without a size
            // check.
            if (plyWidth == 1.5)
            {
                if (fastener.Diameter(LengthMeasurementUnit.Inch) < 0.12f || fastener.Diameter(LengthMeasurementUnit.Inch) > 0.165f || fastener.Length(LengthMeasurementUnit.Inch) < 3f || fastener.Length(LengthMeasurementUnit.Inch) > 3.5f)
                {
                    return true;
                }
            }
            else if (plyWidth == 1.75)
            {
                if (fastener.Diameter(LengthMeasurementUnit.Inch) < 0.12f || fastener.Diameter(LengthMeasurementUnit.Inch) > 0.165f || fastener.Length(LengthMeasurementUnit.Inch) < 3.25f || fastener.Length(LengthMeasurementUnit.Inch) > 3.5f)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsScrewInvalid(IFastener fastener, float plyWidth, float plies, bool isCanadaDesign)
        {
            // Canadian designs accept screws by two name markers; other designs also accept a
            // third marker and one listed manufacturer.
            if (isCanadaDesign)
            {
                if (!fastener.Name.Contains("WS") && !fastener.Name.Contains("MIFLK"))
                {
                    return true;
                }
            }
            else
            {
                if (!fastener.Name.Contains("WS") && !fastener.Name.Contains("MIFLK") && !fastener.Name.Contains("FMFL") && fastener.ManufacturerFastener != PreferredManufacturer.TRUSJoist)
                {
                    return true;
                }
            }

            // Plies 3.5 wide are limited to two.
            if (plyWidth == 3.5 && plies > 2)
            {
                return true;
            }
            var pliedWidth = plyWidth * plies;

            // Screw length must be within 0.25 of the total plied width without exceeding it.
            // Example: 3 plies × 1.75 = 5.25 allows 5.0 to 5.25.
            if (fastener.Length(LengthMeasurementUnit.Inch) < pliedWidth - 0.25 || fastener.Length(LengthMeasurementUnit.Inch) > pliedWidth)
            {
                return true;
            }

            return false;
        }

        [Obsolete]
        private static LoadLineList FindMaxSideLoadForPlyToPly(MemberAnalog analog, IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<IAnalogLoad>>> analogBackSideLoadCombinations, IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<IAnalogLoad>>> analogFrontSideLoadCombinations, LoadDurationFactors loadDurationFactors, float wfDead, float stepLength)
        {
            // Slides a window of stepLength along the member in 0.5 ft steps and records the
            // largest duration-factor-scaled load per window over all front and back combinations.
            LoadLineList maxSideLoadForPlyToPlyPerZon = new LoadLineList();
            if ((!analogBackSideLoadCombinations.Any()) && (!analogFrontSideLoadCombinations.Any()))
            {
                return maxSideLoadForPlyToPlyPerZon;
            }

            float xforeachStep = 0.5f;
            // Example: a 10 ft member with 2 ft windows gives (int)(8 / 0.5) + 1 = 17 windows,
            // starting from 0 to 8 ft.
            int numberStepsToConsider = (int)((analog.Length(LengthMeasurementUnit.DecimalFeet) - stepLength) / xforeachStep) + 1;
            // The front and back combinations are pooled.
            var analogSideLoadCombinations = analogFrontSideLoadCombinations.Union(analogBackSideLoadCombinations);

            for (int w = 0; w < numberStepsToConsider; w++)
            {
                float limitMax = 0.0f;
                LoadCombinationIdentifier loadC = null;
                float ldfMax = 0;

                float start = w * xforeachStep;
                float end = start + stepLength;

                // The last window is stretched to the member end.
                if (w == numberStepsToConsider - 1)
                {
                    end = analog.Length(LengthMeasurementUnit.DecimalFeet);
                }

                foreach (var loadCombination in analogSideLoadCombinations)
                {
                    float ldf = 0;
                    ldf = loadDurationFactors.GetLoadDurationFactor(loadCombination.LoadIdentifier, wfDead, false);

                    float totalLoads = 0.0f;
                    foreach (var load in loadCombination.LoadObject)
                    {
                        if (load is IConcentratedAnalogLoad)
                        {
                            var conLoad = (IConcentratedAnalogLoad)load;
                            if (conLoad.Location >= start && conLoad.Location <= end)
                            {
                                // Point loads inside the window are divided by the factor and by
                                // the window length.
                                totalLoads = totalLoads + conLoad.MagnitudeNormal / ldf / stepLength;
                            }
                        }
                        else if (load is IDistributedAnalogLoad)
                        {
                            var distLoad = (IDistributedAnalogLoad)load;

                            // A distributed load counts when it overlaps the window; only the
                            // overlapping part adds to the total.
                            if (distLoad.Start <= end && distLoad.End >= start)
                            {

                                float localStart = Math.Max(start, distLoad.Start);
                                float localEnd = Math.Min(end, distLoad.End);
                                float slope = (distLoad.EndMagnitudeNormal - distLoad.StartMagnitudeNormal) / (distLoad.End - distLoad.Start);
                                float magnitudeStart = distLoad.StartMagnitudeNormal + slope * (localStart - start);
                                float magnitudeEnd = distLoad.EndMagnitudeNormal + slope * (localEnd - start);

                                totalLoads = totalLoads + (magnitudeStart + magnitudeEnd) * (localEnd - localStart) / (end - start) / ldf / stepLength;
                            }
                        }
                    }
                    // The combination with the largest magnitude sets the window's load and
                    // factor.
                    if (Math.Abs(totalLoads) > limitMax)
                    {
                        loadC = loadCombination.LoadIdentifier;
                        limitMax = Math.Abs(totalLoads);
                        ldfMax = ldf;
                    }
                }
                PlyToPlyZonesTrace(w, limitMax, loadC, ldfMax);
                maxSideLoadForPlyToPlyPerZon.Add(new LoadLineSeg(new LineSeg2D(new Point2D(start, 0), new Point2D(end, 0)), limitMax, ldfMax));
            }

            // Windows are grouped with a threshold of three times the mean load.
            var maxSideLoadForPlyToPlyPerZonCombine = CombineZoneForPlyToPly(maxSideLoadForPlyToPlyPerZon, 3);
            // More than five zones: regroup the original windows with a multiplier of five.
            if (maxSideLoadForPlyToPlyPerZonCombine.Count > 5)
            {
                maxSideLoadForPlyToPlyPerZonCombine = CombineZoneForPlyToPly(maxSideLoadForPlyToPlyPerZon, 5);
            }
            // Still more than five zones: one zone spans the whole member at the largest load.
            if (maxSideLoadForPlyToPlyPerZonCombine.Count > 5)
            {
                var maxLoadFactor = 0f;
                var maxLoad = maxSideLoadForPlyToPlyPerZonCombine.MaxLoad(out maxLoadFactor);
                maxSideLoadForPlyToPlyPerZonCombine = new LoadLineList();
                maxSideLoadForPlyToPlyPerZonCombine.Add(new LoadLineSeg(new LineSeg2D(new Point2D(0, 0), new Point2D(analog.Length(LengthMeasurementUnit.DecimalFeet), 0)), maxLoad, maxLoadFactor));
            }
            PlyToPlyFinalZonesTrace(maxSideLoadForPlyToPlyPerZonCombine);

            return maxSideLoadForPlyToPlyPerZonCombine;
        }
    }
}
