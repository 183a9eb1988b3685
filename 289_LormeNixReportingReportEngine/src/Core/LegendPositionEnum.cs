/*
 * Twelve legend positions, each named by a side and then a place along that side; TopLeft is zero.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum LegendPositionEnum
    {
        TopLeft = 0,
        TopCenter,
        TopRight,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        BottomRight,
        BottomCenter,
        BottomLeft
    }

}
