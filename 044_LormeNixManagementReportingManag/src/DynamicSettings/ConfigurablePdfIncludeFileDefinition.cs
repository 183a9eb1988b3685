/*
 * Provides a report include-file definition that turns a stored XML configuration into the list of
 * PDF paths to attach when a report runs. EditConfiguration opens a dialog whose view model edits
 * a Configuration and hands back its XML. SelectMultipleFiles later parses that XML and, by
 * ConfigurableType, uses a fixed path, asks the user for a file, finds a seal PDF from the
 * structure and order-transaction contexts, or collects every PDF under a symbol-expanded folder.
 * For the folder case it passes itself to SymbolMapper as the symbol source, so TryMapSymbol reads
 * the static context manager set by Initialize and the static data contexts that are set only
 * while that evaluation runs. Configuration reads and writes the XML and falls back to defaults
 * for absent or unreadable settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility;
using LormeNix.Reporting.BusinessManagers.Output;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// A file definition for inclusion of configurable PDFs.
    /// </summary>
    public class ConfigurablePdfIncludeFileDefinition : IncludeFileDefinition, IInteractiveIncludeMultipleFiles, ISymbolMapping
    {
        public static readonly Guid IncludeFileId = new("FAB4743A-D0D1-4CBE-988E-FC3DB88DF965");
        /// <summary>
        /// Service that supplies the reference number and item name used to find a seal PDF; only
        /// Seal mode uses it.
        /// </summary>
        private readonly ISealsDataProviderService _sealsDataProviderService;

        /// <summary>
        /// Static, so every instance shares it; Initialize sets it, and it must be set before
        /// TryMapSymbol runs.
        /// </summary>
        private static ManagementContextManager _contextManager;
        /// <summary>
        /// Static holder for the report's data selection. SelectMultipleFiles fills it only while
        /// it expands symbols in Directory mode and clears it right after, so TryMapSymbol can
        /// reach it through the ISymbolMapping callback.
        /// </summary>
        private static ReadOnlyCollection<DataContextPart> _dataContexts;

        #region Constructors

        public ConfigurablePdfIncludeFileDefinition(ISealsDataProviderService sealsDataProviderService) :
            base(IncludeFileId, ResourceHelper.GetResourceString("ConfigurablePdfIncludeFileDescription"), DataContextType.Project, true, true)
        {
            _sealsDataProviderService = sealsDataProviderService;
        }

        /// <summary>
        /// Stores the context manager in the static field, replacing any earlier one for all
        /// instances; this must run before any symbol is mapped.
        /// </summary>
        public void Initialize(ManagementContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        #endregion

        /// <summary>
        /// Callback for SymbolMapper: resolves one symbol name through the context manager and
        /// evaluates it against the data contexts captured for the current evaluation. An unknown
        /// name returns false with an empty value.
        /// </summary>
        public bool TryMapSymbol(string symbolName, out string symbolValue)
        {
            DataContextSymbol contextSymbol = _contextManager.GetContextSymbol(symbolName);

            if (contextSymbol == null)
            {
                symbolValue = String.Empty;
                return false;
            }

            return contextSymbol.Evaluate(_dataContexts,out symbolValue);
        }


        #region Inherited members

        /// <summary>
        /// Display an GUI for the configuration of the file definition.
        /// </summary>
        /// <param name="ownerWindow">Dialog owner to use for modal semantics.</param>
        /// <param name="currentConfiguration">Initial configuration string.</param>
        /// <returns>Configuration.</returns>
        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            ConfigurePdfIncludeFileView view = new ConfigurePdfIncludeFileView();
            view.Owner = ownerWindow;
            // The view model parses the current string into its own Configuration, so edits touch
            // only that copy until the dialog is accepted.
            ConfigurePdfIncludeFileViewModel viewModel = new ConfigurePdfIncludeFileViewModel(currentConfiguration);
            view.DataContext = viewModel;

            // Points help at the include-window topic while the dialog is open; the override ends
            // when the using block disposes it.
            using (new TopicOverride("Designer\\DataProviders\\TextOutputDataProvider\\ConfigurePdfIncludeFileWindow.htm"))
            {
                if (view.ShowDialog() == true)
                {
                    return viewModel.ConfigurationString;
                }
            }

            // Cancelling or closing the window returns the configuration string unchanged.
            return currentConfiguration;
        }

        #endregion

        #region Implementation of IInteractiveIncludeMultipleFiles

        /// <summary>
        /// Inclusion file definitions will implement multiSelect with this method.
        /// </summary>
        /// <param name="configurationData">The current configuration data for the includeFileDefinition.  Configuration data may be predefined for file
        /// inclusion or be supplied during report execution. </param>
        /// <param name="initialRunTimeValues">The run time data as supplied by the user at the time of report execution using the Report Viewer.</param>
        /// <param name="currentDataSelection">The active data context from report execution.</param>
        /// <returns>A list of fully qualified paths for files to be included with the report</returns>
        public List<string> SelectMultipleFiles(
            string configurationData,
            List<string> initialRunTimeValues,
            ReadOnlyCollection<DataContextPart> currentDataSelection
        )
        {
            // Only Directory mode fills this list; the other modes set newPath, which is added at
            // the end.
            List<string> newPaths = new List<string>();
            string newPath = null;
            // Only the first runtime value is used, as the starting file or folder for the Runtime
            // and Directory modes.
            var initialRunTimePath = initialRunTimeValues.FirstOrDefault();

            if (String.IsNullOrEmpty(configurationData))
            {
                // It is considered an error of the administrator if the file inclusion is unconfigured.
                throw new Exception(ResourceHelper.GetResourceString("PdfInclude_UnconfiguredFileError"));
            }

            // Absent or unreadable XML settings take Configuration's defaults.
            Configuration configuration = new Configuration(configurationData);

            if (configuration.ConfigurableType == ConfigurableType.Predefined)
            {
                // A Predefined path is used as stored. When its file is missing, MissingFileAction
                // decides: Abort throws, Continue includes nothing, and Prompt offers a
                // replacement.
                bool fileExists = File.Exists(configuration.ConfiguredPath);
                newPath = configuration.ConfiguredPath;

                if (!fileExists)
                {
                    switch (configuration.MissingFileAction)
                    {
                        case MissingFileAction.Abort:
                            throw new ProcessingAbortException(ResourceHelper.GetResourceString("PdfInclude_MissingFileAbortText"));
                        case MissingFileAction.Continue:
                            newPath = null;
                            break;
                        case MissingFileAction.Prompt:
                            {
                                string prompt = String.Format(ResourceHelper.GetResourceString("PdfInclude_MissingFileSelectReplacementFormat"), newPath);

                                // The missing path is the dialog's starting selection. On cancel,
                                // newPath comes back empty, and then the report either aborts or
                                // newPath is cleared so nothing is included.
                                if (!ConfigurePdfIncludeFileViewModel.TrySelectFile(prompt, newPath, out newPath))
                                {
                                    if (configuration.AbortOnCancel)
                                    {
                                        throw new ProcessingAbortException(ResourceHelper.GetResourceString("PdfInclude_SelectionCancelledAbortText"));
                                    }
                                    else
                                    {
                                        newPath = null;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            else if (configuration.ConfigurableType == ConfigurableType.Runtime)
            {
                // A runtime value supplied by the viewer takes priority over the configured
                // default.
                if (string.IsNullOrEmpty(initialRunTimePath))
                {
                    initialRunTimePath = configuration.DefaultInteractivePath;
                }

                // The configured title heads the dialog; an empty title falls back to the default
                // title in DoSelectFile.
                if (!ConfigurePdfIncludeFileViewModel.TrySelectFile(configuration.OpenFileTitle, initialRunTimePath, out newPath))
                {
                    if (configuration.AbortOnCancel)
                    {
                        throw new ProcessingAbortException(ResourceHelper.GetResourceString("PdfInclude_SelectionCancelledAbortText"));
                    }
                    else
                    {
                        newPath = null;
                    }
                }
            }
            else if (configuration.ConfigurableType == ConfigurableType.Seal)
            {
                // The selection must hold both a structure context and a transaction context;
                // otherwise nothing is included.
                var structureDataContextPart =
                    currentDataSelection
                        .FirstOrDefault(x => x.ContextType == DataContextType.Structure);
                var orderTransactionDataContextPart =
                    currentDataSelection
                        .FirstOrDefault(x => x.ContextType == DataContextType.Transaction);

                if (structureDataContextPart != null &&
                    orderTransactionDataContextPart != null)
                {
                    var structureId = ContextHelper.GetIdFromContextPart(structureDataContextPart);
                    var orderTransactionIdText = ContextHelper.GetIdFromContextPart(orderTransactionDataContextPart);

                    //Seals only produced for ordered components.
                    if (long.TryParse(orderTransactionIdText, out var orderTransactionId))
                    {
                        IList<PackageData> packages = new List<PackageData>();

                        // Requests the packages item data set for the current selection and takes
                        // the component files id from its first item.
                        var componentFilesId = DataProviderManagerBC.Instance
                            .GetComponentItemsDataSet(ReportingDataSetsEnum.PackagesItems, currentDataSelection,
                                null, packages).First().ComponentFilesId;

                        // structureId is passed by ref, so the value used below to look up the
                        // project attachment path is whatever the service leaves in it.
                        var (referenceNumber, itemName) =
                            _sealsDataProviderService.GetItemSealsData(orderTransactionId, ref structureId, componentFilesId);

                        // A seal file is searched for only when both values are non-empty.
                        if (!string.IsNullOrEmpty(referenceNumber) && !string.IsNullOrEmpty(itemName))
                        {
                            var structurePathProvider = new StructurePathProvider(structureDataContextPart);
                            string structureAttachmentFolderPath;
                            // With a non-empty component files id, the folder is built from the
                            // root path plus the project attachment path looked up from the
                            // structure id; otherwise the structure's own attachment folder is
                            // used.
                            if (componentFilesId.HasValue &&
                                componentFilesId != Guid.Empty)
                            {
                                structureAttachmentFolderPath = Path.Combine(structurePathProvider.RootPath,
                                    DataProviderManagerBC.Instance.GetProjectAttachmentPathFromStructuresId(structureId));
                            }
                            else
                            {
                                structureAttachmentFolderPath = structurePathProvider.AttachmentPath.FullPath;
                            }

                            // Takes the first file in the Seals subfolder whose name contains the
                            // reference number (case-sensitive) and the item name
                            // (case-insensitive). The "*pdf" pattern has no dot, unlike the
                            // Directory mode. Nothing is included if the Seals folder does not
                            // exist.
                            var sealsFolderPath = Path.Combine(structureAttachmentFolderPath, "Seals");
                            // Example: reference "R12" with item "Door" matches "R12_door.pdf" but
                            // not "r12_Door.pdf".
                            newPath = !Directory.Exists(sealsFolderPath) ? null : Directory.EnumerateFiles(
                                    sealsFolderPath, "*pdf", SearchOption.TopDirectoryOnly)
                                .FirstOrDefault(x => Path.GetFileName(x).Contains(referenceNumber) &&
                                                     Path.GetFileName(x).ToUpper()
                                                         .Contains(itemName.ToUpper()));
                        }
                    }
                }
            }
            else if (configuration.ConfigurableType == ConfigurableType.Directory)
            {
                // As in Runtime mode, a runtime value wins over the default path, but here the
                // value names a folder that may hold %-delimited symbols.
                if (string.IsNullOrEmpty(initialRunTimePath))
                {
                    initialRunTimePath = configuration.DefaultInteractivePath;
                }

                //Evaluate the initial path.
                _dataContexts = currentDataSelection;
                // Each %...% token is resolved by calling back into TryMapSymbol on this instance,
                // which reads the _dataContexts set just above. Clearing it afterwards keeps the
                // selection from being used outside this call.
                var runtimePath = SymbolMapper.EvaluateSymbolString(initialRunTimePath, this, '%');
                _dataContexts = null;

                // Every PDF below the folder, subfolders included, becomes an include; a folder
                // with no PDFs gives an empty list.
                newPaths = GetAllPDFFilesFromDirectory(runtimePath);
            }
            // newPath is added only when no directory files were found. So each non-Directory mode
            // yields at most one path, and a cancelled or skipped file yields an empty list.
            if (!string.IsNullOrEmpty(newPath) && !newPaths.Any())
            {
                newPaths.Add(newPath);
            }

            return newPaths;
        }

        /// <summary>
        /// Resolves a single path without dialogs. A non-blank runtime value wins; otherwise only
        /// Predefined falls back to its configured path. Example: Runtime mode with a blank runtime
        /// value leaves path null and throws the unconfigured error. A path to a file that does not
        /// exist also throws, whatever MissingFileAction says.
        /// </summary>
        internal string ResolvePath(string configurationData, string runtimeInputValue)
        {
            Configuration configuration = new Configuration(configurationData);

            string path = null;
            if (!String.IsNullOrWhiteSpace(runtimeInputValue))
            {
                path = runtimeInputValue;
            }
            else if (configuration.ConfigurableType == ConfigurableType.Predefined)
            {
                path = configuration.ConfiguredPath;
            }

            if (String.IsNullOrWhiteSpace(path))
            {
                // It is considered an error of the administrator if the file inclusion is unconfigured.
                throw new InvalidOperationException(ResourceHelper.GetResourceString("PdfInclude_UnconfiguredFileError"));
            }

            if (!File.Exists(path))
            {
                throw new InvalidOperationException(string.Format(ResourceHelper.GetResourceString("PdfInclude_MissingFileErrorFormat"), path));
            }

            return path;
        }

        private List<string> GetAllPDFFilesFromDirectory(string directory)
        {
            // Uses the "*.pdf" pattern and searches all subdirectories, unlike the Seal lookup's
            // top-level "*pdf" search; a folder that does not exist makes EnumerateFiles throw
            // DirectoryNotFoundException.
            return new List<string>(Directory.EnumerateFiles(directory, "*.pdf", SearchOption.AllDirectories));
        }
        #endregion

        /// <summary>
        /// Settings of one include, held as flat XML whose root element is named by RootTag and
        /// holds one child element per setting.
        /// </summary>
        internal class Configuration
        {
            private const string RootTag = "Configuration";
            private const string ConfiguredPathTag = "ConfiguredPath";
            private const string MissingFileActionTag = "MissingFileAction";
            private const string DefaultInteractivePathTag = "DefaultInteractivePath";
            private const string OpenFileTitleTag = "OpenFileTitle";
            private const string AbortOnCancelTag = "AbortOnCancel";
            private const string ConfigurableTypeTag = "ConfigurableType";

            private string _configuredPath;
            private MissingFileAction _missingFileAction;
            private string _defaultInteractivePath;
            private string _openFileTitle;
            /// <summary>
            /// Defaults to true, and UnpackXml resets it to true before reading.
            /// </summary>
            private bool _abortOnCancel = true;
            private ConfigurableType _configurableType;

            #region Constructors

            internal Configuration(string configuration)
            {
                UnpackXml(configuration);
            }

            #endregion


            public ConfigurableType ConfigurableType
            {
                get { return _configurableType; }
                set { _configurableType = value; }
            }

            public string ConfiguredPath
            {
                get { return _configuredPath; }
                set { _configuredPath = value; }
            }

            public MissingFileAction MissingFileAction
            {
                get { return _missingFileAction; }
                set { _missingFileAction = value; }
            }

            public string DefaultInteractivePath
            {
                get { return _defaultInteractivePath; }
                set { _defaultInteractivePath = value; }
            }

            public string OpenFileTitle
            {
                get { return _openFileTitle; }
                set { _openFileTitle = value; }
            }

            public bool AbortOnCancel
            {
                get { return _abortOnCancel; }
                set { _abortOnCancel = value; }

            }

            #region Private methods

            /// <summary>
            /// Serializes the current settings to XML; this is the string the view model's
            /// ConfigurationString returns to EditConfiguration.
            /// </summary>
            internal string GetConfigurationString()
            {
                return BuildXml();
            }

            /// <summary>
            /// Writes all six settings in a fixed order, using the enum names that UnpackXml parses
            /// back case-insensitively.
            /// </summary>
            private string BuildXml()
            {
                StringBuilder xml = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xml))
                {
                    writer.WriteStartElement(RootTag);
                    writer.WriteElementString(ConfiguredPathTag, _configuredPath);
                    writer.WriteElementString(MissingFileActionTag, _missingFileAction.ToString());
                    writer.WriteElementString(DefaultInteractivePathTag, _defaultInteractivePath);
                    writer.WriteElementString(OpenFileTitleTag, _openFileTitle);
                    writer.WriteElementString(AbortOnCancelTag, _abortOnCancel.ToString());
                    writer.WriteElementString(ConfigurableTypeTag, this.ConfigurableType.ToString());
                    writer.WriteEndElement();
                }

                return xml.ToString();
            }

            /// <summary>
            /// Resets every setting to its default first. A blank, null or wrongly rooted string
            /// therefore leaves a Predefined configuration with an empty path, Abort on a missing
            /// file, and abort on cancel.
            /// </summary>
            private void UnpackXml(string configuration)
            {
                // Default settings.
                _configuredPath = string.Empty;
                _missingFileAction = MissingFileAction.Abort;
                _defaultInteractivePath = string.Empty;
                _openFileTitle = string.Empty;
                _abortOnCancel = true;
                _configurableType = ConfigurableType.Predefined;

                if (!String.IsNullOrWhiteSpace(configuration))
                {
                    using (StringReader stringReader = new StringReader(configuration))
                    using (XmlReader reader = XmlReader.Create(stringReader))
                    {
                        // Only a document whose root element is named Configuration is read; any
                        // other root leaves the defaults.
                        if (XmlHelper.TryReadToRootElement(reader) &&
                            reader.LocalName == RootTag)
                        {
                            while (reader.Read())
                            {
                                // The first end-element node stops the loop and is taken as the
                                // root's closing tag, so each case below must consume its child
                                // element whole.
                                if (reader.NodeType == XmlNodeType.EndElement)
                                {
                                    // End of our root element. Done.
                                    break;
                                }

                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.LocalName)
                                    {
                                        case ConfiguredPathTag:
                                            _configuredPath = XmlHelper.ReadElementAsText(reader);
                                            break;
                                        case MissingFileActionTag:
                                            // Parsed case-insensitively; an unknown name falls
                                            // back to Abort.
                                            if (!Enum.TryParse(
                                                    XmlHelper.ReadElementAsText(reader),
                                                    true,
                                                    out _missingFileAction))
                                            {
                                                _missingFileAction = MissingFileAction.Abort;
                                            }

                                            break;
                                        case DefaultInteractivePathTag:
                                            _defaultInteractivePath = XmlHelper.ReadElementAsText(reader);
                                            break;
                                        case OpenFileTitleTag:
                                            _openFileTitle = XmlHelper.ReadElementAsText(reader);
                                            break;
                                        case AbortOnCancelTag:
                                            XmlHelper.TryReadBool(reader, out _abortOnCancel);
                                            break;
                                        case ConfigurableTypeTag:
                                            // Example: "directory" parses to Directory. An unknown
                                            // text such as "x" gives Runtime, whereas a missing
                                            // element leaves the Predefined default.
                                            if (!Enum.TryParse(
                                                    XmlHelper.ReadElementAsText(reader),
                                                    true,
                                                    out _configurableType))
                                            {
                                                _configurableType = ConfigurableType.Runtime;
                                            }

                                            break;
                                        default:
                                            // Unknown elements are skipped, so extra settings in
                                            // stored XML are ignored.
                                            XmlHelper.SkipXmlElement(reader);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

        }

        /// <summary>
        /// How SelectMultipleFiles treats a Predefined path whose file does not exist.
        /// </summary>
        public enum MissingFileAction
        {
            Abort,
            Continue,
            Prompt
        }
    }
}
