/*
 * Ways an image is fitted to its box; AutoSize is zero, so an unset value reads as AutoSize.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum ImageSizingEnum
    {
        AutoSize = 0,
        Fit,
        FitProportional,
        ShrinkOnly,
        ShrinkProportional,
        Clip,
        Tile
    }
}
