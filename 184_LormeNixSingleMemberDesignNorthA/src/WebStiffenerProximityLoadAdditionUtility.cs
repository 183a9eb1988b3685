/*
 * Merges concentrated loads that lie within a set distance of each other into single
 * representative loads. It builds ultimate-limit combinations through the base class, then slides
 * a window along the ascending load locations. For each window, FindWorstCombinedConcentratedLoad
 * supplies the worst combined force.
 */
using System;
using System.Collections.Generic;

using LormeNix.LoadingDefinitions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	internal class WebStiffenerProximityLoadAdditionUtility : ProximityLoadAdditionUtility
	{
		#region Constructors

		internal WebStiffenerProximityLoadAdditionUtility(MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, List<float> concentratedLocations)
			: base(concentratedMap, concentratedLocations)
		{ }

		#endregion

		#region Internal functionality

		internal IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> CombineWorstLoadsWithinDistance(float horizontalTolerance,
			DesignStandard designStandard, ILoadCombinationDefinitionsProvider provider, float cosSlope, LoadApplicationDirection orientation)
		{
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> concentratedCombinations =
				GetConcentratedCombinations(designStandard, provider);

			return FindConcentratedLoadDetails(concentratedCombinations, ConcentratedLocations, horizontalTolerance, cosSlope, orientation);
		}

		private static List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadDetails(
			IEnumerable<LoadingResult<LoadCombinationIdentifier, List<OrientedConcentratedLoad>>> concentratedCombinations,
			List<float> concentratedLocations, float maxAllowedDistanceBetweenConcLoads, float cosSlope, LoadApplicationDirection orientation)
		{
			List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> worstConcentratedLoadsWithinDistance =
				new List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>>();
			if (concentratedLocations == null || concentratedLocations.Count < 1)
			{
				return worstConcentratedLoadsWithinDistance;
			}

			// Right end of the last reported window; a window is reported only when its right end
			// moves past this, so windows inside an earlier one are skipped.
			int prevMax = -1;
            for (int i = 0; i < concentratedLocations.Count; i++)
			{
                float first = concentratedLocations[i];
                int max = i;
                // The scan resumes at prevMax because every location up to it was within reach of
                // an earlier, smaller start. Example with locations 0, 1, 1.5, 4 and distance 2:
                // i=0 gives [0, 1.5]; i=1 and i=2 again end at index 2 and are skipped; i=3 gives
                // [4, 4].
                for (int j = Math.Max(max, prevMax); j < concentratedLocations.Count; j++)
				{
					if ((concentratedLocations[j] - first) >= maxAllowedDistanceBetweenConcLoads)
					{
						break;
					}
					max = j;
				}
				if (max != prevMax)
				{
					LoadCombinationIdentifier combination;
					float mag;
                    string source, sourceId, loadSourceType;


					// A null LDF map ranks combinations by raw summed force.
					ProximityLoadAdditionUtility.FindWorstCombinedConcentratedLoad(first, concentratedLocations[max], concentratedCombinations, cosSlope,
                        orientation, null, out combination, out mag, out source, out sourceId, out loadSourceType);
                    if ((combination != null))
                    {
                        // The merged load goes at the window midpoint, 0.75 for the [0, 1.5]
                        // window.
                        OrientedConcentratedLoad conc = new OrientedConcentratedLoad(0.5f * (first + concentratedLocations[max]), mag, orientation, source, sourceId, loadSourceType);
                        worstConcentratedLoadsWithinDistance.Add(new LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>(combination,	conc));
                    }
					prevMax = max;
				}
			}

			return worstConcentratedLoadsWithinDistance;
		}

		#endregion
	}
}
