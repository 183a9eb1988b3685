/*
 * Maps a load combination to one of the user-supplied load duration factors by testing which load
 * cases the combination contains, in the fixed order wind, roof live, snow, live, with dead as the
 * fallback.
 */
using Lormenix.Design;
using LormeNix.Geometry.Objects;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
   public class NdsLoadDurationFactors : LoadDurationFactors
   {
      private ILoadDurationFactors userDefinedLDFs;

      public NdsLoadDurationFactors( ILoadDurationFactors userDefLDFs )
      {
         userDefinedLDFs = userDefLDFs;
      }

      public override float GetLoadDurationFactor( LoadCombinationIdentifier identifier, float wfDead, bool useSimilarLiveLoadCases = false )
      {
         // Order decides ties: a combination holding both snow and wind gets the wind factor,
         // because wind is tested first.
         if (identifier.WindLoadCase != null)
            return userDefinedLDFs.Wind;
         else if (identifier.RoofLiveLoadCase != null)
            return userDefinedLDFs.RoofLive;
         else if (identifier.SnowLoadCase != null)
            return userDefinedLDFs.Snow;
         else if (identifier.LiveLoadCase != null)
            return userDefinedLDFs.Live;
         else
            return userDefinedLDFs.Dead;
      }
   }
}
