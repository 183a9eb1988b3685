/*
 * Builds a single NdsLoadDurationFactors from the user factors when constructed, then returns that
 * same instance from GetLoadDurationFactors for every spacing ratio.
 */
using LormeNix.Geometry.Objects;
using LormeNix.LoadingDefinitions;
using Lormenix.Design;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
   public class NdsLoadDurationFactorsBuilder : LoadDurationFactorsBuilder
   {
      private NdsLoadDurationFactors loadDurationFactors;

      public NdsLoadDurationFactorsBuilder( ILoadDurationFactors userLDFs ) 
      {
         loadDurationFactors = new NdsLoadDurationFactors( userLDFs );
      }

      public override LoadDurationFactors GetLoadDurationFactors( float spacingRatio )
      {
         return loadDurationFactors;
      }
   }
}
