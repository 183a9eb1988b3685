/*
 * Outlooker sizes numbered 0 to 6 by order, so TwoByEight is 5, not 8.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OutlookersSizeEnum
    {
        TwoByTwo,
        TwoByThree,
        TwoByFour,
        TwoByFive,
        TwoBySix,
        TwoByEight,
        TwoByTen,
    }
}
