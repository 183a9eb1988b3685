using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// configurationData and runtimeInputValue extend the base resolve call. runtimeInputValue is
    /// null when no runtime value is present, so implementations must accept null.
    /// </summary>
    public interface IIncludeFileManagerAdvanced : IIncludeFileManager
    {
        /// <summary>
        /// This function is used interact with the incorporated file definitions.
        /// </summary>
        /// <param name="includeFileId">The Id for the packaged include file.</param>
        /// <param name="context">The current user context, including any override attribution.</param>
        /// <param name="configurationData">The CustomizeSettingsIncludeFile field of the include file being resolved.</param>
        /// <param name="runtimeInputValue">The processed value of the http property value pair, null erf not present</param>
        /// <returns></returns>
        string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context, string configurationData, string runtimeInputValue);
    }
}
