/*
 * Supplies the interactive steps of the text output data provider: it edits the PDF include and
 * dynamic-columns configuration strings in modal dialogs, and picks the PDF file at run time. Each
 * editor returns either a new configuration string or the unchanged input when the user cancels.
 * Dynamic column sets are stored in a caller-owned cache keyed by their XML text: new results are
 * added and replaced entries are removed, so the cache follows the strings handed back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.TextDataProvider;
using LormeNix.Reporting.TextOutputDataProvider;
using LormeNix.Reporting.TextOutputDataProvider.ConfigurablePdfIncludeFileDefinition;
using LormeNix.Reporting.TextOutputDataProvider.DynamicSettings;
using LormeNix.Reporting.ViewModel.Viewer;
using static LormeNix.Reporting.Controls.HelpProvider;


namespace LormeNix.Reporting.ViewModel.TextDataProvider
{
    using Configuration = LormeNix.Reporting.TextOutputDataProvider.ConfigurablePdfIncludeFileDefinition.Configuration;
    public class InteractionHelperImplementation : IInteractionHelperImplementation
    {
        /// <summary>
        /// Joins data provider, connection string and command text with '|', giving a key that
        /// identifies a data set by its query source.
        /// </summary>
        const string _dataSetKeyFormat = "{0}|{1}|{2}";


        /// <summary>
        /// Returns the edited configuration string when the dialog closes with OK, otherwise the
        /// original string.
        /// </summary>
        public string PdfIncludeEditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            var dlg = new ConfigurePdfIncludeFileView();
            dlg.Owner = ownerWindow;

            ConfigurePdfIncludeFileViewModel vm = new ConfigurePdfIncludeFileViewModel(currentConfiguration);
            dlg.DataContext = vm;

            // The help topic override holds only while the dialog is open.
            using(new TopicOverride("Designer\\DataProviders\\TextOutputDataProvider\\ConfigurePdfIncludeFileWindow.htm"))
            {
                if (dlg.ShowDialog().GetValueOrDefault(false))
                {
                    return vm.ConfigurationString;
                }
            }

            return currentConfiguration;
        }

        /// <summary>
        /// Resolves the PDF file to include at run time. It may return a path, null when the
        /// configured file is missing and the action is NoInclude, or string.Empty when the user
        /// cancels a picker and AbortOnCancel is off. It throws ProcessingAbortException to stop
        /// processing.
        /// </summary>
        public string PdfIncludeSelectFile(string configurationData, string initialRunTimeValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // An empty configuration is treated as an unconfigured include, and a plain exception
            // is thrown.
            if (string.IsNullOrEmpty(configurationData))
            {
                throw new System.Exception(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_UnconfiguredFileError"));
            }

            string selectedPdfFilePath;

            Configuration configuration = new Configuration(configurationData);

            if (configuration.UseConfiguredPath)
            {
                selectedPdfFilePath = configuration.ConfiguredPath;

                // The configured path is used unchecked if the file exists; the steps below run
                // only when it is missing.
                if (!File.Exists(selectedPdfFilePath))
                {
                    if (configuration.MissingFileAction == MissingFileAction.Abort)
                    {
                        throw new ProcessingAbortException(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_MissingFileAbortText"));
                    }

                    // Any action other than Abort or NoInclude, such as Prompt, falls through to
                    // the picker.
                    if (configuration.MissingFileAction == MissingFileAction.NoInclude)
                    {
                        selectedPdfFilePath = null;
                    }
                    else
                    {
                        // The missing path is put into the title and used as the picker's starting
                        // point, and the same variable then receives the user's choice.
                        bool filePicked = ConfigurePdfIncludeFileViewModel.TrySelectFile(
                            string.Format(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_MissingFileSelectReplacementFormat"), selectedPdfFilePath),
                            selectedPdfFilePath,
                            out selectedPdfFilePath);

                        if (!filePicked && configuration.AbortOnCancel)
                        {
                            throw new ProcessingAbortException(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectionCancelledAbortText"));
                        }
                    }
                }
            }
            else
            {
                // A run-time value supplied by the caller takes precedence; the configured default
                // path is used only when none is given.
                if (string.IsNullOrEmpty(initialRunTimeValue))
                {
                    initialRunTimeValue = configuration.DefaultInteractivePath;
                }

                bool filePicked = ConfigurePdfIncludeFileViewModel.TrySelectFile(configuration.OpenFileTitle, initialRunTimeValue, out selectedPdfFilePath);

                if (!filePicked && configuration.AbortOnCancel)
                {
                    throw new ProcessingAbortException(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectionCancelledAbortText"));
                }
            }

            return selectedPdfFilePath;
        }

        /// <summary>
        /// Builds the list of choosable column sets from the data set descriptors and edits the
        /// configuration against it. If no data set has any fields, it shows a warning and returns
        /// the input unchanged.
        /// </summary>
        public string DynamicColumnsSettingEditConfiguration(Window ownerWindow, string currentConfiguration, Dictionary<string, DynamicColumns> columnSetCache, List<DataSetDescriptor> dataSetDescriptors)
        {
            if (dataSetDescriptors.Count > 0)
            {
                List<DynamicColumns> availableColumns = new List<DynamicColumns>();

                foreach(DataSetDescriptor descriptor in dataSetDescriptors)
                {
                    List<DynamicColumn> fields = new List<DynamicColumn>();

                    foreach (FieldDescriptor fieldDescriptor in descriptor.Fields)
                    {
                        fields.Add(new DynamicColumn(fieldDescriptor.Name, fieldDescriptor.DisplayName, fieldDescriptor.TypeName));
                    }

                    // Data sets with no fields are left out, so they never appear as choices.
                    if (fields.Count > 0)
                    {
                        availableColumns.Add(new DynamicColumns(descriptor.Name, BuildDataSetKey(descriptor), fields));
                    }
                }


                if (availableColumns.Count > 0)
                {
                    DynamicColumns currentColumnSet = null;

                    // The current string is parsed so the dialog opens with the existing
                    // selection. A blank string opens it with nothing selected.
                    if (!string.IsNullOrWhiteSpace(currentConfiguration))
                    {
                        DynamicColumnsSetting.TryParseDynamicColumns(currentConfiguration, columnSetCache, out currentColumnSet);
                    }

                    var dlg = new ConfigureDynamicColumnsSettingWindow();
                    ConfigureDynamicColumnsSettingViewModel vm = new ConfigureDynamicColumnsSettingViewModel(availableColumns, currentColumnSet);
                    dlg.DataContext = vm;

                    if (dlg.ShowDialog().GetValueOrDefault(false))
                    {
                        // When an existing set was loaded, its old cache entry is removed before
                        // the new one is added under its own XML key.
                        if (currentColumnSet != null)
                        {
                            columnSetCache.Remove(currentConfiguration);    // Cleanup when we modify an existing configuration
                        }

                        // The XML text is both the returned configuration and the cache key, so
                        // the same string later resolves to this object.
                        string result = vm.NewColumnSet.ToXml();
                        columnSetCache[result] = vm.NewColumnSet;

                        return result;
                    }

                    return currentConfiguration;
                }
            }

            // Provide feedback to the user that they've got no data sets with column data available
            ReportingMessageBox.Show(
                ReportingResourceHelper.GetResourceString("DynamicColumnsSetting_NoDataSetsErrorMessage"),
                ReportingResourceHelper.GetResourceString("TextOutputDataProvider_MessageBoxTitle"),
                MessageBoxButton.OK,
                MessageBoxImage.Warning);

            // Reached when there are no descriptors or none has fields.
            return currentConfiguration;
        }

        /// <summary>
        /// Edits a setting value against the column set described by the configuration string. If
        /// that configuration is blank or cannot be parsed, it shows a warning and returns the
        /// value unchanged.
        /// </summary>
        public string DynamicColumnsSettingEditSetting(Window ownerWindow, string configuration, string value, Dictionary<string, DynamicColumns> columnSetCache)
        {
            DynamicColumns availableColumns;

            if (!string.IsNullOrWhiteSpace(configuration) && DynamicColumnsSetting.TryParseDynamicColumns(configuration, columnSetCache, out availableColumns))
            {
                DynamicColumns currentColumnSet = null;

                if (!string.IsNullOrWhiteSpace(value))
                {
                    // An existing value preselects columns in the dialog.
                    DynamicColumnsSetting.TryParseDynamicColumns(value, columnSetCache, out currentColumnSet);
                }

                var dlg = new ConfigureDynamicColumnsSettingWindow();
                ConfigureDynamicColumnsSettingViewModel vm = new ConfigureDynamicColumnsSettingViewModel(availableColumns, currentColumnSet);
                dlg.DataContext = vm;

                if (dlg.ShowDialog().GetValueOrDefault(false))
                {
                    // Same cache upkeep as in the configuration editor, keyed by the old value
                    // instead.
                    if (currentColumnSet != null)
                    {
                        columnSetCache.Remove(value);    // Cleanup when we modify an existing configuration
                    }

                    string result = vm.NewColumnSet.ToXml();
                    columnSetCache[result] = vm.NewColumnSet;
                    return result;
                }
            }
            else
            {
                ReportingMessageBox.Show(
                    ReportingResourceHelper.GetResourceString("DynamicColumnsSetting_NoConfigurationErrorMessage"),
                    ReportingResourceHelper.GetResourceString("TextOutputDataProvider_MessageBoxTitle"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            // Returned on cancel and on a missing configuration, so the setting stays as it was.
            return value;
        }


        /// <summary>
        /// For example, provider "P", connection "C" and command "Q" give "P|C|Q"; InvariantCulture
        /// keeps the text the same on every locale.
        /// </summary>
        private static string BuildDataSetKey(DataSetDescriptor descriptor)
        {
            return string.Format(CultureInfo.InvariantCulture, _dataSetKeyFormat, descriptor.DataProvider, descriptor.ConnectionString, descriptor.CommandText);
        }
    }
}
