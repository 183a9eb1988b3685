/*
 * Runs a packaged report scheme for one delivery: it renders each report instruction, merges the
 * outputs into their target files, and keeps the running state that links reports together. A
 * caller first calls BeginDelivery to load and notify the data providers and reset the page
 * counter and error log. ProcessInstructions then walks the instructions in order: it renders
 * reports, runs processing commands, gathers runtime symbols and makes a second pass to resolve
 * delivery fields that are still open. The caller groups the resulting streams, after which
 * AllocateFileNames names each file group, DeliverOutput writes the files and EndDelivery notifies
 * the providers and deletes temporary files. The symbol values, used file names and delivery id
 * are kept between deliveries, so names and symbols stay consistent across a sequence of partial
 * deliveries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Core.Render;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// This processor is stateful and inteded to process a single delivery or a sequence of partial deliveries.
    /// </summary>
    public sealed class PackagedDeliveryProcessor
    {
        // Delegate for runtime delivery target resolution.
        private delegate PackagedDeliveryTarget GetRuntimeDeliveryTarget(
            PackagedScheme scheme, 
            PackagedOutputReport report,
            out bool wasInherited);

        /// <summary>
        /// Represents the maximum error level that will be used for warnings.
        /// Any error logged with a higher level will be considered an error.
        /// </summary>
        private const Int32 _maximumWarningErrorLevel = 4;

        /// <summary>
        /// Identifying key for all log entries for this processing instance.
        /// </summary>
        private readonly Guid _jobId;

        /// <summary>
        /// Scheme being processed; used to look up output reports by id, and its name and
        /// description become the PDF document metadata.
        /// </summary>
        private readonly PackagedScheme _scheme;

        /// <summary>
        /// Job-level inputs: per-output-report parameter values, report settings and CRI settings,
        /// plus the watermark, the job id and the OverwriteOutput flag that controls file name
        /// prefixing.
        /// </summary>
        private readonly PackagedSchemeJob _schemeJob;

        private readonly EngineContextSelector _contextSelector;

        /// <summary>
        /// Ordered instruction list; a report's position in it is passed on as the stream's
        /// sequence and is also where the search for its include-file instructions begins.
        /// </summary>
        private readonly List<BaseInstruction> _instructions;
        /// <summary>
        /// Runtime symbols from every report processed so far, keyed by symbol name; a later report
        /// overwrites an earlier value with the same key, and the whole set feeds symbol resolution
        /// and the second mapping pass.
        /// </summary>
        private readonly Dictionary<String, RuntimeSymbol> _runtimeSymbolValues;
        /// <summary>
        /// The same dictionary instance is assigned to every report's SchemeValues, so all reports
        /// in this processor see one shared collection; this class never adds entries itself.
        /// </summary>
        private readonly Dictionary<String, Object?> _schemeNamedValues;
        /// <summary>
        /// Temporary files to delete in CleanUpTemporaryFiles, keyed by the upper-invariant path so
        /// that registration and removal ignore case, with the original path kept as the value for
        /// deletion.
        /// </summary>
        private readonly Dictionary<String, String> _filesToCleanUp;

        // Delegate to determine which delivery target will be used at runtime.
        private readonly GetRuntimeDeliveryTarget _getRuntimeDeliveryTarget;

        /// <summary>
        /// All file checks, reads, writes, copies and deletes go through this handler, and it also
        /// supplies the existence check passed to include-file resolution.
        /// </summary>
        private readonly IFileHandler _fileHandler;

        // A unique Id value for this processing instance. Used as a prefix when generating unique file names.
        private readonly Guid _deliveryId;

        // Date/Time stamp value for this processing instance. Used when generating unique file names of form FileNameDate.
        private readonly DateTime _dateTimeStamp;

        // Collection of file names that have already been used by this processing instance.
        private readonly HashSet<String> _usedFileNames;

        // Collection of file names that have been created by this processing instance.
        private readonly List<String> _outputFileNames;

        // A running value for page number itervation for reports that do not configure a report-specific start value.
        private Int32 _currentPageNumber;

        // A collection of log entries accumulated by completed report processings.
        private readonly List<String> _accumulatedErrors;

        // The maximum severity value for error items that were accumulated.
        private Int32 _maxErrorSeverity;

        // Data providers that have been referenced through 'Run Command' instructions by this processor.
        // Contexts must be notified afterwards that their scheme processing has finshed.
        private readonly List<IOutputDataProvider> _referencedDataProviders;

        // Proxy to database appropriate for the scheme being processed.
        private readonly ISchemeDataConnector<PackagedScheme, PackagedOutputReport, PackagedDeliveryTarget> _schemeConnector;

        /// <summary>
        /// Creates a new instance of the PackagedDeliveryProcessor for processing a package scheme.
        /// </summary>
        public PackagedDeliveryProcessor(
            PackagedScheme scheme, 
            PackagedSchemeJob schemeJob, 
            EngineContextSelector contextSelector,
            List<BaseInstruction> instructions, 
            IFileHandler fileHandler)
        {
            // The job id is copied out so that every data provider notification in BeginDelivery
            // and EndDelivery uses the same key.
            _jobId = schemeJob.JobId;
            _scheme = scheme;
            _schemeJob = schemeJob;
            _contextSelector = contextSelector;
            _instructions = instructions;
            _runtimeSymbolValues = new Dictionary<String, RuntimeSymbol>();
            _schemeNamedValues = new Dictionary<String, Object?>();
            _fileHandler = fileHandler;
            // Binds the generic helper to the packaged types; ProcessReport calls it once per
            // report to get the effective delivery target and to learn whether that target was
            // inherited.
            _getRuntimeDeliveryTarget = DeliveryDefinitionHelper.GetRuntimeDeliveryDefinition<PackagedScheme, PackagedOutputReport, PackagedDeliveryTarget>;

            // A new id per instance; it prefixes every temporary file name and, when
            // OverwriteOutput is false, every final file name, so outputs from different
            // processors cannot share a name.
            _deliveryId = System.Guid.NewGuid();

            // Captured once, so every date-suffixed or date-time-suffixed file name from this
            // instance carries the same stamp even if processing runs across midnight.
            _dateTimeStamp = DateTime.Now;

            _usedFileNames = new HashSet<String>();
            _outputFileNames = new List<String>();
            _filesToCleanUp = new Dictionary<String, String>();

            // Page numbering starts at 1; BeginDelivery resets it again, and ProcessReport moves
            // it forward after each report.
            _currentPageNumber = 1;

            _accumulatedErrors = new List<String>();

            _referencedDataProviders = new List<IOutputDataProvider>();

            // A direct cast, so construction throws InvalidCastException if the current connector
            // does not implement the packaged scheme connector interface.
            _schemeConnector = (ISchemeDataConnector<PackagedScheme, PackagedOutputReport, PackagedDeliveryTarget>)Connector.Current;
        }

        /// <summary>
        /// File names that have been generated through file delivery targets.
        /// </summary>
        public IReadOnlyList<String> OutputFileNames
        {
            get { return _outputFileNames; }
        }

        /// <summary>
        /// A listing of all error messages that were logged during report processing.
        /// </summary>
        public IReadOnlyList<String> AccumulatedErrors
        {
            get { return _accumulatedErrors; }
        }

        /// <summary>
        /// The max value of all error 'Severity' values of all error messages that were logged during report processing.
        /// </summary>
        public Int32 MaxErrorSeverity
        {
            get { return _maxErrorSeverity; }
        }

        /// <summary>
        /// Initializes processing for a delivery, determining all runtime data providers to be used during instruction processing.
        /// </summary>
        public OperationResult BeginDelivery()
        {
            // Create all runtime data providers defined in the context selector.
            var referencedDataProviders = new List<IOutputDataProvider>();
            // Providers are loaded first and notified only afterwards, so a load failure stops the
            // method before any provider has received BeforeProcessScheme.
            foreach (String providerKey in _contextSelector.DataProviderConnections)
            {
                IOutputDataProvider? dataProvider;
                try
                {
                    dataProvider = DataProviderHelper.LoadDataProvider(providerKey);
                }
                catch (Exception ex)
                {
                    dataProvider = null;
                    Connector.LogException(ex);

                    // Returning early means nothing is added to _referencedDataProviders and the
                    // page counter and error log are not reset.
                    return OperationResult.CreateFailedResult(ex.Message);
                }

                // A key that loads no provider is skipped quietly rather than treated as a
                // failure.
                if (dataProvider != null)
                {
                    referencedDataProviders.Add(dataProvider);
                }
            }

            // Notify all data providers that scheme processing is beginning.
            foreach (IOutputDataProvider dataProvider in referencedDataProviders)
            {
                try
                {
                    // A provider is registered only after BeforeProcessScheme succeeds; if one
                    // fails, the providers already registered stay in the list, so EndDelivery
                    // still sends AfterProcessScheme to them but not to the failing one.
                    dataProvider.BeforeProcessScheme(_jobId);
                }
                catch (Exception e)
                {
                    Connector.LogException(e);
                    
                    return OperationResult.CreateFailedResult(e.Message);
                }

                _referencedDataProviders.Add(dataProvider);
            }

            // These resets mean BeginDelivery must come before ProcessInstructions for each
            // delivery, or page numbers and errors carry over; symbols, used file names and
            // clean-up entries are not reset here.
            _currentPageNumber = 1;
            _accumulatedErrors.Clear();
            _maxErrorSeverity = 0;

            return OperationResult.CreateOkResult();
        }

        /// <summary>
        /// Completes processing of the delivery by cleaning up temporary files and notifying runtime data
        /// providers that the scheme processing is complete.
        /// </summary>
        public OperationResult EndDelivery()
        {
            // Notify all referenced context managers that scheme processing has ended.
            // Start with last-added contexts and work back task all referenced contexts.
            String? failureMessage = null;
            if (_referencedDataProviders.Count > 0)
            {
                // Providers are notified in reverse order of registration. A failing provider is
                // logged, the remaining providers are still notified, and the first failure is
                // reported after clean-up.
                for (Int32 i = _referencedDataProviders.Count - 1; i >= 0; i--)
                {
                    IOutputDataProvider dataProvider = _referencedDataProviders[i];
                    try
                    {
                        dataProvider.AfterProcessScheme(_jobId);
                    }
                    catch (Exception e)
                    {
                        Connector.LogException(e);

                        failureMessage ??= e.Message;
                    }

                }
                // Clearing the list means a second call to EndDelivery does not notify the same
                // providers again.
                _referencedDataProviders.Clear();
            }

            // Clean-up runs even when a provider has failed, so temporary files are removed before
            // the failure is reported.
            CleanUpTemporaryFiles();

            if (failureMessage != null)
            {
                return OperationResult.CreateFailedResult(failureMessage);
            }

            return OperationResult.CreateOkResult();
        }

        /// <summary>
        /// Processes every defined instruction in order.
        /// </summary>
        public List<PackagedOutputStream> ProcessInstructions()
        {
            // Set when any stream still has open delivery fields after its own resolution; this
            // turns on the second pass below for every stream, not just the ones that are
            // unresolved.
            var unresolvedSymbols = false;
            var outputStreams = new List<PackagedOutputStream>();
            for (var i = 0; i < _instructions.Count; i++)
            {
                BaseInstruction instruction = _instructions[i];
                if (instruction is ReportInstruction reportInstruction)
                {
                    // Include-file instructions belong to the nearest report instruction before
                    // them; for example, with Report, Include, Command, Include, Report, the first
                    // report receives both includes.
                    IList<IncludeFileInstruction> associatedInclusions = GetAssociatedIncludedFiles(i);
                    var outputStream = ProcessReport(reportInstruction, i, associatedInclusions);
                    if (outputStream != null)
                    {
                        // A report whose output report or template cannot be found throws through
                        // AbortProcessing instead of returning null, so a null stream here is not
                        // an expected result of a missing report.
                        if (outputStream.UnresolvedFields != DeliveryFieldSet.None)
                        {
                            unresolvedSymbols = true;
                        }

                        outputStreams.Add(outputStream);
                    }
                }
                else if (instruction is IncludeFileInstruction)
                {
                    // Skip this instruction because it was processed during its ownering report instruction.
                    continue;
                }
                else if (instruction is ProcessingCommandInstruction processCommandInstruction)
                {
                    // Commands run at their place in the sequence, so they can change data that
                    // later reports read but not reports already rendered.
                    ExecuteProcessingCommand(processCommandInstruction);
                }
            }

            // The second pass runs after all reports, so each mapper sees the symbols from every
            // report rather than only the reports that came earlier; both mappers are created
            // lazily and shared by all streams of their kind.
            DeliverySymbolMapping<PackagedOutputReport, PackagedDeliveryTarget>? inheritedSymbolMapper1 = null;
            DeliverySymbolMapping<PackagedOutputReport, PackagedDeliveryTarget>? resettingSymbolMapper2 = null;
            foreach (var processedStream in outputStreams)
            {
                // When no stream was left unresolved, this loop does nothing and the streams are
                // returned unchanged.
                if (unresolvedSymbols)
                {
                    DeliverySymbolMapping<PackagedOutputReport, PackagedDeliveryTarget> deliverySymbolMapper;
                    if (processedStream.IsDeliveryDefinitionInherited)
                    {
                        if (inheritedSymbolMapper1 == null)
                        {
                            // Inherited targets are mapped against the full accumulated runtime
                            // symbol set, matching the way ProcessReport skips runtime symbols for
                            // them during first-pass resolution.
                            inheritedSymbolMapper1 = new DeliverySymbolMapping<PackagedOutputReport, PackagedDeliveryTarget>(_runtimeSymbolValues);
                        }

                        deliverySymbolMapper = inheritedSymbolMapper1;
                    }
                    else
                    {
                        if (resettingSymbolMapper2 == null)
                        {
                            // Targets that are not inherited get a mapper with no runtime symbols,
                            // because their runtime symbols were already applied in ProcessReport.
                            resettingSymbolMapper2 = new DeliverySymbolMapping<PackagedOutputReport, PackagedDeliveryTarget>(runtimeSymbols: null);
                        }

                        deliverySymbolMapper = resettingSymbolMapper2;
                    }

                    // Only the fields that are still unresolved are passed in, and the fields
                    // still open afterwards are written back so later consumers can see what
                    // remains.
                    DeliveryFieldSet remainingFields = DeliveryDefinitionHelper.UpdateDeliveryFields(processedStream.OutputConfiguration, processedStream.UnresolvedFields, deliverySymbolMapper);
                    processedStream.UnresolvedFields = remainingFields;
                }
            }

            return outputStreams;
        }

        /// <summary>
        /// Determines the file name for each processed report file.
        /// </summary>
        public void AllocateFileNames(IList<PackagedOutputStreamGroup> groupedStreams)
        {
            // Ensure the grouped streams are ordered by the key definition's first report instruction position.
            if (groupedStreams == null)
            {
                // Abort...
                AbortProcessing("PackagedDeliveryProcessor_MissingStreamGroupsError");
            }

            // Groups are named in order of their first report instruction, which keeps
            // sequence-number suffixes and (1), (2) duplicate suffixes in the same order as the
            // scheme.
            var orderedStreamGroups = CollectionHelper.EnsureSorted(groupedStreams, PackagedOutputStreamGroup.CompareByFirstInstructionIndex);
            foreach (var streamGroup in orderedStreamGroups)
            {
                // Only file targets are allowed here; every other target type, and a group with no
                // key definition, aborts the whole delivery.
                if (streamGroup.KeyDeliveryDefinition?.TargetType == TargetType.File)
                {
                    // Fails only when the definition has no file name; the group then aborts with
                    // that name in the message.
                    if (TryGenerateFileName(streamGroup.KeyDeliveryDefinition, out String fileName))
                    {
                        streamGroup.OutputFilePath = fileName;
                    }
                    else
                    {
                        // Abort...
                        AbortProcessing("PackagedDeliveryProcessor_BlobNameGenerationErrorFormat", streamGroup.KeyDeliveryDefinition?.FileName);
                    }
                }
                else
                {
                    // Abort - Unexpected TargetType...
                    AbortProcessing("PackagedDeliveryProcessor_NonFileOutputError");
                }
            }
        }

        /// <summary>
        /// Delivers all outputs to the appropriate targets and clean up any temporary files.
        /// </summary>
        public void DeliverOutput(IEnumerable<PackagedOutputStreamGroup> outputStreamGroups)
        {
            // Order grouped stream by latest instruction index.
            var streamGroupList = outputStreamGroups.ToList();
            // Groups are written in order of their last report instruction, so a group that
            // finishes earlier in the scheme is written to disk first.
            var orderedStreamGroups = CollectionHelper.EnsureSorted(streamGroupList, PackagedOutputStreamGroup.CompareByLastInstructionIndex);
            foreach (var streamGroup in orderedStreamGroups)
            {
                // Unlike AllocateFileNames, groups with other target types are skipped here
                // without error.
                if (streamGroup.KeyDeliveryDefinition?.TargetType == TargetType.File)
                {
                    DeliverFileStream(streamGroup);
                }
            }
        }

        /// <summary>
        /// Deliver all output streams belonging to a file target. This handles file creation and appending.
        /// </summary>
        private void DeliverFileStream(PackagedOutputStreamGroup fileStreamGroup)
        {
            // A single HTML stream is still allowed; only a group of two or more HTML streams
            // aborts.
            if (fileStreamGroup.OutputStreams.Count > 1)
            {
                // More than one stream is being 'merged'. HTML output cannot be merged because each report
                // stream returns a complete HTML output file rather than just a portion of the continues HTML structure.
                if (fileStreamGroup.KeyDeliveryDefinition.FileType.GetValueOrDefault() == FileType.Html)
                {
                    // Abort - unable to merge the multiple HTML files into a single HTML file.
                    AbortProcessing("PackagedDeliveryProcessor_Html_CannotAppendError");
                }
            }
 
            // Previous files might be appended, otherwise abort when 'Fail' is configured for target.
            if (fileStreamGroup.KeyDeliveryDefinition?.FileExistsAction == FileExistsAction.FailTheProcessingOfTheReport)
            {
                // This check runs before anything is written, so a Fail setting never leaves a
                // partly assembled file behind.
                if (_fileHandler.Exists(fileStreamGroup.OutputFilePath))
                {
                    // Abort...
                    AbortProcessing("RDLEngine_OneFileStreamGen_FileExists", fileStreamGroup.OutputFilePath);
                }
            }

            // Deliver the file
            AssembleOutputFile(fileStreamGroup.OutputFilePath, fileStreamGroup);
        }

        /// <summary>
        /// Transforms the file streams generated from each report processing (all of whom are residing as temporary files)
        /// into the final form of the requested output file. In multi-report outputs this could require many stream outputs.
        /// </summary>
        /// <param name="outputFileName"></param>
        /// <param name="streamGroup"></param>
        private void AssembleOutputFile(String outputFileName, PackagedOutputStreamGroup streamGroup)
        {
            // Appending is used only when AppendTheNewData is configured; every other setting
            // passes false to the appender.
            var appendData = streamGroup.KeyDeliveryDefinition?.FileExistsAction == FileExistsAction.AppendTheNewData;
            // A definition with no file type is treated as PDF, matching the default used by
            // ProcessReport and RetrieveFileExtention.
            switch (streamGroup.KeyDeliveryDefinition?.FileType ?? FileType.Pdf)
            {
                case FileType.Pdf:
                    // Combine all PDF streams into a single PDF document.
                    AssemblePdfFile(outputFileName, streamGroup);
                    break;
                case FileType.Html:
                    // Cannot directly merge HTML files for successive reports.
                    // The current implementation exports a complete HTML file, not just a portion of the HTML markup.
                    if (TryCopySingleFile(streamGroup, outputFileName))
                    {
                        // Move any encoded images into new separate files and update link in HTML.
                        var htmlContent = _fileHandler.ReadAllText(outputFileName);
                        // StripMetadata returns the content without the metadata and lists the
                        // external images it found; at least one image adds a warning at the
                        // highest warning level instead of failing.
                        var content = StringMultivalueHelper.StripMetadata(htmlContent, out var externalImages);
                        if (externalImages.Count > 0)
                        {
                            AddWarningToReportLog(_maximumWarningErrorLevel, "PackagedDeliveryProcessor_HtmlImagesWarning");
                        }
                        // The stripped content overwrites the copied file in place, so the final
                        // HTML file holds the cleaned markup.
                        _fileHandler.WriteAllText(outputFileName, content);
                    }
                    else
                    {
                        // Append files as-needd. Note this will abort if there is more than one stream.
                        var temporaryFilePaths = GetTemporaryFilePaths(streamGroup);
                        FileAppender.AppendFiles(outputFileName, OutputPresentationType.HTML, appendData, temporaryFilePaths, _fileHandler);
                    }
                    break;
                case FileType.Xml:
                    if (!TryCopySingleFile(streamGroup, outputFileName))
                    {
                        // Append files as-needd. Note this will abort if there is more than one stream.
                        var temporaryFilePaths = GetTemporaryFilePaths(streamGroup);
                        FileAppender.AppendFiles(outputFileName, OutputPresentationType.XML, appendData, temporaryFilePaths, _fileHandler);
                    }
                    break;
                case FileType.Csv:
                    if (!TryCopySingleFile(streamGroup, outputFileName))
                    {
                        // Append CSV files as-needd. Note this will abort if there is more than one stream.
                        var temporaryFilePaths = GetTemporaryFilePaths(streamGroup);
                        FileAppender.AppendFiles(outputFileName, OutputPresentationType.CSV, appendData, temporaryFilePaths, _fileHandler);
                    }
                    break;
                case FileType.Etp:
                    // Append each successive report's pages into a single file.
                    AssembleEtpFile(outputFileName, streamGroup);
                    break;
                case FileType.Dxf:
                case FileType.Autodesk:
                    // Abort - no support for Autodesk output.
                    AbortProcessing("PackagedDeliveryProcessor_DxfOutputError");
                    break;
                case FileType.Xlsx:
                    // Abort - no support for XLSX output.
                    AbortProcessing("PackagedDeliveryProcessor_XlsxOutputError");
                    break;
                default:
                    break;
            }

            // During processing the file has been persisted.
            _outputFileNames.Add(outputFileName);
        }

        private void AssemblePdfFile(String targetFileName, PackagedOutputStreamGroup streamGroup)
        {
            // The page sets of every stream in the group go into one collection in group order, so
            // they render as one document.
            var pagesCollection = new List<Pages>(streamGroup.OutputStreams.Count);
            Report? firstReport = null;
            foreach (var processedStream in streamGroup.OutputStreams)
            {
                if (processedStream.ProcessedPageSets.Count > 0)
                {
                    if (firstReport == null)
                    {
                        // The first report that produced page sets supplies the rendering context
                        // for the whole merged document; streams with no page sets add nothing.
                        firstReport = processedStream.ProcessedPageSets[0].Report;
                    }
                    pagesCollection.AddRange(processedStream.ProcessedPageSets);
                }
            }

            var deliveryDefinition = streamGroup.KeyDeliveryDefinition;
            // Used when the definition sets no compression; otherwise DeliveryConstants converts
            // the configured compression setting into a quality level.
            var imageCompressionLevel = 100;   // Best quality.
            if (deliveryDefinition.ImageCompression != null)
            {
                imageCompressionLevel = DeliveryConstants.GetImageQualityLevel(deliveryDefinition.ImageCompression.Value);
            }
            // A fresh PDF is written when overwriting is configured or the target is missing; in
            // every other case the pages are appended to the existing file.
            if (deliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile ||
                _fileHandler.Exists(targetFileName) == false) // If file doesn't exist, it should be saved regardless of the chosen method
            {
                using (var exportStream = _fileHandler.GetStreamGenerator(targetFileName, true, null))
                {
                    Report.RunRenderPdfPages(firstReport,
                                             _scheme.Name,
                                             _scheme.Description,
                                             exportStream,
                                             pagesCollection,
                                             0,
                                             0,
                                             imageCompressionLevel,
                                             deliveryDefinition.PdfDocumentAuthor,
                                             deliveryDefinition.PdfDocumentCreator,
                                             _schemeJob.Watermark);
                }
            }
            else
            {
                // Takes the target path rather than a stream, so the existing file is read and
                // extended by the report renderer itself.
                Report.RunAppendRenderPdfPages(firstReport,
                                               _scheme.Name,
                                               _scheme.Description,
                                               targetFileName,
                                               pagesCollection,
                                               0,
                                               0,
                                               imageCompressionLevel,
                                               deliveryDefinition.PdfDocumentAuthor,
                                               deliveryDefinition.PdfDocumentCreator,
                                               _schemeJob.Watermark);
            }
        }

        private void AssembleEtpFile(String targetFileName, PackagedOutputStreamGroup streamGroup)
        {
            // Same gathering as for PDF, except that imported pages from include files are left
            // out, because include files are only processed for PDF output.
            var pagesCollection = new List<Pages>(streamGroup.OutputStreams.Count);
            Report? firstReport = null;
            foreach (var processedStream in streamGroup.OutputStreams)
            {
                if (processedStream.ProcessedPageSets.Count > 0)
                {
                    if (firstReport == null)
                    {
                        firstReport = processedStream.ProcessedPageSets[0].Report;
                    }
                    foreach (var pageSet in processedStream.ProcessedPageSets)
                    {
                        // Exclude user imported pages.
                        if (pageSet.IsImported == false)
                        {
                            pagesCollection.Add(pageSet);
                        }
                    }
                }
            }

            // No report output means there are no pages to merge.
            if (firstReport != null)
            {
                // Overwrite or a missing target produces a new ETP file; otherwise the new pages
                // are merged with the pages of the existing file.
                var deliveryDefinition = streamGroup.KeyDeliveryDefinition;
                if (deliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile ||
                    _fileHandler.Exists(targetFileName) == false) // If file doesn't exist, it should be saved regardless of the chosen method
                {
                    using (var exportStream = _fileHandler.GetStreamGenerator(targetFileName, true, null))
                    {
                        // Both branches build the same ETP presentation parameters, with the job
                        // watermark and the target's image compression flag.
                        var presentationParameters = new OutputPresentationParameters(OutputPresentationType.ETP, deliveryDefinition.TargetType, String.Empty);
                        presentationParameters.Watermark = _schemeJob.Watermark;
                        presentationParameters.CompressEtpImages = deliveryDefinition.CompressEtpImages;
                        firstReport.RunRenderEtpPages(exportStream, pagesCollection, presentationParameters);
                    }
                }
                else
                {
                    // The merged output goes to a separate temporary file, because the existing
                    // target stays open for reading through ReaderEtp while rendering; the
                    // temporary file then replaces the target.
                    var temporaryFileName = GenerateTempFileName(streamGroup.KeyDeliveryDefinition);
                    // Registered for deletion at EndDelivery, since only its copy at the target
                    // path is kept.
                    AddFileToCleanUp(temporaryFileName);

                    using (var exportStream = _fileHandler.GetStreamGenerator(temporaryFileName, true, null))
                    {
                        var presentationParameters = new OutputPresentationParameters(OutputPresentationType.ETP, deliveryDefinition.TargetType, String.Empty);
                        presentationParameters.Watermark = _schemeJob.Watermark;
                        presentationParameters.CompressEtpImages = deliveryDefinition.CompressEtpImages;
                        using (var etpReader = new ReaderEtp(targetFileName))
                        {
                            firstReport.RunRenderAppendEtpPages(exportStream, etpReader, pagesCollection, presentationParameters);
                        }
                    }

                    // The copy runs after both the reader and the writer are disposed, so the
                    // target is no longer open when it is replaced.
                    _fileHandler.CopyToTarget(temporaryFileName, targetFileName, true);
                }
            }
        }

        private static String[] GetTemporaryFilePaths(PackagedOutputStreamGroup streamGroup)
        {
            var filePaths = new List<String>(streamGroup.OutputStreams.Count);
            foreach (var processedStream in streamGroup.OutputStreams)
            {
                // Streams with a blank output file name contribute no path, so the appender
                // receives only the streams that rendered to a file.
                if (!String.IsNullOrWhiteSpace(processedStream.ProcessedOutputFileName))
                {
                    filePaths.Add(processedStream.ProcessedOutputFileName);
                }
            }
            return filePaths.ToArray();
        }

        /// <summary>
        /// Copying streams to targets provides the opportunity to perform validation of
        /// option that can or cannot be applied to previously processed data.
        /// </summary>
        private Boolean TryCopySingleFile(PackagedOutputStreamGroup streamGroup, String targetFileName)
        {
            // Only a group with exactly one stream can be copied; zero or several streams return
            // false and fall through to the appender.
            if (streamGroup.OutputStreams.Count == 1)
            {
                var stream = streamGroup.OutputStreams[0];
                // Compares paths without regard to case; when the rendered file already sits at
                // the target path, it is kept by removing it from the clean-up list.
                if (String.Compare(stream.ProcessedOutputFileName, targetFileName, true) == 0)
                {
                    // No copying needed, just prevent the file from being cleaned up.
                    PreventFileCleanUp(targetFileName);
                    return true;
                }

                // When the target exists and overwriting is not configured, the method returns
                // false so the caller can append or apply the existing-file rule instead.
                if (_fileHandler.Exists(targetFileName) == false ||
                    streamGroup.KeyDeliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile)
                {
                    _fileHandler.CopyToTarget(stream.ProcessedOutputFileName, targetFileName, true);
                    return true;
                }
            }
            return false;
        }

        private void AddFileToCleanUp(String filePath)
        {
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                // Dictionary.Add throws ArgumentException if the same path, compared
                // case-insensitively, is registered twice; blank paths are ignored.
                _filesToCleanUp.Add(filePath.ToUpperInvariant(), filePath);
            }
        }
        private void PreventFileCleanUp(String filePath)
        {
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                // Removing a path that was never registered does nothing, so this is safe to call
                // for any target.
                _filesToCleanUp.Remove(filePath.ToUpperInvariant());
            }
        }

        private void CleanUpTemporaryFiles()
        {
            // Remove any files that are to be cleand up.
            foreach (var filePath in _filesToCleanUp.Values)
            {
                // A failed delete becomes a warning in the accumulated log rather than an
                // exception, so the remaining files are still attempted and EndDelivery still
                // returns normally.
                try { 
                    if (_fileHandler.Exists(filePath))
                    {
                        _fileHandler.Delete(filePath);
                    }
                }
                catch (Exception ex)
                {
                    AddWarningToReportLog(_maximumWarningErrorLevel, "PackagedDeliveryProcessor_FileCleanupFailedWarningFormat", filePath, ex.Message);
                }
            }
            // Cleared after the loop so the list starts empty for the next delivery, including
            // entries whose deletion failed.
            _filesToCleanUp.Clear();
        }

        private IList<IncludeFileInstruction> GetAssociatedIncludedFiles(int reportInstructionIndex)
        {
            var includedFiles = new List<IncludeFileInstruction>(4);
            // The scan starts right after the report and stops at the next report instruction;
            // processing commands in between are passed over without ending the scan.
            for (int i = reportInstructionIndex + 1; i < _instructions.Count; i++) // First 'next' instruction.
            {
                BaseInstruction instruction = _instructions[i];
                if (instruction is ReportInstruction) // End of current report's includes.
                {
                    break;
                }
                if (instruction is IncludeFileInstruction includedFile)
                {
                    includedFiles.Add(includedFile);
                }
            }
            // Returned as an array, so callers get a fixed-size list that never reflects later
            // changes to the instructions.
            return includedFiles.ToArray();
        }

        private void ExecuteProcessingCommand(ProcessingCommandInstruction instruction)
        {
            if (instruction != null)
            {
                IContextManager? contextManager;
                try
                {
                    // With no override connection string, the default context manager is loaded by
                    // passing null.
                    if (String.IsNullOrEmpty(instruction.ContextManagerConnectionString))
                    {
                        // Use the context-manager used to define the selector.
                        contextManager = DataProviderHelper.LoadContextManager(connectionString: null);
                    }
                    else
                    {
                        // Override the selector's context-manager if needed.
                        contextManager = DataProviderHelper.LoadContextManager(instruction.ContextManagerConnectionString);
                    }
                }
                catch (Exception ex)
                {
                    // A load failure is only logged, and the command is then skipped without
                    // aborting the delivery.
                    contextManager = null;
                    Connector.LogException(ex);
                }

                if (contextManager != null)
                {
                    // An unknown command id yields null, and the instruction is then ignored.
                    ProcessingCommand processingCommand = contextManager.GetProcessingCommand(instruction.CommandId);
                    if (processingCommand != null)
                    {
                        // Commands whose running mode does not include processing are skipped
                        // during delivery.
                        if (processingCommand.RunningMode == ProcessingCommandRunningMode.PreviewAndProcess ||
                                processingCommand.RunningMode == ProcessingCommandRunningMode.ProcessOnly)
                        {
                            processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Processing;
                            // The execution mode is set before CanExecute is called and is reset
                            // afterwards whether or not the command runs.
                            if (processingCommand.CanExecute(instruction.ConfiguredValue, instruction.RuntimeInputValue, instruction.CurrentDataSelection))
                            {
                                try
                                {
                                    // A command that runs and reports false aborts the whole
                                    // delivery, but the finally block still resets its execution
                                    // mode first.
                                    if (processingCommand.Execute(instruction.ConfiguredValue, instruction.RuntimeInputValue, instruction.CurrentDataSelection) == false)
                                    {
                                        // Abort...
                                        AbortProcessing("PackagedDeliveryProcessor_ProcessingCommandFailedErrorFormat", processingCommand.Name);
                                    }
                                }
                                finally
                                {
                                    // Reset the running mode
                                    processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Undefined;
                                }
                            }
                            else
                            {
                                processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Undefined;
                            }
                        }
                    }
                }
            }
        }

        private PackagedOutputStream? ProcessReport(ReportInstruction reportInstruction, int sequence, IList<IncludeFileInstruction> associatedInclusions)
        {
            PackagedOutputStream? outputStream = null;
            // An output report id that the scheme does not contain aborts processing in the outer
            // else branch.
            if (_scheme.TryGetOutputReportById(reportInstruction.RunReportId, out PackagedOutputReport outputReport))
            {
                // Set before any rendering, so connector calls made during this report's
                // processing see this report as current.
                _schemeConnector.CurrentOutputReportId = outputReport.Id;
                Guid reportDefinitionId = outputReport.ReportDefinitionId;
                DeliveryFieldSet resolvedFields = DeliveryFieldSet.None;
                if (Connector.Current.TryGetReportTemplateById(reportDefinitionId, out String templateXml, out String name, out String description))
                {
                    // wasInherited decides two things later: whether runtime symbols are applied
                    // during the first resolution, and which mapper the second pass in
                    // ProcessInstructions uses.
                    PackagedDeliveryTarget runtimeDelivery = _getRuntimeDeliveryTarget(_scheme, outputReport, out Boolean wasInherited);

                    // The temporary name is made up front but used only for output that is not
                    // paged; paged output keeps its pages in memory.
                    var renderFileName = GenerateTempFileName(runtimeDelivery);
                    var renderFileType = runtimeDelivery.FileType ?? FileType.Pdf;

                    var parser = new RDLParser(templateXml, reportDefinitionId);
                    var report = (Report)parser.Parse();

                    report.Name = name;
                    report.Description = description;
                    report.ReportDefinition.ReportDefinitionId = reportDefinitionId;
                    report.ReportDefinition.Name = name;
                    report.ReportDefinition.Description = description;

                    // A target without a unit or language passes Guid.Empty to the loaders.
                    report.OutputUnitsSet = Connector.Current.LoadUnitsSet(runtimeDelivery.UnitId ?? Guid.Empty);
                    report.SetOutputLanguage(runtimeDelivery.LanguageId ?? Guid.Empty);
                    report.SubmittedByUserId = Guid.Empty;
                    report.SubmittedBySeatId = Connector.Current.LoadEnvironmentSeatId();
                    report.DeliveryTargetType = TargetType.File.ToString();
                    report.DeliverySubType = renderFileType.ToString();

                    // Reports continue the running page count unless the instruction sets a reset
                    // value; for example, if the previous report ended on page 7 this one starts
                    // at 8, but ResetPageNumber 1 starts it at 1.
                    Int32 reportStartPageNumber = _currentPageNumber;
                    if (reportInstruction.ResetPageNumber != null)
                    {
                        reportStartPageNumber = reportInstruction.ResetPageNumber.Value;
                    }
                    report.StartPageNumber = reportStartPageNumber;
                    report.DataContexts = reportInstruction.CurrentDataSelection;
                    report.OriginalUserDataContext = reportInstruction.OriginalUserDataSelection;

                    report.SuppressEmptyPages = reportInstruction.SuppressEmptyPages;
                    report.SetRuntimeIdentity(mailingInfoId: null, reportInstruction.RunReportId);

                    report.SchemeValues = _schemeNamedValues;

                    // Any of the three values can be missing for this output report, in which case
                    // TryGetValue leaves it at its default.
                    GetOutputReportValues(outputReport.Id, out ListDictionary parameterValues, out RuntimeReportSettings reportSettings, out List<RuntimeCriSetting> criSettings);

                    report.SetupCriSettings(criSettings);
                    report.SetupReportSettings(reportSettings);

                    // Start the report processing for single stream of output.
                    report.RunGetData(parameterValues);

                    // Data has to be loaded before the final layout pass, and layout must finish
                    // before pages are built or the report is rendered.
                    report.LayoutFinalPass();

                    Pages? pages = null;
                    // PDF, ETP, DXF and Autodesk output are built into in-memory pages; every
                    // other type is rendered straight to a temporary file.
                    if (IsPagedOutput(renderFileType))
                    {
                        if (reportStartPageNumber > 1)
                        {
                            // Set only for paged output that starts after page 1, that is, for
                            // reports that continue the running page count or reset it above 1.
                            report.ExcludedPageNumItem = true;
                        }

                        pages = report.BuildPages();
                    }
                    else
                    {
                        using (var streamGenerator = _fileHandler.GetStreamGenerator(renderFileName, true, null))
                        {
                            // The temporary file is queued for deletion as soon as its stream is
                            // opened; TryCopySingleFile removes it from the queue if it turns out
                            // to already be the final target.
                            AddFileToCleanUp(renderFileName);

                            report.RunRender(streamGenerator, GetPresentationParameters(runtimeDelivery));
                        }
                    }

                    // The symbols are merged before this report's delivery fields are resolved, so
                    // resolution sees this report's values along with those of earlier reports.
                    foreach (KeyValuePair<String, RuntimeSymbol> symbol in report.RuntimeSymbols)
                    {
                        _runtimeSymbolValues[symbol.Key] = symbol.Value;
                    }

                    // For example, a report whose last page is 12 makes the next report start at
                    // 13 unless that instruction resets the number.
                    _currentPageNumber = report.PageNumber + 1;

                    var deliveryTarget = (PackagedDeliveryTarget)runtimeDelivery.Clone();
                    // The fields to resolve are worked out from the original target, while the
                    // resolved values are written into a clone, so the shared target definition
                    // stays untouched.
                    var preFields = DeliveryDefinitionHelper.CalculateFieldsToResolve(runtimeDelivery);
                    resolvedFields = DeliveryDefinitionHelper.ResolveSymbols(deliveryTarget, preFields, reportInstruction, outputReport, report, monitorProgress: false, resolveRuntimeSymbols: !wasInherited, _runtimeSymbolValues);

                    if (pages != null)
                    {
                        outputStream = new PackagedOutputStream(reportInstruction, sequence, deliveryTarget, resolvedFields, wasInherited, pages);

                        // Include files are applied only to PDF output, even though other paged
                        // types also produce pages.
                        if (associatedInclusions.Count > 0 && renderFileType == FileType.Pdf)
                        {
                            ProcessIncludeFiles(outputStream, associatedInclusions);
                        }
                    }
                    else
                    {
                        outputStream = new PackagedOutputStream(reportInstruction, sequence, deliveryTarget, resolvedFields, wasInherited, renderFileName);
                    }

                    // Each report with log errors adds its name as a header line followed by its
                    // error items, and the maximum severity so far is raised to the report's
                    // severity if that is higher.
                    if (CollectionHelper.IsNullOrEmpty(report?.Log?.ErrorItems) == false)
                    {
                        _accumulatedErrors.Add(report.Name ?? "");
                        _accumulatedErrors.AddRange(report.Log.ErrorItems);
                        _maxErrorSeverity = Math.Max(_maxErrorSeverity, report.Log.MaxSeverity);
                    }
                }
                else
                {
                    // A missing template aborts the delivery, naming the output report.
                    AbortProcessing("PackagedDeliveryProcessor_MissingTemplateErrorFormat", outputReport.ReportName);
                }
            }
            else
            {
                AbortProcessing("PackagedDeliveryProcessor_MissingOutputReportErrorFormat", reportInstruction.RunReportId);
            }

            return outputStream;
        }

        private void ProcessIncludeFiles(PackagedOutputStream outputStream, IList<IncludeFileInstruction> associatedInclusions)
        {
            // Imported pages are numbered after the first page set; for example, if that set holds
            // 3 pages, a 2-page include starts at 3 and the next include at 5.
            int startingPageNumber = 0;
            if (CollectionHelper.IsNullOrEmpty(outputStream.ProcessedPageSets) == false)
            {
                startingPageNumber = outputStream.ProcessedPageSets[0].Count;
            }

            // Process each included file configuration for inclusion pages
            foreach (var includeFile in associatedInclusions)
            {
                // Each include instruction can resolve to several files; a null result adds
                // nothing.
                IReadOnlyList<String>? filePaths = IncludeFileHelper.GetIncludeFilePaths(includeFile.IncludeFileId,
                                                                                         includeFile.ConfiguredValue,
                                                                                         includeFile.RunTimeInputValues,
                                                                                         includeFile.ResolveMultiple,
                                                                                         includeFile.ConnectionString,
                                                                                         includeFile.CurrentDataSelection,
                                                                                         new CheckFileExistsAtClient(_fileHandler.Exists));
                if (filePaths != null)
                {
                    foreach (var filePath in filePaths)
                    {
                        try
                        {
                            // Only files that produce at least one page move the page counter
                            // forward and are added to the stream.
                            var pages = new Pages(filePath, startingPageNumber);
                            pages.BuildImportedPages();
                            if (pages.Count > 0)
                            {
                                startingPageNumber += pages.Count;
                                outputStream.AddImportedPages(pages);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only an explicit true turns a load error into a warning; false or
                            // null aborts the delivery, and the exception message is placed in the
                            // abort text rather than passed on as an inner exception.
                            if (includeFile.TreatLoadErrorsAsWarnings == true)
                            {
                                AddWarningToReportLog(_maximumWarningErrorLevel, "IncludeFile_ErrorFormat", filePath, ex.Message);
                            }
                            else
                            {
                                AbortProcessing("IncludeFile_ErrorFormat", filePath, ex.Message);
                            }
                        }
                    }
                }
            }
        }

        private Boolean IsPagedOutput(FileType fileType)
        {
            // This set decides between building pages and rendering to a temporary file in
            // ProcessReport.
            switch (fileType)
            {
                case FileType.Pdf:
                case FileType.Etp:
                case FileType.Dxf:
                case FileType.Autodesk:
                    return true;
            }
            return false;
        }

        private OutputPresentationParameters GetPresentationParameters(PackagedDeliveryTarget deliveryTarget)
        {
            // Set properties that can vary between _outputs_.
            var presentationType = GetPresentationType(deliveryTarget.FileType ?? FileType.Pdf);

            // Settings that apply to only one output type are copied from the target only for that
            // type; CSV takes delimiter, quote mode and line ending, and ETP takes image
            // compression.
            var presentationParameters = new OutputPresentationParameters(presentationType, TargetType.File, String.Empty);
            if (presentationType == OutputPresentationType.CSV)
            {
                presentationParameters.Delimiter = deliveryTarget.CsvDelimiter;
                presentationParameters.QuoteMode = deliveryTarget.CsvQuoteMode;
                presentationParameters.LineEnding = deliveryTarget.CsvLineEnding;
            }
            else if (presentationType == OutputPresentationType.ETP)
            {
                presentationParameters.CompressEtpImages = deliveryTarget.CompressEtpImages;
            }
            return presentationParameters;
        }

        private OutputPresentationType GetPresentationType(FileType fileType)
        {
            // Any file type not listed here falls back to PDF presentation.
            switch (fileType)
            {
                case FileType.Pdf:
                    return OutputPresentationType.PDF;
                case FileType.Html:
                    return OutputPresentationType.HTML;
                case FileType.Xml:
                    return OutputPresentationType.XML;
                case FileType.Csv:
                    return OutputPresentationType.CSV;
                case FileType.Etp:
                    return OutputPresentationType.ETP;
                case FileType.Xlsx:
                    return OutputPresentationType.Excel;
                case FileType.Dxf:
                case FileType.Autodesk:
                    return OutputPresentationType.Autodesk;
                default:
                    return OutputPresentationType.PDF;
            }
        }

        private void GetOutputReportValues(Guid outputReportId, out ListDictionary parameterValues, out RuntimeReportSettings reportSettings, out List<RuntimeCriSetting> criSettings)
        {
            // The outputs are cleared first so that each one is defined even when the job holds no
            // entry for this output report.
            parameterValues = null;
            reportSettings = null;
            criSettings = null;

            _schemeJob.ParameterValues.TryGetValue(outputReportId, out parameterValues);

            _schemeJob.ReportSettings.TryGetValue(outputReportId, out reportSettings);

            _schemeJob.CriSettings.TryGetValue(outputReportId, out criSettings);
        }

        private void AddWarningToReportLog(Int32 errorLevel, String messageKey, params Object[] formatArgs)
        {
            // The message is formatted first and then wrapped in the severity line format, so
            // every warning line carries its level as text.
            var formatString = EngineResourceHelper.GetResourceString(messageKey);
            var message = String.Format(CultureInfo.CurrentCulture, formatString, formatArgs);

            formatString = EngineResourceHelper.GetResourceString("RDLEngine_ReportLog_Severity");
            var line = String.Format(CultureInfo.CurrentCulture, formatString, Convert.ToString(errorLevel, CultureInfo.InvariantCulture), message);
            _accumulatedErrors.Add(line);
            // Warnings raise the reported maximum severity too, so a single cleanup or include
            // warning lifts MaxErrorSeverity to at least the warning level.
            _maxErrorSeverity = Math.Max(_maxErrorSeverity, errorLevel);
        }

        private static void AbortProcessing(String messageKey, params Object[] formatArgs)
        {
            // Always throws, so callers can treat a call to AbortProcessing as the end of the
            // current path, for example after the null check in AllocateFileNames.
            AbortProcessing(messageKey, null, formatArgs);
        }
        private static void AbortProcessing(String messageKey, Exception? innerException, params Object[] formatArgs)
        {
            var formatString = EngineResourceHelper.GetResourceString(messageKey);
            var message = String.Format(CultureInfo.CurrentCulture, formatString, formatArgs);
            // A plain Exception carries the formatted message; it is not caught anywhere in this
            // class, so it ends the current delivery step.
            throw new Exception(message, innerException);
        }

        #region File Name Allocation Methods

        /// <summary>
        /// Passes back a unique file name, using the Delivery Definition's Generation Type default handler, or the custom handler.
        /// </summary>
        private Boolean TryGenerateFileName(IDeliveryDefinition deliveryDefinition, out String fileName)
        {
            // A definition with no file name yields false and an empty name, which
            // AllocateFileNames turns into an abort.
            if (deliveryDefinition != null && !String.IsNullOrEmpty(deliveryDefinition.FileName))
            {
                // Characters not allowed in file names are replaced before any prefix or suffix is
                // added.
                PathHelper.ReplaceInvalidFileNameCharacters(deliveryDefinition.FileName, out var sanitizedName);
                if (_schemeJob.OverwriteOutput == false)
                {
                    // Without overwrite, the delivery id is put in front, for example "<delivery
                    // id>-Invoice", so repeated runs do not clash with earlier files.
                    sanitizedName = $"{_deliveryId}-{sanitizedName}";
                }
                var extension = RetrieveFileExtention(deliveryDefinition);

                // The date suffix uses only the date part as yyyyMMdd and the date-time suffix
                // uses yyyyMMdd-HHmmss.ff, both taken from the one stamp captured in the
                // constructor; any other name type adds only the extension.
                var generatedFileName = deliveryDefinition.FileNameType switch
                {
                    FileNameType.AppendSequenceNumber => GenerateSequentialFileName(sanitizedName, extension),
                    FileNameType.AppendDate => sanitizedName + _dateTimeStamp.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + extension,
                    FileNameType.AppendDateAndTime => sanitizedName + _dateTimeStamp.ToString("yyyyMMdd-HHmmss.ff", CultureInfo.InvariantCulture) + extension,
                    _ => sanitizedName + extension,
                };

                // Names from the sequence handler are already reserved in _usedFileNames. The other
                // handlers reserve their name only here.
                fileName = deliveryDefinition.FileNameType == FileNameType.AppendSequenceNumber ? generatedFileName : EnsureFileNameUnique(generatedFileName, extension);

                // The returned name has no directory, so it is used as given by the file handler.
                return true;
            }

            fileName = String.Empty;

            return false;
        }

        /// <summary>
        /// Creates a file name that is unique for the generation handler.
        /// </summary>
        private String GenerateTempFileName(IDeliveryDefinition deliveryDefinition)
        {
            String? generatedFileName;
            var extension = RetrieveFileExtention(deliveryDefinition);

            // Starts at 0000 and counts up until the file handler reports a name that does not
            // exist; for example, "<delivery id>-0000.pdf" is used unless that file is already
            // present.
            var sequence = -1;
            do
            {
                sequence++;
                // D4 pads to four digits; numbers above 9999 simply grow longer.
                generatedFileName = String.Format(CultureInfo.InvariantCulture, "{0}-{1:D4}{2}", _deliveryId, sequence, extension);

            } while (_fileHandler.Exists(generatedFileName));
            return generatedFileName;
        }

        /// <summary>
        /// Retrieves the file extension, depending if the definition is CSV or XML
        /// </summary>
        private static String RetrieveFileExtention(IDeliveryDefinition deliveryDefinition)
        {
            // A missing file type counts as PDF here as well, so the extension agrees with the
            // renderer default.
            FileType fileType = deliveryDefinition.FileType ?? FileType.Pdf;
            // A custom extension is used only for CSV (FileExtension) and XML (XmlFileExtension);
            // for example, a CSV extension "txt" gives ".txt".
            if (fileType == FileType.Csv && !String.IsNullOrEmpty(deliveryDefinition.FileExtension))
            {
                return String.Format(CultureInfo.InvariantCulture, ".{0}", deliveryDefinition.FileExtension);
            }
            if (fileType == FileType.Xml && !String.IsNullOrEmpty(deliveryDefinition.XmlFileExtension))
            {
                return String.Format(CultureInfo.InvariantCulture, ".{0}", deliveryDefinition.XmlFileExtension);
            }
            // Every other case lower-cases the enum name, so FileType.Pdf gives ".pdf".
            return String.Format(CultureInfo.InvariantCulture, ".{0}", fileType.ToString().ToLowerInvariant());
        }

        private String GenerateSequentialFileName(String fileName, String extension)
        {
            String generatedFileName;
            String uniqueFileName;

            // Counts from 0000 until the upper-cased name can be added to _usedFileNames; for
            // example, "Invoice" gives "Invoice0000.pdf" first and "Invoice0001.pdf" if that is
            // taken, compared without regard to case.
            var sequence = -1;
            do
            {
                sequence++;
                var sequentialPart = String.Format(CultureInfo.InvariantCulture, "{0:D4}", sequence);
                generatedFileName = fileName + sequentialPart + extension;
                // HashSet.Add returns false for a name already used, so this both tests for and
                // reserves the name in one step.
                uniqueFileName = generatedFileName.ToUpperInvariant();
            } while (_usedFileNames.Add(uniqueFileName) == false);

            return generatedFileName;
        }

        private String EnsureFileNameUnique(String generatedFileName, String extension)
        {
            // The first request for a name reserves it unchanged; only a repeat, compared without
            // regard to case, receives a numeric suffix.
            var uniqueFileName = generatedFileName.ToUpperInvariant();
            if (_usedFileNames.Add(uniqueFileName) == false)
            {
                // Duplicate name.
                var fileNameParts = generatedFileName.Split(new[] { '.' });
                // Drops only the last dot segment; "Report.pdf" becomes "Report", and "X.12.pdf",
                // with three parts, becomes "X.12".
                var reducedFileName = fileNameParts.Length > 2 ? String.Join(".", fileNameParts, 0, fileNameParts.Length - 1) : fileNameParts[0];
                var suffixValue = 0;
                do
                {
                    suffixValue++;
                    // Produces "Report(1).pdf", then "Report(2).pdf" and so on, until a name that
                    // has not been reserved is found.
                    generatedFileName = String.Format(CultureInfo.InvariantCulture, "{0}({1}){2}", reducedFileName, suffixValue, extension);
                    uniqueFileName = generatedFileName.ToUpperInvariant();

                } while (_usedFileNames.Add(uniqueFileName) == false);
            }
            return generatedFileName;
        }
        #endregion
    }
}
