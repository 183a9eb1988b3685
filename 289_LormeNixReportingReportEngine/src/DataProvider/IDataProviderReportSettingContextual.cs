using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// The addition of configuration allows extra information to be specified external to the DataProvider supporting the DataProviderSetting type.  An example here is 
    /// LaborColumn who has the concept of a LaborSource.
    /// </summary>
    public interface IDataProviderReportSettingContextual :  IDataProviderReportSetting 
    {
        /// <summary>
        /// settingValues carries the other settings' values keyed by name, so the editor can depend
        /// on sibling settings.
        /// </summary>
        String EditSetting(Window ownerWindow, Dictionary<String, Object> settingValues, string value);
    }
}
