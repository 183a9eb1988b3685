namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// A root that hosts the reporting windows in another program (the reporting UI's
    /// IReportingRoot derives from it); the view models that such a root opens are handed it.
    /// </summary>
    public interface IReportingRootBase
    {
    }
}
