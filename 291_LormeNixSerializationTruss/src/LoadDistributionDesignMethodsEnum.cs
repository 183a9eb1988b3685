/*
 * Load distribution design methods with explicit values, from None at 0 through
 * FullIntegratedTrussDesign at 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadDistributionDesignMethodsEnum
    {
        None = 0,
        EngineeringLoadedTrussDesign = 1,
        LayoutLoadedTrussDesign = 2,
        FullIntegratedTrussDesign = 3
    }
}
