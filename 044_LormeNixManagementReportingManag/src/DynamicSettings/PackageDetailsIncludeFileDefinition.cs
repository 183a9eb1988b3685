/*
 * Defines a file-type include that supplies the file paths for a report run. The paths are picked
 * manually in a dialog, taken from the package's management-selected files, or both. Settings live
 * in an XML string: EditConfiguration edits that string through a dialog whose view model wraps
 * the nested Configuration class, and SelectMultipleFiles parses it again on each run. The flags
 * IsManualPrompt and IsManagementPreSelected pick one of three modes. With neither flag set, or
 * when a mode yields nothing and no abort is raised, the run-time values passed in are returned
 * unchanged.
 */
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class PackageDetailsIncludeFileDefinition : IncludeFileDefinition, IInteractiveIncludeMultipleFiles
    {
        #region MEMBERS
        public static readonly Guid IncludeFileId = new Guid("{72341E91-610E-44DC-AC06-00E446CBAF35}");
        #endregion

        #region CONSTRUCTORS
        public PackageDetailsIncludeFileDefinition() : base(IncludeFileId, ResourceHelper.GetResourceString("PackageDetails_IncludeFileDescription"), DataContextType.File, true, true)
        {
        }
        #endregion

        #region IINTERACTIVEINCLUDEFILE IMPLEMENTATION
        /// <summary>
        /// Returns the edited configuration string only when the dialog closes with a true result;
        /// on cancel the current configuration is returned as it was, so nothing changes.
        /// </summary>
        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            var window = new PackageDetailsIncludeFileWindow
            {
                Owner = ownerWindow
            };

            // The view model parses currentConfiguration itself, and its settings are read back
            // through ConfigurationString only after the dialog is accepted.
            var viewModel = new PackageDetailsIncludeFileViewModel(currentConfiguration);
            window.DataContext = viewModel;

            if (window.ShowDialog().GetValueOrDefault())
            {
                return viewModel.ConfigurationString;
            }
            return currentConfiguration;
        }
        #endregion

        /// <summary>
        /// Parses configurationData afresh on each call, so changes made here, such as to the
        /// window title, never reach the stored configuration. The result is the ticked paths, the
        /// management files, or initialRunTimeValues as a fallback.
        /// </summary>
        public List<string> SelectMultipleFiles(string configurationData, List<string> initialRunTimeValues, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var configuration = new Configuration(configurationData);

            //Manual only selection
            if (configuration.IsManualPrompt && !configuration.IsManagementPreSelected)
            {
                var window = new PackageDetailsSelectionWindow();
                var vm = new PackageDetailsSelectionViewModel(configuration.DefaultPath, configuration.WindowTitle, initialRunTimeValues);
                window.DataContext = vm;

                if (window.ShowDialog().GetValueOrDefault())
                {
                    // Only entries left ticked are returned, in the view model's FileSelections
                    // order.
                    return vm.FileSelections.Where(x => x.IsSelected).Select(x => x.FilePath).ToList();
                }
                else if (configuration.AbortOnCancel)
                {
                    throw new ProcessingAbortException(ResourceHelper.GetResourceString("PdfInclude_SelectionCancelledAbortText"));
                }
            }
            //Management selection only
            else if (configuration.IsManagementPreSelected && !configuration.IsManualPrompt)
            {
                long packageId;
                // Uses the first Package part of the current data selection; if there is none or
                // its id does not parse as a long, the method falls back to initialRunTimeValues.
                var packageContext = currentDataSelection.FirstOrDefault(x => x.ContextType == DataContextType.Package);
                if (long.TryParse(ContextHelper.GetIdFromContextPart(packageContext), out packageId))
                {
                    // Files are sorted by their Order value before their paths are taken. An empty
                    // result also falls back to initialRunTimeValues.
                    var files = DataProviderManagerBC.Instance.GetManagementSelectedFiles(packageId).OrderBy(x => x.Order);
                    if (files != null && files.Any())
                    {
                        return files.Select(x => x.FilePath).ToList();
                    }
                }
            }
            //Manual After Management selection
            else if (configuration.IsManualPrompt && configuration.IsManagementPreSelected)
            {
                long packageId;
                var packageContext = currentDataSelection.FirstOrDefault(x => x.ContextType == DataContextType.Package);
                if (long.TryParse(ContextHelper.GetIdFromContextPart(packageContext), out packageId))
                {
                    // Looks up the Library entity behind the current data selection through the
                    // transaction manager; its reference is used in the dialog title.
                    var library = LormeNix.Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<LormeNix.Management.Reporting.Entities.EntityToken, LormeNix.Management.Reporting.DataAccess.DataProviderBC>(LormeNix.Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetOriginEntity, new object[] { currentDataSelection , LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Library });
                    var files = DataProviderManagerBC.Instance.GetManagementSelectedFiles(packageId).OrderBy(x => x.Order);
                    // Alters only the local Configuration parsed above; for example, a title
                    // "Select files" with library reference "LIB-7" becomes "Select files for
                    // LIB-7".
                    configuration.WindowTitle = configuration.WindowTitle + " for " + library.Reference;
                    var window = new PackageDetailsSelectionWindow();
                    // This overload also receives the management files, unlike the manual-only
                    // dialog above.
                    var vm = new PackageDetailsSelectionViewModel(configuration.DefaultPath, configuration.WindowTitle, initialRunTimeValues, files);
                    window.DataContext = vm;

                    if (window.ShowDialog().GetValueOrDefault())
                    {
                        return vm.FileSelections.Where(x => x.IsSelected).Select(x => x.FilePath).ToList();
                    }
                    else if (configuration.AbortOnCancel)
                    {
                        throw new ProcessingAbortException(ResourceHelper.GetResourceString("PdfInclude_SelectionCancelledAbortText"));
                    }
                }
            }

            // Reached when neither flag is set, when the chosen mode finds no package id or no
            // files, or when a dialog is cancelled while AbortOnCancel is false.
            return initialRunTimeValues;
        }

        #region CONFIGURATION STRUCTURE
        /// <summary>
        /// Holds the include settings and converts them to and from XML, with a Configuration root
        /// and one child element per setting. Defaults are AbortOnCancel true, WindowTitle empty,
        /// both mode flags false, and DefaultPath null until read or set.
        /// </summary>
        internal class Configuration
        {
            private bool _isManualPrompt;
            private bool _isManagementPreSelected;
            private string _defaultPath;
            private string _windowTitle;
            private bool _abortOnCancel = true;
            /// <summary>
            /// These names are the element names inside stored configuration strings, so renaming
            /// one stops older strings from supplying that setting.
            /// </summary>
            private const string AbortOnCancelTag = "AbortOnCancel", DefaultPathTag = "DefaultPath", 
                RootTag = "Configuration", WindowTitleTag = "WindowTitle", ManuallyPromptForFilesTag = "IsManualPrompt",
                ManagementPreSelectedFilesTag = "IsManagementPreSelected";

            internal Configuration(string configuration)
            {
                UnpackXml(configuration);
            }

            public bool IsManualPrompt
            {
                get
                {
                    return _isManualPrompt;
                }
                set
                {
                    _isManualPrompt = value;
                }
            }

            public bool IsManagementPreSelected
            {
                get
                {
                    return _isManagementPreSelected;
                }
                set
                {
                    _isManagementPreSelected = value;
                }
            }

            public bool AbortOnCancel
            {
                get
                {
                    return _abortOnCancel;
                }
                set
                {
                    _abortOnCancel = value;
                }
            }

            public string DefaultPath
            {
                get
                {
                    return _defaultPath;
                }
                set
                {
                    _defaultPath = value;
                }
            }

            public string WindowTitle
            {
                get
                {
                    return _windowTitle;
                }
                set
                {
                    _windowTitle = value;
                }
            }

            /// <summary>
            /// Always writes all five settings under the root, and bool.ToString gives "True" or
            /// "False". The output is the string EditConfiguration returns and UnpackXml later
            /// reads.
            /// </summary>
            internal string GetConfigurationString()
            {
                var sb = new StringBuilder();

                using (var xmlWriter = XmlWriter.Create(sb))
                {
                    // the root element
                    xmlWriter.WriteStartElement(RootTag);
                    xmlWriter.WriteElementString(AbortOnCancelTag, _abortOnCancel.ToString());
                    xmlWriter.WriteElementString(DefaultPathTag, _defaultPath);
                    xmlWriter.WriteElementString(WindowTitleTag, _windowTitle);
                    xmlWriter.WriteElementString(ManuallyPromptForFilesTag, _isManualPrompt.ToString());
                    xmlWriter.WriteElementString(ManagementPreSelectedFilesTag, _isManagementPreSelected.ToString());
                    xmlWriter.WriteEndElement();
                }

                return sb.ToString();
            }

            private void UnpackXml(string configuration)
            {
                // Reset before parsing so that a blank or unreadable string still leaves a defined
                // title and abort flag.
                _windowTitle = string.Empty;
                _abortOnCancel = true; //Default to cancel report if no collation

                // Null, empty or whitespace input skips parsing and leaves every default in place.
                if (!string.IsNullOrWhiteSpace(configuration))
                {
                    using (var stringReader = new StringReader(configuration))
                    {
                        using (var xmlReader = XmlReader.Create(stringReader))
                        {
                            // Content is read only when the first element is the Configuration
                            // root; any other root leaves the defaults.
                            if (xmlReader.TryReadToRootElement() && xmlReader.LocalName == RootTag)
                            {
                                while (xmlReader.Read())
                                {
                                    // Stops at the first end-element node, which ends reading of
                                    // the root's children.
                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        // Children may appear in any order, since each is matched
                                        // by its local name.
                                        switch (xmlReader.LocalName)
                                        {
                                            case AbortOnCancelTag:
                                                // Fields are passed by ref, so each keeps its prior
                                                // value if the helper does not assign it.
                                                xmlReader.TryReadBool(ref _abortOnCancel);
                                                break;
                                            case DefaultPathTag:
                                                _defaultPath = xmlReader.ReadElementAsText();
                                                break;
                                            case WindowTitleTag:
                                                _windowTitle = xmlReader.ReadElementAsText();
                                                break;
                                            case ManuallyPromptForFilesTag:
                                                xmlReader.TryReadBool(ref _isManualPrompt);
                                                break;
                                            case ManagementPreSelectedFilesTag:
                                                xmlReader.TryReadBool(ref _isManagementPreSelected);
                                                break;
                                            default:
                                                // this is an unrecognised element so skip it
                                                xmlReader.SkipXmlElement();
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
