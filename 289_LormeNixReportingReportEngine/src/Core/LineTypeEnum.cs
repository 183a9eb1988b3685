/*
 * Line direction kinds; Unknown is zero, so an unset value reads as Unknown.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum LineTypeEnum
    {
        Unknown = 0,
        TopToBottom,
        BottomToTop,
        Horizontal,
        Vertical
    }
}
