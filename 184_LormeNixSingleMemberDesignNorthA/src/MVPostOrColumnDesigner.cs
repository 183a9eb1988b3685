/*
 * Designs a vertical post or column for a set of candidate products. VerticalDesignParameters
 * turns the payload's axial loads into fragments, splits them by force direction into separate
 * compression and tension combination sets, finds the critical combination of each, and prepares
 * properties for the default, top and bottom products. VerticalMemberDesign.DesignMember builds
 * those parameters once, records them in the design trace and caches a load duration factor per
 * combination. It then produces a column solution for the default product and for each other
 * considered product, running the interaction, crushing and slenderness checks through the one
 * ColumnSolutionBuilder held by the parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Lormenix.Design;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using DesignInterface = Lormenix.Design;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using LormeNix.Foundation.Utilities.Collections;
using Note = Lormenix.Design.Note;
using Lormenix.Design.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using Lormenix.Design.Resources;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Per-member design inputs, all set in the constructor and afterwards only read; the tensile
    /// fields stay null when no critical tensile combination is found, so readers test
    /// TensileCriticalAxialResult first.
    /// </summary>
    internal class VerticalDesignParameters
    {
        internal readonly float BearingArea;
        private readonly IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> axialLoadFragments;
        internal readonly LoadingResult<LoadCombinationIdentifier, AxialLoad> CompressiveCriticalAxialResult;
        internal readonly LoadCombinationAssembler<List<AxialLoad>> CompressiveAssembler;
        internal readonly LoadDurationFactorsBuilder CompressiveLoadDurationFactorsBuilder;
        internal readonly IEnumerable<LoadingResult<LoadCombinationIdentifier, List<AxialLoad>>> CompressiveAxialLoadCombinations;
        internal readonly DesignStandard DesignStandard;
        internal readonly ProductProperties DefaultStrongAxisProperties;
        internal readonly ProductProperties DefaultWeakAxisProperties;
        internal readonly ISupport Support;
        internal readonly Lormenix.Design.IVerticalBracingDetails Bracing;
        internal readonly ColumnSolutionBuilder ColumnSolutionBuilder;
        internal readonly ILoadCombinationDefinitionsProvider Provider;
        internal readonly LoadCapacityUtility LoadCapacityUtility;
        internal readonly LoadingResult<LoadCombinationIdentifier, AxialLoad> TensileCriticalAxialResult;
        internal readonly LoadCombinationAssembler<List<AxialLoad>> TensileAssembler;
        internal readonly IEnumerable<LoadingResult<LoadCombinationIdentifier, List<AxialLoad>>> TensileAxialLoadCombinations;
        internal readonly LoadDurationFactorsBuilder TensileLoadDurationFactorsBuilder;
        internal readonly ProductProperties TopProductProperties;
        internal readonly float TopArea;
        internal readonly float BottomArea;
        internal readonly ProductProperties BottomProductProperties;


        /// <summary>
        /// Order matters here: Provider must exist before either assembler is built, and both
        /// critical results must be found before LoadCapacityUtility is developed from them.
        /// </summary>
        internal VerticalDesignParameters(IVerticalMemberPayload payload, DesignStandard designStandard)
        {
            DesignStandard = designStandard;

            Provider = DesignEngine.GetLoadCombinationProvider(payload); 

            Bracing = payload.Bracing;

            AxisOrientation strongAxis;
            AxisOrientation weakAxis;
            // Strong and weak axes depend on the product, so each considered product repeats this
            // lookup for itself.
            MemberDesignUtilities.GetStrongAndWeakAxes(payload.DefaultProduct, out strongAxis, out weakAxis);
            
            DefaultStrongAxisProperties = ProductProperties.NewInstance(payload.DefaultProduct, payload, strongAxis);
            DefaultWeakAxisProperties = ProductProperties.NewInstance(payload.DefaultProduct, payload, weakAxis);
                        
            // Only the first support is used; with no supports FirstOrDefault leaves Support null,
            // and that null is passed on to the capacity checks.
            Support = payload.Supports.FirstOrDefault();

            // Bearing area is taken from the default product's strong-axis section, e.g. width 3.5
            // by depth 5.5 gives 19.25; each alternative product uses its own section.
            BearingArea = (float)(DefaultStrongAxisProperties.Width * DefaultStrongAxisProperties.Depth);
            TopArea = (float)payload.TopArea;
            BottomArea = (float)payload.BottomArea;

            AxisOrientation strongAxisTop;
            AxisOrientation weakAxisTop;
            // Top and bottom properties are built along each product's own strong axis, and only
            // when the payload has that product; otherwise the field stays null and
            // CalculateCrushingResults skips that end.
            if (payload.TopProduct != null)
            {
                MemberDesignUtilities.GetStrongAndWeakAxes(payload.TopProduct, out strongAxisTop, out weakAxisTop);
                TopProductProperties = ProductProperties.NewInstance(payload.TopProduct, payload, strongAxisTop);
            }
            if (payload.BottomProduct != null)
            {
                MemberDesignUtilities.GetStrongAndWeakAxes(payload.BottomProduct, out strongAxisTop, out weakAxisTop);
                BottomProductProperties = ProductProperties.NewInstance(payload.BottomProduct, payload, strongAxisTop);
            }

            // Loads are grouped by fragment identifier, then flattened into one result per
            // fragment holding its list of loads.
            MultiMap<LoadFragmentIdentifier, AxialLoad> loadFragments = GetLoadFragments(payload.Loads);
            axialLoadFragments = FragmentUtility.ConvertMapToFragments(loadFragments);

            // Compression and tension start from the same fragments but are filtered separately,
            // so each direction's combinations hold only loads of that direction plus the basic
            // load conditions. ToList runs the lazy filter once, so the assembler and the duration
            // factor builder get the same list.
            var filteredCompFrags = IdentifyApplicableFragments(axialLoadFragments, AxialForceDirection.Compression).ToList();
            this.CompressiveAssembler = new LoadCombinationAssembler<List<AxialLoad>>(filteredCompFrags, this.Provider,
                        new LoadObjectBuilder<AxialLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Independent, false);

            // Only combinations used for ultimate limit checks take part in the critical search.
            var compLoadCombinations = this.DesignStandard.CombinationsUsedForUltimateLimitChecks(this.CompressiveAssembler);

            LoadCombinationIdentifier loadComb;
            float axialMagnitude;
            LoadCapacityUtility.FindCriticalAxialLoad(compLoadCombinations, AxialForceDirection.Compression, out loadComb, out axialMagnitude);
            // if is null use default load combination of dead.
            if (loadComb == null)
            {
                loadComb = LoadCombinationIdentifier.NewInstance("Dead");
            }
            // Because of the fallback above, the compressive result is always set, carrying
            // whatever magnitude FindCriticalAxialLoad returned through axialMagnitude.
            CompressiveCriticalAxialResult = loadComb != null ? new LoadingResult<LoadCombinationIdentifier, AxialLoad>(loadComb,
                    new AxialLoad(axialMagnitude)) : null;
            CompressiveAssembler = CompressiveAssembler;
            CompressiveAxialLoadCombinations = compLoadCombinations;
            CompressiveLoadDurationFactorsBuilder = this.DesignStandard.GetAxialLoadDurationFactorsBuilder(filteredCompFrags);

            var filteredTensFrags = IdentifyApplicableFragments(axialLoadFragments, AxialForceDirection.Tension).ToList();
            this.TensileAssembler = new LoadCombinationAssembler<List<AxialLoad>>(filteredTensFrags, this.Provider,
                        new LoadObjectBuilder<AxialLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Independent, false);

            var tensLoadCombinations = this.DesignStandard.CombinationsUsedForUltimateLimitChecks(this.TensileAssembler);

            LoadCombinationIdentifier tensLoadComb;
            float tensAxialMagnitude;
            LormeNix.SingleMemberDesign.NorthAmerica.LoadCapacityUtility.FindCriticalAxialLoad(tensLoadCombinations,
                AxialForceDirection.Tension, out tensLoadComb, out tensAxialMagnitude);
            // The tensile result, combinations and duration factor builder are only assigned when
            // a critical tensile combination exists; otherwise they keep their null defaults and
            // DesignMember builds no tensile cache.
            if (tensLoadComb != null)
            {
                TensileCriticalAxialResult = new LoadingResult<LoadCombinationIdentifier, AxialLoad>(tensLoadComb,
                    new AxialLoad(tensAxialMagnitude));
                TensileAssembler = this.TensileAssembler;
                TensileAxialLoadCombinations = tensLoadCombinations;
                TensileLoadDurationFactorsBuilder = this.DesignStandard.GetAxialLoadDurationFactorsBuilder(filteredTensFrags);
            }

            // Built from both critical results; the tensile one may be null at this point.
            LoadCapacityUtility = LoadCapacityUtility.DevelopConsiderationsOverVerticalMembers(DesignStandard, CompressiveCriticalAxialResult, TensileCriticalAxialResult);

            // One builder serves every product solution of this member; CreateColumnSolution sets
            // its product first each time.
            ColumnSolutionBuilder = new ColumnSolutionBuilder();
        }


        /// <summary>
        /// Lazy iterator, so the filter runs again on every enumeration. Fragments whose identifier
        /// has the basic load type pass unchanged, whatever the direction of their loads.
        /// </summary>
        private static IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> IdentifyApplicableFragments(
            IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> results, AxialForceDirection direction)
        {
            foreach (var result in results)
            {
                //Always keep basic load conditions
                if (result.LoadIdentifier.LoadType == BasicLoadCondition.DefaultLoadType)
                {
                    yield return result;
                }
                else
                {
                    //filter out existing axial loads on patterns of a different direction then what we are looking for
                    var rawResult = result.LoadObject.Where(l => l.Direction == direction);
                    // A fragment with no load in the wanted direction is dropped rather than kept
                    // empty, e.g. a fragment holding only tension loads is absent from the
                    // compression list.
                    if (rawResult.Any())
                    {
                        yield return new LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>(result.LoadIdentifier,
                            rawResult.ToList());
                    }
                }
            }
        }
        /// <summary>
        /// Exposes the unfiltered fragments; the attribute names the element and child element used
        /// for its XML output.
        /// </summary>
        internal IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> AxialLoadFragments
        {
            [XmlEnumerableElement(Name = "AxialLoadFragments", ChildName = "Fragment")]
            get { return this.axialLoadFragments; }
        }

        /// <summary>
        /// Every axial load becomes a user-defined fragment keyed by its load type. The comparer
        /// decides key equality, so loads whose identifiers compare equal, such as two loads of one
        /// load type, collect under a single key.
        /// </summary>
        private static MultiMap<LoadFragmentIdentifier, AxialLoad> GetLoadFragments(ILoadingContainer loadingContainer)
        {
            var fragments = new MultiMap<LoadFragmentIdentifier, AxialLoad>(new LoadFragmentIdentifierComparer());

            foreach (var load in loadingContainer.GetAxialLoads())
            {
                var loadFragIdent = LoadFragmentIdentifier.NewLoadFragment(load.LoadType, LoadOriginType.UserDefined);

                // The magnitude is read in the force unit and narrowed to float.
                var axialLoad = new AxialLoad((float)load.Magnitude(UnitsAPI.ForceUnit));

                fragments.Add(loadFragIdent, axialLoad);
            }

            return fragments;
        }
    }

    internal static class VerticalMemberDesign
    {
        /// <summary>
        /// Builds the parameters once, then designs the default product and each other considered
        /// product against the same combinations and duration factor caches, adding each solution
        /// to solutionBuilder before it assembles the member result.
        /// </summary>
        internal static MemberDesignSolution DesignMember(IVerticalMemberPayload payload, DesignStandard designStandard, SolutionBuilder solutionBuilder)
        {
            var parameters = new VerticalDesignParameters(payload, designStandard);

            
            // These trace entries record the inputs shared by every product solution below.
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("DefaultStrongAxisProductProps",parameters.DefaultStrongAxisProperties);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("DefaultWeakAxisProductProps", parameters.DefaultWeakAxisProperties);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("AxialLoadFragments", parameters.AxialLoadFragments);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("CriticalCompressiveLoadCombination", parameters.CompressiveCriticalAxialResult);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("CriticalTensileCombination", parameters.TensileCriticalAxialResult);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("CompressiveLoadCombinationAxialLoads", parameters.CompressiveAxialLoadCombinations);
            Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("TensileLoadCombinationAxialLoads", parameters.TensileAxialLoadCombinations);

            float wfDead = 1.0f; // Default to DL.
            LoadDurationFactors loadDurationFactors = parameters.CompressiveLoadDurationFactorsBuilder.GetLoadDurationFactors(1.0f);
            // Total axial load of the dead serviceability combination, built from the compressive
            // assembler with factors of 1.0. This total is passed as the dead weighting to both
            // caches, so the tensile cache also uses the compressive dead load.
            float totalAxial = DesignStandard.CalculateTotalAxialLoad(MemberDesignUtilities.GetDeadServiceabilityLoadCombination(designStandard, parameters.CompressiveAssembler, wfDead, 1.0f).LoadObject);
            var loadDurationFactorCache = new Dictionary<LoadCombinationIdentifier, float>(new LoadCombinationIdentifierComparer());
            // One factor per ultimate combination is stored before any product is designed, and
            // every product reuses it.
            PopulateLdfCache(loadDurationFactorCache, designStandard, parameters.CompressiveAssembler, totalAxial, loadDurationFactors);

            // Stays null without a critical tensile combination, because the tensile builder and
            // assembler are unset then too.
            Dictionary<LoadCombinationIdentifier, float> tensileDefaultProductLdfCache = null;
            if (parameters.TensileCriticalAxialResult != null)
            {
                var tensileLoadDurationFactors = parameters.TensileLoadDurationFactorsBuilder.GetLoadDurationFactors(1.0f);
                tensileDefaultProductLdfCache = new Dictionary<LoadCombinationIdentifier, float>(new LoadCombinationIdentifierComparer());
                PopulateLdfCache(tensileDefaultProductLdfCache, designStandard, parameters.TensileAssembler, totalAxial, tensileLoadDurationFactors);
            }

            // The default product's solution is built even with invalid properties, but is only
            // added when both axes are valid.
            ColumnSolution defaultProductSolution = CreateColumnSolution(parameters,
                parameters.DefaultStrongAxisProperties, parameters.DefaultWeakAxisProperties, loadDurationFactorCache, tensileDefaultProductLdfCache);

            if (parameters.DefaultStrongAxisProperties.IsValidForAxialDesign && parameters.DefaultWeakAxisProperties.IsValidForAxialDesign)
            {
                solutionBuilder.AddProductDesignSolution(defaultProductSolution);
            }
            else
            {
                // Otherwise the member receives a note in place of the default solution.
                solutionBuilder.AddNote(DesignEngine.MissingStrengthValuesNote);
            }

            foreach (var considerProduct in payload.ConsiderList)
            {
                // The default product was designed above, so it is skipped here to avoid a second
                // solution for it.
                if (considerProduct == parameters.DefaultStrongAxisProperties.Product)
                {
                    continue;
                }

                AxisOrientation strongAxis;
                AxisOrientation weakAxis;
                MemberDesignUtilities.GetStrongAndWeakAxes(considerProduct, out strongAxis, out weakAxis);

                ProductProperties strongAxisProductProperties = ProductProperties.NewInstance(considerProduct, payload, strongAxis);
                ProductProperties weakAxisProductProperties = ProductProperties.NewInstance(considerProduct, payload, weakAxis);

                Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("StrongAxisProperties", strongAxisProductProperties);
                Lormenix.Design.Utilities.DesignTraceBuilder.AddTraceElement("WeakAxisProperties", weakAxisProductProperties);

                // Unlike the default product, a considered product with invalid properties is
                // skipped without a note.
                if(strongAxisProductProperties.IsValidForAxialDesign && weakAxisProductProperties.IsValidForAxialDesign)
                { 
                    ColumnSolution consideredSolution = CreateColumnSolution(parameters, strongAxisProductProperties,
                        weakAxisProductProperties, loadDurationFactorCache, tensileDefaultProductLdfCache);
                    solutionBuilder.AddProductDesignSolution(consideredSolution);
                }
            }

            return solutionBuilder.CreateMemberDesignSolution();
        }
      
        /// <summary>
        /// Fills the shared builder in a fixed order: product, ply warning, interaction results,
        /// crushing result and its notes, slenderness, design calculations, then creates the
        /// solution. Interaction comes first because it yields the controlling axis used for
        /// slenderness.
        /// </summary>
        private static ColumnSolution CreateColumnSolution(VerticalDesignParameters parameters, ProductProperties strongAxisProductProperties,
            ProductProperties weakAxisProductProperties, Dictionary<LoadCombinationIdentifier, float> compressiveDefaultProductLdfMap,
            Dictionary<LoadCombinationIdentifier, float>  tensileDefaultProductLdfMap)
        {
            // The builder is shared by all products, so SetProduct runs before anything else is
            // added.
            ColumnSolutionBuilder builder = parameters.ColumnSolutionBuilder;
            builder.SetProduct(strongAxisProductProperties.Product);

            if (strongAxisProductProperties.Plies > 1)
            {
                builder.AddNote(DesignEngine.PlyConnectorWarning);
            }

            parameters.Bracing.UnbracedLengthAlongStrongAxis(UnitsAPI.InternalLengthUnit);
            parameters.Bracing.UnbracedLengthAlongWeakAxis(UnitsAPI.InternalLengthUnit);

            ProductProperties criticalAxis;
            CalculateInteractionResults(parameters, weakAxisProductProperties, strongAxisProductProperties, compressiveDefaultProductLdfMap,
                tensileDefaultProductLdfMap, out criticalAxis);

            var auxNotes = new List<DesignInterface.Note>();
            // False picks the top end and true the bottom end; notes from both checks gather in
            // auxNotes and reach the builder afterwards.
            var topNormalStress = CalculateCrushingResults(parameters, false, compressiveDefaultProductLdfMap, auxNotes);
            var bottomNormalStress = CalculateCrushingResults(parameters, true, compressiveDefaultProductLdfMap, auxNotes);

            // INFO section 7.1.3.8 in manual, only worst condition needs to be checked.
            DesignInterface.CrushingResults auxCrushingResult = null;
            if (bottomNormalStress != null && topNormalStress == null)
            {
                auxCrushingResult = bottomNormalStress;
            }
            else if (topNormalStress != null && bottomNormalStress == null)
            {
                auxCrushingResult = topNormalStress;
            }
            else if (bottomNormalStress != null && topNormalStress != null)
            {
                // With both ends checked, a passing bottom hands the choice to the top, otherwise
                // the failing bottom is kept. E.g. bottom passes and top fails gives top; bottom
                // fails gives bottom whether or not top passes; both pass gives top.
                auxCrushingResult = bottomNormalStress.Pass ? topNormalStress : bottomNormalStress;
            }

            // No crushing result is set when neither end produced one.
            if (auxCrushingResult != null)
            {
                builder.SetCrushingResults(auxCrushingResult);
            }

            foreach (var auxNote in auxNotes)
            {
                builder.AddNote(auxNote);
            }

            // Null when the interaction step found no controlling axis, and then no ratio is set.
            var auxSlenderness = CalculateColumnSlendernessRatio(parameters, criticalAxis);
            if (auxSlenderness != null)
            {
                builder.SetColumnSlendernessRatio(auxSlenderness);
            }

            builder.SetDesignCalculations(DesignEngine.SmdeDesignCalcs);

            return builder.CreateSolution();
        }

        /// <summary>
        /// Delegates to LoadCapacityUtility, which writes the interaction results into the shared
        /// builder and returns the controlling axis properties through
        /// criticalAxisProductProperties.
        /// </summary>
        private static void CalculateInteractionResults(VerticalDesignParameters parameters, ProductProperties weakAxisProductProperties,
           ProductProperties strongAxisProductProperties,
            Dictionary<LoadCombinationIdentifier, float> compressiveDefaultProductLdfMap,
            Dictionary<LoadCombinationIdentifier, float> tensileDefaultProductLdfMap, out ProductProperties criticalAxisProductProperties)
        {
            parameters.LoadCapacityUtility.AddAxialCapacityInteractionEquation(weakAxisProductProperties, strongAxisProductProperties,
                    parameters.Bracing, parameters.ColumnSolutionBuilder, compressiveDefaultProductLdfMap, tensileDefaultProductLdfMap,
                    parameters.Support, (float)(strongAxisProductProperties.Width * strongAxisProductProperties.Depth), out criticalAxisProductProperties);
        }

        /// <summary>
        /// Returns null when the chosen end has no product or there is no compressive critical
        /// force; otherwise a result whose stress is that force over the end's area.
        /// </summary>
        private static DesignInterface.CrushingResults CalculateCrushingResults(VerticalDesignParameters parameters, bool bottomResults,
            Dictionary<LoadCombinationIdentifier, float> compressiveDefaultProductLdfMap,
            IList<DesignInterface.Note> notes)
        {
            // A true flag from the caller picks the bottom product and area.
            ProductProperties prodProperties = bottomResults ? parameters.BottomProductProperties : parameters.TopProductProperties;
            if (prodProperties == null)
            {
                return null;
            }

            LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalComressiveLoadCombination;
            LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalTensileLoadCombination;
            parameters.LoadCapacityUtility.GetCriticalAxialLoadCombinations(out criticalComressiveLoadCombination, out criticalTensileLoadCombination);
            // Compression is carried as a negative force, so a force of zero or above leaves
            // nothing to crush, e.g. 0 or 500 returns null.
            if (criticalComressiveLoadCombination == null || criticalComressiveLoadCombination.LoadObject.Force >= 0)
            {
                return null;
            }

            // Each end uses its payload area, not the product section.
            var auxArea = bottomResults ? parameters.BottomArea : parameters.TopArea;
            // Needs a cached factor for the critical combination, since the dictionary indexer
            // throws KeyNotFoundException on a missing key; PopulateLdfCache fills it from the
            // compressive assembler's ultimate combinations.
            var wfLdf = compressiveDefaultProductLdfMap[criticalComressiveLoadCombination.LoadIdentifier];
            var crusA = (float)parameters.DesignStandard.CapacityForSupportUnderVerticalMember(parameters.Support, prodProperties, auxArea,
                            wfLdf, notes);
            // The sign is flipped so stress is reported positive, e.g. force -1925 over area 19.25
            // gives 100; units are labelled square inches and pounds per square inch.
            return DesignInterface.CrushingResults.NewInstance(-1.0f * criticalComressiveLoadCombination.LoadObject.Force / auxArea,
                crusA, auxArea, AreaMeasurementUnit.SquareInches, PressureMeasurementUnit.PoundForcePerSquareInch, criticalComressiveLoadCombination.LoadIdentifier);
        }
        private static DesignInterface.SlendernessRatio CalculateColumnSlendernessRatio(VerticalDesignParameters parameters, ProductProperties controllingProductProperties)
        {
            DesignInterface.SlendernessRatio retSlendernessRatio = null;
            if (controllingProductProperties != null)
            {
                // The weak-axis unbraced length is used whichever axis controls.
                retSlendernessRatio = DesignInterface.SlendernessRatio.NewInstance((float)parameters.DesignStandard.SlendernessRatio(controllingProductProperties,
                                                parameters.Bracing.UnbracedLengthAlongWeakAxis(UnitsAPI.InternalLengthUnit)));
            }

            return retSlendernessRatio;
        }

        /// <summary>
        /// wfDead receives the caller's total dead axial load. Combinations are recomputed from the
        /// assembler, and a later combination equal under the comparer overwrites the earlier
        /// entry.
        /// </summary>
        private static void PopulateLdfCache(Dictionary<LoadCombinationIdentifier, float> ldfMap, DesignStandard designStandard,
                    LoadCombinationAssembler<List<AxialLoad>> assembler, float wfDead, LoadDurationFactors loadDurationFactors)
        {
            foreach (var ldfResult in designStandard.CombinationsUsedForUltimateLimitChecks(assembler))
            {
                var combFactor = loadDurationFactors.GetLoadDurationFactor(ldfResult.LoadIdentifier, wfDead, false);
                ldfMap[ldfResult.LoadIdentifier] = combFactor;                
            }
        }
    }
}
