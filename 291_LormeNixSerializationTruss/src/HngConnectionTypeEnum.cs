/*
 * Connection kinds with explicit values: TrussToTruss 0, TrussToWall 1 and BearingEnhancer 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HngConnectionTypeEnum
    {
        TrussToTruss = 0,
        TrussToWall = 1,
        BearingEnhancer = 2
    }
}
