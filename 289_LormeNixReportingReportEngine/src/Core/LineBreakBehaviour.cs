/*
 * How line breaks in text are handled: Keep, Remove, Replace or None.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum LineBreakBehaviour
    {
        Keep,
        Remove,
        Replace,
        None
    }
}
