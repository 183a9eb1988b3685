/*
 * Finds, for each concentrated load location close to a support node, the worst force each load
 * source delivers there, keeping only values at or below minimumConcentratedLoadForce.
 * PopulateWorstConcentratedLoadCache builds the ultimate-limit combinations through the base
 * class. FindConcentratedLoadDetails then walks the locations, matches each to a support within
 * horizontalTolerance, and asks FindWorstConcentratedLoadsForSource for per-source results at that
 * point. Each kept result becomes a new load at that location, tagged with its winning
 * combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	internal class SupportProximityLoadAdditionUtility : ProximityLoadAdditionUtility
	{
		#region Fields

		/// <summary>
		/// Only whether some node matches is used, so node order does not change the result.
		/// </summary>
		private readonly IList<INode> supportNodes;

		#endregion

		#region Properties

		private IList<INode> SupportNodes { get { return supportNodes; } }

		#endregion

		#region Constructors

		internal SupportProximityLoadAdditionUtility(MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, List<float> concentratedLocations, IList<INode> sortedSupportNodes)
			: base (concentratedMap, concentratedLocations)
		{
			supportNodes = sortedSupportNodes;
		}

		#endregion

		#region Internal functionality

		/// <summary>
		/// Always searches in the Downward orientation; ldfMap supplies the product LDF used to
		/// rank combinations.
		/// </summary>
		internal List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> PopulateWorstConcentratedLoadCache(
			Dictionary<LoadCombinationIdentifier, float> ldfMap, DesignStandard designStandard, float horizontalTolerance,
			ILoadCombinationDefinitionsProvider provider, float cosSlope)
		{
			return FindConcentratedLoadsWithinDistanceOfSupportNode(horizontalTolerance,
				supportNodes, ldfMap, designStandard, provider, cosSlope, LoadApplicationDirection.Downward);
		}

		private List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadsWithinDistanceOfSupportNode(
            float horizontalTolerance, IList<INode> supportNodes, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, DesignStandard designStandard,
			ILoadCombinationDefinitionsProvider provider, float cosSlope, LoadApplicationDirection orientation)
		{
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> concentratedCombinations = GetConcentratedCombinations(designStandard, provider);

			return FindConcentratedLoadDetails(concentratedCombinations, ConcentratedLocations, defaultProductLdfMap, horizontalTolerance, supportNodes, cosSlope, orientation);
		}

		private static List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadDetails(
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> concentratedCombinations,
			List<float> concentratedLocations, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, float horizontalTolerance, IList<INode> supportNodes,
			float cosSlope, LoadApplicationDirection orientation)
		{
			List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> worstConcentratedLoadsWithinDistance =
				new List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>>();
			// A null or empty location list gives an empty result rather than an error.
			if (concentratedLocations == null || concentratedLocations.Count < 1)
			{
				return worstConcentratedLoadsWithinDistance;
			}

            for (int i = 0; i < concentratedLocations.Count; i++)
			{
				// Each location is handled on its own, so two locations near the same support both
				// produce results.
				float start = concentratedLocations[i];

				// Tolerance location at the support.
				INode near = supportNodes.FirstOrDefault(n => Math.Abs(n.Location(LengthMeasurementUnit.Feet) - start) < horizontalTolerance);
				if (near != null)
				{

                    // Support combination now bases on load source need!
                    Dictionary<string, Tuple<string, LoadCombinationIdentifier, float, string>> loadDetails =
                        FindWorstConcentratedLoadsForSource(start, concentratedCombinations, cosSlope, orientation, defaultProductLdfMap);

                    foreach (string key in loadDetails.Keys)
                    {
                        string source = loadDetails[key].Item1;
                        LoadCombinationIdentifier combination = loadDetails[key].Item2;
                        float mag = loadDetails[key].Item3;
                        string loadSourceType = loadDetails[key].Item4;


                        // Sources with no negative ratio come back with a null combination and are
                        // skipped; the rest must reach -500 or lower, so -650 is kept and -400
                        // dropped. This mag is the LDF-divided value, and it becomes the new
                        // load's force.
                        if ((combination != null) && (mag <= minimumConcentratedLoadForce))
                        {
                            // The load sits at the load location, not at the support, and carries
                            // the source id.
                            OrientedConcentratedLoad conc = new OrientedConcentratedLoad(start, mag, orientation, source, key, loadSourceType);
                            worstConcentratedLoadsWithinDistance.Add(new LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>(combination, conc));
                        }
                    }
				}
			}

			return worstConcentratedLoadsWithinDistance;
		}

		#endregion
	}
}
