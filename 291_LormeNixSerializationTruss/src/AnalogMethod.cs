/*
 * Analog method choices; Max, at 5, follows the last real method.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AnalogMethod
    {
        SinglePoint,
        MultiPoint,
        Advanced,
        AdvancedWithApplicableSystemEffects,
        AdvancedStiffness,
        Max,
    }
}
