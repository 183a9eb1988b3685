using System.Collections.ObjectModel;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The designed components an entity gives its reports (IContainReportableEngineeredComponents).
    /// </summary>
    public class ReportableEngineeredComponentCollection : Collection<ReportableEngineeredComponent>
    {
    }
}
