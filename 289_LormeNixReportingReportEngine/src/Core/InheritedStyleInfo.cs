namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The style values a section hands on to what it holds, all left at Inherited until set.
    /// </summary>
    public class InheritedStyleInfo : StyleInfo
    {
    }
}
