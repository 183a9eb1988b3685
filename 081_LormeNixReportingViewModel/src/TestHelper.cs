/*
 * Writes test-mode summaries of the reporting system through the writers that TestManager creates.
 * The summaries cover data providers, context managers, instructions, rendered pages,
 * instrumentation and report engine errors. Each Prepare method checks its TestManager flag, opens
 * a writer in a using block and fills it with nested container elements, attributes and string
 * elements. Private Write helpers each handle one part of the tree. The data provider and context
 * manager summaries share a filter step that turns requested keys into region mappings and records
 * unknown keys as errors. PrepareOutputSummary returns the results XML path, which
 * PrepareSchemeDeliveryTargetForXmlOutput can then use to send the scheme's delivery to that file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Media;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using BaseInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.BaseInstruction;
using ReportInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ReportInstruction;
using ProcessingCommandInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ProcessingCommandInstruction;
using IncludeFileInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.IncludeFileInstruction;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using ImageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression;

namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// Stateless helpers; the only shared state is the cached no-category resource string, so each
    /// call depends only on its arguments and the static helpers it calls.
    /// </summary>
    public static class TestHelper
    {
        /// <summary>
        /// Writes one DataProvider element per selected region mapping, or only error elements when
        /// no key matched. It does nothing unless the manager is in test mode and this summary was
        /// requested.
        /// </summary>
        public static void PrepareDataProviderSummary(TestManager testManager)
        {
            // Both flags must be set; the summary writer is never created when either is false, so
            // no empty output file is produced.
            if (!testManager.InTestMode || !testManager.DataProviderSummaryWanted)
                return;

            // The using block disposes the writer after the last element is written, including
            // when an exception escapes a provider helper.
            using (var summaryWriter = testManager.CreateDataProviderSummaryWriter())
            {
                // Filled by ProcessDataProviderFilter with every requested key that has no
                // mapping, and then reported by WriteFilterErrors.
                var ignoredFilterValues = new List<string>();
                var outputMappings = ProcessDataProviderFilter(testManager.DataProviderFilterKeys, ignoredFilterValues);

                // Errors are written before any DataProvider element, so they appear at the top of
                // the summary.
                WriteFilterErrors(summaryWriter, ignoredFilterValues, outputMappings);

                if (outputMappings.Count > 0)
                {
                    // Called once, and only when at least one mapping will be written, before any
                    // DisplayName attribute is read from the mappings.
                    DataProviderHelper.UpdateRegionDisplayNames();

                    foreach (var mapping in outputMappings)
                    {
                        // Each mapping is handled in full, including its own exception handling
                        // for result sets and fields, before the next mapping starts.
                        WriteDataProvider(summaryWriter, mapping);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as PrepareDataProviderSummary but writes ContextManager elements and uses
        /// the context manager flag, writer and filter keys.
        /// </summary>
        public static void PrepareContextManagerSummary(TestManager testManager)
        {
            if (!testManager.InTestMode || !testManager.ContextManagerSummaryWanted)
                return;

            using (var summaryWriter = testManager.CreateContextManagerSummaryWriter())
            {
                var managerFilter = testManager.ContextManagerFilterKeys;
                var ignoredFilterValues = new List<string>();
                // Reuses the data provider filter, because context managers are reached through
                // the same region mappings and connection strings.
                var outputMappings = ProcessDataProviderFilter(managerFilter, ignoredFilterValues);

                WriteFilterErrors(summaryWriter, ignoredFilterValues, outputMappings);

                if (outputMappings.Count > 0)
                {
                    // Refreshed once, before any mapping writes its DataProviderName attribute.
                    DataProviderHelper.UpdateRegionDisplayNames();

                    foreach (var mapping in outputMappings)
                    {
                        // A region whose context manager fails to load still gets an element, with
                        // an Error child inside it.
                        WriteContextManager(summaryWriter, mapping);
                    }
                }
            }
        }
        /// <summary>
        /// Writes one test data entry per rendered page thumbnail and returns the results XML path,
        /// or null when the output summary is not wanted. Unlike the two public methods, it does
        /// not check InTestMode.
        /// </summary>
        internal static string PrepareOutputSummary(TestManager testManager, PageRendering pageRendering)
        {
            string xmlResultsPath = null;
            if (testManager.OutputSummaryWanted)
            {
                using (var summaryWriter = testManager.CreateOutputSummaryWriter())
                {
                    using (summaryWriter.CreateContainerElement("Pages"))
                    {
                        // Declared outside the loop, so it stays null for every page when page
                        // images are never written, and the page's WriteTestData then receives
                        // null.
                        string imageName = null;
                        foreach (PageThumbnail thumbnail in pageRendering.PageThumbnails)
                        {
                            // Rendering a page image produces a PNG file on disk, so it happens
                            // only when the writer's operation asks for images.
                            if (summaryWriter.Operation.WritePageImages)
                                imageName = CreatePageImage(summaryWriter, thumbnail.DrawingImage.Drawing);

                            // The page writes its own test data and is given the image file name,
                            // without a directory, so the two can be linked.
                            thumbnail.OrgPage.WriteTestData(summaryWriter, imageName);
                        }
                    }
                    // Read while the writer is still open, inside the using block; the path is
                    // returned to the caller after the writer is disposed.
                    xmlResultsPath = summaryWriter.MakeXmlResultsFilePath();
                }
            }
            return xmlResultsPath;
        }
        /// <summary>
        /// Writes one element per output instruction under an Instructions container, with the name
        /// of the scheme as an attribute.
        /// </summary>
        internal static void PrepareInstructionSummary(TestManager testManager, SchemeSubmissionOptions submissionOptions)
        {
            if (testManager.InstructionSummaryWanted)
            {
                using (var instructionSummaryWriter = testManager.CreateInstructionSummaryWriter())
                {
                    using (instructionSummaryWriter.CreateContainerElement("Instructions"))
                    {
                        // The attribute is added right after the container opens and before any
                        // child instruction element, the same order used for every attribute in
                        // this file.
                        instructionSummaryWriter.AddAttribute("Scheme", submissionOptions.OriginalScheme.Name);
                        foreach (BaseInstruction instruction in submissionOptions.OutputInstructions)
                        {
                            // The original scheme is passed with each instruction so that report
                            // ids can be resolved to output reports and delivery definitions.
                            WriteInstructionData(instructionSummaryWriter, submissionOptions.OriginalScheme, instruction);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lets the instrumentation manager write its output first, then optionally appends the
        /// report engine errors parsed from the page rendering's error message.
        /// </summary>
        internal static void PrepareInstrumentationSummary(TestManager testManager, PageRendering pageRendering)
        {
            if (testManager.InstrumentationSummaryWanted)
            {
                using (var instrumentationSummaryWriter = testManager.CreateInstrumentationSummaryWriter())
                {
                    InstrumentationManager.Instance.WriteTestOutput(instrumentationSummaryWriter);
                    // The error summary goes into the same writer as the instrumentation output,
                    // so both end up in one file.
                    if (testManager.ReportEngineErrorSummaryWanted)
                    {
                        WriteReportEngineErrorSummary(instrumentationSummaryWriter, pageRendering);
                    }
                }
            }
        }
        /// <summary>
        /// Points the preview scheme's overridden delivery at the results XML file. For example,
        /// "C:\Temp\run1.xml" gives FilePath "C:\Temp", FileName "run1" and XmlFileExtension "xml",
        /// which rebuilds the same path.
        /// </summary>
        internal static void PrepareSchemeDeliveryTargetForXmlOutput(OutputScheme previewScheme, string xmlResultsPath)
        {
            var schemeTargetDefinition = previewScheme.OverriddenDeliveryDefinition;
            schemeTargetDefinition.TargetType = TargetType.File;
            // GetDirectoryName returns null for a path without a directory part, so the caller is
            // expected to pass a full file path such as the one from PrepareOutputSummary.
            schemeTargetDefinition.FilePath = Path.GetDirectoryName(xmlResultsPath);
            schemeTargetDefinition.FileName = Path.GetFileNameWithoutExtension(xmlResultsPath);
            schemeTargetDefinition.FileType = FileType.Xml;
            schemeTargetDefinition.XmlFileExtension = "xml";
            // Using the name as entered keeps the file name unchanged, so the result lands exactly
            // at xmlResultsPath.
            schemeTargetDefinition.FileNameType = FileNameType.UseFileNameAsEntered;
            // Overwriting lets repeated test runs write to the same results path without a
            // file-exists prompt.
            schemeTargetDefinition.FileExistsAction = FileExistsAction.OverwriteTheExistingFile;
            // No program is started after the file is written.
            schemeTargetDefinition.FileOpenWithType = FileOpenWithType.Nothing;
            // Each output report's own overridden target is set to None; only the scheme-level
            // definition is set to the XML file here.
            foreach (var outputReport in previewScheme.OutputReports)
            {
                outputReport.OverriddenDeliveryDefinition.TargetType = TargetType.None;
            }
        }
        #region DataProvider output

        /// <summary>
        /// Turns filter keys into region mappings. A null or empty filter selects every mapping and
        /// returns DataProviderHelper.RegionMappings itself, not a new list.
        /// </summary>
        private static IList<DataProviderHelper.DataProviderRegionMapping> ProcessDataProviderFilter(List<string> dataProviderFilter, List<string> ignoredFilterValues)
        {
            IList<DataProviderHelper.DataProviderRegionMapping> outputMappings;
            IList<DataProviderHelper.DataProviderRegionMapping> regionMappings = DataProviderHelper.RegionMappings;
            if (dataProviderFilter == null || dataProviderFilter.Count == 0)
            {
                // The caller only reads this list; adding to it would change the helper's own
                // mapping collection.
                outputMappings = regionMappings;
            }
            else
            {
                // Sized to the filter count, because at most one mapping is added per key.
                outputMappings = new List<DataProviderHelper.DataProviderRegionMapping>(dataProviderFilter.Count);

                foreach (var filterValue in dataProviderFilter)
                {
                    // Keys are looked up one at a time in filter order; the same key given twice
                    // adds its mapping twice and so produces two output elements.
                    var regionMapping = DataProviderHelper.LookupDataProviderMapping(filterValue);
                    // For example, with the filter ["A", "Z"] where only A has a mapping, the
                    // result holds A's mapping and ignoredFilterValues gets "Z".
                    if (regionMapping == null)
                        ignoredFilterValues.Add(filterValue);
                    else
                        outputMappings.Add(regionMapping);
                }
            }
            return outputMappings;
        }

        /// <summary>
        /// Writes an Errors container only when a key was ignored or nothing is left to output, so
        /// a fully valid filter adds no Errors element.
        /// </summary>
        private static void WriteFilterErrors(TestManager.ResultWriter resultWriter, List<string> ignoredFilterValues, IList<DataProviderHelper.DataProviderRegionMapping> outputMappings)
        {
            if (ignoredFilterValues.Count > 0 || outputMappings.Count == 0)
            {
                using (resultWriter.CreateContainerElement("Errors"))
                {
                    foreach (var filterValue in ignoredFilterValues)
                    {
                        // One Error element per unknown key, in the order the keys were given.
                        resultWriter.WriteStringElement("Error", String.Format("'{0}' is not a valid data provider key and will be ignored", filterValue));
                    }
                    if (outputMappings.Count == 0)
                    {
                        // Also written when the filter was empty and no regions are registered,
                        // because the empty filter then returns an empty mapping list.
                        resultWriter.WriteStringElement("Error", "There are no data sources selected for output");
                    }
                }
            }
        }
        #endregion
        #region DataProvider like output

        /// <summary>
        /// Describes one data provider: its key, names, prerequisite support, UDX definitions and
        /// every result set with its parameters and fields.
        /// </summary>
        private static void WriteDataProvider(TestManager.DataProviderSummaryWriter dataProviderWriter, DataProviderHelper.DataProviderRegionMapping regionMapping)
        {
            using (dataProviderWriter.CreateContainerElement("DataProvider"))
            {
                // The same connection string is used to load the provider, list commands and query
                // fields, so all the parts describe the same provider.
                var connectionString = DataProviderHelper.MakeConnectionStringFromRegionKey(regionMapping.RegionKey);

                // Key and DisplayName are added before the first child element is written.
                dataProviderWriter.AddAttribute("Key", regionMapping.RegionKey);
                dataProviderWriter.AddAttribute("DisplayName", regionMapping.DisplayName);
                dataProviderWriter.WriteStringElement("Description", regionMapping.Description);

                // LoadDataProvider and SupportsPrerequisites are called outside the try below, so
                // an exception here ends the whole summary, not just this provider.
                var dataProvider = DataProviderHelper.LoadDataProvider(connectionString);
                var supportsPrerequisites = DataProviderHelper.SupportsPrerequisites(dataProvider);

                dataProviderWriter.WriteStringElement("HasPrerequisiteCommands", supportsPrerequisites);

                // UDX data is written before ResultSets, so it appears first inside the
                // DataProvider element.
                WriteDataProviderUdxSupport(dataProviderWriter, dataProvider);

                var commandDescriptors = new List<DataCommandDescriptor>();

                // The container is opened outside the try, so a failure while listing commands
                // still leaves a closed ResultSets element that holds the exception message.
                using (dataProviderWriter.CreateContainerElement("ResultSets"))
                {
                    try
                    {
                        commandDescriptors.AddRange(DataProviderHelper.GetAvailableCommands(connectionString));
                        // Sorting by display name gives a stable element order between runs,
                        // whatever order the provider returns its commands in.
                        commandDescriptors.Sort(new DataCommandDescriptor.DataCommandDescriptorByDisplayNameComparer());

                        // Count is added before the first ResultSet child and reflects the full
                        // command list; it is written even when a later command fails partway.
                        dataProviderWriter.AddAttribute("Count", commandDescriptors.Count.ToString());

                        foreach (var commandDescriptor in commandDescriptors)
                        {
                            using (dataProviderWriter.CreateContainerElement("ResultSet"))
                            {
                                // A command whose category equals the localized no-category
                                // resource text is written with an empty Category, so the output
                                // does not depend on the UI language for uncategorized sets.
                                dataProviderWriter.AddAttribute("Category", commandDescriptor.Category == _noCategoryName ? string.Empty : commandDescriptor.Category);
                                dataProviderWriter.AddAttribute("InternalName", commandDescriptor.Name);
                                dataProviderWriter.AddAttribute("DisplayName", commandDescriptor.DisplayName);
                                dataProviderWriter.WriteStringElement("Description", commandDescriptor.Description);
                                dataProviderWriter.WriteStringElement("SupportsExternalFiltering", commandDescriptor.SupportsExternalFiltering);
                                // A null or empty parameter list skips the QueryParameters element
                                // entirely instead of writing one with Count 0.
                                if ((commandDescriptor.Parameters?.Count ?? 0) > 0)
                                {
                                    WriteResultSetParameters(dataProviderWriter, commandDescriptor);
                                }
                                // Fields are always written; WriteResultSetFields catches its own
                                // exceptions, so one failing command does not stop the others.
                                WriteResultSetFields(dataProviderWriter, connectionString, commandDescriptor);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // Only the message is recorded. Elements already written for earlier
                        // commands stay in the output, and any open ResultSet element is closed by
                        // its using before this runs.
                        dataProviderWriter.WriteStringElement("GetResultSetsException", exp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Writes IsUdxProvider for every provider, and the UdxDefinitions list only when the
        /// provider implements IUdxProvider.
        /// </summary>
        private static void WriteDataProviderUdxSupport(TestManager.DataProviderSummaryWriter dataProviderWriter, IOutputDataProvider dataProvider)
        {
            var udxProvider = dataProvider as IUdxProvider;
            dataProviderWriter.WriteStringElement("IsUdxProvider", udxProvider != null);
            if (udxProvider != null)
            {
                using (dataProviderWriter.CreateContainerElement("UdxDefinitions"))
                {
                    // Materialized once so that Count and the loop see the same items and
                    // AvailableConnections is enumerated a single time.
                    var descriptors = udxProvider.AvailableConnections().ToList();
                    dataProviderWriter.AddAttribute("Count", descriptors.Count.ToString());
                    foreach (var udxDescriptor in descriptors)
                    {
                        using (dataProviderWriter.CreateContainerElement("UdxDefinition"))
                        {
                            dataProviderWriter.AddAttribute("InternalName", udxDescriptor.Name);
                            dataProviderWriter.AddAttribute("DisplayName", udxDescriptor.DisplayName);
                            dataProviderWriter.WriteStringElement("Description", udxDescriptor.Description);
                            // Each descriptor's override, connection string and query texts are
                            // written as elements, not attributes, because they can be long or
                            // contain characters that read poorly in an attribute.
                            dataProviderWriter.WriteStringElement("ProviderOverride", udxDescriptor.ProviderOverrideName);
                            dataProviderWriter.WriteStringElement("ConnectionString", udxDescriptor.ConnectionString);
                            dataProviderWriter.WriteStringElement("TablesQuery", udxDescriptor.TablesQuery);
                            dataProviderWriter.WriteStringElement("ColumnsQueryFormat", udxDescriptor.ColumnsQueryFormat);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called only when the descriptor has at least one parameter, so Parameters is known to be
        /// non-null here.
        /// </summary>
        private static void WriteResultSetParameters(TestManager.DataProviderSummaryWriter dataProviderWriter, DataCommandDescriptor descriptor)
        {
            using (dataProviderWriter.CreateContainerElement("QueryParameters"))
            {
                dataProviderWriter.AddAttribute("Count", descriptor.Parameters.Count.ToString());
                foreach (var queryParameter in descriptor.Parameters)
                {
                    using (dataProviderWriter.CreateContainerElement("QueryParameter"))
                    {
                        dataProviderWriter.AddAttribute("Name", queryParameter.Name);
                        dataProviderWriter.AddAttribute("DisplayName", queryParameter.DisplayName);
                        dataProviderWriter.WriteStringElement("Description", queryParameter.Description);
                        dataProviderWriter.WriteStringElement("IsRequired", queryParameter.IsRequired);
                        // SortOrder is written as text with ToString, while the boolean IsRequired
                        // goes through the writer's own overload.
                        dataProviderWriter.WriteStringElement("SortOrder", queryParameter.SortOrder.ToString());
                        // A parameter without an expected type is written as the literal text
                        // "null", so the element is never missing.
                        dataProviderWriter.WriteStringElement("ExpectedType", queryParameter.ExpectedType?.Name ?? "null");
                        dataProviderWriter.WriteStringElement("InitialValue", queryParameter.InitialValue);
                        dataProviderWriter.WriteStringElement("DefaultValue", queryParameter.DefaultValue);
                    }
                }
            }
        }

        /// <summary>
        /// Lists the columns a command returns, or a NoFields or ExceptionReturned element when
        /// none can be read.
        /// </summary>
        private static void WriteResultSetFields(TestManager.DataProviderSummaryWriter dataProviderWriter, string connectionString, DataCommandDescriptor command)
        {
            using (dataProviderWriter.CreateContainerElement("Fields"))
            {
                try
                {
                    // The typed cast gives the null parameter collection a type for the call; the
                    // query runs against the provider named by connectionString and the command's
                    // internal Name.
                    var queryColumns = DesignerUtility.GetQueryColumns("LormeNix", connectionString, command.Name, (ObservableCollection<DesignQueryParameter>)null, true, false);
                    // Null and an empty list are treated the same and both produce the NoFields
                    // element.
                    if (queryColumns != null && queryColumns.Count > 0)
                    {
                        // Count is set before any Field child, and only when there is at least one
                        // field.
                        dataProviderWriter.AddAttribute("Count", queryColumns.Count.ToString());
                        foreach (var qc in queryColumns)
                        {
                            using (dataProviderWriter.CreateContainerElement("Field"))
                            {
                                dataProviderWriter.AddAttribute("Name", qc.Name);
                                dataProviderWriter.AddAttribute("DisplayName", qc.DisplayName);
                                // DataType is written with ToString, so the attribute holds the
                                // type's text form.
                                dataProviderWriter.AddAttribute("DataType", qc.DataType.ToString());
                                dataProviderWriter.AddAttribute("Description", qc.Description);
                            }
                        }
                    }
                    else
                    {
                        dataProviderWriter.WriteStringElement("NoFields", "QueryColumns returned no fields");
                    }
                }
                catch (Exception excp)
                {
                    // Only the exception message is kept; the Fields container stays closed and
                    // valid because the using disposes it after the catch.
                    dataProviderWriter.WriteStringElement("ExceptionReturned", excp.Message);
                }
            }
        }
        #endregion
        #region ContextManager output

        /// <summary>
        /// Describes one context manager reached through a region mapping: its supported context
        /// types, optional capabilities, sorts, filters, commands, include files and symbols.
        /// </summary>
        private static void WriteContextManager(TestManager.ContextManagerSummaryWriter contextManagerWriter, DataProviderHelper.DataProviderRegionMapping regionMapping)
        {
            var connectionString = DataProviderHelper.MakeConnectionStringFromRegionKey(regionMapping.RegionKey);
            // Loaded before the container opens. A null result is reported inside the element, but
            // an exception here propagates to the caller.
            var contextManager = DataProviderHelper.LoadContextManager(connectionString);

            using (contextManagerWriter.CreateContainerElement("ContextManager"))
            {
                // Attributes identify the region even when the manager could not be loaded, so
                // every requested key appears in the output.
                contextManagerWriter.AddAttribute("DataProviderKey", regionMapping.RegionKey);
                contextManagerWriter.AddAttribute("DataProviderName", regionMapping.DisplayName);

                if (contextManager == null)
                {
                    contextManagerWriter.WriteStringElement("Error", "The context manager could not be loaded");
                }
                else
                {
                    var supportedTypes = DataProviderHelper.RetrieveSupportedContextTypes(contextManager);
                    // For example, supported types Report and Account are written as "Report,
                    // Account"; an empty list gives an empty string.
                    var supportedTypesList = String.Join(", ", supportedTypes);
                    contextManagerWriter.WriteStringElement("SupportedContextTypes", supportedTypesList);

                    // Each capability flag is a type test, so it reports only whether the manager
                    // implements that interface.
                    contextManagerWriter.WriteStringElement("SupportsContextConversion", contextManager is IConvertContext);
                    contextManagerWriter.WriteStringElement("SupportsCompatibleContexts", contextManager is ICompatibleContextManager);
                    contextManagerWriter.WriteStringElement("SupportsMultiplePrimaryContexts", contextManager is ISupportMultiPrimaryContexts);
                    contextManagerWriter.WriteStringElement("SupportsContextDescription", contextManager is ISupportContextDescription);
                    contextManagerWriter.WriteStringElement("SupportsContextDataSetFormatting", contextManager is ISupportContextDataSetFormatting);

                    // The sections are written in this fixed order, which sets their order in the
                    // output.
                    WriteContextManagerSorts(contextManagerWriter, contextManager);
                    WriteContextManagerFilters(contextManagerWriter, contextManager);
                    WriteContextManagerCommands(contextManagerWriter, contextManager);
                    WriteContextManagerIncludeFiles(contextManagerWriter, contextManager);
                    WriteContextManagerSymbols(contextManagerWriter, contextManager);
                }
            }
        }

        /// <summary>
        /// Collects the sorts that are valid without a context (queried with None) and then those
        /// for each supported type, and writes them all under one Sorts element.
        /// </summary>
        private static void WriteContextManagerSorts(TestManager.ContextManagerSummaryWriter contextManagerWriter, IContextManager contextManager)
        {
            var sorts = new List<DataSort>();
            // The list is a plain concatenation in query order; nothing here removes a sort that
            // is returned for more than one context type.
            sorts.AddRange(contextManager.QuerySorts(DataContextType.None));

            var supportedTypes = contextManager.GetSupportedContextTypes();
            foreach (var supportedType in supportedTypes)
            {
                sorts.AddRange(contextManager.QuerySorts(supportedType));
            }

            using (contextManagerWriter.CreateContainerElement("Sorts"))
            {
                contextManagerWriter.AddAttribute("Count", sorts.Count.ToString());

                foreach (var dataSort in sorts)
                {
                    using (contextManagerWriter.CreateContainerElement("Sort"))
                    {
                        contextManagerWriter.AddAttribute("Name", dataSort.Name);
                        contextManagerWriter.AddAttribute("Id", dataSort.Id.ToString());
                        contextManagerWriter.AddAttribute("IsConfigurable", dataSort.IsConfigurable);
                        // Each sort carries its own SupportedContextType, which tells apart
                        // entries that came from different queries.
                        contextManagerWriter.AddAttribute("SupportedContextType", dataSort.SupportedContextType.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the filter list the same way as the sorts: the None query first, then one query
        /// per supported context type.
        /// </summary>
        private static void WriteContextManagerFilters(TestManager.ContextManagerSummaryWriter contextManagerWriter, IContextManager contextManager)
        {
            var filters = new List<DataFilter>();
            filters.AddRange(contextManager.QueryFilters(DataContextType.None));

            var supportedTypes = contextManager.GetSupportedContextTypes();
            foreach (var supportedType in supportedTypes)
            {
                filters.AddRange(contextManager.QueryFilters(supportedType));
            }

            using (contextManagerWriter.CreateContainerElement("Filters"))
            {
                contextManagerWriter.AddAttribute("Count", filters.Count.ToString());

                foreach (var dataFilter in filters)
                {
                    using (contextManagerWriter.CreateContainerElement("Filter"))
                    {
                        contextManagerWriter.AddAttribute("Name", dataFilter.Name);
                        contextManagerWriter.AddAttribute("Id", dataFilter.Id.ToString());
                        contextManagerWriter.AddAttribute("IsConfigurable", dataFilter.IsConfigurable);
                        // ResultRelationship is written with ToString alongside the other enum
                        // values.
                        contextManagerWriter.AddAttribute("ResultRelationship", dataFilter.ResultRelationship.ToString());
                        contextManagerWriter.AddAttribute("SupportedContextType", dataFilter.SupportedContextType.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Processing commands come from a single call with no per-type query; each command reports
        /// its own supported context type.
        /// </summary>
        private static void WriteContextManagerCommands(TestManager.ContextManagerSummaryWriter contextManagerWriter, IContextManager contextManager)
        {
            // Copied into a list so that Count and the loop use the same snapshot.
            var commands = new List<ProcessingCommand>(contextManager.GetProcessingCommands());

            using (contextManagerWriter.CreateContainerElement("Commands"))
            {
                contextManagerWriter.AddAttribute("Count", commands.Count.ToString());

                foreach (var command in commands)
                {
                    using (contextManagerWriter.CreateContainerElement("Command"))
                    {
                        contextManagerWriter.AddAttribute("Name", command.Name);
                        contextManagerWriter.AddAttribute("Id", command.Id.ToString());
                        contextManagerWriter.AddAttribute("IsConfigurable", command.IsConfigurable);
                        contextManagerWriter.AddAttribute("RunningMode", command.RunningMode.ToString());
                        contextManagerWriter.AddAttribute("SupportedContextType", command.SupportedContextType.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// A manager that does not implement IIncludeFileEnumerator still gets an IncludeFiles
        /// element, with Count 0 and no children.
        /// </summary>
        private static void WriteContextManagerIncludeFiles(TestManager.ContextManagerSummaryWriter contextManagerWriter, IContextManager contextManager)
        {
            var includeFiles = new List<IncludeFileDefinition>();
            var fileEnumerator = contextManager as IIncludeFileEnumerator;
            if (fileEnumerator != null)
            {
                includeFiles.AddRange(fileEnumerator.GetIncludeFiles());
            }

            using (contextManagerWriter.CreateContainerElement("IncludeFiles"))
            {
                contextManagerWriter.AddAttribute("Count", includeFiles.Count.ToString());

                foreach (var includeFile in includeFiles)
                {
                    using (contextManagerWriter.CreateContainerElement("IncludeFile"))
                    {
                        // RequiredContext is written with ToString, as are the other enum and id
                        // values in this file.
                        contextManagerWriter.AddAttribute("Id", includeFile.Id.ToString());
                        contextManagerWriter.AddAttribute("Description", includeFile.Description);
                        contextManagerWriter.AddAttribute("IsConfigurable", includeFile.IsConfigurable);
                        contextManagerWriter.AddAttribute("AllowMultiple", includeFile.AllowMultiple);
                        contextManagerWriter.AddAttribute("RequiredContext", includeFile.RequiredContext.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Lists every context symbol and the context types each one supports, summarized by
        /// BuildSupportedContextTypes.
        /// </summary>
        private static void WriteContextManagerSymbols(TestManager.ContextManagerSummaryWriter contextManagerWriter, IContextManager contextManager)
        {
            // The list from DataProviderHelper is used to label symbols, while the symbols
            // themselves are queried with the manager's own GetSupportedContextTypes result.
            var supportedTypes = DataProviderHelper.RetrieveSupportedContextTypes(contextManager);
            var symbols = new List<DataContextSymbol>(contextManager.QueryContextSymbols(contextManager.GetSupportedContextTypes()));

            using (contextManagerWriter.CreateContainerElement("ContextSymbols"))
            {
                contextManagerWriter.AddAttribute("Count", symbols.Count.ToString());

                foreach (var contextSymbol in symbols)
                {
                    contextSymbol.SupportsContextType(DataContextType.ModelBuild);
                    using (contextManagerWriter.CreateContainerElement("ContextSymbol"))
                    {
                        contextManagerWriter.AddAttribute("Name", contextSymbol.Name);
                        contextManagerWriter.AddAttribute("Description", contextSymbol.Description);
                        contextManagerWriter.AddAttribute("IsPath", contextSymbol.IsPath);
                        // The attribute is "All", "None" or a comma-separated list, built against
                        // the helper's supported type list.
                        contextManagerWriter.AddAttribute("SupportedContextTypes", BuildSupportedContextTypes(contextSymbol, supportedTypes));
                    }
                }
            }
        }

        /// <summary>
        /// Summarizes which of the given context types a symbol supports. For example, with types
        /// [A, B, C] and a symbol that supports A and C, the result is "A, C"; all three gives
        /// "All"; none gives "None".
        /// </summary>
        private static string BuildSupportedContextTypes(DataContextSymbol symbol, List<DataContextType> contextTypes)
        {
            // Starts true and is cleared by any unsupported type, so an empty contextTypes list
            // returns "All".
            bool supportsAll = true;
            StringBuilder types = new StringBuilder();
            foreach (var contextType in contextTypes)
            {
                if (symbol.SupportsContextType(contextType))
                {
                    // The separator goes before every name except the first, so the text has no
                    // leading or trailing comma.
                    if (types.Length > 0)
                    {
                        types.Append(", ");
                    }
                    types.Append(contextType.ToString());
                }
                else
                {
                    supportsAll = false;
                }
            }

            // The All check comes first, so a symbol that supports every type never gets a long
            // list.
            if (supportsAll)
            {
                return "All";
            }

            if (types.Length > 0)
            {
                return types.ToString();
            }

            return "None";
        }
        #endregion

        #region Instruction output

        /// <summary>
        /// Sends the instruction to the first writer whose type matches. Each writer returns false
        /// when the as cast gave null, and the &amp;&amp; chain stops at the first writer that
        /// returns true.
        /// </summary>
        private static void WriteInstructionData(TestManager.InstructionSummaryWriter instructionSummaryWriter, OutputScheme scheme, BaseInstruction instruction)
        {
            // Order matters: an object that matches more than one of these types is written only
            // by the first writer that accepts it.
            if (!WriteReportInstructionData(instructionSummaryWriter, scheme, instruction as ReportInstruction) &&
                !WriteCommandInstructionData(instructionSummaryWriter, scheme, instruction as ProcessingCommandInstruction) &&
                !WriteIncludeFileInstructionData(instructionSummaryWriter, scheme, instruction as IncludeFileInstruction))
            {
                // Reached only when none of the three casts succeeded, so the instruction's
                // runtime type name is still recorded.
                WriteUnknownInstructionData(instructionSummaryWriter, scheme, instruction);
            }
        }

        /// <summary>
        /// Writes a ReportInstruction element with the report name, paging options, resolved
        /// delivery definition and data context; returns false only for a null input.
        /// </summary>
        private static bool WriteReportInstructionData(TestManager.InstructionSummaryWriter instructionSummaryWriter, OutputScheme scheme, ReportInstruction reportInstruction)
        {
            if (reportInstruction == null)
                return false;

            using (instructionSummaryWriter.CreateContainerElement("ReportInstruction"))
            {
                // The output report is looked up in the scheme by RunReportId and may be null, in
                // which case the name falls back to "Unknown".
                var outputReport = OutputSchemeBC.GetOutputReportById(scheme, reportInstruction.RunReportId);

                instructionSummaryWriter.AddAttribute("Report", outputReport?.ReportDefinition.Name ?? "Unknown");
                instructionSummaryWriter.AddTrueAttribute("NewOutputStream", reportInstruction.StartNewOutputStream);
                instructionSummaryWriter.AddTrueAttribute("SuppressEmptyPages", reportInstruction.SuppressEmptyPages);
                // ResetPageNumber and ReuseArtifactsIndex are nullable and are written only when
                // set, so their absence in the output means they were not set.
                if (reportInstruction.ResetPageNumber.HasValue)
                    instructionSummaryWriter.AddAttribute("ResetPageNumber", reportInstruction.ResetPageNumber.ToString());
                if (reportInstruction.ReuseArtifactsIndex.HasValue)
                    instructionSummaryWriter.AddAttribute("ReuseArtifactsIndex", reportInstruction.ReuseArtifactsIndex.ToString());

                bool isOutputReportTargetInherited;
                // Resolves the delivery that will apply at run time. The out flag tells whether it
                // comes from the scheme instead of the report, and is written as the Inherited
                // attribute.
                var deliveryDef = DeliveryHelper.GetRuntimeDeliveryDefinition(scheme, outputReport, out isOutputReportTargetInherited);
                WriteDeliveryDefinition(instructionSummaryWriter, deliveryDef, isOutputReportTargetInherited);

                // Written last so that the DataContext element follows DeliveryDefinition inside
                // the instruction element.
                WriteDataContext(instructionSummaryWriter, reportInstruction.CurrentDataSelection);
            }
            return true;
        }

        /// <summary>
        /// Writes a ProcessingCommandInstruction element, using the command's own details when it
        /// can be resolved and the raw ids otherwise; returns false only for a null input.
        /// </summary>
        private static bool WriteCommandInstructionData(TestManager.InstructionSummaryWriter instructionSummaryWriter, OutputScheme scheme, ProcessingCommandInstruction commandInstruction)
        {
            if (commandInstruction == null)
                return false;
            ProcessingCommand command;
            // Any failure while loading the manager or resolving the command is swallowed and
            // treated as an unresolved command, so one bad instruction does not end the summary.
            try
            {
                var contextManager = DataProviderHelper.LoadContextManager(commandInstruction.ContextManagerConnectionString);
                // A manager that fails to load gives null here through the conditional access, not
                // an exception.
                command = contextManager?.GetProcessingCommand(commandInstruction.CommandId);
            }
            catch
            {
                command = null;
            }
            using (instructionSummaryWriter.CreateContainerElement("ProcessingCommandInstruction"))
            {
                if (command != null)
                {
                    instructionSummaryWriter.AddAttribute("Name", command.Name);
                    // Configuration and Settings are written in both branches, through the method
                    // that adds only non-empty values.
                    instructionSummaryWriter.AddNonEmptyAttribute("Configuration", commandInstruction.ConfiguredValue);
                    instructionSummaryWriter.AddNonEmptyAttribute("Settings", commandInstruction.SettingValues);
                    instructionSummaryWriter.AddAttribute("RunningMode", command.RunningMode.ToString());
                    instructionSummaryWriter.AddAttribute("SupportedContextType", command.SupportedContextType.ToString());
                }
                else
                {
                    // Unresolved commands are marked with the name "Unknown" and identified by
                    // command id and by the region taken from the connection string.
                    instructionSummaryWriter.AddAttribute("Name", "Unknown");
                    instructionSummaryWriter.AddAttribute("Id", commandInstruction.CommandId.ToString());
                    instructionSummaryWriter.AddAttribute("ContextManager", DataProviderHelper.GetRegionFromConnectionString(commandInstruction.ContextManagerConnectionString));
                    instructionSummaryWriter.AddNonEmptyAttribute("Configuration", commandInstruction.ConfiguredValue);
                    instructionSummaryWriter.AddNonEmptyAttribute("Settings", commandInstruction.SettingValues);
                }
                WriteDataContext(instructionSummaryWriter, commandInstruction.CurrentDataSelection);
            }
            return true;
        }

        /// <summary>
        /// Writes an IncludeFileInstruction element. The definition is resolved by Id through the
        /// context manager, with a fallback to the instruction's own data; returns false only for a
        /// null input.
        /// </summary>
        private static bool WriteIncludeFileInstructionData(TestManager.InstructionSummaryWriter instructionSummaryWriter, OutputScheme scheme, IncludeFileInstruction fileInstruction)
        {
            if (fileInstruction == null)
                return false;
            IncludeFileDefinition includeFile = null;
            try
            {
                var enumerator = DataProviderHelper.LoadContextManager(fileInstruction.ConnectionString) as IIncludeFileEnumerator;
                if (enumerator != null)
                {
                    // A linear search that stops at the first definition whose Id matches; if
                    // nothing matches, includeFile stays null.
                    foreach (var definition in enumerator.GetIncludeFiles())
                    {
                        if (definition.Id == fileInstruction.IncludeFileId)
                        {
                            includeFile = definition;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached with includeFile null after any exception in the lookup, since the empty
            // catch ignores the failure.
            using (instructionSummaryWriter.CreateContainerElement("IncludeFileInstruction"))
            {
                if (includeFile != null)
                {
                    instructionSummaryWriter.AddAttribute("Name", includeFile.Description);
                    instructionSummaryWriter.AddTrueAttribute("AllowMultiple", includeFile.AllowMultiple);
                    instructionSummaryWriter.AddNonEmptyAttribute("RequiredContext", includeFile.RequiredContext.ToString());
                }
                else
                {
                    // The trailing "*" marks a name that comes from the instruction's stored
                    // description and not from a resolved definition.
                    instructionSummaryWriter.AddAttribute("Name", fileInstruction.Description + "*");
                    instructionSummaryWriter.AddAttribute("Id", fileInstruction.IncludeFileId.ToString());
                    instructionSummaryWriter.AddAttribute("ContextManager", DataProviderHelper.GetRegionFromConnectionString(fileInstruction.ConnectionString));
                }
                // Configuration is written after either branch, so it appears for resolved and
                // unresolved files alike.
                instructionSummaryWriter.AddNonEmptyAttribute("Configuration", fileInstruction.ConfiguredValue);
                WriteDataContext(instructionSummaryWriter, fileInstruction.CurrentDataSelection);
            }
            return true;
        }

        /// <summary>
        /// Records only the runtime type name for instruction types that have no specific writer.
        /// </summary>
        private static void WriteUnknownInstructionData(TestManager.InstructionSummaryWriter instructionSummaryWriter, OutputScheme scheme, BaseInstruction instruction)
        {
            using (instructionSummaryWriter.CreateContainerElement("UnknownInstruction"))
            {
                instructionSummaryWriter.AddAttribute("Type", instruction.GetType().Name);
            }
        }

        /// <summary>
        /// Writes the runtime delivery definition, or TargetType "Unresolved" when none could be
        /// resolved, followed by the target-specific details.
        /// </summary>
        private static void WriteDeliveryDefinition(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef, bool isInherited)
        {
            using (instructionSummaryWriter.CreateContainerElement("DeliveryDefinition"))
            {
                if (deliveryDef == null)
                {
                    instructionSummaryWriter.AddAttribute("TargetType", "Unresolved");
                }
                else
                {
                    instructionSummaryWriter.AddAttribute("TargetType", deliveryDef.TargetType.ToString());
                    // Inherited is written only when a definition exists; the unresolved branch
                    // has just the TargetType attribute.
                    instructionSummaryWriter.AddAttribute("Inherited", isInherited);
                    // GetValueOrDefault turns a missing language id into the type's default value
                    // before the default check; Language is written only for a non-default id, and
                    // the same rule applies to Units below.
                    if (!ReportingLanguageManagerBC.IsDefaultLanguageId(deliveryDef.LanguageId.GetValueOrDefault()))
                        instructionSummaryWriter.AddAttribute("Language", deliveryDef.Language.DisplayName);
                    if (!ReportingUnitSetManagerBC.IsDefaultUnitSetId(deliveryDef.UnitId.GetValueOrDefault()))
                        instructionSummaryWriter.AddAttribute("Units", deliveryDef.Unit.DisplayName);

                    // None and any other value write no target details; the four listed targets
                    // each have their own writer.
                    switch (deliveryDef.TargetType)
                    {
                        case TargetType.Printer:
                            WritePrinterDeliveryTarget(instructionSummaryWriter, deliveryDef);
                            break;
                        case TargetType.File:
                            WriteFileDeliveryTarget(instructionSummaryWriter, deliveryDef);
                            break;
                        case TargetType.EmailAttach:
                            WriteEmailAttachDeliveryTarget(instructionSummaryWriter, deliveryDef);
                            break;
                        case TargetType.EmailBody:
                            WriteEmailBodyDeliveryTarget(instructionSummaryWriter, deliveryDef);
                            break;
                        case TargetType.None:
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Printer details are written as child elements; the page range and printer settings are
        /// optional.
        /// </summary>
        private static void WritePrinterDeliveryTarget(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            instructionSummaryWriter.WriteStringElement("Printer", deliveryDef.PrinterName);
            instructionSummaryWriter.WriteStringElement("ErrorAction", deliveryDef.PrinterErrorAction.ToString());

            if (deliveryDef.PrintPageFrom.HasValue || deliveryDef.PrintPageTo.HasValue)
            {
                // Nullable ToString gives an empty string when unset, so From 3 with no To gives
                // "3-", and no From with To 5 gives "-5".
                var pageRange = $"{deliveryDef.PrintPageFrom.ToString()}-{deliveryDef.PrintPageTo.ToString()}";
                instructionSummaryWriter.WriteStringElement("Pages", pageRange);
            }
            // Printer settings are written only when non-empty.
            instructionSummaryWriter.WriteNonEmptyStringElement("PrinterSettings", deliveryDef.PrinterSettings);
        }
        /// <summary>
        /// Writes the file type, its type-specific options, the exists action, the display path
        /// and, for plain file targets, post-processing options. Also reused for the attachment of
        /// email targets.
        /// </summary>
        private static void WriteFileDeliveryTarget(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            // Written before the HasValue check, so a missing file type appears as an empty
            // attribute.
            instructionSummaryWriter.AddAttribute("FileType", deliveryDef.FileType.ToString());
            var fileType = deliveryDef.FileType;
            if (fileType.HasValue)
            {
                switch (fileType.GetValueOrDefault())
                {
                    case FileType.Pdf:
                        instructionSummaryWriter.AddAttribute("DocumentAuthor", deliveryDef.PdfDocumentAuthor);
                        instructionSummaryWriter.AddAttribute("DocumentCreator", deliveryDef.PdfDocumentCreator);
                        // PDF image compression is written only when it differs from Tiff.
                        if (deliveryDef.ImageCompression != ImageCompression.Tiff)
                            instructionSummaryWriter.AddAttribute("ImageCompression", deliveryDef.ImageCompression.ToString());
                        break;
                    case FileType.Csv:
                        // The delimiter is written through GetCsvDelimiter, so empty and tab
                        // delimiters appear as readable words.
                        instructionSummaryWriter.AddAttribute("Delimiter", GetCsvDelimiter(deliveryDef));
                        instructionSummaryWriter.AddAttribute("LineEnding", deliveryDef.CsvLineEnding.ToString());
                        instructionSummaryWriter.AddAttribute("QuoteMode", deliveryDef.CsvQuoteMode.ToString());
                        break;
                    case FileType.Html:
                        instructionSummaryWriter.AddAttribute("CompressImages", deliveryDef.CompressEtpImages);
                        break;
                }
            }
            instructionSummaryWriter.AddAttribute("ExistsAction", deliveryDef.FileExistsAction.ToString());
            // The path text comes from DeliveryDefinitionBC with its second argument set to true.
            instructionSummaryWriter.WriteStringElement("FilePath", DeliveryDefinitionBC.GetFileDisplayText(deliveryDef, true));
            // Needed because email attachment targets call this method too; post-processing is
            // written only for real file targets, not inside an email's ReportFile element.
            if (deliveryDef.TargetType == TargetType.File)
            {
                WriteFilePostProcessingOptions(instructionSummaryWriter, deliveryDef);
            }
        }

        /// <summary>
        /// An email with an attachment writes addresses, subject, body, the attached report file
        /// inside ReportFile, and any extra attachments, in that order.
        /// </summary>
        private static void WriteEmailAttachDeliveryTarget(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            WriteEmailAddressData(instructionSummaryWriter, deliveryDef);

            using (instructionSummaryWriter.CreateContainerElement("Subject"))
            {
                // A missing allow-edit flag is written as false.
                instructionSummaryWriter.AddAttribute("AllowEdit", deliveryDef.EmailAllowSubjectEdit.GetValueOrDefault(false));
                // Subject and body text are written as element values, not attributes, which suits
                // multi-line text.
                instructionSummaryWriter.AddValue(deliveryDef.EmailSubject);
            }

            using (instructionSummaryWriter.CreateContainerElement("MessageBody"))
            {
                instructionSummaryWriter.AddAttribute("AllowEdit", deliveryDef.EmailAllowBodyEdit.GetValueOrDefault(false));
                instructionSummaryWriter.AddValue(deliveryDef.EmailMessageBody);
            }

            using (instructionSummaryWriter.CreateContainerElement("ReportFile"))
            {
                // The ReportFile container wraps the file description, so its attributes land on
                // ReportFile rather than on the delivery element.
                WriteFileDeliveryTarget(instructionSummaryWriter, deliveryDef);
            }

            WriteAdditionalAttachments(instructionSummaryWriter, deliveryDef);
        }

        /// <summary>
        /// Email body delivery writes addresses, subject and extra attachments, and has no
        /// MessageBody or ReportFile element.
        /// </summary>
        private static void WriteEmailBodyDeliveryTarget(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            WriteEmailAddressData(instructionSummaryWriter, deliveryDef);

            using (instructionSummaryWriter.CreateContainerElement("Subject"))
            {
                instructionSummaryWriter.AddAttribute("AllowEdit", deliveryDef.EmailAllowSubjectEdit.GetValueOrDefault(false));
                instructionSummaryWriter.AddValue(deliveryDef.EmailSubject);
            }

            WriteAdditionalAttachments(instructionSummaryWriter, deliveryDef);
        }

        /// <summary>
        /// Maps the stored delimiter to display text: an empty string becomes "None", the
        /// two-character text backslash-t becomes "Tab", and any other value, including null, is
        /// returned unchanged.
        /// </summary>
        private static string GetCsvDelimiter(DeliveryDefinition deliveryDef)
        {
            string result;
            // The comparison is with the escaped two-character text, not a real tab character,
            // matching how the value is stored in the definition.
            if (deliveryDef.CsvDelimiter == "")
                result = "None";
            else if (deliveryDef.CsvDelimiter == "\\t")
                result = "Tab";
            else
                result = deliveryDef.CsvDelimiter;

            return result;
        }

        /// <summary>
        /// Writes a PostProcessing element only when the file is to be opened with something after
        /// delivery.
        /// </summary>
        private static void WriteFilePostProcessingOptions(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            if (deliveryDef.FileOpenWithType != FileOpenWithType.Nothing)
            {
                using (instructionSummaryWriter.CreateContainerElement("PostProcessing"))
                {
                    instructionSummaryWriter.AddAttribute("OpenWithType", deliveryDef.FileOpenWithType.ToString());
                    instructionSummaryWriter.AddAttribute("RunMode", deliveryDef.FileCommandRunMode.ToString());
                    // A physical program is written by its path, a logical program by name; other
                    // open-with types write only the attributes and command line.
                    if (deliveryDef.FileOpenWithType == FileOpenWithType.PhysicalProgram)
                    {
                        instructionSummaryWriter.WriteStringElement("Program", deliveryDef.FilePhysicalProgram);
                    }
                    else if (deliveryDef.FileOpenWithType == FileOpenWithType.LogicalProgram)
                    {
                        // Falls back to the logical program id's text when the program object is
                        // not loaded.
                        instructionSummaryWriter.WriteStringElement("LogicalProgram", deliveryDef.OutputLogicalProgram?.Name ?? deliveryDef.OutputLogicalProgramId.ToString());
                    }
                    instructionSummaryWriter.WriteNonEmptyStringElement("CommandLine", deliveryDef.FileCommandLine);
                }
            }
        }

        /// <summary>
        /// To and From are always written; CC and ReplyTo are written only when non-empty.
        /// </summary>
        private static void WriteEmailAddressData(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            instructionSummaryWriter.WriteStringElement("To", deliveryDef.EmailTo);
            instructionSummaryWriter.WriteNonEmptyStringElement("CC", deliveryDef.EmailCC);
            instructionSummaryWriter.WriteStringElement("From", deliveryDef.EmailSender);
            instructionSummaryWriter.WriteNonEmptyStringElement("ReplyTo", deliveryDef.EmailReplyTo);
        }

        /// <summary>
        /// Additional attachments are stored as XML text in the definition; null or empty text
        /// writes no AdditionalAttachments element.
        /// </summary>
        private static void WriteAdditionalAttachments(TestManager.InstructionSummaryWriter instructionSummaryWriter, DeliveryDefinition deliveryDef)
        {
            if (!String.IsNullOrEmpty(deliveryDef.AdditionalAttachments))
            {
                // Parsed once into attachment objects, which are then written in stored order.
                var additionalAttachment = DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDef.AdditionalAttachments);
                using (instructionSummaryWriter.CreateContainerElement("AdditionalAttachments"))
                {
                    foreach (var additionalAttach in additionalAttachment)
                    {
                        using (instructionSummaryWriter.CreateContainerElement("Attachment"))
                        {
                            instructionSummaryWriter.AddAttribute("Path", additionalAttach.Path);
                            instructionSummaryWriter.AddAttribute("PromptAtRuntime", additionalAttach.PromptForAttachments);
                            // The missing-attachment action is written only for attachments that
                            // are not prompted at run time, since prompted ones are chosen when
                            // the report runs.
                            if (!additionalAttach.PromptForAttachments)
                                instructionSummaryWriter.AddAttribute("MissingAttachmentAction", additionalAttach.MissingAttachmentAction.ToString());
                        }
                    }
                }
            }
        }
        #endregion
        #region DataContext output

        /// <summary>
        /// Writes the context parts under a DataContext element: the first part as Primary and each
        /// later one as Secondary. For example, three parts give Primary, Secondary, Secondary. A
        /// null collection gives an empty DataContext element.
        /// </summary>
        private static void WriteDataContext(TestManager.InstructionSummaryWriter instructionSummaryWriter, ReadOnlyCollection<DataContextPart> contextParts)
        {
            using (instructionSummaryWriter.CreateContainerElement("DataContext"))
            {
                if (contextParts != null)
                {
                    var elementName = "Primary";
                    foreach (var partDataContext in contextParts)
                    {
                        using (instructionSummaryWriter.CreateContainerElement(elementName))
                        {
                            instructionSummaryWriter.AddAttribute("Type", partDataContext.ContextType.ToString());
                            // The same ContextValue is labelled Id or Reference depending on the
                            // part's value type, so the output shows how the value is meant to be
                            // read.
                            if (partDataContext.ValueType == DataContextValueType.Id)
                            {
                                instructionSummaryWriter.AddAttribute("Id", partDataContext.ContextValue);
                            }
                            else
                            {
                                instructionSummaryWriter.AddAttribute("Reference", partDataContext.ContextValue);
                            }
                            // Parent and application data are reported only as present or absent,
                            // not by their contents.
                            instructionSummaryWriter.AddTrueAttribute("HasParent", partDataContext.Parent != null);
                            instructionSummaryWriter.AddTrueAttribute("HasAppData", partDataContext.ApplicationData != null);
                            instructionSummaryWriter.AddNonEmptyAttribute("ContextManager", partDataContext.ContextManagerTypeName);
                            instructionSummaryWriter.AddNonEmptyAttribute("ResolvedFrom", partDataContext.ContextManagerResolvedFrom);
                            instructionSummaryWriter.AddNonEmptyAttribute("PreferredAdaptor", partDataContext.PreferredAdaptor);
                        }
                        // Set after the first part is written, so every later part uses Secondary.
                        elementName = "Secondary";
                    }
                }
            }
        }
        #endregion

        #region Image output
        /// <summary>
        /// Renders a page drawing to a PNG file whose path comes from the writer, and returns just
        /// the file name for the page's test data.
        /// </summary>
        private static string CreatePageImage(TestManager.OutputSummaryWriter resultWriter, Drawing drawing)
        {
            // The drawing is placed on a DrawingVisual because the conversion helper below takes a
            // visual; closing the render context ends the drawing.
            var drawingVisual = new DrawingVisual();
            using (var context = drawingVisual.RenderOpen())
            {
                context.DrawDrawing(drawing);
            }

            // 96 is the device-independent pixel density, so the default gives one image pixel per
            // drawing unit; high-res mode renders at 300.
            var dpiScale = 96d;
            if (resultWriter.Operation.HiResPageImages)
            {
                dpiScale = 300d;
            }

            // Width and height in pixels scale the drawing bounds by dpi over 96, cut off toward
            // zero. For example, bounds of 816 x 1056 at 300 give 2550 x 3300, and at 96 stay 816
            // x 1056.
            var imageWidth = (int)((drawing.Bounds.Width * dpiScale) / 96d);
            var imageHeight = (int)((drawing.Bounds.Height * dpiScale) / 96d);

            var bitmap = new System.Drawing.Bitmap(imageWidth, imageHeight);

            using (var gdiContext = System.Drawing.Graphics.FromImage(bitmap))
            {
                // Cleared to transparent so areas the drawing does not cover stay see-through in
                // the PNG.
                gdiContext.Clear(System.Drawing.Color.Transparent);

                // The visual is turned into a GDI bitmap at the same pixel size and dpi, and drawn
                // onto the target to fill its whole area.
                using (var gdiBitmap = CustomReportItemHelper.ConvertVisualToGdiBitmap(drawingVisual, imageWidth, imageHeight, dpiScale, dpiScale))
                    gdiContext.DrawImage(gdiBitmap, 0, 0, bitmap.Width, bitmap.Height);
            }

            // The writer supplies the path for each page; the file is saved before the bitmap is
            // released.
            var imageFilePath = resultWriter.MakePageFilePath();
            bitmap.Save(imageFilePath, ImageFormat.Png);
            bitmap.Dispose();

            // Only the name is returned, without the directory, for WriteTestData.
            return Path.GetFileName(imageFilePath);
        }
        #endregion

        #region Report engine error output

        /// <summary>
        /// Parses the rendering error message into one Report element per report block, each
        /// holding its severity and message lines as Error elements.
        /// </summary>
        private static void WriteReportEngineErrorSummary(ITestInstrumentationWriter instrumentationSummaryWriter, PageRendering pageRendering)
        {
            using (instrumentationSummaryWriter.CreateContainerElement("ReportEngineErrors"))
            {
                // A null, empty or whitespace message still leaves an empty ReportEngineErrors
                // element.
                if (!String.IsNullOrWhiteSpace(pageRendering.ErrorMessage))
                {
                    // Matches a block made of a report name line ending in ":", one or more
                    // "Severity: N - text" lines, then a blank line or the end of the text. For
                    // example, "Sales:\r\nSeverity: 2 - Missing field\r\nSeverity: 1 -
                    // Slow\r\n\r\n" gives the name "Sales", severities "2" and "1", and messages
                    // "Missing field" and "Slow". Lines must end in CRLF to match.
                    var matches = System.Text.RegularExpressions.Regex.Matches(pageRendering.ErrorMessage, "(?<=^|\\r\\n)([^\\r\\n]+):\\r\\n(Severity: ([0-9]+) - (.+)\\r\\n)+(\\r\\n|$)");
                    foreach (System.Text.RegularExpressions.Match match in matches)
                    {
                        // Group 1 holds the report name; blocks whose name is only whitespace are
                        // skipped.
                        if (match.Success && match.Groups[1].Success)
                        {
                            var reportName = match.Groups[1].Value;
                            if (!String.IsNullOrWhiteSpace(reportName))
                            {
                                using (instrumentationSummaryWriter.CreateContainerElement("Report"))
                                {
                                    instrumentationSummaryWriter.AddAttribute("Name", reportName);
                                    // Groups 3 and 4 sit in the same repeated group, so their
                                    // captures line up by index, one pair for each severity line
                                    // of the block.
                                    var severityGroup = match.Groups[3];
                                    var messageGroup = match.Groups[4];
                                    if (severityGroup != null && messageGroup != null && severityGroup.Success && messageGroup.Success)
                                    {
                                        var captureCount = severityGroup.Captures.Count;
                                        for (int captureIndex = 0; captureIndex < captureCount; captureIndex++)
                                        {
                                            // A pair is written only when the severity parses as
                                            // an integer and the message is not blank; other pairs
                                            // are skipped without a trace.
                                            if (Int32.TryParse(severityGroup.Captures[captureIndex].Value, out var messageSeverity) && !String.IsNullOrWhiteSpace(messageGroup.Captures[captureIndex].Value))
                                            {
                                                using (instrumentationSummaryWriter.CreateContainerElement("Error"))
                                                {
                                                    instrumentationSummaryWriter.AddAttribute("Severity", messageSeverity.ToString());
                                                    // In element mode the message is the element's text;
                                                    // otherwise it is written as a Message attribute.
                                                    if (instrumentationSummaryWriter.InElementMode)
                                                    {
                                                        instrumentationSummaryWriter.AddValue(messageGroup.Captures[captureIndex].Value);
                                                    }
                                                    else
                                                    {
                                                        instrumentationSummaryWriter.AddAttribute("Message", messageGroup.Captures[captureIndex].Value);
                                                    }
                                                }
                                            }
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
        
        /// <summary>
        /// Resolved once, when the class is first initialized, and compared with each result set
        /// category so that uncategorized sets get an empty Category attribute.
        /// </summary>
        private static readonly string _noCategoryName = EngineResourceHelper.GetResourceString("DataSet_NoCategory");
    }
}
