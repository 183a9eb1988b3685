/*
 * Which dimension a value is relative to: Width, Height, NotSet or Size; Width is zero.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum RelativeTo
    {
        Width = 0,
        Height,
        NotSet,
        Size
    }
}
