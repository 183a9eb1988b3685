using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This defines an interface by which a DataProvider may request a prerequisite processing command
    /// to produce data it requires but does not produce itself.  One exampoe here is ATS's flow job
    /// required measuring as input.
    /// </summary>
    public interface IRequiresPrerequisiteProcessing
    {
        /// <summary>
        /// This functoin returns the processing command the DataProvider wishes to the MPSE to process prior to
        /// it attemptimng to the process the syncronous command.
        /// </summary>
        /// <param name="currentDataSelection">The report's context selection provided to aid in the determination
        /// of which command to ask for instance.  Context specific commands are often the norm.</param>
        ProcessingCommand GetPrerequisiteProcessingCommand(ReadOnlyCollection<DataContextPart> currentDataSelection);
    }
}
