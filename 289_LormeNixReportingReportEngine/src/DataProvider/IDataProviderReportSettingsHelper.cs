using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Implementations may return null or an empty list, so callers must handle both as "no
    /// settings known".
    /// </summary>
    public interface IDataProviderReportSettingsHelper
    {
        /// <summary>
        /// Returns a list of dynamic (DataProvider) settings a report supports.  This function is intended to provide a mechanism for maintaining one simple list of setting associated with a data provider.  The intent is the data provider understand what settings may apply to it.
        /// Any further mediation or checking may or may not occur and the function may return null or empty, meaning I know nothing of the settings.
        /// </summary>
        IList<IDataProviderReportSetting> GetDynamicSettings();
    }
}
