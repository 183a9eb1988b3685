using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Reporting.UI.Interfaces
{
    /// <summary>
    /// Defines an interface for a (client) mechanism to set up the reporting data context, if
    /// required. The mechanism to implement this interface is one or more hosting windows, 
    /// which will be used to pass parameterisation information for data rich interfaces (
    /// remote repository, project selection based). The mechanism will first be called
    /// in a GetData scenario, and when complete will initiate the actual processing involved in the
    /// job.
    /// </summary>
    public interface ISetReportingDataContext
    {
        /// <summary>
        /// This property provides the primary data context.
        /// </summary>
        DataContextPart PrimaryDataContext { get; }

        /// <summary>
        /// This property provides the secondary (dock) data context.
        /// </summary>
        IEnumerable<DataContextPart> SecondaryDataContext { get; }
    }
}
