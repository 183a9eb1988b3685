using LormeNix.Reporting.ReportEngine.DataCollation;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface allows a DataProvider to offer up a list of Include files it provides for.  <seealso cref="IncludeFileDefinition"/>
    /// </summary>
    public interface IIncludeFileEnumerator
    {
        /// <summary>
        /// Returns the include file definitions this provider offers, which are then resolved
        /// through IIncludeFileManager by their Id.
        /// </summary>
        ReadOnlyCollection<IncludeFileDefinition> GetIncludeFiles();
    }
}
