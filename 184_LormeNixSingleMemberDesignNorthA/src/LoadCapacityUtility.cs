/*
 * Turns a member's applied loads into the critical concentrated, distributed and axial load cases
 * used for capacity checks, and passes them to solution builders. A caller first builds an
 * instance through one of the static Develop… factory methods. The two horizontal factories gather
 * loads that act toward the support and have the design standard pick the ultimate-limit load
 * combinations. They then reduce those combinations to critical results, placing a window along
 * the member for concentrated loads and averaging over regions for distributed loads. The vertical
 * factory only stores the given axial results. Later, AddCriticalLoads pairs each stored load with
 * a capacity from the design standard, and AddAxialCapacityInteractionEquation compares weak- and
 * strong-axis axial capacity and reports the governing design index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using Lormenix.Design;
using ProductDesignSolutionBuilder = Lormenix.Design.ProductDesignSolutionBuilder;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// Both constructors are private, so instances come only from the static Develop… methods. The
	/// three result lists are fixed at construction and only read afterwards.
	/// </summary>
	public class LoadCapacityUtility
	{
		#region Nested Members

		/// <summary>
		/// A line load that varies linearly from StartMagnitude at Start to EndMagnitude at End. As
		/// gathered here, positions are distances along the member in inches and magnitudes are
		/// negative for loads toward the support. The critical results built later hold positive,
		/// uniform values, with both magnitudes equal.
		/// </summary>
		public class DistributedCapacityLoad : IBuildableLoadObject<DistributedCapacityLoad>
		{
			public DistributedCapacityLoad(float start, float end, float startMagnitude, float endMagnitude)
			{
				Start = start;
				End = end;
				StartMagnitude = startMagnitude;
				EndMagnitude = endMagnitude;
			}

			public float StartMagnitude { get; private set; }

			public float EndMagnitude { get; private set; }

			public float Start { get; private set; }

			public float End { get; private set; }

			/// <summary>
			/// Returns a new instance and leaves this one unchanged. Only the magnitudes are scaled
			/// and the span stays put, so a scale of 1.5 turns magnitudes -10 and -20 into -15 and
			/// -30.
			/// </summary>
			public DistributedCapacityLoad ScaledLoad(float scale)
			{
				return new DistributedCapacityLoad(Start, End, StartMagnitude * scale, EndMagnitude * scale);
			}
		}

		/// <summary>
		/// Holds one candidate axial result, either compressive or tensile, until
		/// GetCriticalInteractionResultsArgs picks the governing one.
		/// </summary>
		private class InteractionResultsArgs
		{
			#region Properties

			/// <summary>
			/// Ratio of applied axial force to capacity force. The candidate with the larger value
			/// governs.
			/// </summary>
			public float DesignIndex { get; set; }

			/// <summary>
			/// Capacity as a force: the per-area capacity from the design standard multiplied by
			/// the bearing area.
			/// </summary>
			public float CapacityForce { get; set; }

			public float Ldf { get; set; }

			public LoadingResult<LoadCombinationIdentifier, AxialLoad> CriticalLoadCombination { get; set; }

			public ProductProperties CriticalAxisProductProperties { get; set; }
			#endregion
		}

		/// <summary>
		/// Orders critical distributed loads with the largest StartMagnitude first, then by
		/// combination name, then by start position. ConsolidateAllCriticalDistributedLoads depends
		/// on this order so that the larger load wins wherever two loads overlap.
		/// </summary>
		private class CriticalDistributedLoadComparer : Comparer<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>>
		{
			public override int Compare(LoadingResult<LoadCombinationIdentifier, LoadCapacityUtility.DistributedCapacityLoad> x, LoadingResult<LoadCombinationIdentifier, LoadCapacityUtility.DistributedCapacityLoad> y)
			{
				float xStart = x.LoadObject.StartMagnitude;
    			float yStart = y.LoadObject.StartMagnitude;
    			//Load Pair is not optional, use nonzero loading if exists
    			int compareTo = -xStart.CompareTo(yStart);
    			if (compareTo == 0)
    			{
    				// Ties on magnitude fall back to the combination name, so the sort result does
    				// not depend on the input order.
    				compareTo = x.LoadIdentifier.Name.CompareTo(y.LoadIdentifier.Name);
    			}
    			if (compareTo == 0)
    			{
    				compareTo = x.LoadObject.Start.CompareTo(y.LoadObject.Start);
    			}
    			return compareTo;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Two positions closer than this are treated as the same point, both when building the
		/// location lists and when deciding whether a load falls inside a window.
		/// </summary>
		private const float distanceTolerance = 0.0026041667f;
		/// <summary>
		/// Width of the window that groups nearby concentrated loads, and of the window that
		/// distributed-load magnitudes are averaged over. It is in the same units as the location
		/// lists.
		/// </summary>
		private const float maxAllowedDistanceBetweenConcLoads = 1f;
		/// <summary>
		/// A window's combined concentrated force must exceed this value, less the force tolerance,
		/// before it is reported.
		/// </summary>
		private const float minimumConcentratedLoadCapacity = 250f;
		/// <summary>
		/// An averaged distributed magnitude must exceed this value, less the line-load tolerance,
		/// before a window is kept.
		/// </summary>
		private const float minimumUniformLoadCapacity = 250f;
		private DesignStandard designStandard;
		/// <summary>
		/// Null means there is nothing of this kind to report. The horizontal factories fill the
		/// concentrated and distributed lists, and the vertical factory fills only the axial list.
		/// </summary>
		private List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> criticalConcentratedLoads;
		private List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> criticalDistributedLoads;
		private List<LoadingResult<LoadCombinationIdentifier, AxialLoad>> criticalAxialLoads;
		#endregion

		#region Constructor

		/// <summary>
		/// Used by the horizontal factories. It leaves the axial list null.
		/// </summary>
		private LoadCapacityUtility(DesignStandard designStandard, List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> criticalConcentratedLoads, List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> criticalDistributedLoads) : this(designStandard, criticalConcentratedLoads, criticalDistributedLoads, null)
		{
		}

		private LoadCapacityUtility(DesignStandard designStandard, List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> criticalConcentratedLoads, List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> criticalDistributedLoads, List<LoadingResult<LoadCombinationIdentifier, AxialLoad>> criticalAxialLoads)
		{
			this.designStandard = designStandard;
			this.criticalConcentratedLoads = criticalConcentratedLoads;
			this.criticalDistributedLoads = criticalDistributedLoads;
			this.criticalAxialLoads = criticalAxialLoads;
		}

		#endregion

		#region Interface

		/// <summary>
		/// Considers only loads that lie on a full bearing support. With a null or empty support
		/// list it returns an instance whose lists are both null, so AddCriticalLoads adds nothing.
		/// Concentrated and distributed loads go through the same steps: gather into a map keyed by
		/// load fragment, sort the distinct locations, assemble combinations, then reduce them to
		/// critical results.
		/// </summary>
		internal static LoadCapacityUtility DevelopConsiderationsOverLongSupports(IHorizontalMemberPayload payload, IEnumerable<ISupport> fullSupports, ILoadCombinationDefinitionsProvider provider, DesignStandard designStandard)
		{
			if (fullSupports != null && fullSupports.Any())
			{ //only designable if the member has at least one full bearing support along its length
				// The cosine of the slope turns vertical loads into their normal component and
				// turns horizontal positions into along-member distances, by dividing the position
				// by it.
				float cosSlope = FragmentUtility.CosSlope(payload.Slope(AngleMeasurementUnit.Radians));
				//concentrated
				MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap;
				List<float> concentratedRegionLocations;
				GetConcentratedLoadingOverLongSupports(payload.Loads, cosSlope, fullSupports, out concentratedMap, out concentratedRegionLocations);
				// The reducers walk the location list in ascending order and treat neighbouring
				// entries as the bounds of a region, so the list must be sorted first.
				concentratedRegionLocations.Sort();
				// The assembler builds load combinations from the fragments, and the design
				// standard then keeps only those used for ultimate-limit checks.
				LoadCombinationAssembler<List<OrientedConcentratedLoad>> concentratedAssembler = new LoadCombinationAssembler<List<OrientedConcentratedLoad>>(FragmentUtility.ConvertMapToFragments(concentratedMap), provider, new LoadObjectBuilder<OrientedConcentratedLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Truss, false);
				List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> allCriticalConcentratedLoads = FindConcentratedLoadDetails(
					designStandard.CombinationsUsedForUltimateLimitChecks(concentratedAssembler), concentratedRegionLocations);
				//distributed
				MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad> distributedMap;
				List<float> distributedRegionLocations;
				GetDistributedLoadingOverLongSupports(payload.Loads, cosSlope, fullSupports, out distributedMap, out distributedRegionLocations);
				distributedRegionLocations.Sort();
				LoadCombinationAssembler<List<DistributedCapacityLoad>> distributedAssembler = new LoadCombinationAssembler<List<DistributedCapacityLoad>>(FragmentUtility.ConvertMapToFragments(distributedMap), provider, new LoadObjectBuilder<DistributedCapacityLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Truss, false);
				List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> allCriticalDistributedLoads = FindCriticalDistributedLoads(
					designStandard.CombinationsUsedForUltimateLimitChecks(distributedAssembler), distributedRegionLocations);
				return new LoadCapacityUtility(designStandard, allCriticalConcentratedLoads, allCriticalDistributedLoads);
			}
			// Without a full support there is nothing to check for bearing capacity, so both lists
			// stay null.
			return new LoadCapacityUtility(designStandard, null, null);
		}

		/// <summary>
		/// The same steps as the long-support version, but every qualifying load counts, wherever
		/// it sits on the member.
		/// </summary>
		internal static LoadCapacityUtility DevelopConsiderationsOverEntireMember(IHorizontalMemberPayload payload, ILoadCombinationDefinitionsProvider provider, DesignStandard designStandard)
		{
			float cosSlope = FragmentUtility.CosSlope(payload.Slope(AngleMeasurementUnit.Radians));
			//concentrated
			MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap;
			List<float> concentratedRegionLocations;
			GetConcentratedLoadingOverEntireMember(payload.Loads, cosSlope, out concentratedMap, out concentratedRegionLocations);
			// Sorting is required for the sliding window in FindConcentratedLoadDetails.
			concentratedRegionLocations.Sort();
			LoadCombinationAssembler<List<OrientedConcentratedLoad>> concentratedAssembler = new LoadCombinationAssembler<List<OrientedConcentratedLoad>>(FragmentUtility.ConvertMapToFragments(concentratedMap), provider, new LoadObjectBuilder<OrientedConcentratedLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Truss, false);
			List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> allCriticalConcentratedLoads = FindConcentratedLoadDetails(designStandard.CombinationsUsedForUltimateLimitChecks(concentratedAssembler), concentratedRegionLocations);
			//distributed
			MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad> distributedMap;
			List<float> distributedRegionLocations;
			GetDistributedLoadingOverEntireMember(payload.Loads, cosSlope, out distributedMap, out distributedRegionLocations);
			// Sorting is required because FindCriticalDistributedLoads treats each pair of
			// neighbouring locations as a region.
			distributedRegionLocations.Sort();
			LoadCombinationAssembler<List<DistributedCapacityLoad>> distributedAssembler = new LoadCombinationAssembler<List<DistributedCapacityLoad>>(FragmentUtility.ConvertMapToFragments(distributedMap), provider, new LoadObjectBuilder<DistributedCapacityLoad>(), payload.MemberType == Lormenix.Design.DesignEngineMemberType.Truss, false);
			List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> allCriticalDistributedLoads = FindCriticalDistributedLoads(
				designStandard.CombinationsUsedForUltimateLimitChecks(distributedAssembler), distributedRegionLocations);
			return new LoadCapacityUtility(designStandard, allCriticalConcentratedLoads, allCriticalDistributedLoads);
		}

		/// <summary>
		/// Stores whichever axial results are not null. When both are null the list becomes null,
		/// and GetCriticalAxialLoadCombinations then reports no compressive and no tensile load.
		/// </summary>
		internal static LoadCapacityUtility DevelopConsiderationsOverVerticalMembers(DesignStandard designStandard, LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalCompressiveAxialResult, LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalTensileAxialResult)
		{
			List<LoadingResult<LoadCombinationIdentifier, AxialLoad>> allAxialResults = new List<LoadingResult<LoadCombinationIdentifier, AxialLoad>>();
			if (criticalCompressiveAxialResult != null)
			{
				allAxialResults.Add(criticalCompressiveAxialResult);
			}
			if (criticalTensileAxialResult != null)
			{
				allAxialResults.Add(criticalTensileAxialResult);
			}

			if (allAxialResults.Count == 0)
			{
				allAxialResults = null;
			}
			return new LoadCapacityUtility(designStandard, null, null, allAxialResults);
		}

		/// <summary>
		/// The two overloads differ only in builder type. Concentrated loads are added before
		/// distributed ones, and both sources are lazy iterators that run during these loops.
		/// </summary>
		internal void AddCriticalLoads(ProductProperties productProperties, HorizontalCapacitySolutionBuilder builder, IEnumerable<MemberCapacityInformation> memberCapacityInformation, LoadDurationFactors loadDurationFactors, float wfDead, bool isCanada)
		{
			foreach (CriticalConcentratedLoad criticalConcentratedLoad in GetCriticalConcentratedLoads(productProperties, memberCapacityInformation, isCanada))
			{
				builder.AddCriticalConcentratedLoad(criticalConcentratedLoad);
			}
			foreach (CriticalDistributedLoad criticalDistributedLoad in GetCriticalDistributedLoads(productProperties, loadDurationFactors, wfDead, isCanada))
			{
				builder.AddCriticalDistributedLoad(criticalDistributedLoad);
			}
		}

		internal void AddCriticalLoads(ProductProperties productProperties, HorizontalSpanningSolutionBuilder builder, IEnumerable<MemberCapacityInformation> memberCapacityInformation, LoadDurationFactors loadDurationFactors, float wfDead, bool isCanada)
		{
			foreach (CriticalConcentratedLoad criticalConcentratedLoad in GetCriticalConcentratedLoads(productProperties, memberCapacityInformation, isCanada))
			{
				builder.AddCriticalConcentratedLoad(criticalConcentratedLoad);
			}
			foreach (CriticalDistributedLoad criticalDistributedLoad in GetCriticalDistributedLoads(productProperties, loadDurationFactors, wfDead, isCanada))
			{
				builder.AddCriticalDistributedLoad(criticalDistributedLoad);
			}
		}
		/// <summary>
		/// For each critical concentrated load, takes the section-capacity entry nearest to the
		/// load; on equal distance the first entry is kept, because the test is strict. The
		/// allowable load starts as the design standard's capacity. For Canada with engineered wood
		/// or dimensional lumber it is scaled by that entry's load duration factor. For anything
		/// other than dimensional lumber or glulam it is then capped by the section capacity: a
		/// standard capacity of 1200 lb against a section capacity of 900 lb gives 900 lb.
		/// </summary>
		private IEnumerable<CriticalConcentratedLoad> GetCriticalConcentratedLoads(ProductProperties productProperties, IEnumerable<MemberCapacityInformation> memberCapacityInformation, bool isCanada)
		{
			if (criticalConcentratedLoads == null)
			{
				// Horizontal members with no full support, and vertical members, have no
				// concentrated list.
				yield break;
			}

			foreach (var criticalLoadByCombination in criticalConcentratedLoads)
			{
				
				double concentratedLoadCapacity = designStandard.GetConcentratedLoadCapacity(productProperties);

				// These defaults hold only when the capacity list is empty: a factor of 1 and a
				// section capacity of 0.
				float ldf = 1f;
				float minDistance = float.MaxValue;
				double sectionCapacity = 0;
				foreach (MemberCapacityInformation capacityInfo in memberCapacityInformation)
				{
					// Both positions are in inches, so the nearest section is found by plain
					// distance along the member.
					float distance = Math.Abs(criticalLoadByCombination.LoadObject.Location - capacityInfo.Location(LengthMeasurementUnit.Inches));
					if (distance < minDistance)
					{
						sectionCapacity = capacityInfo.Capacity(ForceMeasurementUnit.Pounds);
						ldf = capacityInfo.LoadDurationFactor;
						minDistance = distance;
					}
				}

				if ((productProperties.Product.MaterialDetails is IEwpInfo || productProperties.Product.MaterialDetails is IDimensionalLumberInfo) && isCanada)
				{
					concentratedLoadCapacity *= ldf;
				}

				float allowablePointLoad = (float)concentratedLoadCapacity;
				if (!(productProperties.Product.MaterialDetails is IDimensionalLumberInfo) && !(productProperties.IsGlulam))
				{
					allowablePointLoad = (float)Math.Min(concentratedLoadCapacity, sectionCapacity);
				}

				// The force, the allowable load and the position go out in pounds and inches,
				// together with the combination and the factor that were used.
				yield return CriticalConcentratedLoad.NewInstance(criticalLoadByCombination.LoadObject.Force,
					allowablePointLoad,
					ForceMeasurementUnit.Pounds,
					criticalLoadByCombination.LoadObject.Location,
					LengthMeasurementUnit.Inches,
					criticalLoadByCombination.LoadIdentifier,
					ldf);
			}
		}

		/// <summary>
		/// The uniform capacity depends only on the product, so it is computed once. The load
		/// duration factor is looked up per combination. For Canada with engineered wood or
		/// dimensional lumber the capacity is multiplied by that factor. Only StartMagnitude is
		/// reported, because MergeCriticalDistributedLoad builds every critical distributed load
		/// with equal start and end magnitudes.
		/// </summary>
		private IEnumerable<CriticalDistributedLoad> GetCriticalDistributedLoads(ProductProperties productProperties, LoadDurationFactors loadDurationFactors, float wfDead, bool isCanada)
		{
			if (criticalDistributedLoads == null)
			{
				yield break;
			}

			double uniformLoadCapacity = designStandard.GetDistributedLoadCapacity(productProperties);
			foreach (var criticalLoadByCombination in criticalDistributedLoads)
			{
				float ldf = loadDurationFactors.GetLoadDurationFactor(criticalLoadByCombination.LoadIdentifier, wfDead, false);
				double loadCapacity = uniformLoadCapacity;
				if ((productProperties.Product.MaterialDetails is IEwpInfo || productProperties.Product.MaterialDetails is IDimensionalLumberInfo) && isCanada)
				{
					loadCapacity *= ldf;
				}
				yield return CriticalDistributedLoad.NewInstance(criticalLoadByCombination.LoadObject.StartMagnitude,
				                                                 (float)loadCapacity,
				                                                 criticalLoadByCombination.LoadObject.Start,
				                                                 criticalLoadByCombination.LoadObject.End,
				                                                 LineLoadMeasurementUnit.PoundsPerFoot,
				                                                 LengthMeasurementUnit.Inches,
				                                                 criticalLoadByCombination.LoadIdentifier,
				                                                 ldf);
			}
		}

		/// <summary>
		/// Axial loads are negative in compression and positive in tension. Compression is checked
		/// whenever a compressive result with a negative force exists. Tension is checked only when
		/// the strong-axis product is dimensional lumber; any other product gets a note instead.
		/// Each check turns the lower axis capacity into a force by multiplying by the bearing
		/// area. For example, -5000 lb against 1000 per unit area over an area of 8 gives a
		/// capacity of 8000 lb and a design index of 0.625. The candidate with the higher index is
		/// sent to the builder.
		/// </summary>
		internal void AddAxialCapacityInteractionEquation(ProductProperties weakAxisProductProperties, ProductProperties strongAxisProductProperties, IVerticalBracingDetails bracing, ColumnSolutionBuilder builder,
			Dictionary<LoadCombinationIdentifier, float> compressiveDefaultProductLdfMap, Dictionary<LoadCombinationIdentifier, float> tensileDefaultProductLdfMap, ISupport support, double bearingArea, out ProductProperties criticalAxisProductProperties)
		{
			// Notes are gathered as a lazy chain and written to the builder only at the end, after
			// the interaction formula.
			IEnumerable<Note> notes = Enumerable.Empty<Note>();

			double weakAxisLength = bracing.UnbracedLengthAlongWeakAxis(LengthMeasurementUnit.Inches);
			double strongAxisLength = bracing.UnbracedLengthAlongStrongAxis(LengthMeasurementUnit.Inches);

			LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalCompressiveAxialLoad;
			LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalTensileAxialLoad;
			GetCriticalAxialLoadCombinations(out criticalCompressiveAxialLoad, out criticalTensileAxialLoad);

			InteractionResultsArgs criticalCompressiveInteractionArgs = null;
			if (criticalCompressiveAxialLoad != null && criticalCompressiveAxialLoad.LoadObject.Force < 0)
			{
				IList<Note> criticalCapacityNotes;
				double capacityBeforeInteraction = DetermineCapacity(weakAxisProductProperties, weakAxisLength, strongAxisProductProperties, strongAxisLength,
					compressiveDefaultProductLdfMap, criticalCompressiveAxialLoad, support, bearingArea, out criticalCapacityNotes, 
					out criticalAxisProductProperties);
				notes = notes.Concat(criticalCapacityNotes);

				double capacity = capacityBeforeInteraction * bearingArea;

				criticalCompressiveInteractionArgs = new InteractionResultsArgs();
				criticalCompressiveInteractionArgs.CapacityForce = (float)capacity;
				criticalCompressiveInteractionArgs.Ldf = (float)MemberDesignUtilities.GetLdf(compressiveDefaultProductLdfMap, criticalCompressiveAxialLoad.LoadIdentifier);
				criticalCompressiveInteractionArgs.DesignIndex = (float)Math.Abs(criticalCompressiveAxialLoad.LoadObject.Force / capacity);
				criticalCompressiveInteractionArgs.CriticalLoadCombination = criticalCompressiveAxialLoad;
				criticalCompressiveInteractionArgs.CriticalAxisProductProperties = criticalAxisProductProperties;

			}
			InteractionResultsArgs criticalTensileInteractionArgs = null;
			if (criticalTensileAxialLoad != null && criticalTensileAxialLoad.LoadObject.Force > 0)
			{
				if (strongAxisProductProperties.Product.MaterialDetails is IDimensionalLumberInfo)
				{
					IList<Note> criticalCapacityNotes;
					double capacityTensionBeforeInteraction = DetermineCapacity(weakAxisProductProperties, weakAxisLength, strongAxisProductProperties, strongAxisLength,
						tensileDefaultProductLdfMap, criticalTensileAxialLoad, support, bearingArea, out criticalCapacityNotes, 
						out criticalAxisProductProperties);
					notes = notes.Concat(criticalCapacityNotes);
					double capacityTension = capacityTensionBeforeInteraction * bearingArea;
					// The failure note compares stresses rather than forces: applied force over
					// bearing area against the capacity before it is multiplied by area.
					if (criticalTensileAxialLoad.LoadObject.Force > capacityTension)
					{
						notes = notes.Concat(new[] { VerticalDesignNotes.ColumnTensionFailure(criticalTensileAxialLoad.LoadObject.Force/bearingArea, capacityTensionBeforeInteraction) });
					}
					criticalTensileInteractionArgs = new InteractionResultsArgs();
					criticalTensileInteractionArgs.CapacityForce = (float)capacityTension;
					criticalTensileInteractionArgs.Ldf = (float)MemberDesignUtilities.GetLdf(tensileDefaultProductLdfMap, criticalTensileAxialLoad.LoadIdentifier);
					// Tensile force is positive here, so no absolute value is needed; the
					// compressive index above needs Math.Abs.
					criticalTensileInteractionArgs.DesignIndex = (float)(criticalTensileAxialLoad.LoadObject.Force/capacityTension);
					criticalTensileInteractionArgs.CriticalLoadCombination = criticalTensileAxialLoad;
					criticalTensileInteractionArgs.CriticalAxisProductProperties = criticalAxisProductProperties;
				}
				else
				{
					notes = notes.Concat(new[] {VerticalDesignNotes.TensionDesignUnsupported});
				}
			}

			InteractionResultsArgs interactionArgs = GetCriticalInteractionResultsArgs(criticalCompressiveInteractionArgs, criticalTensileInteractionArgs);
			InteractionResults interactionResults = CreateInteractionResults(interactionArgs);
			if (interactionResults != null)
			{
				builder.AddInteractionFormula(interactionResults);
			}

			// The out value is reassigned to the governing candidate's axis properties, or to null
			// when neither check ran, whatever the branches above set it to.
			criticalAxisProductProperties = (interactionArgs != null ? interactionArgs.CriticalAxisProductProperties : null);
			
			foreach (Note note in notes)
			{
				builder.AddNote(note);
			}
		}

		/// <summary>
		/// When both candidates exist, the larger design index governs and a tie goes to
		/// compression. When only one exists it is returned, and when neither exists the result is
		/// null.
		/// </summary>
		private InteractionResultsArgs GetCriticalInteractionResultsArgs(InteractionResultsArgs compressiveInteractionArgs, InteractionResultsArgs tensileInteractionArgs)
		{
			InteractionResultsArgs criticalInteractionArgs = null;

			if (compressiveInteractionArgs != null && tensileInteractionArgs != null)
			{
				if (tensileInteractionArgs.DesignIndex > compressiveInteractionArgs.DesignIndex)
				{
					criticalInteractionArgs = tensileInteractionArgs;
				}
				else
				{
					criticalInteractionArgs = compressiveInteractionArgs;
				}
			}
			else if (compressiveInteractionArgs != null)
			{
				criticalInteractionArgs = compressiveInteractionArgs;
			}
			else if (tensileInteractionArgs != null)
			{
				criticalInteractionArgs = tensileInteractionArgs;
			}

			return criticalInteractionArgs;
		}

		/// <summary>
		/// Returns null when there is no governing candidate, so the caller adds no formula.
		/// Otherwise it reports the index, the combination, the capacity, the applied force in
		/// pounds and the factor.
		/// </summary>
		private InteractionResults CreateInteractionResults(InteractionResultsArgs args)
		{
			if(args == null)
			{
				return null;
			}

			return InteractionResults.NewInstance(args.DesignIndex, -1, string.Empty,
												  args.CriticalLoadCombination.LoadIdentifier, args.CapacityForce, args.CriticalLoadCombination.LoadObject.Force,
												  ForceMeasurementUnit.Pounds, args.Ldf);
		}

		/// <summary>
		/// Asks the design standard for the capacity along each axis with its own unbraced length,
		/// and keeps the lower one together with that axis's properties and notes. On a tie the
		/// strong axis is chosen. The notes from the other axis are dropped.
		/// </summary>
		private double DetermineCapacity(ProductProperties weakAxisProductProperties, double weakLength, ProductProperties strongAxisProductProperties, double strongLength,
			Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalLoadCombination, 
			ISupport support, double bearingArea, out IList<Note> notes, out ProductProperties criticalAxisProductProperties)
		{
			IList<Note> weakAxisNotes = new List<Note>();
			double capacityWeakAxis = designStandard.AxialLoadCapacity(weakAxisProductProperties, weakLength, defaultProductLdfMap, criticalLoadCombination, bearingArea, weakAxisNotes);

			IList<Note> strongAxisNotes = new List<Note>();
			double capacityStrongAxis = designStandard.AxialLoadCapacity(strongAxisProductProperties, strongLength, defaultProductLdfMap, criticalLoadCombination, bearingArea, strongAxisNotes);

			double criticalCapacity;
			if (capacityWeakAxis < capacityStrongAxis)
			{
				criticalCapacity = capacityWeakAxis;
				criticalAxisProductProperties = weakAxisProductProperties;
				notes = weakAxisNotes;
			}
			else
			{
				criticalCapacity = capacityStrongAxis;
				criticalAxisProductProperties = strongAxisProductProperties;
				notes = strongAxisNotes;
			}

			return criticalCapacity;
		}

		#endregion

		#region Free Loads

		/// <summary>
		/// A load counts only if some full support strictly contains its horizontal position, so a
		/// load exactly at a support edge is left out. The stored location is the along-member
		/// distance: a position of 48 with a cosine of 0.8 becomes 60. The location list gets an
		/// entry only when no existing entry lies within the distance tolerance.
		/// </summary>
		private static void GetConcentratedLoadingOverLongSupports(ILoadingContainer loads, float cosSlope, IEnumerable<ISupport> fullSupports, out MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, out List<float> concentratedLocations)
		{
			concentratedMap = new MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad>(new LoadFragmentIdentifierComparer());
			concentratedLocations = new List<float>();
			foreach (IConcentratedLoad concentratedLoad in loads.GetConcentratedLoads())
			{
				float xLocation;
				LoadFragmentIdentifier identifier;
				float magnitude;
				if (ShouldConsiderConcentratedLoad(concentratedLoad, cosSlope, out identifier, out xLocation, out magnitude))
				{
					// The inclusive check is against support bounds in horizontal inches, before
					// the position is divided by the cosine.
					if (fullSupports.Any(support => support.Start(LengthMeasurementUnit.Inches) < xLocation && support.End(LengthMeasurementUnit.Inches) > xLocation))
					{ //the load must be applied on a long support
						OrientedConcentratedLoad capacityLoad = new OrientedConcentratedLoad(xLocation / cosSlope, magnitude, LoadApplicationDirection.Normal, concentratedLoad.Source, concentratedLoad.SourceID, concentratedLoad.LoadSourceType);
						concentratedMap.Add(identifier, capacityLoad);
						if (!concentratedLocations.Any(x => Math.Abs(capacityLoad.Location - x) < LoadCapacityUtility.distanceTolerance))
						{ //make sure it is at least "tolerance" away from all other locations
							concentratedLocations.Add(capacityLoad.Location);
						}
					}
				}
			}
		}

		/// <summary>
		/// The same as the long-support version, but with no support test, so every load that
		/// passes ShouldConsiderConcentratedLoad is gathered.
		/// </summary>
		private static void GetConcentratedLoadingOverEntireMember(ILoadingContainer loads, float cosSlope, out MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, out List<float> concentratedLocations)
		{
			concentratedMap = new MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad>(new LoadFragmentIdentifierComparer());
			concentratedLocations = new List<float>();
			foreach (IConcentratedLoad concentratedLoad in loads.GetConcentratedLoads())
			{
				LoadFragmentIdentifier identifier;
				float magnitude;
				float xLocation;
				if (ShouldConsiderConcentratedLoad(concentratedLoad, cosSlope, out identifier, out xLocation, out magnitude))
				{
					OrientedConcentratedLoad capacityLoad = new OrientedConcentratedLoad(xLocation / cosSlope, magnitude, LoadApplicationDirection.Normal, concentratedLoad.Source, concentratedLoad.SourceID, concentratedLoad.LoadSourceType);
					concentratedMap.Add(identifier, capacityLoad);
					if (!concentratedLocations.Any(x => Math.Abs(capacityLoad.Location - x) < LoadCapacityUtility.distanceTolerance))
					{ //make sure it is at least "tolerance" away from all other locations
						concentratedLocations.Add(capacityLoad.Location);
					}
				}
			}
		}

		/// <summary>
		/// Normal loads keep their magnitude, vertical loads take their normal component, and any
		/// other direction counts as zero. Only negative magnitudes pass. Load types that use
		/// pattern loading get a patterned fragment identifier so the assembler can treat them
		/// separately. On rejection the out values are placeholders, and callers read them only
		/// when the result is true.
		/// </summary>
		private static bool ShouldConsiderConcentratedLoad(IConcentratedLoad load, float cosSlope, out LoadFragmentIdentifier identifier, out float xLocation, out float magnitude)
		{
			if (load.Direction == LoadApplicationDirection.Normal)
			{
				magnitude = load.Magnitude(ForceMeasurementUnit.Pounds);
			}
			else if (load.Direction == LoadApplicationDirection.Vertical)
			{
				magnitude = load.Magnitude(ForceMeasurementUnit.Pounds) * cosSlope;
			}
			else
			{
				magnitude = 0;
			}

			if (magnitude >= 0)
			{ //only consider loads directed toward support
				xLocation = 0;
				identifier = null;
				return false;
			}

			if (LoadTypeUtilities.UsesPatternLoading(load.LoadType))
			{
				identifier = LoadFragmentIdentifier.NewPatternedLoadFragment(load.LoadType, LoadOriginType.Undetermined, LoadDirectionSign.Positive, 1);
			}
			else
			{
				identifier = LoadFragmentIdentifier.NewLoadFragment(load.LoadType, LoadOriginType.Undetermined);
			}
			xLocation = load.Location(LengthMeasurementUnit.Inches);
			return true;
		}

		/// <summary>
		/// Slides a window over the sorted locations. Starting at each index, it extends endIndex
		/// while a location stays less than the window width beyond the start. A window that ends
		/// at the same index as the previous one lies inside it and is skipped. With locations 0,
		/// 0.5, 0.8 and 2 and a width of 1, only the windows 0–0.8 and 2–2 are evaluated. Each
		/// evaluated window reports its heaviest combination as one load at the window's midpoint,
		/// provided the force clears the minimum.
		/// </summary>
		private static List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadDetails(IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> concentratedCombinations, List<float> concentratedLocations)
		{
			List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> allCriticalConcentratedLoads = new List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>>();
			// With no locations there is nothing to group, so an empty list is returned rather
			// than null.
			if (concentratedLocations == null || concentratedLocations.Count < 1)
			{
				return allCriticalConcentratedLoads;
			}

			int lastIndex = -1;
			for (int index = 0; index < concentratedLocations.Count; index++)
			{
				float start = concentratedLocations[index];

				int endIndex = index;
				// Scanning resumes at lastIndex because every location up to it is already known
				// to fall within the width of this later start.
				for (int row = Math.Max(endIndex, lastIndex); row < concentratedLocations.Count; row++)
				{
					if ((concentratedLocations[row] - start) >= LoadCapacityUtility.maxAllowedDistanceBetweenConcLoads)
					{
						break;
					}
					endIndex = row;
				}

				if (endIndex != lastIndex)
				{
					LoadCombinationIdentifier identifier;
					float magnitude;

					FindCriticalConcentratedLoad(start, concentratedLocations[endIndex], concentratedCombinations, out identifier, out magnitude);
					if (identifier != null && magnitude > minimumConcentratedLoadCapacity - FragmentUtility.ToleranceForce_Pounds)
					{
						// The source fields are empty because the reported load stands for the sum
						// of several gathered loads.
						OrientedConcentratedLoad capacityLoad = new OrientedConcentratedLoad(0.5f * (start + concentratedLocations[endIndex]), magnitude, LoadApplicationDirection.Normal, String.Empty, String.Empty, String.Empty);
						allCriticalConcentratedLoads.Add(new LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>(identifier, capacityLoad));
					}
				}
				lastIndex = endIndex;
			}

			return allCriticalConcentratedLoads;
		}

		/// <summary>
		/// For each combination, adds up the absolute forces of the loads whose location lies
		/// inside the window, widened by the distance tolerance at both ends. The strictly largest
		/// total wins, so the first combination wins a tie. If every total is zero, the identifier
		/// stays null and the caller reports nothing.
		/// </summary>
		private static void FindCriticalConcentratedLoad(float start, float end, IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> combinations, out LoadCombinationIdentifier identifier, out float magnitude)
		{
			magnitude = 0;
			identifier = null;
			foreach (LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>> result in combinations)
			{
				float totalMagnitude = 0;
				foreach (OrientedConcentratedLoad load in result.LoadObject)
				{
					if (load.Location >= start - LoadCapacityUtility.distanceTolerance && load.Location <= end + LoadCapacityUtility.distanceTolerance)
					{
						totalMagnitude += Math.Abs(load.Force);
					}
				}
				//Load Pair is not optional, use non-zero loading if it exists
				if (totalMagnitude > magnitude)
				{
					magnitude = totalMagnitude;
					identifier = result.LoadIdentifier;
				}
			}
		}

		#endregion

		#region Distributed Loads

		/// <summary>
		/// A load that one support strictly contains is added whole. Otherwise it is clipped to
		/// each support it overlaps, and the magnitudes are interpolated linearly at the cut
		/// points. For a load over 0–100 running from -10 to -30, a support over 40–200 gives a
		/// piece starting at 40 with a magnitude of -18 and ending at 100 with -30, both positions
		/// then divided by the cosine. A load that touches no support adds nothing.
		/// </summary>
		private static void GetDistributedLoadingOverLongSupports(ILoadingContainer loads, float cosSlope, IEnumerable<ISupport> fullSupports, out MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad> distributedMap, out List<float> distributedLocations)
		{
			distributedMap = new MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad>(new LoadFragmentIdentifierComparer());
			distributedLocations = new List<float>();
			foreach (IDistributedLoad distributedLoad in loads.GetDistributedLoads())
			{
				float xStart, xEnd, startMagnitude, endMagnitude;
				LoadFragmentIdentifier identifier;
				if (ShouldConsiderDistributedLoad(distributedLoad, cosSlope, out identifier, out xStart, out xEnd, out startMagnitude, out endMagnitude))
				{
					if (fullSupports.Any(support => support.Start(LengthMeasurementUnit.Inches) < xStart && support.End(LengthMeasurementUnit.Inches) > xEnd))
					{ //the load must be applied on a long support
						DistributedCapacityLoad capacityLoad = new DistributedCapacityLoad(xStart / cosSlope, xEnd / cosSlope, startMagnitude, endMagnitude);
						distributedMap.Add(identifier, capacityLoad);
						if (!distributedLocations.Any(x => Math.Abs(capacityLoad.Start - x) < LoadCapacityUtility.distanceTolerance))
						{ //make sure it is at least "tolerance" away from all other locations
							distributedLocations.Add(capacityLoad.Start);
						}
						if (!distributedLocations.Any(x => Math.Abs(capacityLoad.End - x) < LoadCapacityUtility.distanceTolerance))
						{ //make sure it is at least "tolerance" away from all other locations
							distributedLocations.Add(capacityLoad.End);
						}
					}
					else
					{
						foreach (ISupport support in fullSupports)
						{ //check for distributed load that extend over two or more supports
							float supportStart = support.Start(LengthMeasurementUnit.Inches);
							float supportEnd = support.End(LengthMeasurementUnit.Inches);
							if (supportStart < xEnd && supportEnd > xStart)
							{ //load applies for some distance of support
								float adjustedStart, adjustedEnd;
								float adjustedStartMagnitude, adjustedEndMagnitude;
								if (supportStart > xStart)
								{ //part of distributed load extends off front of support
									adjustedStart = supportStart / cosSlope;
									// Interpolation uses horizontal positions before they are
									// divided by the cosine. The fraction along the load is the
									// same either way, so the magnitude is unaffected.
									adjustedStartMagnitude = startMagnitude + (endMagnitude - startMagnitude) * (supportStart - xStart) / (xEnd - xStart);
								}
								else
								{ //Have the full initial part of the distributed load on this support
									adjustedStart = xStart / cosSlope;
									adjustedStartMagnitude = startMagnitude;
								}
								if (supportEnd < xEnd)
								{ //part of distributed load extends off end of support
									adjustedEnd = supportEnd / cosSlope;
									adjustedEndMagnitude = startMagnitude + (endMagnitude - startMagnitude) * (supportEnd - xStart) / (xEnd - xStart);
								}
								else
								{ //Have the full initial part of the distributed load on this support
									adjustedEnd = xEnd / cosSlope;
									adjustedEndMagnitude = endMagnitude;
								}
								// Each support piece is added under the same fragment identifier
								// as the others, so one load can add several pieces for a
								// combination.
								DistributedCapacityLoad capacityLoad = new DistributedCapacityLoad(adjustedStart, adjustedEnd, adjustedStartMagnitude, adjustedEndMagnitude);
								distributedMap.Add(identifier, capacityLoad);
								if (!distributedLocations.Any(x => Math.Abs(capacityLoad.Start - x) < LoadCapacityUtility.distanceTolerance))
								{ //make sure it is at least "tolerance" away from all other locations
									distributedLocations.Add(capacityLoad.Start);
								}
								if (!distributedLocations.Any(x => Math.Abs(capacityLoad.End - x) < LoadCapacityUtility.distanceTolerance))
								{ //make sure it is at least "tolerance" away from all other locations
									distributedLocations.Add(capacityLoad.End);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The whole-member version: every qualifying distributed load is added unclipped, and both
		/// of its ends enter the location list unless already within tolerance of an entry.
		/// </summary>
		private static void GetDistributedLoadingOverEntireMember(ILoadingContainer loads, float cosSlope, out MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad> distributedMap, out List<float> distributedLocations)
		{
			distributedMap = new MultiMap<LoadFragmentIdentifier, DistributedCapacityLoad>(new LoadFragmentIdentifierComparer());
			distributedLocations = new List<float>();

			foreach (IDistributedLoad distributedLoad in loads.GetDistributedLoads())
			{
				float xStart, xEnd, startMagnitude, endMagnitude;
				LoadFragmentIdentifier identifier;
				if (ShouldConsiderDistributedLoad(distributedLoad, cosSlope, out identifier, out xStart, out xEnd, out startMagnitude, out endMagnitude))
				{
					DistributedCapacityLoad capacityLoad = new DistributedCapacityLoad(xStart / cosSlope, xEnd / cosSlope, startMagnitude, endMagnitude);
					distributedMap.Add(identifier, capacityLoad);
					if (!distributedLocations.Any(x => Math.Abs(capacityLoad.Start - x) < LoadCapacityUtility.distanceTolerance))
					{ //make sure it is at least "tolerance" away from all other locations
						distributedLocations.Add(capacityLoad.Start);
					}
					if (!distributedLocations.Any(x => Math.Abs(capacityLoad.End - x) < LoadCapacityUtility.distanceTolerance))
					{ //make sure it is at least "tolerance" away from all other locations
						distributedLocations.Add(capacityLoad.End);
					}
				}
			}
		}

		/// <summary>
		/// Positions are read before the direction is checked, so they are set even when the load
		/// is rejected. Magnitudes are in pounds per inch and are resolved to the normal direction
		/// as for concentrated loads. A load is rejected only when neither end is negative. If one
		/// end is positive, the span is cut back to where the line crosses zero. For a load over
		/// 0–40 running from +10 to -30, xStart moves to 10 with a start magnitude of 0.
		/// </summary>
		private static bool ShouldConsiderDistributedLoad(IDistributedLoad load, float cosSlope, out LoadFragmentIdentifier identifier, out float xStart, out float xEnd, out float startMagnitude, out float endMagnitude)
		{
			xStart = load.Start(LengthMeasurementUnit.Inches);
			xEnd = load.End(LengthMeasurementUnit.Inches);
			if (load.Direction == LoadApplicationDirection.Normal)
			{
				startMagnitude = load.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Inches);
				endMagnitude = load.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Inches);
			}
			else if (load.Direction == LoadApplicationDirection.Vertical)
			{
				startMagnitude = load.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Inches) * cosSlope;
				endMagnitude = load.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Inches) * cosSlope;
			}
			else
			{
				startMagnitude = 0;
				endMagnitude = 0;
			}
			if (startMagnitude >= 0 && endMagnitude >= 0)
			{ //only consider loads directed toward support
				identifier = null;
				return false;
			}

			if (startMagnitude > 0)
			{ //the start of the load is tension, find the adjusted start
				// Zero crossing from the start: the offset is -start/(end-start) of the span
				// length. For a start of +10 and an end of -30 that is 10/40 of the span.
				xStart += (0 - startMagnitude) * (xEnd - xStart) / (endMagnitude - startMagnitude);
				startMagnitude = 0;
			}
			else if (endMagnitude > 0)
			{ //the end of the load is tension, find the adjusted end
				// Zero crossing measured from xStart. For a load over 0–40 running from -30 to
				// +10, xEnd becomes 30.
				xEnd = xStart + (0 - startMagnitude) * (xEnd - xStart) / (endMagnitude - startMagnitude);
				endMagnitude = 0;
			}

			if (LoadTypeUtilities.UsesPatternLoading(load.LoadType))
			{
				identifier = LoadFragmentIdentifier.NewPatternedLoadFragment(load.LoadType, LoadOriginType.Undetermined, LoadDirectionSign.Positive, 1);
			}
			else
			{
				identifier = LoadFragmentIdentifier.NewLoadFragment(load.LoadType, LoadOriginType.Undetermined);
			}
			return true;
		}

		/// <summary>
		/// Fewer than two locations form no region, so the result is empty. Each combination is
		/// reduced region by region on its own. The results from all combinations are then
		/// consolidated into one list in which no two kept loads overlap by more than the
		/// tolerance.
		/// </summary>
		private static List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> FindCriticalDistributedLoads(IEnumerable<LoadingResult<LoadCombinationIdentifier, List<DistributedCapacityLoad>>> distributedCombinations, List<float> distributedLocations)
		{
			List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> allCriticalDistributedLoads = new List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>>();
			if (distributedLocations == null || distributedLocations.Count <= 1)
			{
				return allCriticalDistributedLoads;
			}

			foreach (var result in distributedCombinations)
			{
				// Gives one pair of magnitudes, at the start and end of the region, for each
				// neighbouring pair of locations.
				List<float[]> regions = GetCombinedLoadPerLocationRegion(distributedLocations, result.LoadObject);
				if (regions.Count == (distributedLocations.Count - 1))
				{ //still want "nonzero" loading, so don't want to allow 'zero' load as allowed by the above consumers
					allCriticalDistributedLoads.AddRange(FindCriticalDistributedLoads(result.LoadIdentifier, distributedLocations, regions));
				}
			}

			ConsolidateAllCriticalDistributedLoads(allCriticalDistributedLoads);
			return allCriticalDistributedLoads;
		}

		/// <summary>
		/// Treats each pair of neighbouring locations as a region whose combined magnitude varies
		/// linearly. A constant region at least one window wide is recorded as it stands, without
		/// the minimum-magnitude test the other cases use. Any other region tries windows one width
		/// wide: centred on the region when it is narrow; at and around its start when narrow or
		/// larger at the start; at and around its end when narrow or larger at the end. The window
		/// with the largest average above the minimum is merged into the results.
		/// </summary>
		private static List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> FindCriticalDistributedLoads(LoadCombinationIdentifier identifier, List<float> locations, List<float[]> regions)
		{
			List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> allCriticalDistributedLoads = new List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>>();
			float size = LoadCapacityUtility.maxAllowedDistanceBetweenConcLoads;

			for (int row = 0; row < regions.Count; row++)
			{
				float[] range = regions[row];
				float regionStart = locations[row];
				float regionEnd = locations[row + 1];
				// Regions at least one window wide are wide enough to report directly or check
				// only at their heavier end.
				bool hugeRegion = ((regionEnd - regionStart) >= size);

				bool constant = (range[0] == range[1]);
				if (constant && hugeRegion)
				{ //covered region is a constant and not too small to worry about, add a critical load by default
					MergeCriticalDistributedLoad(identifier, allCriticalDistributedLoads, regionStart, regionEnd, range[0]);
					continue;
				}
				float maxMagnitude = 0;
				float start = regionStart;
				float end = regionEnd;

				if (!hugeRegion)
				{ //check centered region first
					// For a narrow region over 0–0.5 and a width of 1, this window runs from -0.25
					// to 0.75.
					float boundStart = 0.5f * (regionStart + regionEnd - size);
					float boundEnd = 0.5f * (regionStart + regionEnd + size);
					float magnitude = GetAverageMagnitude(boundStart, boundEnd, locations, regions);
					if (magnitude > maxMagnitude && magnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
					{
						maxMagnitude = magnitude;
						start = boundStart;
						end = boundEnd;
					}
				}
				if (!hugeRegion || (!constant && (range[0] > range[1])))
				{  //check front of region
					float boundStart = regionStart;
					float boundEnd = regionStart + size;
					float magnitude = GetAverageMagnitude(boundStart, boundEnd, locations, regions);
					if (magnitude > maxMagnitude && magnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
					{
						maxMagnitude = magnitude;
						start = boundStart;
						end = boundEnd;
					}
					//check centered region from start
					boundStart = regionStart - 0.5f * size;
					boundEnd = regionStart + 0.5f * size;
					magnitude = GetAverageMagnitude(boundStart, boundEnd, locations, regions);
					if (magnitude > maxMagnitude && magnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
					{
						maxMagnitude = magnitude;
						start = boundStart;
						end = boundEnd;
					}
				}
				if (!hugeRegion || (!constant && (range[0] < range[1])))
				{  //check end of region
					float boundStart = regionEnd - size;
					float boundEnd = regionEnd;
					float magnitude = GetAverageMagnitude(boundStart, boundEnd, locations, regions);
					if (magnitude > maxMagnitude && magnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
					{
						maxMagnitude = magnitude;
						start = boundStart;
						end = boundEnd;
					}
					//check centered region from end
					boundStart = regionEnd - 0.5f * size;
					boundEnd = regionEnd + 0.5f * size;
					magnitude = GetAverageMagnitude(boundStart, boundEnd, locations, regions);
					if (magnitude > maxMagnitude && magnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
					{
						maxMagnitude = magnitude;
						start = boundStart;
						end = boundEnd;
					}
				}

				// The running maximum starts at zero and is updated only above the threshold, so
				// this test is true only when some window qualified.
				if (maxMagnitude > (minimumUniformLoadCapacity - FragmentUtility.ToleranceForce_PoundsPerFoot))
				{ //store the critical load
					MergeCriticalDistributedLoad(identifier, allCriticalDistributedLoads, start, end, maxMagnitude);
				}
			}
			return allCriticalDistributedLoads;
		}

		/// <summary>
		/// Compares the new span only with the last stored one, which relies on regions arriving in
		/// ascending order. If the last span reaches the new start, within tolerance, then: equal
		/// magnitudes are replaced by their union; a larger new magnitude replaces the old span
		/// with the new span alone; a smaller one is dropped. For example, a previous span over
		/// 0–12 at 300 and a new span over 10–20 at 300 become 0–20 at 300, while a new span at 350
		/// leaves only 10–20 at 350.
		/// </summary>
		private static void MergeCriticalDistributedLoad(LoadCombinationIdentifier identifier, List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> criticalLoads, float start, float end, float magnitude)
		{
			bool merged = false;
			if (criticalLoads.Count > 0)
			{ //check for adjacency
				LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> previous = criticalLoads[criticalLoads.Count - 1];
				if (previous.LoadObject.End > start - FragmentUtility.ToleranceDistance_Feet)
				{ //last region is adjacent
					merged = true;
					float previousMagnitude = previous.LoadObject.StartMagnitude; //constant value of last region
					if (previousMagnitude == magnitude)
					{ //previous and new are the same value, just merge into new region
						float previousStart = previous.LoadObject.Start;
						float previousEnd = previous.LoadObject.End;
						criticalLoads.Remove(previous);
						// The previous identifier is kept. Every call for one list passes the same
						// combination, so the identifier is unchanged.
						LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> merge = new LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>(previous.LoadIdentifier, new DistributedCapacityLoad(Math.Min(start, previousStart), Math.Max(end, previousEnd), previousMagnitude, previousMagnitude));
						criticalLoads.Add(merge);
					}
					else if (previousMagnitude < magnitude)
					{ //old new is greater, remove the old region and use the new region
						criticalLoads.Remove(previous);
						LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> updated = new LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>(previous.LoadIdentifier, new DistributedCapacityLoad(start, end, magnitude, magnitude));
						criticalLoads.Add(updated);
					}
					//if the old region is greater, ignore the new region, skip to the checking below
				}
			}
			if (!merged)
			{ //new region is not adjacent, add, which will append to the end of the critical region
				LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> updated = new LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>(identifier, new DistributedCapacityLoad(start, end, magnitude, magnitude));
				criticalLoads.Add(updated);
			}
		}

		/// <summary>
		/// The full regions are useful for calculations in determining critical loads, but those regions are not always the best for checking
		/// against product properties, for example, when checking against an existing design, we should not report a design failure if the 
		/// existing product uses the same properties as the new generated design.  By condensing the distributive regions, the member is a 
		/// "comparison apples for apples"
		/// </summary>
		/// <param name="criticalLoads">Output, the list of final critical loads that this method will modify</param>
		private static void ConsolidateAllCriticalDistributedLoads(List<LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad>> criticalLoads)
		{
			// After the descending sort, each load removes every later load that overlaps it by
			// more than the tolerance, so a heavier load always beats a lighter overlapping one.
			// For A over 0–24 at 400, B over 12–36 at 350 and C over 30–48 at 300, B is removed
			// and A and C remain. The list ends in magnitude order, not position order.
			criticalLoads.Sort(new CriticalDistributedLoadComparer());

			for (int i = 0; i < criticalLoads.Count; i++)
			{
				LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> current = criticalLoads[i];
				for (int j = i + 1; j < criticalLoads.Count; j++)
				{
					LoadingResult<LoadCombinationIdentifier, DistributedCapacityLoad> other = criticalLoads[j];
					float start = Math.Max(current.LoadObject.Start, other.LoadObject.Start);
					if ((Math.Min(current.LoadObject.End, other.LoadObject.End) - start) > FragmentUtility.ToleranceDistance_Feet)
					{ //overlapping region, skip this other region
						criticalLoads.RemoveAt(j);
						// The index steps back after removal so that the item shifted into this
						// slot is checked too.
						j--;
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Integrates the piecewise-linear region magnitudes over the window and divides by the
		/// window length. Each clipped piece is weighted by the magnitude at its midpoint, which is
		/// exact for linear data. Parts of the window outside every region count as zero. For a
		/// region over 0–2 running from 100 to 300 and a window over 0.5–1.5, the midpoint value is
		/// 200 and the average is 200.
		/// </summary>
		private static float GetAverageMagnitude(float start, float end, List<float> locations, List<float[]> regionMagnitudes)
		{
			float magnitude = 0;
			for (int row = 0; row < (locations.Count - 1); row++)
			{
				float rowStart = locations[row];
				float rowEnd = locations[row + 1];
				// Regions that end before the window, allowing the distance tolerance, add
				// nothing.
				if (rowEnd < (start + FragmentUtility.ToleranceDistance_Feet))
				{//skip to region farther down the member
					continue;
				}
				if (rowStart > end - FragmentUtility.ToleranceDistance_Feet)
				{//go no further in the member
					break;
				}
				float loadStart = Math.Max(start, rowStart);
				float loadEnd = Math.Min(rowEnd, end);
				// The slope divides by the region length rowEnd - rowStart, so the interpolated
				// midpoint magnitude follows the region's own gradient.
				float slope = (regionMagnitudes[row][1] - regionMagnitudes[row][0]) / (rowEnd - rowStart);
				float midMagnitude = regionMagnitudes[row][0] + slope * (0.5f * (loadStart + loadEnd) - rowStart);
				magnitude += (midMagnitude * (loadEnd - loadStart));
			}
			return magnitude / (end - start);
		}

		/// <summary>
		/// For each region, adds up the absolute magnitude at both ends of the region for every
		/// load that spans the whole region, within tolerance; loads that cover only part of it are
		/// skipped. For a region over 10–20 and a load over 0–40 running from -10 to -30, the load
		/// adds 15 at the start and 20 at the end. The result has one pair for each neighbouring
		/// pair of locations.
		/// </summary>
		private static List<float[]> GetCombinedLoadPerLocationRegion(List<float> locations, List<DistributedCapacityLoad> loads)
		{
			List<float[]> regionMagnitudes = new List<float[]>();
			for (int row = 0; row < locations.Count - 1; row++)
			{
				float start = locations[row];
				float end = locations[row + 1];
				float[] magnitudes = new float[2];
				foreach (DistributedCapacityLoad load in loads)
				{
					if (load.Start > start + FragmentUtility.ToleranceDistance_Feet || load.End < end - FragmentUtility.ToleranceDistance_Feet)
					{ //load doesn't affect this region at all, ignore
						continue;
					}

					//load has a magnitude through region
					if (load.EndMagnitude == load.StartMagnitude)
					{ //constant magnitude to simplify
						// A constant load adds the same value at both ends, so no slope needs to
						// be worked out.
						magnitudes[0] += Math.Abs(load.StartMagnitude);
						magnitudes[1] += Math.Abs(load.StartMagnitude);
						continue;
					}

					float slope = (load.EndMagnitude - load.StartMagnitude) / (load.End - load.Start);
					magnitudes[0] += Math.Abs(load.StartMagnitude + slope * (start - load.Start));
					magnitudes[1] += Math.Abs(load.StartMagnitude + slope * (end - load.Start));
				}
				regionMagnitudes.Add(magnitudes);
			}
			//even if there are no loads, return an array where all loads have magnitude zero, if not all loads actually have magnitude zero, it results in more work for GetCriticalLoads
			return regionMagnitudes;
		}
		#endregion

		#region Axial Loads
		/// <summary>
		/// Splits the stored axial results by direction. If more than one entry has the same
		/// direction, the later one wins. Both outputs are null when the list is null.
		/// </summary>
		internal void GetCriticalAxialLoadCombinations(out LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalCompressiveAxialLoad, out LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalTensileAxialLoad)
		{
			criticalCompressiveAxialLoad = null;
			criticalTensileAxialLoad = null;
			if (criticalAxialLoads != null)
			{
				foreach (var result in criticalAxialLoads)
				{
					if (result.LoadObject.Direction == AxialForceDirection.Compression)
					{
						criticalCompressiveAxialLoad = result;
					}
					else if (result.LoadObject.Direction == AxialForceDirection.Tension)
					{
						criticalTensileAxialLoad = result;
					}
				}
			}
		}

		/// <summary>
		/// Adds up the signed forces of each combination and keeps the total that is most negative
		/// for compression or most positive for tension. Because the search starts from zero, a
		/// combination qualifies only if its total lies strictly on the correct side of zero. With
		/// compression totals of -200, 50 and -350, the result is -350. If none qualifies, the
		/// identifier stays null and the magnitude stays 0.
		/// </summary>
		internal static void FindCriticalAxialLoad(IEnumerable<LoadingResult<LoadCombinationIdentifier, List<AxialLoad>>> combinations, AxialForceDirection loadApplication, out LoadCombinationIdentifier criticalIdentifier, out float criticalMagnitude)
		{
			criticalIdentifier = null;
			criticalMagnitude = 0;
			foreach (LoadingResult<LoadCombinationIdentifier, List<AxialLoad>> result in combinations)
			{
				float totalMagnitude = 0;
				foreach (AxialLoad load in result.LoadObject)
				{
					// Note: here we do not check magnitude against distance to arrive
					// Force considered constant
					totalMagnitude += load.Force;
				}
				if (IsCritical(totalMagnitude, criticalMagnitude, loadApplication))
				{
					criticalMagnitude = totalMagnitude;
					criticalIdentifier = result.LoadIdentifier;
				}
			}
		}

		/// <summary>
		/// Compression is negative, so a smaller total counts as more critical; for tension a
		/// larger total does.
		/// </summary>
		private static bool IsCritical(float currentMagnitude, float criticalMagnitude, AxialForceDirection loadApplication)
		{
			if (loadApplication == AxialForceDirection.Compression)
			{
				return currentMagnitude < criticalMagnitude;
			}
			return currentMagnitude > criticalMagnitude;
		}

		#endregion
	}
}
