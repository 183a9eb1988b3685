using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Reporting.UI.Interfaces
{
    /// <summary>
    /// Defines an interface for a (client) mechanism to set up a gui data context, if
    /// required. The mechanism to implement this interface is one or more hosting windows, 
    /// which will be used to pass parameterisation information for data rich interfaces (
    /// remote repository, project selection based). The mechanism will first be called
    /// in a GetData scenario, and when complete will initiate the actual processing involved in the
    /// job.
    /// </summary>
    public interface ISetReportingMultiDataContext
    {
        /// <summary>
        /// This property provides the data context.
        /// </summary>
        IEnumerable<ExternalDataContext> DataContexts { get; }
    }
}
