using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation.ReportManifest;
using LormeNix.Reporting.ReportEngine;
using Daldaren;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Factory;
using Daldaren.Shared;
using Daldaren.Shared.Printing;
using Daldaren.Shared.UI;
using Daldaren.Shared.UI.PopUps;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.ContextConversion;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using LormeNix.Reporting.Interfaces.IO;


namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    /// <summary>
    /// This is an include file that allows users to select if they want to include layout sheets into their reports.
    /// Includes a pop up GUI that that prompts the user for the sheets they want to include.
    /// This include file will pull up one of the context data parts named DataContext.Structure and construct a new job portal
    /// based on the Structure job file path to be used for generating xml file of the sheets they chose.
    /// </summary>
    public class StructureLayoutSheetIncludeFile: IncludeFileDefinition, IInteractiveIncludeMultipleFiles
    {
        #region fields and properties

        List<ViewableObject> selectableItems;

        // Used to change possible MacroInstance's DataContextType StructureStandardWrapper to STRUCTURE 
        // StructureStandardWrapper is temp DataContextType to internal implemantation purpose only
        private ICompatibleContextManager preProcessingContextPartConverter;

        //This guid is a must to make it so that anyone can add your context symbols when they add your plugin assemblies to their
        //Report Composer.
        internal static Guid ID
        {
            // A new Guid is built on every read but the value never changes; it must stay fixed
            // for saved reports to find this include file.
            get { return new Guid("668AF7BA-E8BC-4015-8503-C2284D6C4BA3"); }
        }

        internal static string DisplayName = ReportStrings.Text(ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_Name);

        // AllowConfiguration - Allow this include file to be configured
        private static bool AllowConfiguration = true;

        // AllowMultipleFiles - Specifiy if we can select multiple files or not
        private static bool AllowMultipleFiles = true;

        List<ViewableObject> SelectableItems
        {
            get
            {
                // Rebuilt when empty, so the list always holds the two options, Print Selection
                // first.
                if (selectableItems == null || selectableItems.Count == 0)
                {
                    ViewableObject vo1 = new ViewableObject(ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_PrintSelection), Guid.Empty, null);
                    ViewableObject vo2 = new ViewableObject(ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_PrintAll), Guid.Empty, null);

                    this.selectableItems = new List<ViewableObject>();
                    this.selectableItems.Add(vo1);
                    this.selectableItems.Add(vo2);
                }

                return this.selectableItems;
            }
        }

        private string ConfigurationName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_ConfigurationDialog);
            }
        }

        private string ComboLabel
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        public StructureLayoutSheetIncludeFile(ICompatibleContextManager preProcessingDataContextPartConverter = null)
            : base(ID, DisplayName, DataContextType.Structure, AllowConfiguration, AllowMultipleFiles)
        {
            preProcessingContextPartConverter = preProcessingDataContextPartConverter;
        }

        /// <summary>
        /// This method is called when the user is configuring this include file.
        /// Shows a window with a combo box which prompts the user if they want to include only sheets they select or all sheets,
        /// </summary>
        /// <param name="ownerWindow">Owner Window</param>
        /// <param name="currentConfiguration">Selection if you select the combo box to Print Selection or Print All</param>
        /// <returns>Selection if you select the combo box to Print Selection or Print All</returns>
        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            // if selectable items exist
            if (SelectableItems.Count > 0)
            {
                // Defaults to the first option, Print Selection, when the stored configuration
                // matches no option.
                ViewableObject voFound = SelectableItems[0];

                // look for matching selectable items
                foreach (ViewableObject vo in SelectableItems)
                {
                    // Matching is by display text, so a configuration saved under another UI
                    // language will not match and falls back to the first option.
                    if (currentConfiguration == vo.Name)
                    {
                        voFound = vo;
                        break;
                    }
                }

                // handle user selection
                var viewModel = new ComboSelectorViewModel(voFound, SelectableItems, ConfigurationName, ComboLabel);
                var view = new ComboSelectorView();
                LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(view);
                view.DataContext = viewModel;

                // if user selected OK
                if (view.ShowDialog().Value)
                {
                    // The chosen option's display text becomes the stored configuration.
                    currentConfiguration = viewModel.CurrentObject.Name;
                }
            }

            return currentConfiguration;
        }

        /// <summary>
        /// This method is called when the Output process is reaching the stage at which files are to be selected for inclusion.
        /// It will prompt a user with a tree view with nodes that represent layout sheets that they can select to print.
        /// For each layout sheet they selected, we'll collect the xml output, compile them into a single file and provide 
        /// it to the report as a string for applying of the placeholders in the xml.
        /// One such single file for each Structure Job DataContext passed in.
        /// </summary>
        /// <param name="configurationData">Selection if you select the combo box to Print Selection or Print All</param>
        /// <param name="initialRunTimeValues">Unused.</param>
        /// <param name="availableContexts">Current list of contexts in the system</param>
        /// <returns>List of generated report files (ie. temporay pdf files)</returns>
        List<string> IInteractiveIncludeMultipleFiles.SelectMultipleFiles(string configurationData, List<string> initialRunTimeValues, ReadOnlyCollection<DataContextPart> availableContexts)
        {
            // automatically include all
            bool autoIncludeAll = false;
            // if configData is not empty, we're not coming from configuring UI and it's not Print Selected
            if (!String.IsNullOrWhiteSpace(configurationData) && configurationData.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_PrintAll)) == 0)
            {
                // Any configuration other than the Print All text, including empty, means the user
                // is prompted to pick sheets.
                autoIncludeAll = true;
            }

            List<string> outputFiles = new List<string>();

            // get the current context
            Daldaren.ServiceInterfaces.IJob structureJob;
            Daldaren.ServiceInterfaces.IJobPortalEx jobPortal;
            string contextString;
            // Only the first usable Structure context is handled, so at most one file is returned.
            if (GetStructureContext(availableContexts, out structureJob, out jobPortal, out contextString))
            {
                // for each Structure job context, collect output
                List<string> selectedSheetNames = PromptUserSelectLayoutSheets(jobPortal, autoIncludeAll);
                // An empty selection is still exported; whether anything is written depends on the
                // exporter's result.
                string generatedReportFile = GeneratePDFIncludeFile(selectedSheetNames, jobPortal, contextString);
                // A failed export gives null and is left out of the list.
                if (!string.IsNullOrEmpty(generatedReportFile))
                {
                    outputFiles.Add(generatedReportFile);
                }
            }

            return outputFiles;
        }

        internal List<string> ResolveIncludePaths(List<string> includePaths)
        {
            List<string> resolvedIncludePaths = new List<string>();
            foreach (var includePath in includePaths)
            {
                // Paths that do not exist are dropped silently; order of the rest is kept.
                if (File.Exists(includePath))
                {
                    resolvedIncludePaths.Add(includePath);
                }
            }

            return resolvedIncludePaths;
        }

        /// <summary>
        /// When include all selected, we select them all. Under custom, we present UI as option to select which sheets to include.
        /// </summary>
        /// <param name="jobPortal">JobPortal for the given job</param>
        /// <param name="autoIncludeAll">Whether all layout sheets are included without asking the user</param>
        /// <returns>List of selected layout sheet names</returns>
        private List<string> PromptUserSelectLayoutSheets(Daldaren.ServiceInterfaces.IJobPortalEx jobPortal, bool autoIncludeAll)
        {
            List<string> selected = new List<string>();

            // our LayoutSheetIncludeFile::GetPrintingBuffer only contains selected sheet names, to complicated to manage
            // so how about we fetch a fresh version here (should not be too intensive an operation)
            IEnumerable<string> sheetNames = jobPortal.GetLayoutSheetNames();
            // Sheet names come from the job directly, not from the printing buffer.
            if (autoIncludeAll)
            {
                // if so, include all layout sheets
                selected.AddRange(sheetNames);
            }
            else
            {
                // otherwise, prompt user to select which sheets to include
                using (CheckBoxTreePopUp poup = new CheckBoxTreePopUp(ReportStrings.Text(ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_PromptCaption)))
                {
                    poup.Width = 300;
                    poup.Height = 400;
                    poup.ShowAutoSyncCheckBox = false;
                    // Checking the root checks every sheet under it.
                    poup.IsAutoSyncParentChildEnabled = true; // ensure cheked status behaviors for parent & child nodes
                    LormeNixTreeNode rootNode = new LormeNixTreeNode(String.Format(ReportStrings.Text(ReportStrings.ID.ReportIntegration_IncludeFiles_StructureLayoutSheet_PromptNode), jobPortal.Name));
                    poup.TreeView.Nodes.Add(rootNode);
                    foreach (string sheetName in sheetNames)
                    {
                        LormeNixTreeNode childNode = new LormeNixTreeNode(sheetName);
                        rootNode.Nodes.Add(childNode);
                    }
                    poup.TreeView.ExpandAll();
                    // Cancelling leaves the selection empty.
                    if (poup.ShowDialog() == DialogResult.OK)
                    {
                        foreach (LormeNixTreeNode node in rootNode.Nodes)
                        {
                            if (node.IsChecked)
                            {
                                // Node text is the sheet name, which is later matched against the
                                // printing buffer.
                                selected.Add(node.Text);
                            }
                        }
                    }
                }
            }

            return selected;
        }

        private string GeneratePDFIncludeFile(List<string> selectedSheetNames, IJobPortalEx jobPortal, string contextString)
        {
            string generatedReportFile = null;
            
            // Get the printing buffer created when the Report Exporter exports the contents to screen
            LayoutSheetPrimitiveCollection printingBuffer = jobPortal.GetPrintingBuffer();
            
            // and remove ones that should not be printed (that we already obtained through user interaction)
            LayoutSheetPrimitiveCollection selectedSheets = new LayoutSheetPrimitiveCollection();
            foreach (LayoutSheetPrimitive lsp in printingBuffer)
            {
                // A sheet is kept only if its name was selected; duplicate names in the buffer are
                // all kept.
                if (selectedSheetNames.Contains(lsp.Properties.SheetName))
                {
                    selectedSheets.Add(lsp);
                }
            }

            // No PDF exporter, or one without page export, means null is returned and nothing is
            // included.
            IFileExporter exporter = ServicesFactory.InteropServices.FileExporters.FindExporterForFile("*.pdf");
            if (exporter != null)
            {
                IPageFileExporter exportService = exporter as IPageFileExporter;
                if (exportService != null)
                {
                    // create generated file name from a hash of the includes context concatinated
                    string generatedReportName = Path.Combine(Path.GetTempPath(), String.Format("LayoutSheetInclude_{0}.pdf", HashForFileName(String.Format("{0}{1}{2}", contextString, jobPortal.Name, string.Join("", selectedSheetNames)))));
                    FileInfo fi = new FileInfo(generatedReportName);
                    // An old file of the same name is removed first so a failed export cannot
                    // leave stale output behind.
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }

                    if (exportService.ExportPageFile(generatedReportName, selectedSheets, jobPortal))
                    {
                        generatedReportFile = generatedReportName;
                    }
                }
            }

            return generatedReportFile;
        }

        private static string HashForFileName(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// Helper method to retrieve the current Structure context & the IJobPortal backed by the given Structure context.
        /// </summary>
        /// <param name="availableContexts">Current list of contexts in the system</param>
        /// <param name="structureJob">Found Structure job associated with the given context</param>
        /// <param name="jobPortal">JobPortal of the job associated with the given context</param>
        /// <param name="contextString">Any available string to the context (used to produce multiple files for multiple contexts)</param>
        /// <returns>True if the structure job and jobPortal are found</returns>
        private bool GetStructureContext(IEnumerable<DataContextPart> availableContexts, out Daldaren.ServiceInterfaces.IJob structureJob, out Daldaren.ServiceInterfaces.IJobPortalEx jobPortal, out string contextString)
        {
            bool found = false;

            if (preProcessingContextPartConverter != null)
            {
                // Converted parts are tagged with this manager's type name.
                string typeName = typeof(OfsContextManager).FullName;
                var supportedContexts = new[] { DataContextType.Structure };
                List<DataContextPart> converted = new List<DataContextPart>();
                foreach (var currentContext in availableContexts)
                {
                    DataContextPart structureContextPart;
                    if (preProcessingContextPartConverter.TryCreateCompatibleContextPart(currentContext, DataContextType.Structure, supportedContexts, typeName, out structureContextPart))
                    {
                        // A part that is already Structure replaces anything converted so far and
                        // ends the search.
                        if (currentContext.ContextType == DataContextType.Structure)
                        {
                            converted.Clear();
                            converted.Add(structureContextPart);
                            break;
                        }

                        converted.Add(structureContextPart);
                    }
                }

                // If nothing could be converted, the original contexts are kept.
                if (converted.Count > 0)
                {
                    // Accept the converted DataContextParts
                    availableContexts = converted;
                }
            }

            IEnumerable<DataContextPart> processedParts;
            // External parts are swapped for internal ones only when the conversion reports
            // success.
            if (OfsContextManager.ChangeExternalPartsToInternal(availableContexts, out processedParts))
            {
                availableContexts = processedParts;
            }

            structureJob = null;
            jobPortal = null;
            contextString = string.Empty;

            foreach (DataContextPart currentContext in availableContexts)
            {
                if (currentContext.ContextType == DataContextType.Structure)
                {
                    var structurePath = currentContext.ContextValue;
                    structureJob = currentContext.ApplicationData as IJob;
                    OfsModelService service;
                    // The portal comes from the registered OfsModelService, not from the context,
                    // and the job is then replaced by that portal's job.
                    if (structureJob != null && OutputServiceBroker.TryFindService<OfsModelService>(out service))
                    {
                        found = true;
                        jobPortal = service.JobPortal;
                        structureJob = jobPortal.Job;

                        // Gives the file name a per-context part so several contexts do not
                        // overwrite each other's PDF.
                        contextString = GetProvidedManagerKey(currentContext);

                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Navigate up the DataContextPart structure (they include parents) until we find a the Structure context or the root level.
        /// Used for unique value generation of the includefile (for putting result pdf into the preview window)
        /// </summary>
        /// <param name="part">Initial Context Part</param>
        /// <returns>Value of the context at the top-most the hierarchy level</returns>
        private string GetProvidedManagerKey(DataContextPart part)
        {
            if (part != null)
            {
                // Walks up parents until a part owned by the management converter is found; its
                // value is the key.
                if (part.ContextManagerTypeName == ManagementContextConverter.ManagementTypeName)
                {
                    return part.ContextValue;
                }
                else if (part.Parent != null)
                {
                    return GetProvidedManagerKey(part.Parent);
                }
            }
            // No such ancestor, or a null part, gives an empty key.
            return String.Empty;
        }
    }
}
