/*
 * Four analysis types take values 0 to 3 on an explicit int base, with NONE at zero.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StackedRafterPlateAnalysisType : int
    {
        NONE,
        HEEL,
        PEAK,
        MIDDLE
    }
}
