/*
 * Ways to compare skew, with values fixed explicitly from 0 to 3.
 */
namespace LormeNix.ConnectionDesign.Objects
{
    public enum SkewCompareMethod
    {
        Value = 0,
        DifferenceTo90Deg = 1,
        scmMedian = 2,
        Origin = 3
    }
}
