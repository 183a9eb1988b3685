using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This is the multi-value form of the advanced resolve. It returns one resolved string per
    /// result instead of a single string, and runtimeInputValues may be null when no runtime value
    /// is present.
    /// </summary>
    public interface IIncludeFileManagerMultiple : IIncludeFileManagerAdvanced
    {
        /// <summary>
        /// This function is used interact with the incorporated file definitions.
        /// </summary>
        /// <param name="includeFileID">The Id for the packaged include file.</param>
        /// <param name="context">The current user context, including any override attribution.</param>
        /// <param name="configurationData">The CustomizeSettingsIncludeFile field of the include file being resolved.</param>
        /// <param name="runtimeInputValues">The processed value(s) of the http property value pair, null if not present,</param>
        /// <returns></returns>
        ReadOnlyCollection<string> ResolveMultipleIncludeFiles(Guid includeFileID, ReadOnlyCollection<DataContextPart> context, string configurationData, List<string> runtimeInputValues);
    }
}
