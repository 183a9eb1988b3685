namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that holds designed components (an opening assembly's loaded headers) and lists
    /// them, each with its member problem, for the reports.
    /// </summary>
    public interface IContainReportableEngineeredComponents
    {
        ReportableEngineeredComponentCollection ReportableEngineeredComps { get; }
    }
}
