using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface allows a DataProvider to provide a DataContextPart to fully loaded IncludeFile object (in XML form).
    /// textual form.</summary>
    public interface IIncludeFileManager
    {
        /// <summary>
        /// This function is used interact with the incorporated file definitions.
        /// </summary>
        /// <param name="includeFileId">The Id for the packaged include file.</param>
        /// <param name="context">The current user context, including any override attribution.</param>
        /// <returns>A resolved include reporting string representing the resolved XML include defintion file.</returns>
        string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context);
    }
}
