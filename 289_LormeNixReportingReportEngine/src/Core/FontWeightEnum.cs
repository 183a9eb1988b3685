/*
 * Lists font weights as relative steps, numeric weights W100 to W900, and Inherited last; Lighter
 * is zero.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum FontWeightEnum
    {
        Lighter = 0,
        Normal,
        Bold,
        Bolder,
        W100,
        W200,
        W300,
        W400,
        W500,
        W600,
        W700,
        W800,
        W900,
        Inherited
    }
}
