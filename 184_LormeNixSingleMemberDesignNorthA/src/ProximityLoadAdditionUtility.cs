/*
 * Merges concentrated loads that sit close together. It expands a map of load fragments into the
 * load combinations used for ultimate limit checks, then scans those combinations for the force
 * near a location that gives the most negative force-to-LDF ratio. Subclasses pass the fragment
 * map and a location list to the constructor and call GetConcentratedCombinations once. They then
 * feed the result, with positions from ConcentratedLocations, into either
 * FindWorstCombinedConcentratedLoad, which sums every source in a span, or
 * FindWorstConcentratedLoadsForSource, which keeps each source apart. IdentifyConcentratedLoad and
 * GetMagnitude project a single load onto the downward or normal axis.
 */
using System;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// Holds the fragment map and location list as they were passed to the constructor; the static
	/// search methods use neither and take all their input as arguments.
	/// </summary>
	internal abstract class ProximityLoadAdditionUtility
	{
		#region Constants

		/// <summary>
		/// Only per-source worst values of -500 or lower pass the support filter, so smaller
		/// negative values and all positive ones are dropped.
		/// </summary>
		protected const float minimumConcentratedLoadForce = -500;

		#endregion

		#region Fields

		private readonly MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap;
		/// <summary>
		/// Positions the subclasses scan; the window walk in
		/// WebStiffenerProximityLoadAdditionUtility relies on them being ascending.
		/// </summary>
		private readonly List<float> concentratedLocations;

		#endregion

		#region Properties

		protected MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> ConcentratedMap { get { return concentratedMap; } }
		protected List<float> ConcentratedLocations { get { return concentratedLocations; } }

		#endregion

		#region Constructors

		internal ProximityLoadAdditionUtility(MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, List<float> concentratedLocations)
		{
			this.concentratedMap = concentratedMap;
			this.concentratedLocations = concentratedLocations;
		}

		#endregion

		#region Internal functionality

		// These methods extract the necessary information out of the concentrated loads.  For the case of combining the loads, the
		// necessary information inluces the "identifier" (load type), "xLocation", and magnitude.  Given the above information each
		// concentrated load can be uniquely identified and sorted.
        internal static void IdentifyConcentratedLoad(IConcentratedLoad load, float cosSlope, LoadApplicationDirection orientation, out LoadFragmentIdentifier identifier, out float xLocation, out float mag)
		{
			mag = GetMagnitude(load, orientation, cosSlope);

			// Pattern-loaded types get a patterned fragment with a fixed positive sign, other
			// types a plain fragment, both non-origin, so the identifier depends only on the load
			// type.
			if (LoadTypeUtilities.UsesPatternLoading(load.LoadType))
				identifier = LoadFragmentIdentifier.NewPatternedLoadFragment(load.LoadType, LoadOriginType.NonOrigin, LoadDirectionSign.Positive, 1);
			else
				identifier = LoadFragmentIdentifier.NewLoadFragment(load.LoadType, LoadOriginType.NonOrigin);
            xLocation = load.Location(LengthMeasurementUnit.Feet);

		}

		/// <summary>
		/// Returns the load in pounds along the requested axis: the full magnitude when the load
		/// already points that way, the magnitude times cosSlope when it points along the other
		/// axis, and 0 for any other load direction. Example: a 200 lb normal load with cosSlope
		/// 0.9 gives 180 for Downward and 200 for Normal; orientations other than these two throw.
		/// </summary>
		private static float GetMagnitude(IConcentratedLoad load, LoadApplicationDirection orientation, float cosSlope)
		{
			float mag;
			switch (orientation)
			{
                case LoadApplicationDirection.Downward:
                    if (load.Direction == LoadApplicationDirection.Normal)
                    {
                        mag = load.Magnitude(ForceMeasurementUnit.Pounds) * cosSlope;
                    }
                    else if (load.Direction == LoadApplicationDirection.Downward)
                    {
                        mag = load.Magnitude(ForceMeasurementUnit.Pounds);
                    }
                    else
                    {
                        mag = 0;
                    }
                    break;
                case LoadApplicationDirection.Normal:
                    if (load.Direction == LoadApplicationDirection.Normal)
                    {
                        mag = load.Magnitude(ForceMeasurementUnit.Pounds);
                    }
                    else if (load.Direction == LoadApplicationDirection.Downward)
                    {
                        mag = load.Magnitude(ForceMeasurementUnit.Pounds) * cosSlope;
                    }
                    else
                    {
                        mag = 0;
                    }
                    break;
                default:
                    throw new Exception("Unhanded orientation!");
			}

			return mag;
		}

		/// <summary>
		/// For each combination, sums the forces of its loads within [start - tol, end + tol],
		/// divides the sum by the combination's product LDF (1 when the map is null) and keeps the
		/// combination with the most negative ratio, reporting the raw sum as magnitude. Example:
		/// sums of -1000 with LDF 1.0 and -1200 with LDF 1.25 give ratios -1000 and -960, so the
		/// first wins with magnitude -1000.
		/// </summary>
		protected static void FindWorstCombinedConcentratedLoad(float start, float end,
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> combinations,
			float cosSlope, LoadApplicationDirection orientation, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap,
			out LoadCombinationIdentifier identifier, out float magnitude, out string source, out string sourceId, out string loadSourceType)
		{
			magnitude = 0;
			// Because max starts at 0, only a negative ratio can win; if none is negative,
			// identifier stays null and the strings stay empty, which callers test for.
			float max = 0;
			identifier = null;
            source = string.Empty;
            sourceId = string.Empty;
            loadSourceType = string.Empty;

            // For a downward orientation the band shrinks by cosSlope, so with cosSlope 0.8 each
            // side of the span reaches 80% of ToleranceDistance_Feet.
            float tol = (orientation == LoadApplicationDirection.Downward ? FragmentUtility.ToleranceDistance_Feet * cosSlope : FragmentUtility.ToleranceDistance_Feet);

			foreach (LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>> pair in combinations)
			{
				float mag = 0;
				string comboSource = string.Empty;
				string comboSourceId = string.Empty;
				string comboLoadSourceType = string.Empty;

				foreach (OrientedConcentratedLoad conc in pair.LoadObject)
				{
                    if (conc.Location >= start - tol && conc.Location <= end + tol)
					{
						mag += conc.Force;
                        // Each matching load overwrites these, so the last one in list order names
                        // the result.
                        comboSource = conc.Source;
                        comboSourceId = conc.SourceId;
                        comboLoadSourceType = conc.LoadSourceType;
					}
				}

                float prodLdf = 1.0f;
                if (defaultProductLdfMap != null)
                {
                    prodLdf = (float)MemberDesignUtilities.GetLdf(defaultProductLdfMap, pair.LoadIdentifier);
                }

				float dcr = mag / prodLdf;
				if (dcr < max)
				{
					max = dcr;
					magnitude = mag;
					identifier = pair.LoadIdentifier;
					source = comboSource;
					sourceId = comboSourceId;
					loadSourceType = comboLoadSourceType;
				}
			}
		}

		/// <summary>
		/// Looks only at loads within tol of the single point start and groups them by SourceId.
		/// For each source it returns the source name, the combination with the most negative
		/// force-to-LDF ratio, that ratio and the load source type.
		/// </summary>
		protected static Dictionary<string, Tuple<string, LoadCombinationIdentifier, float, string>> FindWorstConcentratedLoadsForSource(
			float start,
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> combinations,
			float cosSlope, LoadApplicationDirection orientation, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap)
		{
            Dictionary<string, Tuple<string, LoadCombinationIdentifier, float, string>> details = new Dictionary<string, Tuple<string, LoadCombinationIdentifier, float, string>>();

			float tol = (orientation == LoadApplicationDirection.Downward ? FragmentUtility.ToleranceDistance_Feet * cosSlope : FragmentUtility.ToleranceDistance_Feet);

            Dictionary<string, Dictionary<LoadCombinationIdentifier, float>> mags = new Dictionary<string, Dictionary<LoadCombinationIdentifier, float>>();
            Dictionary<string, string> sources = new Dictionary<string, string>();
            Dictionary<string, string> loadSourceTypes = new Dictionary<string, string>();

			foreach (LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>> pair in combinations)
			{
                foreach (OrientedConcentratedLoad conc in pair.LoadObject)
				{
                    // Name and type come from the first load seen with each SourceId, even one
                    // outside the tolerance band.
                    if (!sources.ContainsKey(conc.SourceId))
                    {
                        sources.Add(conc.SourceId, conc.Source);
                        loadSourceTypes.Add(conc.SourceId, conc.LoadSourceType);
                    }

                    // Forces from one source in one combination add up, so two of its loads near
                    // start count together.
                    if (Math.Abs(start - conc.Location) <= tol)
					{
                        if (!mags.ContainsKey(conc.SourceId))
                        {
                            Dictionary<LoadCombinationIdentifier, float> newDict = new Dictionary<LoadCombinationIdentifier, float>();
                            newDict.Add(pair.LoadIdentifier, conc.Force);
                            mags.Add(conc.SourceId, newDict);
                        }
                        else
                        {
                            if (!mags[conc.SourceId].ContainsKey(pair.LoadIdentifier))
                            {
                                mags[conc.SourceId].Add(pair.LoadIdentifier, conc.Force);
                            }
                            else
                            {
                                mags[conc.SourceId][pair.LoadIdentifier] += conc.Force;
                            }
                        }
					}
				}
			}

            foreach (string sourceId in mags.Keys)
            {
                // A source whose ratios are all zero or positive is still added, with a null
                // combination and value 0.
                float max = 0;
                LoadCombinationIdentifier identifier = null;
                foreach (LoadCombinationIdentifier combo in mags[sourceId].Keys)
                {
                    float prodLdf = 1.0f;
                    if (defaultProductLdfMap != null)
                    {
                        prodLdf = (float)MemberDesignUtilities.GetLdf(defaultProductLdfMap, combo);
                    }

                    float dcr = mags[sourceId][combo] / prodLdf;
                    if (dcr < max)
                    {
                        max = dcr;
                        identifier = combo;
                    }
                }
                // Item3 is the LDF-divided ratio, not the summed force; with a null map the two
                // are equal.
                details.Add(sourceId, new Tuple<string, LoadCombinationIdentifier, float, string>(sources[sourceId], identifier, max, loadSourceTypes[sourceId]));
            }

            return details;
		}

		/// <summary>
		/// Expands the stored fragment map through a LoadCombinationAssembler and returns only the
		/// combinations the design standard selects for ultimate limit checks, each pairing an
		/// identifier with its oriented loads.
		/// </summary>
		protected IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> GetConcentratedCombinations(
            DesignStandard designStandard, ILoadCombinationDefinitionsProvider provider)
		{
			IEnumerable<LoadingResult<LoadFragmentIdentifier, List<OrientedConcentratedLoad>>> fragments = FragmentUtility.ConvertMapToFragments<OrientedConcentratedLoad>(concentratedMap);
            LoadCombinationAssembler<List<OrientedConcentratedLoad>> assembler = new LoadCombinationAssembler<List<OrientedConcentratedLoad>>(fragments, provider, new LoadObjectBuilder<OrientedConcentratedLoad>(), false, false);
			return designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
		}

		#endregion
	}
}
