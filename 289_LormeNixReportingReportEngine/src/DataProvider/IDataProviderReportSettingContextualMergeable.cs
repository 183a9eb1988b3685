using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Combines the contextual and mergeable editing paths. The EditSetting overload below takes
    /// both sibling setting values and inherited values, so one editor sees both.
    /// </summary>
    public interface IDataProviderReportSettingContextualMergeable : IDataProviderReportSettingContextual, IDataProviderReportSetting, IDataProviderReportSettingMergeable
    {
        /// <summary>
        /// This is the grouped version of Edit Setting in case there are inherited data.
        /// </summary>
        /// <param name="ownerWindow">The caller, presumably the the MTPSE that normally calls IDataProviderReportSetting's EditSetting function.</param>
        /// <param name="settingValues">Any other property name, IDataProviderReportSetting property value pairs for any other reporty settings   that have previously been serialized to XML.</param>
        /// <param name="inheritedValues">Any inherited string values that have been saved in the runtime values property value pair as a PropertyValue type,</param>
        /// <param name="value">The current property value pair string value.</param>
        /// <returns></returns>
        String EditSetting(Window ownerWindow, Dictionary<String, Object> settingValues, List<String> inheritedValues, string value);
    }
}
