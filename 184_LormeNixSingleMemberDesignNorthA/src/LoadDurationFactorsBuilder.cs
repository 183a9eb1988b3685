/*
 * Abstract builder that supplies a LoadDurationFactors instance for a given spacing ratio.
 */
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public abstract class LoadDurationFactorsBuilder
    {
        public abstract LoadDurationFactors GetLoadDurationFactors(float spacingRatio);
    }
}
