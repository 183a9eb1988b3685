using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.TextOutputDataProvider.DynamicSettings;

namespace LormeNix.Reporting.TextOutputDataProvider
{
    /// <summary>
    /// The dialogs of the text output data provider's settings, which the report windows supply: the
    /// PDF include file's configuration and run-time choice, and the dynamic column sets. Each
    /// returns the setting's new text (the one given where the user cancels).
    /// </summary>
    public interface IInteractionHelperImplementation
    {
        string PdfIncludeEditConfiguration(Window ownerWindow, string currentConfiguration);

        string PdfIncludeSelectFile(string configurationData, string initialRunTimeValue, ReadOnlyCollection<DataContextPart> currentDataSelection);

        string DynamicColumnsSettingEditConfiguration(Window ownerWindow, string currentConfiguration, Dictionary<string, DynamicColumns> columnSetCache, List<DataSetDescriptor> dataSetDescriptors);

        string DynamicColumnsSettingEditSetting(Window ownerWindow, string configuration, string value, Dictionary<string, DynamicColumns> columnSetCache);
    }
}
