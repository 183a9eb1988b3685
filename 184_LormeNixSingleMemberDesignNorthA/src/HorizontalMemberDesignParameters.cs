/*
 * Collects everything a horizontal member design needs from one payload: geometry in feet and
 * degrees, supports sorted by start, default product properties, a full single-member analysis,
 * the assembled load combinations, the largest positive reaction at each node, and a load duration
 * factor builder. The constructor steps must stay in order because each one reads earlier results.
 * It also changes the DesignStandard it receives when that is a CsaDesignStandard, and the
 * caller's instance keeps those settings. SpanningDesignParameters adds deflection, connection,
 * hole and removed-support data on top of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lormenix.Design;

using LormeNix.Analysis;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Support;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal class HorizontalMemberDesignParameters
    {
        internal readonly float Slope;
        internal readonly float CosSlope;
        internal readonly float HorizontalLength;
        internal readonly List<ISupport> SortedSupports;
        internal readonly ILoadCombinationDefinitionsProvider Provider;
        internal readonly DesignStandard DesignStandard;
        internal readonly ProductProperties DefaultProperties;
        internal readonly LoadCombinationAssembler<AnalysisSolution> Assembler;
        /// <summary>
        /// Fragments are the per-load results from the analysis, and Assembler builds the
        /// combinations below from them.
        /// </summary>
        internal readonly IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> AnalysisSolutionFragments;
        internal readonly IEnumerable<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>> AnalysisSolutionCombinations;
        internal readonly IEnumerable<ISupport> PassThruSupports;
        /// <summary>
        /// Filled by FindMaximumReactions and maps a node location to the largest positive normal
        /// force found there.
        /// </summary>
        internal readonly Dictionary<float, float> MaximumNodeReactions;
        internal readonly LoadDurationFactorsBuilder LoadDurationFactorsBuilder;
        internal readonly List<IReactionFragment> ReactionFragments;

        /// <summary>
        /// This one engine instance is static, so every parameters object built in the process
        /// shares it.
        /// </summary>
        private static IMemberAnalysisEngine analysisEngine = new Structure.SingleMemberAnalysis.AnalysisEngine();

        internal HorizontalMemberDesignParameters(IHorizontalMemberPayload payload, DesignStandard designStandard, bool useBareJoistParameters)
        {
            // Slope is kept in degrees for the analysis and the duration builder, the cosine is
            // taken from the radian value, and the length is the horizontal length in decimal
            // feet.
            Slope = payload.Slope(AngleMeasurementUnit.DegreeDecimal);
            CosSlope = FragmentUtility.CosSlope(payload.Slope(AngleMeasurementUnit.Radian));
            HorizontalLength = payload.Length(LengthMeasurementUnit.FeetDecimal);

            this.DesignStandard = designStandard;
            Provider = DesignEngine.GetLoadCombinationProvider(payload);
            // Sorted ascending by start in feet, although the analysis below still receives
            // payload.Supports in their own order.
            SortedSupports = payload.Supports.OrderBy(support => support.Start(LengthMeasurementUnit.FeetDecimal)).ToList();
            DefaultProperties = ProductProperties.NewInstance(payload.DefaultProduct, payload);

            // ea is the tolerance distance times the slope cosine. ei is the bare product
            // stiffness when useBareJoistParameters is true and the total stiffness otherwise.
            // Both go to the solution builder, and ei also goes to the analysis.
            float ea = FragmentUtility.ToleranceDistance_Feet * CosSlope;
            float ei = (useBareJoistParameters == true) ? (float)DefaultProperties.ProductEI : (float)DefaultProperties.TotalEI;

            AnalysisSolutionBuilder solutionBuilder = new AnalysisSolutionBuilder(ea, ei);

            DesignStandardAnalysisParameters analysisParameters = new DesignStandardAnalysisParameters(payload);

            IEnumerable<ISupport> temporaryPassThruSupports;

            // With bare joist parameters the payload loads are wrapped in a LoadingContainer built
            // with the horizontal length, and otherwise they are passed through unchanged.
            ILoadingContainer container = (useBareJoistParameters == true) ? new SingleMemberDesignEngine.NorthAmerica.Payload.Objects.LoadingContainer(payload.Loads, HorizontalLength) : payload.Loads;
            
            // Returns the per-fragment solutions and fills the pass-thru supports and reaction
            // fragments through out parameters. C# allows the readonly ReactionFragments field to
            // be assigned this way because the call is inside the constructor.
            AnalysisSolutionFragments = analysisEngine.PerformFullAnalysis(
                HorizontalLength, 
                Slope,
                payload.Supports, 
                container,
                ei,
                DefaultProperties.TotalEA,
                out temporaryPassThruSupports, 
                analysisParameters,
                out ReactionFragments);

            // Special case for CSA design standard where the solver would normally double-down on the Kspan by multiplying the Kspan from the span rating 
            // to the calculated Kspan factor.  
            // This special case has to do with cases where the single load/removed node we had to use.
            if (analysisParameters.NodeRemoved == true && designStandard is CsaDesignStandard)
            {
                ((CsaDesignStandard)designStandard).Kspan = 1.0f;  // This will override any settings already in place.
            }

            PassThruSupports = temporaryPassThruSupports;
            // The assembler needs the fragments from the analysis, and its combinations must exist
            // before FindMaximumReactions runs two steps later.
            Assembler = new LoadCombinationAssembler<AnalysisSolution>(
                AnalysisSolutionFragments, 
                Provider,
                solutionBuilder,
                payload.MemberType.IsRoofBeam(),  // Roof beams use roof live load.  non-roof beams use floor live load.
                useBareJoistParameters);
            AnalysisSolutionCombinations = Assembler.GetLoadCombinations();
            
            MaximumNodeReactions = FindMaximumReactions();

            // This is set after the combinations and reactions are built, so it plays no part in
            // them, but the shared standard keeps the value afterward.
            if (DesignStandard is CsaDesignStandard)
            {
                ((CsaDesignStandard)DesignStandard).UseBareJoistLoadCombinations = useBareJoistParameters;
            }

            // Built from the uncombined fragments, and the ApplyOfficeSafeLoading option is passed
            // on only for roof beams.
            this.LoadDurationFactorsBuilder = this.DesignStandard.GetLoadDurationFactorsBuilder(AnalysisSolutionFragments, Slope, payload.MemberType.IsRoofBeam() && analysisParameters.ApplyOfficeSafeLoading);
        }

        /// <summary>
        /// Scans every node of every combination and keeps the largest positive normal force for
        /// each exact location key. Zero or negative forces are skipped, so a location that never
        /// has a positive force gets no entry. For example, 500 and 650 at location 0 with −200 at
        /// 12 leave {0: 650}. Float keys are compared exactly, so locations that differ at all
        /// become separate entries.
        /// </summary>
        internal Dictionary<float, float> FindMaximumReactions()
        {
            Dictionary<float, float> maxReactions = new Dictionary<float, float>();

            foreach (LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadFragment in AnalysisSolutionCombinations)
            {
                foreach (AnalysisNodeSolution solution in loadFragment.LoadObject.NodeSolutions)
                {
                    if (solution.ForceNormal > 0.0f)
                    {
                        float location = solution.Location;

                        if (maxReactions.ContainsKey(location))
                        {
                            float current = maxReactions[location];

                            if (solution.ForceNormal > current)
                            {
                                maxReactions[location] = solution.ForceNormal;
                            }
                        }
                        else
                        {
                            maxReactions.Add(location, solution.ForceNormal);
                        }
                    }
                }
            }

            return maxReactions;
        }
    }

    /// <summary>
    /// The base constructor runs first, so PassThruSupports, Provider and
    /// AnalysisSolutionCombinations are already set for the capacity, hole and removed-support
    /// steps below.
    /// </summary>
    internal class SpanningDesignParameters : HorizontalMemberDesignParameters
    {
        internal readonly IDeflectionCriteria Criteria;
        internal readonly List<ISupportedConnection> SortedSupportedConnections;
        internal readonly LoadCapacityUtility CapacityConsiderations;
        internal readonly HoleDesignUtility HoleUtility;
        internal readonly HorizontalSpanningSolutionBuilder SpanningBuilder;
        internal readonly List<int> RemovedSupportNodes;
        
        internal SpanningDesignParameters(IHorizontalMemberPayload payload, DesignStandard designStandard, bool useBareJoistParameters = false)
            : base(payload, designStandard, useBareJoistParameters)
        {
            Criteria = payload.DeflectionCriteria;
            // Supported connections are ordered by start in feet, the same way as the supports.
            SortedSupportedConnections = payload.SupportedConnections.OrderBy(supported => supported.Start(LengthMeasurementUnit.FeetDecimal)).ToList();
            CapacityConsiderations = LoadCapacityUtility.DevelopConsiderationsOverLongSupports(payload, PassThruSupports, Provider, this.DesignStandard);
            RemovedSupportNodes = new List<int>();

            // Records each removed support id once, from any node of any combination, and then
            // sorts the ids ascending. For example, ids 3, 1 and 3 across the combinations give
            // [1, 3].
            foreach (LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadFragment in AnalysisSolutionCombinations)
            {
                foreach (AnalysisNodeSolution solution in loadFragment.LoadObject.NodeSolutions)
                {
                    foreach (int id in solution.RemovedSupports)
                    {
                        if (RemovedSupportNodes.Contains(id) == false)
                        {
                            RemovedSupportNodes.Add(id);
                        }
                    }
                }
            }

            RemovedSupportNodes.Sort();

            HoleUtility = new HoleDesignUtility(payload, PassThruSupports);
            SpanningBuilder = new HorizontalSpanningSolutionBuilder();
        }
    }

    /// <summary>
    /// Converts location and capacity to internal units when constructed and back to the requested
    /// unit on each read. The load duration factor has no unit and can be changed later.
    /// </summary>
    internal class MemberCapacityInformation
    {
        private float _location;
        private float _capacity;
        private float _loadDurationFactor;

        internal MemberCapacityInformation(float location, float capacity, float loadDurationFactor, LengthMeasurementUnit lengthMeasurementUnit, ForceMeasurementUnit forceMeasurementUnit)
        {
            _location = location.ToInternal(lengthMeasurementUnit);
            _capacity = capacity.ToInternal(forceMeasurementUnit);
            _loadDurationFactor = loadDurationFactor;
        }

        internal float Location(LengthMeasurementUnit lengthMeasurementUnit)
        {
            return _location.ToExternal(lengthMeasurementUnit);
        }

        internal float Capacity(ForceMeasurementUnit forceMeasurementUnit)
        {
            return _capacity.ToExternal(forceMeasurementUnit);
        }

        internal float LoadDurationFactor
        {
            get
            {
                return _loadDurationFactor;
            }

            set
            {
                _loadDurationFactor = value;
            }
        }
    }
}
