/*
 * Abstract contract that turns a load combination and dead-load value into a duration factor.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public abstract class LoadDurationFactors
    {
        public abstract float GetLoadDurationFactor(LoadingDefinitions.LoadCombinationIdentifier identifier,
            float wfDead, bool useSimilarLiveLoadCases = false);
    }
}
