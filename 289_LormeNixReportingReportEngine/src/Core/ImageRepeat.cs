/*
 * Image tiling choices: both directions, none, horizontally only, or vertically only.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum ImageRepeat
    {
        Repeat,
        NoRepeat,
        RepeatX,
        RepeatY
    }
}
