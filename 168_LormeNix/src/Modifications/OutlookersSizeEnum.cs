/*
 * Lists outlooker sizes; declaration order numbers them from TwoByTwo at 0 to TwoByTen at 6.
 */
using System;

namespace LormeNix.Modifications
{
    [Serializable]
    public enum OutlookersSizeEnum
    {
        TwoByTwo,
        TwoByThree,
        TwoByFour,
        TwoByFive,
        TwoBySix,
        TwoByEight,
        TwoByTen
    }
}
