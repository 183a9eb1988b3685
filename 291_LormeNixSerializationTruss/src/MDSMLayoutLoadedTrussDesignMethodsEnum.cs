/*
 * Design methods with explicit values 0 to 2, Unknown being 0.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MDSMLayoutLoadedTrussDesignMethodsEnum
    {
        Unknown = 0,

        ConditionMatch = 1,

        ConditionMaximum = 2,
    }
}
