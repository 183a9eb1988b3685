/*
 * Runs one delivery job from its instructions through to printed, written or emailed output.
 * BeginDelivery calls BeforeProcessScheme on each of the scheme's data providers.
 * ProcessInstructions then walks the instructions in order: reports are rendered into page sets or
 * temporary files, following include files are imported as extra pages, and processing commands
 * are executed; the result is a list of OutputStream objects. The caller groups these streams,
 * AllocateFileNames gives each group a target path, and DeliverOutput sends each group to a
 * printer, a file or an email. EndDelivery undoes provider setup in reverse order, deletes the
 * tracked temporary files and folders, and raises DeliveryFinished. DeliverPreview runs the same
 * steps without delivery and can keep the grouped streams in static fields that every instance
 * shares, until CleanupCachedPreviewJob clears them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using System.Collections.Specialized;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessEntities;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.DeliveryService.Printing;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Content;
using LormeNix.Infrastructure.Common.SystemEn;
using LormeNix.Reporting.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Foundation.Core;
using BaseInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.BaseInstruction;
using IncludeFileInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.IncludeFileInstruction;
using ProcessingCommandInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ProcessingCommandInstruction;
using ReportInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ReportInstruction;
using CommandRunType = LormeNix.Reporting.BusinessEntities.Output.CommandRunType;
using DeliveryFieldSet = LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using PageNumbering = LormeNix.Reporting.Services.PageProcessingService.Processing.PageNumbering<
    LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStream,
    LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStreamGroup>;
using ImageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    /// <summary>
    /// Processes the instructions in a delivery job and delivers the results to the specified destinations.
    /// </summary>
    internal class DeliveryProcessor : IDeliveryProcessor
    {
        #region - Constants  -
        /// <summary>
        /// Name of the folder under the system temp path that holds all output work. The
        /// constructor adds one subfolder per session id below it, so separate sessions never share
        /// temporary file names.
        /// </summary>
        private const String _tempSubfolder = "LormeNixReportsOutput";
        #endregion - Constants  -

        #region - Fields  -
        /// <summary>
        /// Moves from NotStarted to Processing in BeginDelivery and to Complete or Failed in
        /// EndDelivery. RequestCancellation sets Cancelled, and the instruction, naming and
        /// delivery loops stop when they see that value.
        /// </summary>
        private DeliveryState _state;
        private DeliveryJob _job;
        private CommonReportOutputContext _reportContext;
        private DirectoryInfo _tempFolder;
        /// <summary>
        /// Built with the time the processor was constructed. Every path it generates for this job,
        /// including the regenerated paths of sequenced staged files, comes from this one instance.
        /// </summary>
        private FilePathHelper _fileNameGenerator;
        private Boolean _isForPreview;

        /// <summary>
        /// Each data provider is paired with its display name. The name is fetched only while a
        /// preview progress monitor is being built, so outside preview the second item stays an
        /// empty string. The list stays null when no BeforeProcessScheme pass has run.
        /// </summary>
        private List<Tuple<IOutputDataProvider, String>> _referencedDataProviders;
        /// <summary>
        /// Runtime symbols gathered from every rendered report. When a later report produces a
        /// symbol with the same key, its value replaces the earlier one. ProcessInstructions uses
        /// this map to resolve delivery fields that were still unresolved on streams whose delivery
        /// definition is inherited.
        /// </summary>
        private Dictionary<String, RuntimeSymbol> _runtimeSymbolValues;
        /// <summary>
        /// One dictionary handed to every report in the run through Report.SchemeValues, so values
        /// written by one report are visible to the reports that follow. It is cleared at the start
        /// of each ProcessInstructions call.
        /// </summary>
        private Dictionary<String, Object> _schemeNamedValues;
        /// <summary>
        /// Paths are stored upper-cased by AddFileToCleanUp and PreventFileCleanUp, so adding and
        /// removing the same path in a different letter case finds the same entry.
        /// </summary>
        private HashSet<String> _filesToCleanUp;
        private HashSet<String> _foldersToCleanUp;
        /// <summary>
        /// Set to the report or include-file instruction that is running, and reset to null in
        /// finally blocks. The page event handlers read it to decide which event to raise and which
        /// instruction to report. Page events that arrive while it is null or of the other kind are
        /// dropped.
        /// </summary>
        private BaseInstruction _currentInstruction;
        /// <summary>
        /// Counter added to the scheme name to form print job names. It starts at 1 and goes up
        /// once per print job, so a scheme named Monthly produces Monthly1, then Monthly2.
        /// </summary>
        private Int32 _printJobNameSeed;
        /// <summary>
        /// Starts as the inverse of the DoNotReusePreviewArtefacts setting. Processing commands and
        /// interactive include files can switch it off during a run. Nothing in this class switches
        /// it back on, and DeliverPreview caches nothing while it is false.
        /// </summary>
        private Boolean _cachePreviewArtefacts;
        private Boolean _repromptInteractiveDataRequested;
        private HashSet<Guid> _interactiveIncludeFileIds;
        /// <summary>
        /// Holds the attachment list from the most recent ProcessDummyAttachmentPages call that had
        /// an AdditionalAttachments subscriber. OnAdditionalAttachmentsCompleted reports this list.
        /// </summary>
        private List<String> _additionalAttachmentsList;

        /// <summary>
        /// Static, so one preview cache is shared by all instances in the process. DeliverPreview
        /// sets it and CleanupCachedPreviewJob sets it back to null.
        /// </summary>
        private static IList<OutputStreamGroup> _cachedPreviewStreams;
        /// <summary>
        /// The job whose streams are held in the preview cache. It is set together with the cached
        /// streams and cleared together with them.
        /// </summary>
        private static DeliveryJob _cachedPreviewJob;
        /// <summary>
        /// Records the FileCommandLine of each cached group as it was when the preview was built.
        /// Naming and post-processing can later overwrite that property, so
        /// ResetCachedJobCommandLines copies these values back.
        /// </summary>
        private static Dictionary<OutputStreamGroup, String> _cachedFileCommandLineMap;
        /// <summary>
        /// Cleanup deferrers created for cached preview groups that contain imported pages.
        /// CleanupCachedPreviewJob disposes each one.
        /// </summary>
        private static List<ReportCleanupDeferrer> _previewCleanupDeferrers;
        /// <summary>
        /// Imported page sets from cached preview groups where no report could be found. While a
        /// set is in this list, CleanupOrphanedIncludeFilePages does not clean it up.
        /// CleanupCachedPreviewJob disposes every set in the list.
        /// </summary>
        private static List<Pages> _previewImportedPagesCache;
        #endregion - Fields  -

        #region - Properties  -
        /// <summary>
        /// Gets the base temporary folder path for storing output results.
        /// </summary>
        /// <value>The base temporary folder path for storing output results.</value>
        [Obsolete("Use DeliveryProcessor.TempFolderPath property instead to get the session temporary folder.")]
        public static String BaseTempFolderPath
        {
            // Example: with a system temp path of C:\Temp\ this returns
            // C:\Temp\LormeNixReportsOutput. The constructor builds each session folder below this
            // path.
            get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), _tempSubfolder); }
        }

        /// <summary>
        /// Gets the temporary folder path for storing output results.
        /// </summary>
        /// <value>The active temporary folder path for storing output results.</value>
        public String TempFolderPath
        {
            // The folder may not exist yet. ProcessInstructions and GenerateTempFileName create it
            // the first time they need it.
            get { return _tempFolder.FullName; }
        }

        /// <summary>
        /// The current state of delivery processing.
        /// </summary>
        public DeliveryState CurrentState
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets the delivery job being processed.
        /// </summary>
        public DeliveryJob Job
        {
            get { return _job; }
        }

        /// <summary>
        /// Gets or sets a flag which indicates that interactive data should be reprompted on the next run.
        /// </summary>
        public Boolean RepromptInteractiveDataRequested
        {
            get { return _repromptInteractiveDataRequested; }
            set { _repromptInteractiveDataRequested = value; }
        }

        /// <summary>
        /// Gets or sets the include file interactive data IDs.
        /// </summary>
        public HashSet<Guid> InteractiveIncludeFileIds
        {
            get { return _interactiveIncludeFileIds; }
            set { _interactiveIncludeFileIds = value; }
        }
        #endregion - Properties  -

        #region - Preview Cache Properties  -
        /// <summary>
        /// Gets the cached preview job.
        /// </summary>
        public static DeliveryJob CachedPreviewJob
        {
            get { return _cachedPreviewJob; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has any preview artefacts.
        /// </summary>
        /// <value><c>true</c> if this instance has preview artefacts; otherwise, <c>false</c>.</value>
        public static Boolean HasPreviewArtefacts
        {
            // True from a DeliverPreview run that cached its streams until the next
            // CleanupCachedPreviewJob call.
            get { return _cachedPreviewStreams != null; }
        }

        /// <summary>
        /// Gets the cached preview stream groups.
        /// </summary>
        /// <value>The cached preview stream groups.</value>
        public static IList<OutputStreamGroup> CachedPreviewStreams
        {
            get { return _cachedPreviewStreams; }
        }
        #endregion - Preview Cache Properties  -

        /// <summary>
        /// Initializes a new instance of the DeliveryProcessor class.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="job">The job with instructions to process and deliveries to perform.</param>
        /// <param name="isForPreview">Instructs if we are trying to build a preview for the user.</param>
        public DeliveryProcessor(Guid sessionId, DeliveryJob job, Boolean isForPreview)
        {
            _state = DeliveryState.NotStarted;

            _job = job;
            // The output context is built from the job once and kept for the whole run. It
            // supplies the watermark for printing and for PDF and ETP rendering.
            _reportContext = new CommonReportOutputContext(_job);

            // Example: session id 3f2a… gives the path <system temp>\LormeNixReportsOutput\3f2a….
            // The folder itself is not created here.
            var sb = Path.Combine(BaseTempFolderPath, sessionId.ToString());
            _tempFolder = new DirectoryInfo(sb);

            _fileNameGenerator = new FilePathHelper(DateTime.Now);
            _isForPreview = isForPreview;
            // Preview caching is allowed unless the system setting forbids it. Commands or include
            // files can still switch it off later in the run.
            _cachePreviewArtefacts = !SystemSettings.Instance.DoNotReusePreviewArtefacts;

            _runtimeSymbolValues = new Dictionary<String, RuntimeSymbol>();
            _schemeNamedValues = new Dictionary<String, Object>();
            _filesToCleanUp = new HashSet<String>();
            _foldersToCleanUp = new HashSet<String>();
            // Print job numbering starts at 1 for every processor instance.
            _printJobNameSeed = 1;

            _currentInstruction = null;
        }

        /// <summary>
        /// Starts the delivery process.
        /// </summary>
        public Boolean BeginDelivery()
        {
            return BeginDelivery(false);
        }

        /// <summary>
        /// Starts the delivery process.
        /// </summary>
        /// <param name="isStagedJob">Indicates the job being processed is a previously staged job</param>
        public Boolean BeginDelivery(Boolean isStagedJob)
        {
            // The start event carries the NotStarted state because it is raised before the state
            // changes to Processing.
            if (DeliveryStarted != null)
                DeliveryStarted(this, new DeliveryEventArgs(DeliveryState.NotStarted, _job.Id, _job.Scheme.Id, _job.Scheme.Name));

            _state = DeliveryState.Processing;

            // Publishes this job to the static staging helper for the length of the run.
            // EndDelivery sets it back to null.
            StagingAreaHelper.CurrentJob = _job;

            // A staged job skips BeforeProcessScheme. The provider list then keeps its current
            // value, which is null on a new instance, so EndDelivery skips AfterProcessScheme as
            // well.
            if (!isStagedJob)
            {
                try
                {
                    var dataProviders = LormeNix.Reporting.BusinessManagers.Helpers.EntityDataProviderHelper.GetDataProvidersFromScheme(_job.Scheme);
                    _referencedDataProviders = new List<Tuple<IOutputDataProvider, String>>(dataProviders.Count);

                    foreach (IOutputDataProvider entityDataProvider in dataProviders)
                    {
                        String providerDisplayName = String.Empty;
                        // The progress monitor exists only in preview; otherwise the using
                        // statement receives null, which C# allows. The display name is assigned
                        // inside the same branch, so it is fetched only when a monitor is shown.
                        using (IProgressMonitor monitor = _isForPreview
                                    ? ProgressHelper.BeginMonitoredTask(
                                        false,
                                        ReportingResourceHelper.GetResourceString("DeliveryProcessor_DataProviderBegin_Progress"),
                                        (providerDisplayName = DataProviderHelper.GetDataProviderDisplayName(entityDataProvider))
                                    ) : null)
                        {
                            entityDataProvider.BeforeProcessScheme(_job.Id);
                        }

                        // A provider is added only after its BeforeProcessScheme call has
                        // returned. If one provider throws, the loop ends there, so only the
                        // providers that were set up are passed to AfterProcessScheme in
                        // EndDelivery.
                        _referencedDataProviders.Add(new Tuple<IOutputDataProvider, String>(entityDataProvider, providerDisplayName));
                    }
                }
                catch (Exception e)
                {
                    // The failure is recorded on the job and the state becomes Failed, so this
                    // method returns false and the caller should skip processing. The exception is
                    // not thrown again.
                    ExceptionHelper.Instance.ProcessException(e);
                    _state = DeliveryState.Failed;
                    _job.ErrorMessage = e.Message;
                }
            }

            // Returns true only while the state is still Processing. A failed provider setup makes
            // it return false.
            return (_state == DeliveryState.Processing);
        }

        /// <summary>
        /// Terminates the delivery process.
        /// </summary>
        public void EndDelivery()
        {
            // The final state depends only on whether the job carries an error message. Any
            // earlier state, Cancelled included, is replaced here.
            if (String.IsNullOrWhiteSpace(_job.ErrorMessage))
                _state = DeliveryState.Complete;
            else
                _state = DeliveryState.Failed;

            if (_referencedDataProviders != null)
            {
                // Providers are released in the reverse of their setup order. Each
                // AfterProcessScheme failure is handled separately, so one provider that throws
                // does not stop the others from being released.
                for (int i = _referencedDataProviders.Count - 1; i >= 0; i--)
                {
                    var entityDataProvider = _referencedDataProviders[i].Item1;
                    try
                    {
                        using (var monitor = _isForPreview
                            ? ProgressHelper.BeginMonitoredTask(
                                false,
                                ReportingResourceHelper.GetResourceString("DeliveryProcessor_DataProviderEnd_Progress"),
                                _referencedDataProviders[i].Item2)
                            : null)
                        {
                            entityDataProvider.AfterProcessScheme(_job.Id);
                        }
                    }
                    catch (Exception e)
                    {
                        ExceptionHelper.Instance.ProcessException(e);
                    }
                }
                // Cleared so that calling EndDelivery a second time does not call
                // AfterProcessScheme again.
                _referencedDataProviders = null;
            }

            if (_job.DeferDelivery)
            {
                // A job whose delivery was deferred is left as Staged, so its pending files can be
                // delivered later through DeliverStagedFiles.
                _job.SafeSetStatus(DeliveryStatus.Staged);
            }

            StagingAreaHelper.CurrentJob = null;
            // Temporary files are removed before DeliveryFinished is raised. Output that must
            // survive has to be removed from the cleanup set first, as PreventFileCleanUp does for
            // preview files and for files copied onto themselves.
            CleanUpTemporaryFiles();
            StagingAreaHelper.CleanupStagedAttachmentFolders();

            if (DeliveryFinished != null)
                DeliveryFinished(this, new DeliveryEventArgs(_state, _job.Id, _job.Scheme.Id, _job.Scheme.Name));
        }

        /// <summary>
        /// Performs the instructions defined by the associated job.
        /// </summary>
        public IList<OutputStream> ProcessInstructions()
        {
            // The session folder must exist before reports render their raw files into it.
            if (!_tempFolder.Exists)
                _tempFolder.Create();

            // Both maps are cleared so that symbols and scheme values from an earlier run on this
            // instance do not leak into this one.
            _runtimeSymbolValues.Clear();
            _schemeNamedValues.Clear();

            var outputStreams = new List<OutputStream>();
            var instructions = _job.Instructions;

            // Include-file instructions that come before the first report form their own stream
            // under the scheme's delivery definition. That stream, when there is one, is placed
            // first in the result.
            var orphanedInclusions = ProcessOrphanedIncludeFiles(instructions);
            if (orphanedInclusions != null)
                outputStreams.Add(orphanedInclusions);

            OutputStream outputStream = null;
            Boolean hasUnresolvedDeliveryFields = false;

            // Scanned once beforehand so that the collation buffer below is created only when at
            // least one report takes part in immediate output.
            Boolean hasImmediateReports = false;
            for (int i = 0; i < instructions.Count; i++)
            {
                var instructionType = instructions[i];
                ReportInstruction reportInstruction = instructionType as ReportInstruction;
                if (reportInstruction != null && reportInstruction.IncludeInImmediateOutput)
                {
                    hasImmediateReports = true;
                    break;
                }
            }
            var immediateCollationStreamsGroup = hasImmediateReports ? new List<OutputStream>() : null;

            for (int i = 0; i < instructions.Count; i++)
            {
                // Cancellation is checked between instructions, so the instruction already running
                // always finishes.
                if (_state == DeliveryState.Cancelled)
                    break;

                var instruction = instructions[i];
                ReportInstruction reportInstruction = instruction as ReportInstruction;
                if (reportInstruction != null)
                {
                    // Collects the include files that follow this report up to the next report, so
                    // their pages can be added to this report's stream.
                    var associatedInclusions = GetAssociatedIncludedFiles(i);

                    var skipReportGeneration = false;
                    // A report can reuse the stream of an earlier report instead of rendering
                    // again. It falls back to normal rendering when the index points at a
                    // non-report instruction or when that report produced no stream.
                    if (reportInstruction.ReuseArtifactsIndex.HasValue)
                    {
                        var previousInstruction = instructions[reportInstruction.ReuseArtifactsIndex.Value] as ReportInstruction;
                        if (previousInstruction != null)
                        {
                            var stream = GetStreamFromInstruction(outputStreams, previousInstruction);
                            if (stream != null)
                            {
                                outputStream = CreateCopiedStream(stream, reportInstruction, i, associatedInclusions);
                                skipReportGeneration = true;
                            }
                        }
                    }

                    if (!skipReportGeneration)
                    {
                        outputStream = ProcessReport(reportInstruction, i, associatedInclusions);
                    }

                    if (outputStream != null)
                    {
                        if (outputStream.UnresolvedFields != 0)
                            hasUnresolvedDeliveryFields = true;

                        // Example: R0 and R1 both have IncludeInImmediateOutput set, and R1 also
                        // has ImmediateOutputStream set. R0 is buffered. At R1 the buffer [R0, R1]
                        // is grouped, named and delivered at once, or in preview appended to the
                        // results, and then the buffer is cleared. A report without the flag goes
                        // straight into the results.
                        if (hasImmediateReports)
                        {
                            if (reportInstruction.IncludeInImmediateOutput)
                            {
                                immediateCollationStreamsGroup.Add(outputStream);
                                if (reportInstruction.ImmediateOutputStream)
                                {
                                    if (_isForPreview)
                                    {
                                        outputStreams.AddRange(immediateCollationStreamsGroup);
                                    }
                                    else
                                    {
                                        var postCollatedStreamGroups = PageNumbering.GroupOutputStreams(immediateCollationStreamsGroup, false, false);
                                        AllocateFileNames(postCollatedStreamGroups);
                                        DeliverOutput(postCollatedStreamGroups);
                                    }
                                    immediateCollationStreamsGroup.Clear();
                                }
                            }
                            else
                            {
                                outputStreams.Add(outputStream);
                            }
                        }
                        else
                        {
                            outputStreams.Add(outputStream);
                        }
                    }
                }
                else
                {
                    // Include files were already handled with their preceding report, or as
                    // leading orphans, so they are skipped here.
                    if (instruction is IncludeFileInstruction)      
                        continue;
                    
                    ProcessingCommandInstruction commandInstruction = instruction as ProcessingCommandInstruction;
                    if (commandInstruction != null)
                        ExecuteProcessingCommand(commandInstruction);
                }
            }

            // Both mappings are created lazily and reused for every stream. Inheriting streams are
            // resolved against the runtime symbols from all reports; the others get a mapping
            // built with null.
            DeliverySymbolMapping mappingToInheritors = null;
            DeliverySymbolMapping mappingToNonInheritors = null;

            foreach (OutputStream stream in outputStreams)
            {
                // When any stream still has unresolved delivery fields, every stream is passed
                // through UpdateDeliveryFields. That call returns the set of fields that are still
                // unresolved afterwards.
                if (hasUnresolvedDeliveryFields)
                {
                    DeliverySymbolMapping symbolMapping;
                    if (stream.IsDeliveryDefinitionInherited)
                    {
                        if (mappingToInheritors == null)
                            mappingToInheritors = new DeliverySymbolMapping(_runtimeSymbolValues);

                        symbolMapping = mappingToInheritors;
                    }
                    else
                    {
                        if (mappingToNonInheritors == null)
                            mappingToNonInheritors = new DeliverySymbolMapping(null);

                        symbolMapping = mappingToNonInheritors;
                    }

                    stream.UnresolvedFields = DeliveryHelper.UpdateDeliveryFields(stream.OutputConfiguration, stream.UnresolvedFields, symbolMapping);
                }

                // Only email targets take static additional attachments; these are appended after
                // any attachments from prompts.
                if (stream.OutputConfiguration.TargetType == TargetType.EmailAttach || stream.OutputConfiguration.TargetType == TargetType.EmailBody)
                {
                    if (stream.OutputConfiguration.AdditionalAttachments != null)
                    {
                        // A new list is created when the stream has no attachments yet. When it
                        // already has some, the staging helper first makes sure those dynamic
                        // attachments are available.
                        if (stream.AdditionalAttachments == null)
                        {
                            stream.AdditionalAttachments = new List<String>();
                        }
                        else
                        {
                            StagingAreaHelper.EnsureDynamicAttachmentsAreAvailable(stream);
                        }
                        var attachments = ProcessAdditionalAttachments(stream.OutputConfiguration);
                        stream.AdditionalAttachments.AddRange(attachments);
                        // The placeholder attachment pages, when present, are updated to include
                        // the static attachments just added.
                        if (stream.AdditionalAttachments != null && stream.AdditionalAttachmentsDummyPages != null)
                            stream.AdditionalAttachmentsDummyPages.UpdateAttachmentPages(attachments);
                    }
                }
            }

            // Staged include files are no longer needed once every report has taken its imported
            // pages.
            StagingAreaHelper.CleanupStagedIncludeFiles();

            return outputStreams;
        }

        /// <summary>
        /// Assigns an output file name to each stream group.
        /// </summary>
        public void AllocateFileNames(IList<OutputStreamGroup> groupedStreams)
        {
            // Groups are named in order of their first instruction index, so generated names
            // follow the instruction sequence.
            foreach (OutputStreamGroup streamGroup in groupedStreams.EnsureSorted(OutputStreamGroup.CompareByFirstInstructionIndex))
            {
                // Returning here leaves the remaining groups without output paths.
                if (_state == DeliveryState.Cancelled)
                    return; // defer pressing on until user confirms the cancellation of the job

                // A print-only PDF group is turned into a PDF file in the session temp folder
                // named CachedPrintStream, opened with Acrobat Reader. FileCommandLine is set to
                // the printer name, which RunPostProcessingCommand passes on as a PrintPdfStream
                // command.
                if (streamGroup.IsPrintedPdfStream)
                {
                    if (_job.SubmitEnvironment.IsAcrobatReaderInstalled)
                    {
                        // if this stream was for print only AND has file type PDF, we have to deliver a PDF while the decision on how to print it was deferred
                        DeliveryDefinition deliveryDef = streamGroup.KeyDeliveryDefinition;

                        deliveryDef.TargetType = TargetType.File;
                        deliveryDef.FileType = FileType.Pdf;
                        deliveryDef.FileCommandLine = deliveryDef.PrinterName;
                        deliveryDef.FileName = "CachedPrintStream";
                        deliveryDef.FilePath = _tempFolder.FullName;
                        deliveryDef.FileNameType = FileNameType.UseFileNameAsEntered;
                        deliveryDef.FilePhysicalProgram = "AcrobatReader";
                        deliveryDef.FileOpenWithType = FileOpenWithType.PhysicalProgram;
                    }
                    else
                    {
                        // Without Acrobat Reader in the submit environment a print-only PDF cannot
                        // be delivered, so naming fails with NotSupportedException.
                        throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DeliveryProcessor_AcrobatReaderNotInstalled"));
                    }
                }

                AllocateFileNames(streamGroup);
            }
        }

        /// <summary>
        /// Outputs the processing results to the destination(s) specified by the delivery definitions
        /// indicated by the output streams.
        /// </summary>
        public void DeliverOutput(IList<OutputStreamGroup> outputStreamGroups)
        {
            LormeNix.Foundation.UI.Controls.SMTPSettingsViewModel smtpSettings = null;

            // Groups are delivered in order of their last instruction index. smtpSettings starts
            // as null and is filled by the first email send, then passed by reference so one call
            // to DeliverOutput looks it up only once.
            foreach (OutputStreamGroup streamGroup in outputStreamGroups.EnsureSorted(OutputStreamGroup.CompareByLastInstructionIndex))
            {
                if (_state == DeliveryState.Cancelled)
                    return; // defer pressing on until user confirms the cancellation of the job

                // Instrumentation starts with an empty message. The end entry names the target
                // through InstrumentEnd(OutputStreamGroup), which also runs for target types that
                // no case handles.
                InstrumentStart(string.Empty);
                switch (streamGroup.DeliveryTargetType)
                {
                    case TargetType.Printer:
                        DeliverPrintStream(streamGroup);
                        break;

                    case TargetType.File:
                        DeliverFileStream(streamGroup);
                        break;

                    case TargetType.EmailAttach:
                        DeliverEmailAttachmentStream(ref smtpSettings, streamGroup);
                        break;

                    case TargetType.EmailBody:
                        DeliverEmailBodyStream(ref smtpSettings, streamGroup);
                        break;
                }
                InstrumentEnd(streamGroup);
            }
        }

        /// <summary>
        /// Writes the final pending files held in the StagingAreaHelper and removes them
        /// from the internal list
        /// </summary>
        public void DeliverStagedFiles()
        {
            // Delivery of the staged files is no longer deferred from this point on. The loop
            // checks the flag again and stops if it is set while files are being delivered.
            _job.DeferDelivery = false;
            // The loop runs over a copy of the pending list, so changes made to the job's list
            // during delivery do not affect the iteration.
            var stagedFiles = new List<StagedFileDetails>(_job.PendingStagedFiles);
            foreach (var stagedFile in stagedFiles)
            {
                // Holds the staged path as it was before any append. A failed delivery is reset to
                // this path if appending moved the staged file.
                var localWriteUrl = stagedFile.StagedFilePath;

                // re-deliver under the correct name if scheme is told to use filename sequencing with HTML
                if (stagedFile.HasSequenceNumber)
                {
                    // Files that use sequence numbers get their final path generated now, at
                    // delivery time. HTML image references are rewritten to match the new path.
                    var newOutputPath = _fileNameGenerator.GeneratePath(stagedFile.ConvertToDeliveryDefinition(), true);
                    if (stagedFile.FileType == FileType.Html)
                    {
                        StagingAreaHelper.UpdateHTMLImageReferences(stagedFile, newOutputPath);
                    }
                    stagedFile.OutputFilePath = newOutputPath;
                }

                // Check if output file exists
                if (stagedFile.FileExistsAction != FileExistsAction.OverwriteTheExistingFile
                    && StagingAreaHelper.DoesOutputFileExist(stagedFile))
                {
                    if (stagedFile.FileExistsAction == FileExistsAction.FailTheProcessingOfTheReport)
                    {
                        // With FailTheProcessingOfTheReport, an existing target stops delivery of
                        // this file and of all files after it in the list.
                        throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_OneFileStreamGen_FileExists"),
                            stagedFile.OutputFilePath));
                    }
                    else if (stagedFile.FileExistsAction == FileExistsAction.AppendTheNewData)
                    {
                        // If target file exists, attempt to copy to system temp folder
                        AppendStagedFileOutput(stagedFile);
                    }
                }

                // if this is being driven by a timer based process, keep the files staged until we can 
                // retrieve them
                if (!_job.DeferDelivery)
                {
                    // Post-processing runs only when the file was delivered and its definition
                    // asks for a program to open it.
                    var success = StagingAreaHelper.TryDeliverStagedFile(stagedFile, localWriteUrl);

                    if (success && stagedFile.FileOpenWithType != FileOpenWithType.Nothing)
                    {
                        // the output uri may have changed like in the case of sequencing, so update it
                        RunPostProcessingCommand(
                            stagedFile.OutputFilePath,
                            stagedFile.IsPrintedPdfStream,
                            stagedFile.ConvertToDeliveryDefinition());
                    }
                    else if (!success && _job.DeferDelivery && stagedFile.StagedFilePath != localWriteUrl)
                    {
                        // On a failed deferred delivery of an appended file, the staged file is
                        // reset to its original path.
                        StagingAreaHelper.ResetAppendedFile(stagedFile, localWriteUrl);
                    }
                }

                // Once delivery is deferred, the remaining files stay pending for a later call.
                if (_job.DeferDelivery)
                    break;
            }
        }
        #region - IDeliveryProcessor Members  -
        /// <summary>
        /// Occurs when delivery processing has started.
        /// </summary>
        public event DeliveryEventHandler DeliveryStarted;

        /// <summary>
        /// Occurs when delivery processing has ended.
        /// </summary>
        public event DeliveryEventHandler DeliveryFinished;

        /// <summary>
        /// Occurs when a processing command instruction is about to be processed.
        /// </summary>
        public event ProcessingCommandEventHandler ProcessingCommandStarted;

        /// <summary>
        /// Occurs when a processing command instruction has finished being processed.
        /// </summary>
        public event ProcessingCommandEventHandler ProcessingCommandFinished;

        /// <summary>
        /// Occurs before processing a scheme report instruction.
        /// </summary>
        public event ReportDeliveryEventHandler ReportStarted;

        /// <summary>
        /// Occurs when processing of the scheme report has been completed.
        /// </summary>
        public event ReportDeliveryEventHandler ReportFinished;

        /// <summary>
        /// Occurs when any scheme report page is finished.
        /// </summary>
        public event PageDeliveryEventHandler PageComplete;

        /// <summary>
        /// Occurs when any scheme report page has been updated after it was finished.
        /// </summary>
        public event PageDeliveryEventHandler PageUpdated;

        /// <summary>
        /// Occurs when any import page is finished.
        /// </summary>
        public event PageImportedDeliveryEventHandler PageImported;

        /// <summary>
        /// Occurs when a configured post process command is processed on a delivery definition for a report instruction.
        /// </summary>
        public event PostProcessDeliveryEventHandler PostProcessCommand;

        /// <summary>
        /// Occurs when an instrumented log entry is logged.
        /// </summary>
        public event InstrumentationLogEventHandler InstrumentationLog;

        /// <summary>
        /// Occurs when an error is encountered.
        /// </summary>
        public event ErrorLogEventHandler ErrorLog;

        /// <summary>
        /// Occurs when additional attachments are requested for process.
        /// </summary>
        public event AdditionalAttachmentsDeliveryEventHandler AdditionalAttachments;

        /// <summary>
        /// Processes the job only to the point where the results are formed and the job is ready for delivery.
        /// </summary>
        public void DeliverPreview()
        {
            // Any earlier preview cache, which is static and shared, is released before the new
            // preview is built.
            CleanupCachedPreviewJob();
            try
            {
                _job.ErrorMessage = null;
                // Preview runs never keep the job in the queue on failure; print errors may set
                // this flag again only during real delivery.
                _job.KeepInQueueOnFailure = false;
                if (BeginDelivery())
                {
                    var outputStreams = ProcessInstructions();
                    // Streams are grouped just as they would be for delivery. No names are
                    // allocated and nothing is delivered in preview.
                    var outputStreamGroups = PageNumbering.GroupOutputStreams(outputStreams, _job.Scheme.MergePrinterSettings, true);

                    if (_cachePreviewArtefacts)
                    {
                        // The grouped streams and the job are kept for reuse, and page cleanup is
                        // deferred so the cached pages remain valid after EndDelivery.
                        _cachedPreviewStreams = outputStreamGroups;
                        _cachedPreviewJob = _job;

                        _cachedFileCommandLineMap = new Dictionary<OutputStreamGroup, String>();
                        MapCachedJobCommandLines(_cachedPreviewStreams);

                        DeferPageCleanup(outputStreamGroups);
                    }
                }

            }
            catch (Exception e)
            {
                // Example: the message "Load failed.\r\n" with an inner message "Not found"
                // becomes the job error "Load failed. - Not found". The instrumentation log
                // instead puts the inner message on its own line.
                var messageTxt = e.Message.TrimEnd(' ', '\r', '\n');

                if (InstrumentationManager.Instance.IsLogging)
                {
                    var line = "Preview exception:" + Environment.NewLine;
                    if (e.InnerException != null)
                    {
                        line += messageTxt + Environment.NewLine + e.InnerException.Message.TrimEnd(' ', '\r', '\n');
                    }
                    else
                        line += messageTxt;
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.General, line);
                }

                if (e.InnerException != null)
                    messageTxt += " - " + e.InnerException.Message.TrimEnd(' ', '\r', '\n');
                _job.ErrorMessage = messageTxt;
                // The exception is rethrown with its original stack. EndDelivery still runs in the
                // finally block and marks the job Failed because the error message is now set.
                throw;
            }
            finally
            {
                EndDelivery();
            }

        }


        public void RequestCancellation()
        {
            // Only a run in progress can move to Cancelled. The loops notice the change at their
            // next check, and the job status is changed as well.
            if (_state == DeliveryState.Processing)
                _state = DeliveryState.Cancelled;

            _job.SafeSetStatus(DeliveryStatus.Cancelling, DeliveryStatus.Processing);
        }

        public static void ResetCachedJobCommandLines()
        {
            // Restores the command lines recorded when the preview was cached. Nothing happens
            // when no map was recorded.
            ResetCachedJobCommandLines(CachedPreviewStreams);
        }
        #endregion - IDeliveryProcessor Members  -
        #region - Static Methods  -
        /// <summary>
        /// Throws an exception indicating processing should be aborted.
        /// </summary>
        /// <param name="messageKey">The namespace-qualified Resx key of the message.</param>
        /// <param name="formatArgs">The optional arguments, if the message is a format string.</param>
        public static void AbortProcessing(String messageKey, params Object[] formatArgs)
        {
            // Always throws a ProcessingAbortException with no inner exception.
            AbortProcessing(messageKey, null, formatArgs);
        }

        /// <summary>
        /// Throws an exception indicating processing should be aborted.
        /// </summary>
        /// <param name="messageKey">The namespace-qualified Resx key of the message.</param>
        /// <param name="formatArgs">The optional arguments, if the message is a format string.</param>
        public static void AbortProcessing(String messageKey, Exception innerException, params Object[] formatArgs)
        {
            // The resource string is formatted with the current culture. The call never returns
            // normally, so code that follows it runs only when it is not reached.
            throw new ProcessingAbortException(String.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString(messageKey), formatArgs), innerException);
        }

        /// <summary>
        /// Every group in the given list gets back the recorded command line, or null when none was
        /// recorded. Only this list is visited; inner groups are not.
        /// </summary>
        private static void ResetCachedJobCommandLines(IList<OutputStreamGroup> cachedPreviewStreamGroups)
        {
            if (_cachedFileCommandLineMap != null)
            {
                foreach (OutputStreamGroup streamGroup in cachedPreviewStreamGroups)
                {
                    String fileCommandLine;
                    if (_cachedFileCommandLineMap.TryGetValue(streamGroup, out fileCommandLine))
                        streamGroup.KeyDeliveryDefinition.FileCommandLine = fileCommandLine;
                    else
                        streamGroup.KeyDeliveryDefinition.FileCommandLine = null;
                }
            }
        }

        /// <summary>
        /// Recurses into inner groups. Only non-empty command lines are recorded, and the first
        /// value seen for a group is the one kept.
        /// </summary>
        private static void MapCachedJobCommandLines(IList<OutputStreamGroup> cachedPreviewStreamGroups)
        {
            foreach (OutputStreamGroup streamGroup in cachedPreviewStreamGroups)
            {
                var fileCommandLine = streamGroup.KeyDeliveryDefinition.FileCommandLine;
                if (!String.IsNullOrEmpty(fileCommandLine) && !_cachedFileCommandLineMap.ContainsKey(streamGroup))
                {
                    _cachedFileCommandLineMap.Add(streamGroup, fileCommandLine);
                }
                if (streamGroup.InnerStreamGroups != null && streamGroup.InnerStreamGroups.Count > 0)
                {
                    MapCachedJobCommandLines(streamGroup.InnerStreamGroups);
                }
            }
        }

        /// <summary>
        /// Disposes the deferred report cleanups and the cached imported page sets, then clears
        /// every static preview field so HasPreviewArtefacts becomes false.
        /// </summary>
        public static void CleanupCachedPreviewJob()
        {
            if (_previewCleanupDeferrers != null)
            {
                foreach (var deferrer in _previewCleanupDeferrers)
                {
                    deferrer.Dispose();
                }
                _previewCleanupDeferrers = null;
            }
            if (_previewImportedPagesCache != null)
            {
                foreach (var pages in _previewImportedPagesCache)
                {
                    pages.Dispose();
                }
                _previewImportedPagesCache = null;
            }
            _cachedPreviewStreams = null;
            _cachedPreviewJob = null;
            _cachedFileCommandLineMap = null;
        }

        /// <summary>
        /// For each group, the report is taken from the first stream that has page sets. Once an
        /// imported page set is found while a report is known, one deferrer is kept for the group
        /// and the scan of its streams stops. Inner groups are visited recursively.
        /// </summary>
        private static void DeferPageCleanup(IList<OutputStreamGroup> cachedPreviewStreamGroups)
        {
            foreach (var streamGroup in cachedPreviewStreamGroups)
            {
                Boolean importedPages = false;
                Report pagesReport = null;
                foreach (var stream in streamGroup.OutputStreams)
                {
                    if (!CollectionHelper.IsNullOrEmpty(stream.ProcessedPageSets))
                    {
                        if (pagesReport == null)
                            pagesReport = stream.ProcessedPageSets[0].Report;

                        if (!importedPages)
                        {
                            foreach (var pages in stream.ProcessedPageSets)
                            {
                                if (pages.IsImported)
                                {
                                    importedPages = true;
                                }
                            }
                        }

                        if (importedPages && pagesReport != null)
                        {
                            if (_previewCleanupDeferrers == null)
                                _previewCleanupDeferrers = new List<ReportCleanupDeferrer>();

                            _previewCleanupDeferrers.Add(pagesReport.CreateCleanupDeferrer(true));
                            break;
                        }
                    }
                }

                // Imported pages with no report to defer on are kept in the imported-pages cache
                // instead. Every page set of the group's streams is added there, so
                // CleanupOrphanedIncludeFilePages will not clean them up while the preview is
                // cached.
                if (importedPages && pagesReport == null)
                {
                    if (_previewImportedPagesCache == null)
                        _previewImportedPagesCache = new List<Pages>();

                    foreach (var stream in streamGroup.OutputStreams)
                    {
                        if (!CollectionHelper.IsNullOrEmpty(stream.ProcessedPageSets))
                        {
                            _previewImportedPagesCache.AddRange(stream.ProcessedPageSets);
                        }
                    }
                }

                if (streamGroup.InnerStreamGroups != null && streamGroup.InnerStreamGroups.Count > 0)
                {
                    DeferPageCleanup(streamGroup.InnerStreamGroups);
                }
            }
        }

        /// <summary>
        /// Appends the output to a staged file.
        /// </summary>
        /// <param name="stagedFile">The staged file.</param>
        private void AppendStagedFileOutput(StagedFileDetails stagedFile)
        {
            // Tries to copy the existing target to a local file, appends the new staged output to
            // that copy, and then points the staged file at the combined result.
            String tempTargetFile = null;

            // Attempt to copy target file locally, so it can be appended to
            if (StagingAreaHelper.TryTransferExistingFile(stagedFile, out tempTargetFile))
            {
                var inputFiles = new string[] { stagedFile.StagedFilePath };
                switch (stagedFile.FileType)
                {
                    case FileType.Pdf:
                        FileAppender.AppendPdfFiles(tempTargetFile, inputFiles);
                        break;

                    case FileType.Html:
                        // Appending HTML is not supported, so this always aborts.
                        AbortProcessing("DeliveryProcessor_Html_CannotAppendError");
                        break;

                    case FileType.Csv:
                        var presentationType = DeliveryHelper.OutputTypeFromFileType(stagedFile.FileType);
                        if (presentationType.HasValue)
                        {
                            // don't execute the formatters, as these only apply to the first file.
                            FileAppender.AppendFiles(tempTargetFile, presentationType.Value, true, inputFiles);
                        }
                        break;

                    case FileType.Etp:
                        FileAppender.AppendEtpFiles(tempTargetFile, inputFiles);
                        break;

                    case FileType.Xlsx:
                        ExcelValet.AppendFiles(tempTargetFile, inputFiles);
                        break;
                }

                // Get final data off of local path to the caller
                stagedFile.StagedFilePath = tempTargetFile;
            }
            else if (!_job.DeferDelivery) // May be destination file not available at the time the client checks for data
            {
                // When the existing target cannot be copied and delivery is not deferred,
                // processing aborts and the message names the output path, the local path and the
                // submitting machine.
                AbortProcessing("StagingArea_CopyExistingFileErrorFormat", stagedFile.OutputFilePath, tempTargetFile, _job.SubmitEnvironment.MachineName);
            }
        }

        /// <summary>
        /// Files are deleted first, then folders with their contents. Each failure is handled on
        /// its own and the loop continues, and both sets are emptied afterwards even when some
        /// deletions failed.
        /// </summary>
        private void CleanUpTemporaryFiles()
        {
            foreach (String filePath in _filesToCleanUp)
            {
                try
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                }
                catch (Exception e)
                {
                    ExceptionHelper.Instance.ProcessException(e);
                }
            }

            _filesToCleanUp.Clear();

            foreach (String folderPath in _foldersToCleanUp)
            {
                try
                {
                    if (Directory.Exists(folderPath))
                        Directory.Delete(folderPath, true);
                }
                catch (Exception e)
                {
                    ExceptionHelper.Instance.ProcessException(e);
                }
            }

            _foldersToCleanUp.Clear();
        }

        /// <summary>
        /// Sends the output to a printer.
        /// </summary>
        /// <param name="printStreamGroup">The print stream group.</param>
        private void DeliverPrintStream(OutputStreamGroup printStreamGroup)
        {
            // Only page sets that are not imported are printed, and each is paired with the
            // delivery definition of its own stream, so one print job can apply settings per
            // report.
            var processedPageSets = new List<Pages>(printStreamGroup.OutputStreams.Count);
            var deliveryDefinitions = new List<DeliveryDefinition>(printStreamGroup.OutputStreams.Count);
            foreach (var stream in printStreamGroup.OutputStreams)
            {
                var deliveryDefinition = stream.OutputConfiguration;
                foreach (var pages in stream.ProcessedPageSets)
                {
                    if (!pages.IsImported)
                    {
                        processedPageSets.Add(pages);
                        deliveryDefinitions.Add(deliveryDefinition);
                    }
                }
            }

            // A group with no printable pages sends no print job and does not use up a job number.
            if (processedPageSets.Count > 0)
            {
                PrintJob printJob = new PrintJob(String.Format(CultureInfo.CurrentCulture, "{0}{1}", _job.Scheme.Name, _printJobNameSeed++),
                                                    processedPageSets, deliveryDefinitions, _reportContext.Watermark, _job.Scheme.MergePrinterSettings);
                try
                {
                    printJob.Print();
                }
                catch (PrintingException e)
                {
                    // A printer error configured to keep the job queued marks the job before the
                    // exception is rethrown, so the caller can leave it in the queue.
                    if (e.ErrorAction.GetValueOrDefault() == PrinterErrorAction.KeepThePrintJobInTheProcessingQueue)
                        _job.KeepInQueueOnFailure = true;
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the target stream file and sends it to the indicated delivery location.
        /// </summary>
        /// <param name="fileStreamGroup">The file stream group.</param>
        private void DeliverFileStream(OutputStreamGroup fileStreamGroup)
        {
            // More than one HTML stream cannot be combined into one file, so such a group fails
            // before any file is written.
            if (fileStreamGroup.OutputStreams.Count > 1)
            {
                if (fileStreamGroup.KeyDeliveryDefinition.FileType == FileType.Html)
                {
                    throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DeliveryProcessor_Html_CannotAppendError"));
                }
            }

            Boolean fileExistsAtClient = false;
            if (fileStreamGroup.UseStagingArea)
            {
                // With staging, the helper reports whether the target already exists at the
                // client, because a local File.Exists check would not see it.
                StagingAreaHelper.BeginStagedFileDelivery(fileStreamGroup, out fileExistsAtClient);
            }

            // To reduce complexity / potential for unexpected behavior, we will assume that the FileExistsAction for the file is the action
            // at any point within a file collation group.
            DeliveryDefinition deliveryDef = fileStreamGroup.KeyDeliveryDefinition;
            // Only the key definition's FileExistsAction is checked for the whole group. The error
            // names the original path when staging is used and the local output path otherwise.
            if (deliveryDef.FileExistsAction == FileExistsAction.FailTheProcessingOfTheReport)
            {
                if ((!fileStreamGroup.UseStagingArea && File.Exists(fileStreamGroup.OutputFilePath))
                    || fileExistsAtClient)
                {
                    var deliveryFileName = fileStreamGroup.UseStagingArea ? fileStreamGroup.OriginalOutputFilePath : fileStreamGroup.OutputFilePath;
                    throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_OneFileStreamGen_FileExists"),
                        deliveryFileName));
                }
            }

            AssembleOutputFile(fileStreamGroup.OutputFilePath, fileStreamGroup);

            // Without staging the file is already in place, so this stays true and post-processing
            // can run.
            Boolean deliveredStagedFile = true;
            if (fileStreamGroup.UseStagingArea)
            {
                deliveredStagedFile = TryDeliverStagedFileStream(fileStreamGroup, fileExistsAtClient);
            }

            if (deliveredStagedFile)
            {
                // A missing FileOpenWithType counts as the default enum value, and only a value
                // other than Nothing starts a program.
                if (deliveryDef.FileOpenWithType.GetValueOrDefault() != FileOpenWithType.Nothing)
                    RunPostProcessingCommand(fileStreamGroup.OutputFilePath, fileStreamGroup.IsPrintedPdfStream, deliveryDef);
            }
        }

        /// <summary>
        /// Returns true only when the staged file was delivered. A deferred job returns false at
        /// once, which also stops post-processing for the group.
        /// </summary>
        private Boolean TryDeliverStagedFileStream(OutputStreamGroup fileStreamGroup, Boolean fileExistsAtClient)
        {
            // wait on the actual delivery until the bulk mode is done, so all can be processed at once
            if (_job.DeferDelivery)
                return false;

            // The staged file comes from the staging helper. localWriteUrl keeps its output path
            // from before delivery, for the reset on failure.
            var stagedFile = StagingAreaHelper.GetCurrentStagedFile();
            var localWriteUrl = stagedFile.OutputFilePath;

            // Check if output file exists
            if (fileExistsAtClient && stagedFile.FileExistsAction == FileExistsAction.AppendTheNewData)
            {
                // if target file exists, attempt to copy to system temp folder
                AppendStagedFileOutput(stagedFile);
            }

            // if this is being driven by a timer based process, keep the files staged until we can 
            // retrieve them
            if (!_job.DeferDelivery)
            {
                var success = StagingAreaHelper.TryDeliverStagedFile(stagedFile, localWriteUrl);
                // After delivery the group takes the staged file's output path and staged path, so
                // post-processing uses the final location.
                if (success)
                {
                    // the output uri may have changed like in the case of sequencing, so update it
                    fileStreamGroup.OutputFilePath = stagedFile.OutputFilePath;
                    fileStreamGroup.OriginalOutputFilePath = stagedFile.StagedFilePath;
                }
                else if (!success && _job.DeferDelivery && stagedFile.StagedFilePath != localWriteUrl)
                {
                    StagingAreaHelper.ResetAppendedFile(stagedFile, localWriteUrl);
                }
                // The result of the delivery attempt is returned to DeliverFileStream, which runs
                // post-processing only on success.
                return success;
            }
            return false;
        }

        /// <summary>
        /// Executes any post processing commands specified in the delivery definition.
        /// </summary>
        private void RunPostProcessingCommand(String outputFilePath, Boolean isPrintedPdfStream, DeliveryDefinition deliveryDef)
        {
            if (PostProcessCommand != null)
            {
                // Post-processing needs a subscriber to PostProcessCommand; without one this
                // method does nothing.
                CommandRunType commandRunMode = deliveryDef.FileCommandRunMode;

                // A print-only PDF always runs its command as PrintPdfStream. Its
                // FileCommandLine already holds the printer name, set in AllocateFileNames.
                if (isPrintedPdfStream)
                {
                    commandRunMode = CommandRunType.PrintPdfStream;
                }
                else if (String.IsNullOrWhiteSpace(deliveryDef.FileCommandLine))
                {
                    // Example: with no command line, an output of C:\Out\r.pdf gives a command
                    // line of "C:\Out\r.pdf" in quotes. The definition is changed in place, so the
                    // value stays for later uses of the same definition.
                    deliveryDef.FileCommandLine = String.Format(CultureInfo.InvariantCulture, "\"{0}\"", outputFilePath);
                }

                PostProcessCommandInfo commandInfo = new PostProcessCommandInfo(_job.SubmitEnvironment.UserId, deliveryDef, commandRunMode, outputFilePath, _job.SubmitEnvironment.MachineName, _job.SubmitEnvironment.ProcessId);

                // The event carries the submitting user, machine and process, the run mode and the
                // output path. The handler is what starts the program.
                PostProcessEventArgs eventArgs = new PostProcessEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, commandInfo);
                PostProcessCommand(this, eventArgs);
            }
        }

        /// <summary>
        /// Assembles the files from the groups found inside <paramref name="innerGroups"/> into individual attachments.
        /// </summary>
        /// <param name="innerGroups"></param>
        private List<String> EmailGroupsToAttachmentFiles(IList<OutputStreamGroup> innerGroups)
        {
            List<String> additionalAttachments = new List<String>();
            // Attachments are built in order of first instruction index. A list is sorted only
            // when it has more than one group, and then a copy is sorted so the caller's list
            // keeps its order.
            if (innerGroups.Count > 1)
            {
                var sortedList = new List<OutputStreamGroup>(innerGroups);
                sortedList.Sort(OutputStreamGroup.CompareByFirstInstructionIndex);
                innerGroups = sortedList;
            }

            foreach (OutputStreamGroup childGroup in innerGroups)
            {
                var targetFile = childGroup.OutputFilePath;
                // Each attachment file is checked on its own against FailTheProcessingOfTheReport.
                // The error shows only the file name, not the full path.
                if (childGroup.KeyDeliveryDefinition.FileExistsAction == FileExistsAction.FailTheProcessingOfTheReport && File.Exists(targetFile))
                    throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_OneFileStreamGen_FileExists"), Path.GetFileName(targetFile)));

                AssembleOutputFile(targetFile, childGroup);

                // outputs from stream groups have unique file names
                additionalAttachments.Add(targetFile);

                // Attachments already on the streams follow the group's own assembled file in the
                // list.
                foreach (var stream in childGroup.OutputStreams)
                {
                    if (stream.AdditionalAttachments != null)
                    {
                        additionalAttachments.AddRange(stream.AdditionalAttachments);
                    }
                }
            }
            return additionalAttachments;
        }

        private void DeliverEmailAttachmentStream(ref SMTPSettingsViewModel smtpSettings, OutputStreamGroup emailStreamGroup)
        {
            // Every inner group becomes one attachment file, and the email is sent with all of
            // them.
            var attachmentFiles = EmailGroupsToAttachmentFiles(emailStreamGroup.InnerStreamGroups);
            SendEmail(ref smtpSettings, emailStreamGroup, attachmentFiles);
        }

        private void DeliverEmailBodyStream(ref SMTPSettingsViewModel smtpSettings, OutputStreamGroup emailStreamGroup)
        {
            // An email body can come from one stream only, because HTML output cannot be combined.
            if (emailStreamGroup.OutputStreams.Count > 1)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DeliveryProcessor_Html_CannotAppendError"));
            }

            // The body is assembled into a numbered .htm temp file that is deleted at EndDelivery.
            var bodyFile = GenerateTempFileName(emailStreamGroup.KeyDeliveryDefinition);
            AssembleOutputFile(bodyFile, emailStreamGroup);
            AddFileToCleanUp(bodyFile);

            List<String> imageSection = null;
            // StripMetadata removes the metadata block and returns its image entries. The first
            // entry is a prefix, which is replaced by cid: in the body. Each later entry has the
            // form path|…; its path part is queued for cleanup and the whole entry is passed on as
            // an attachment.
            var messageBody = StringMultivalueHelper.StripMetadata(File.ReadAllText(bodyFile), out imageSection);

            var imageFiles = new List<String>();
            if (imageSection.Count > 0)
            {
                messageBody = messageBody.Replace(imageSection[0], "cid:");
                for (Int32 i = 1; i < imageSection.Count; i++)
                {
                    AddFileToCleanUp(imageSection[i].Split('|')[0]);
                    imageFiles.Add(imageSection[i]);
                }
            }

            // The message body is stored on the key definition, which EmailSchemeHelper.SendEmail
            // receives.
            emailStreamGroup.KeyDeliveryDefinition.EmailMessageBody = messageBody;

            if (emailStreamGroup.OutputStreams[0].AdditionalAttachments != null)
            {
                imageFiles.AddRange(emailStreamGroup.OutputStreams[0].AdditionalAttachments);
            }
            // Attachment order: inline images first, then the stream's additional attachments,
            // then one file per inner group.
            imageFiles.AddRange(EmailGroupsToAttachmentFiles(emailStreamGroup.InnerStreamGroups));

            SendEmail(ref smtpSettings, emailStreamGroup, imageFiles);
        }

        private void SendEmail(ref SMTPSettingsViewModel smtpSettings, OutputStreamGroup emailStreamGroup, IEnumerable<String> attachmentFiles)
        {
            // Security settings are read only when no SMTP settings were passed in. The result is
            // written back through ref so later emails in the same DeliverOutput call reuse it.
            if (smtpSettings == null)
            {
                var securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
                smtpSettings = securitySettings.GetSMTPSettings();
            }

            EmailSchemeHelper.SendEmail(smtpSettings, emailStreamGroup.KeyDeliveryDefinition, attachmentFiles);
        }

        private void AssembleOutputFile(String outputFileName, OutputStreamGroup streamGroup)
        {
            // True only for AppendTheNewData. It is passed on to FileAppender.AppendFiles for the
            // HTML and CSV cases.
            var nonExistentAftermath = streamGroup.KeyDeliveryDefinition.FileExistsAction == FileExistsAction.AppendTheNewData;
            FileType outputFileType;
            // Email bodies are always HTML. Otherwise a missing FileType counts as PDF.
            if (streamGroup.DeliveryTargetType == TargetType.EmailBody)
                outputFileType = FileType.Html;  // email message bodies have to be in HTML
            else
                outputFileType = streamGroup.KeyDeliveryDefinition.FileType.GetValueOrDefault(FileType.Pdf);

            // ensure the directory path exists
            var outputDirectory = new DirectoryInfo(Path.GetDirectoryName(outputFileName));
            // The target folder is created when missing, since inner email groups point into a new
            // GUID subfolder.
            if (!outputDirectory.Exists)
                outputDirectory.Create();

            List<String> involvedHtmlImages = null;
            switch (outputFileType)
            {
                case FileType.Pdf:
                    AssemblePdfFile(outputFileName, streamGroup);
                    break;

                case FileType.Html:
                    // A group with one stream is copied straight to the target. For file targets
                    // the HTML is then rewritten so its image references point next to the output.
                    if (TryCopySingleFile(streamGroup, outputFileName))
                    {
                        if (streamGroup.DeliveryTargetType == TargetType.File)
                        {
                            var htmlContent = StringMultivalueHelper.StripMetadata(File.ReadAllText(outputFileName), out involvedHtmlImages);
                            if (involvedHtmlImages.Count > 0)
                            {
                                String htmlImageDirectory = null;
                                // With staging, the directory used for the links comes from the
                                // original output path, while the images themselves are copied
                                // next to the staged file.
                                if (streamGroup.UseStagingArea)
                                {
                                    htmlImageDirectory = PathHelper.GetHtmlImageDirectory(streamGroup.OriginalOutputFilePath, false);
                                }
                                else
                                {
                                    htmlImageDirectory = PathHelper.GetHtmlImageDirectory(outputFileName, false);
                                }
                                // Example: the metadata prefix in the HTML is replaced by the
                                // image directory encoded as a URL plus a slash, so each image
                                // reference becomes that directory followed by a file name.
                                htmlContent = htmlContent.Replace(involvedHtmlImages[0], htmlImageDirectory.EncodePathAsUrl() + "/");
                                var targetHtmlImageDirectory = PathHelper.GetHtmlImageDirectory(outputFileName);
                                if (!Directory.Exists(targetHtmlImageDirectory))
                                {
                                    Directory.CreateDirectory(targetHtmlImageDirectory);
                                }

                                // If skip file target behavior is expected cleanup image content and leave the skipFile or Abort if we encounter an issue.
                                if (streamGroup.KeyDeliveryDefinition.FileExistsAction.HasValue)
                                {
                                    // With overwrite, older images in the target image folder are
                                    // deleted first and deletion errors are ignored, so files from
                                    // an earlier run do not remain.
                                    if (streamGroup.KeyDeliveryDefinition.FileExistsAction.Value == FileExistsAction.OverwriteTheExistingFile)
                                    {
                                        foreach (var existingFile in Directory.EnumerateFiles(targetHtmlImageDirectory))
                                        {
                                            try
                                            {
                                                File.Delete(existingFile);
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }

                                // Each entry has the form source|placeholder. The placeholder is
                                // replaced by the URL-encoded file name and the source image is
                                // copied into the image folder. File.Copy without the overwrite
                                // flag throws when that name already exists there.
                                for (int i = 1; i < involvedHtmlImages.Count; i++)
                                {
                                    var imageParts = involvedHtmlImages[i].Split('|');
                                    htmlContent = htmlContent.Replace(imageParts[1], Path.GetFileName(imageParts[0]).EncodePathAsUrl());
                                    File.Copy(imageParts[0], Path.Combine(targetHtmlImageDirectory, Path.GetFileName(imageParts[0])));
                                }
                            }
                            File.WriteAllText(outputFileName, htmlContent);
                            break;
                        }
                    }
                    else
                    {
                        // Several HTML streams, or a single one that may not overwrite an existing
                        // target, are combined through FileAppender from their raw temp files.
                        var outputFileList = GetTemporaryFilePaths(streamGroup);
                        FileAppender.AppendFiles(outputFileName, OutputPresentationType.HTML, nonExistentAftermath, outputFileList);
                    }
                    break;

                case FileType.Csv:
                    if (TryCopySingleFile(streamGroup, outputFileName) == false)
                    {
                        var outputFileList = GetTemporaryFilePaths(streamGroup);
                        FileAppender.AppendFiles(outputFileName, OutputPresentationType.CSV, nonExistentAftermath, outputFileList);
                    }
                    break;

                case FileType.Etp:
                    // ETP output is rendered from page sets instead of being copied from raw
                    // files.
                    AssembleEtpFile(outputFileName, streamGroup);
                    break;

                case FileType.Xlsx:
                    if (TryCopySingleFile(streamGroup, outputFileName) == false)
                    {
                        // When the single-file copy does not apply, the Excel files are combined
                        // into a new file, or appended when the target exists and may not be
                        // overwritten.
                        CombineExcelFiles(outputFileName, streamGroup);
                    }
                    break;
            }
        }

        private void AssemblePdfFile(String targetFileName, OutputStreamGroup streamGroup)
        {
            // Collects every page set, imported ones included, and takes the report from the first
            // stream that has pages. The report object is needed by the static render call.
            var allProcessedPageSets = new List<Pages>(streamGroup.OutputStreams.Count);
            Report report = null;
            foreach (var outputStream in streamGroup.OutputStreams)
            {
                if (outputStream.ProcessedPageSets.Count > 0)
                {
                    if (report == null)
                        report = outputStream.ProcessedPageSets[0].Report;

                    allProcessedPageSets.AddRange(outputStream.ProcessedPageSets);
                }
            }

            Int32 pageOffset;
            Int32 pageStart;
            Int32 pageEnd;
            // The page offset and the start and end page come from the key delivery definition and
            // apply to the combined page list.
            DeliveryHelper.GetPdfInformation(streamGroup.KeyDeliveryDefinition, out pageOffset, out pageStart, out pageEnd);
            var deliveryDefinition = streamGroup.KeyDeliveryDefinition;

            // A fresh PDF is written when overwrite is chosen or no file exists; otherwise the
            // pages are appended to the existing PDF. Both calls receive
            // CleanupOrphanedIncludeFilePages as the cleanup callback.
            if (deliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile || !File.Exists(targetFileName))
            {
                using (var streamGen = new OneFileStreamGen(targetFileName, true, WpfPageItemRasterizer.Instance))
                {
                    Report.RunRenderPdfPages(report, _job.Scheme.Name, _job.Scheme.Description, streamGen, allProcessedPageSets, pageStart, pageEnd, pageOffset,
                                             deliveryDefinition.PdfDocumentAuthor, deliveryDefinition.PdfDocumentCreator, _reportContext.Watermark, deliveryDefinition.ShrinkToFit, CleanupOrphanedIncludeFilePages);
                }
            }
            else
            {
                Report.RunAppendRenderPdfPages(report, _job.Scheme.Name, _job.Scheme.Description, targetFileName, allProcessedPageSets, pageStart, pageEnd, pageOffset,
                                             deliveryDefinition.PdfDocumentAuthor, deliveryDefinition.PdfDocumentCreator, _reportContext.Watermark, deliveryDefinition.ShrinkToFit, CleanupOrphanedIncludeFilePages);
            }
        }

        private void AssembleEtpFile(String targetFileName, OutputStreamGroup streamGroup)
        {
            // Imported pages are left out of ETP output, as they are for printing.
            var allProcessedPageSets = new List<Pages>(streamGroup.OutputStreams.Count);
            Report report = null;
            foreach (var outputStream in streamGroup.OutputStreams)
            {
                if (outputStream.ProcessedPageSets.Count > 0)
                {
                    if (report == null)
                        report = outputStream.ProcessedPageSets[0].Report;

                    foreach (var pages in outputStream.ProcessedPageSets)
                    {
                        if (!pages.IsImported)
                            allProcessedPageSets.Add(pages);
                    }
                }
            }

            // When no stream has pages there is no report, and nothing is written for the group.
            if (report != null)
            {
                var deliveryDefinition = streamGroup.KeyDeliveryDefinition;
                if (deliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile || !File.Exists(targetFileName))
                {
                    using (var streamGen = new OneFileStreamGen(targetFileName, true, WpfPageItemRasterizer.Instance))
                    {
                        var presentationParams = new OutputPresentationParameters(OutputPresentationType.ETP, deliveryDefinition.TargetType, TempFolderPath);
                        presentationParams.Watermark = _reportContext.Watermark;
                        presentationParams.CompressEtpImages = deliveryDefinition.CompressEtpImages;
                        report.RunRenderEtpPages(streamGen, allProcessedPageSets, presentationParams);
                    }
                }
                else
                {
                    // Appending reads the existing target through ReaderEtp while new output is
                    // being written, so the combined file goes to a temp file first and is then
                    // copied over the target.
                    var tempTargetFilePath = GenerateTempFileName(streamGroup.KeyDeliveryDefinition);
                    AddFileToCleanUp(tempTargetFilePath);

                    using (var streamGen = new OneFileStreamGen(tempTargetFilePath, true, WpfPageItemRasterizer.Instance))
                    {
                        var presentationParams = new OutputPresentationParameters(OutputPresentationType.ETP, deliveryDefinition.TargetType, TempFolderPath);
                        presentationParams.Watermark = _reportContext.Watermark;
                        presentationParams.CompressEtpImages = deliveryDefinition.CompressEtpImages;
						// The reader is disposed before the copy, so the target file is no longer
						// open when it is overwritten.
						using (var appendReader = new ReaderEtp(targetFileName))
						{
							report.RunRenderAppendEtpPages(streamGen, appendReader, allProcessedPageSets, presentationParams);
						}
                    }

                    File.Copy(tempTargetFilePath, targetFileName, true);
                }
            }
        }

        private void CombineExcelFiles(String targetFileName, OutputStreamGroup streamGroup)
        {
            var deliveryDefinition = streamGroup.KeyDeliveryDefinition;
            String[] outputFileList = GetTemporaryFilePaths(streamGroup);
            // Overwrite, or a target that does not exist yet, combines the raw files into a new
            // workbook; otherwise they are appended to the existing one.
            if (deliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile || !File.Exists(targetFileName))
            {
                ExcelValet.CombineFiles(targetFileName, outputFileList);
            }
            else
            {
                ExcelValet.AppendFiles(targetFileName, outputFileList);
            }
        }

        private static String[] GetTemporaryFilePaths(OutputStreamGroup streamGroup)
        {
            // Only streams that rendered a raw file are listed, in stream order. Streams that hold
            // page sets contribute nothing here.
            List<String> fileList = new List<String>(streamGroup.OutputStreams.Count);

            // Put in output order
            foreach (OutputStream stream in streamGroup.OutputStreams)
            {
                if (!String.IsNullOrWhiteSpace(stream.ProcessedOutputFileName))
                    fileList.Add(stream.ProcessedOutputFileName);
            }

            return fileList.ToArray();
        }

        /// <summary>
        /// Returns true when the single stream's raw file became the target. It returns false for
        /// groups with several streams, or when an existing target may not be overwritten, and the
        /// caller then combines or appends.
        /// </summary>
        private Boolean TryCopySingleFile(OutputStreamGroup streamGroup, String targetFileName)
        {
            if (streamGroup.OutputStreams.Count == 1)
            {
                var soleOutputStream = streamGroup.OutputStreams[0];

                // When the raw file already is the target (the comparison ignores case), it is
                // only removed from the cleanup set, so EndDelivery does not delete the delivered
                // output.
                if (String.Compare(soleOutputStream.ProcessedOutputFileName, targetFileName, true) == 0)
                {
                    PreventFileCleanUp(targetFileName);
                    return true;
                }

                if (!File.Exists(targetFileName) || streamGroup.KeyDeliveryDefinition.FileExistsAction.GetValueOrDefault() == FileExistsAction.OverwriteTheExistingFile)
                {
                    File.Copy(soleOutputStream.ProcessedOutputFileName, targetFileName, true);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Assigns a name for <paramref name="streamGroup"/> based on its <see cref="OutputStreamGroup.DeliveryTargetType"/>
        /// and if it is a file, by its <see cref="OutputStreamGroup.KeyDeliveryDefinition"/>.
        /// </summary>
        /// <param name="streamGroup">The stream group to allocate a name for.</param>
        private void AllocateFileNames(OutputStreamGroup streamGroup)
        {
            // Email groups get names for their inner groups only, plus a temp body file when the
            // group is an email body.
            if (streamGroup.DeliveryTargetType == TargetType.EmailAttach || streamGroup.DeliveryTargetType == TargetType.EmailBody)
            {
                if (streamGroup.DeliveryTargetType == TargetType.EmailBody)
                {
                    var fileName = GenerateTempFileName(streamGroup.KeyDeliveryDefinition);
                    streamGroup.OutputFilePath = fileName;
                    AddFileToCleanUp(fileName);
                }

                // Each email group gets its own GUID subfolder under the session folder. Its inner
                // groups' files are named there and queued for deletion, and the folder is created
                // after naming and deleted at EndDelivery.
                var subFolderName = Guid.NewGuid().ToString();
                var subFolderPath = Path.Combine(_tempFolder.FullName, subFolderName);

                var sortedList = new List<OutputStreamGroup>(streamGroup.InnerStreamGroups);
                sortedList.Sort(OutputStreamGroup.CompareByFirstInstructionIndex);

                foreach (var tempGroup in sortedList)
                {
                    tempGroup.KeyDeliveryDefinition.FilePath = subFolderPath;

                    // Inner groups are named by the same method, so they take the file branch or
                    // the email branch according to their own target type.
                    AllocateFileNames(tempGroup);
                    AddFileToCleanUp(tempGroup.OutputFilePath);
                }

                Directory.CreateDirectory(subFolderPath);
                AddFolderToCleanUp(subFolderPath);
            }
            else if (streamGroup.DeliveryTargetType == TargetType.File)
            {
                var deliveryDef = streamGroup.KeyDeliveryDefinition;

                // Staging is decided before the path is generated, because GeneratePath receives
                // the group's UseStagingArea flag.
                StagingAreaHelper.MarkForStaging(streamGroup);

                var outputFileName = _fileNameGenerator.GeneratePath(streamGroup.KeyDeliveryDefinition, streamGroup.UseStagingArea);
                streamGroup.OutputFilePath = outputFileName;

                // A command line that contains %-delimited symbols is evaluated once the path is
                // known, with the allocated output path as the output target. The evaluated text
                // replaces the definition's command line.
                if (deliveryDef.FileOpenWithType.GetValueOrDefault(FileOpenWithType.Nothing) != FileOpenWithType.Nothing
                    && DeliveryDefinitionBC.HasSymbols(deliveryDef.FileCommandLine))
                {
                    var symbolMapping = new DeliverySymbolMapping(null);

                    symbolMapping.SetOutputTarget(outputFileName);
                    symbolMapping.SelectedFieldType = DeliverySymbolField.CommandLine;

                    deliveryDef.FileCommandLine = SymbolMapper.EvaluateSymbolString(deliveryDef.FileCommandLine, symbolMapping, '%');
                }
            }

        }

        private IList<IncludeFileInstruction> GetAssociatedIncludedFiles(Int32 reportInstructionIndex)
        {
            // Example: with instructions [R0, I1, C2, I3, R4, I5] and index 0, this returns I1 and
            // I3. Other kinds of instruction are passed over, and the scan stops at the next
            // report.
            var includeInstructions = new List<IncludeFileInstruction>(4);
            for (int i = reportInstructionIndex + 1; i < _job.Instructions.Count; i++)
            {
                var instruction = _job.Instructions[i];
                if (instruction is ReportInstruction)
                    break;
                if (instruction is IncludeFileInstruction)
                {
                    includeInstructions.Add((IncludeFileInstruction)instruction);
                }
            }

            return includeInstructions.ToArray();
        }

        /// <summary>
        /// Processes the individual report instruction, creating the final pages and output files for it.
        /// </summary>
        /// <param name="reportInstruction">The report instruction being executed.</param>
        /// <param name="sequence">The index of the report instruction in the overall instruction sequence.</param>
        /// <returns>
        /// The output stream object containing all the pages and other processing results.
        /// </returns>
        private OutputStream ProcessReport(ReportInstruction reportInstruction, Int32 sequence, IList<IncludeFileInstruction> associatedInclusions)
        {
            ListDictionary parameterData = null;
            ActivePreviewDataStore previewData = null;

            Boolean isInheritedDeliveryDefinition;
            OutputStream outputStream = null;

            var scheme = _job.Scheme;
            var outputReport = OutputSchemeBC.GetOutputReportById(scheme, reportInstruction.RunReportId);
            // When the scheme has no such report or no delivery definition can be found, nothing
            // is rendered and null is returned.
            var deliveryDefinition = GetEffectiveDeliveryDefinition(reportInstruction, out isInheritedDeliveryDefinition);

            if (outputReport != null && deliveryDefinition != null)
            {
                //Set the report units.
                DeliveryHelper.OutputUnitsSetForReport(scheme, outputReport);
                DeliveryHelper.OutputLanguageForReport(scheme, outputReport);

                Pages reportPageContainer = null;
                String rawFileName = null;

                // PrepareReport can return null, and then this report yields no stream.
                Report report = DeliveryHelper.PrepareReport(_reportContext, _job.Scheme, reportInstruction, deliveryDefinition);

                if (report != null)
                {
                    // Every report shares the scheme values dictionary. In preview, report
                    // navigation is turned off.
                    report.SchemeValues = _schemeNamedValues;
                    if (_isForPreview)
                        report.DisabledNavigation = true;

                    DeliveryDefinition intermediateDefinition = null;
                    var unresolvedDeliveryFields = DeliveryFieldSet.None;
                    try
                    {
                        // Set before ReportStarted is raised, so page events raised while the
                        // report renders are tied to this instruction.
                        _currentInstruction = reportInstruction;
                        if (ReportStarted != null)
                            ReportStarted(this, new ReportDeliveryEventArgs(DeliveryState.Processing, _job.Id, scheme.Id, reportInstruction, report));

                        // Get our parameter data
                        ContextHelper.ExtractParameterData(_job.OutputContext, outputReport, out parameterData, out previewData);

                        // Get our data
                        report.RunGetData(parameterData, _job.Id, previewData);

                        // Once we have the data, get DAC final field values
                        report.LayoutFinalPass();

                        // Paged output builds page sets. When page events have subscribers, each
                        // completed page is forwarded through OnPageCompleted.
                        var pagedOutput = PageNumbering.IsPagedOutput(deliveryDefinition);
                        if (pagedOutput)
                        {
                            if (reportInstruction.ResetPageNumber.HasValue)
                                report.StartPageNumber = reportInstruction.ResetPageNumber.Value;

                            report.ExcludedPageNumItem = true;
                            if (PageComplete != null)
                                report.PageCompleted += OnPageCompleted;

                            // For ETP, report cleanup is deferred while the pages are built and
                            // rendered once into a raw temp ETP file. Otherwise the using
                            // statement receives null.
                            var deferCleanup = IsEtpOutput(deliveryDefinition);
                            using (deferCleanup ? report.CreateCleanupDeferrer(false) : null)
                            {
                                reportPageContainer = report.BuildPages();
                                if (deferCleanup)
                                {
                                    var presentationParams = new OutputPresentationParameters(OutputPresentationType.ETP, deliveryDefinition.TargetType, TempFolderPath);
                                    var presentationPages = new List<Pages>() { reportPageContainer };
                                    rawFileName = GenerateTempFileName(deliveryDefinition);
                                    AddFileToCleanUp(rawFileName);
                                    using (var rawStreamGen = new OneFileStreamGen(rawFileName, true, null))
                                    {
                                        report.RunRenderEtpPages(rawStreamGen, presentationPages, presentationParams);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //We're generating non-paged output (e.g. spreadsheet or text file).
                            var outputType = DeliveryHelper.OutputTypeFromFileType(deliveryDefinition.FileType);
                            if (deliveryDefinition.TargetType == TargetType.EmailBody)
                                outputType = OutputPresentationType.HTML;

                            rawFileName = GenerateTempFileName(deliveryDefinition);
                            AddFileToCleanUp(rawFileName);
                            using (var rawStreamGen = new OneFileStreamGen(rawFileName, true, WpfPageItemRasterizer.Instance))
                            {
                                var presentationParams = new OutputPresentationParameters(outputType.Value, deliveryDefinition.TargetType, TempFolderPath);
                                // The delimiter, quote mode and line ending from the definition
                                // are applied only to CSV.
                                if (deliveryDefinition.FileType == FileType.Csv)
                                {
                                    presentationParams.Delimiter = deliveryDefinition.CsvDelimiter;
                                    presentationParams.QuoteMode = deliveryDefinition.CsvQuoteMode;
                                    presentationParams.LineEnding = deliveryDefinition.CsvLineEnding;
                                }

                                report.RunRender(rawStreamGen, presentationParams);
                            }
                        }

                        // Symbols are merged into the shared map, and a later report replaces the
                        // value of a key an earlier report set.
                        foreach (var sym in report.RuntimeSymbols)
                        {
                            _runtimeSymbolValues[sym.Key] = sym.Value;
                        }

                        // Often we need to apply the definition to all items under a branch or a leaf, so we apply the change 
                        // to a copy so it expands easily
                        intermediateDefinition = (DeliveryDefinition)deliveryDefinition.Clone();

                        // Check if a report instruction "shrink to fit" setting (this is from report importers)
                        // is to override the output scheme report "shrink to fit" setting.
                        if (isInheritedDeliveryDefinition && outputReport != null)
                        {
                            if (outputReport.OverriddenDeliveryDefinition == null)
                            {
                                if (outputReport.DeliveryDefinition != null)
                                {
                                    // An inherited definition with no override takes the
                                    // definition's default shrink-to-fit value. An override on the
                                    // output report wins over that.
                                    intermediateDefinition.ShrinkToFit = deliveryDefinition.DefaultShrinkToFitValue;
                                }
                            }
                            else
                            {
                                //The report instruction "shrink to fit" setting has precedence over the "normal" settings.
                                intermediateDefinition.ShrinkToFit = outputReport.OverriddenDeliveryDefinition.ShrinkToFit;
                            }
                        }

                        // go ahead and replace any symbols of the form %name%
                        var startSet = DeliveryDefinitionBC.CalculateFieldsToResolve(deliveryDefinition);
                        unresolvedDeliveryFields = DeliveryHelper.ResolveSymbols(intermediateDefinition, startSet, reportInstruction, outputReport, report, _isForPreview,
                                                                                 !isInheritedDeliveryDefinition, _runtimeSymbolValues);

                        if (intermediateDefinition.TargetType == TargetType.EmailBody)
                            intermediateDefinition.FileType = FileType.Html;  // email message bodies have to be in HTML

                        if (!pagedOutput && _isForPreview)
                        {
                            // Example: FileName Sales with a .csv extension shows as Sales.csv.
                            // The raw file is kept out of cleanup because the fake preview pages
                            // refer to it.
                            var extension = DeliveryDefinitionManagerBC.RetrieveFileExtention(intermediateDefinition);
                            var targetLogicalName = deliveryDefinition.FileName + extension;
                            PreventFileCleanUp(rawFileName);
                            if (PageComplete != null)
                                report.PageCompleted += OnPageCompleted;
                            reportPageContainer = report.BuildFakePages(rawFileName, targetLogicalName);
                        }
                    }
                    finally
                    {
                        // ReportFinished is raised even when rendering threw, and it carries the
                        // current delivery state.
                        _currentInstruction = null;
                        if (ReportFinished != null)
                            ReportFinished(this, new ReportDeliveryEventArgs(_state, _job.Id, scheme.Id, reportInstruction, report));
                    }

                    // A raw file takes priority over pages. Include files are imported only into
                    // page-based streams, and a report with no pages of its own still gets a
                    // stream when include files can add pages to it.
                    if (!String.IsNullOrWhiteSpace(rawFileName))
                        outputStream = new OutputStream(reportInstruction, sequence, intermediateDefinition, unresolvedDeliveryFields, isInheritedDeliveryDefinition, rawFileName, reportPageContainer);
                    else if (reportPageContainer != null)
                    {
                        outputStream = new OutputStream(reportInstruction, sequence, intermediateDefinition, unresolvedDeliveryFields, isInheritedDeliveryDefinition, reportPageContainer);
                        if (associatedInclusions.Count > 0 && DeliveryHelper.CanIncludeExternalPages(deliveryDefinition))
                        {
                            ProcessIncludeFiles(outputStream, associatedInclusions);
                        }
                    }
                    else if (associatedInclusions.Count > 0 && DeliveryHelper.CanIncludeExternalPages(deliveryDefinition))
                    {
                        outputStream = new OutputStream(reportInstruction, sequence, intermediateDefinition, unresolvedDeliveryFields, isInheritedDeliveryDefinition, (Pages)null);
                        ProcessIncludeFiles(outputStream, associatedInclusions);
                    }

                    // Only attachments from prompts are placed on the stream here. Static
                    // attachments are added in ProcessInstructions after all reports have run.
                    var promptingAttachments = new List<String>(reportInstruction.AttachmentsFromPrompt);
                    var additional = DeliveryDefinition.AdditionalAttachmentsFromXml(intermediateDefinition.AdditionalAttachments);
                    if (promptingAttachments.Count > 0 || additional.Count > 0)
                    {
                        if (intermediateDefinition.TargetType == TargetType.EmailAttach || intermediateDefinition.TargetType == TargetType.EmailBody)
                        {
                            outputStream.AdditionalAttachments = promptingAttachments;
                            ProcessDummyAttachmentPages(outputStream, promptingAttachments, report);
                        }
                    }
                }
            }

            return outputStream;
        }

        /// <summary>
        /// Processes any additional attachments
        /// </summary>
        /// <param name="deliveryDefinition"></param>
        private List<String> ProcessAdditionalAttachments(DeliveryDefinition deliveryDefinition)
        {
            // Only email targets collect attachments. Entries that prompt for attachments are left
            // out because prompted attachments come from the report instruction.
            var additionalAttachments = new List<String>();
            if (deliveryDefinition.TargetType == TargetType.EmailAttach || deliveryDefinition.TargetType == TargetType.EmailBody)
            {
                var staticAttachments = DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDefinition.AdditionalAttachments);
                foreach (var attachment in staticAttachments)
                {
                    if (!attachment.PromptForAttachments)
                        ProcessAdditionalAttachment(attachment, additionalAttachments);
                }
            }

            return additionalAttachments;
        }

        /// <summary>
        /// Processes an additional attachment.
        /// </summary>
        /// <param name="attachmentDefinition">The attachment.</param>
        /// <param name="additionalAttachments">The additional attachments.</param>
        private void ProcessAdditionalAttachment(AdditionalAttachment attachmentDefinition, List<String> additionalAttachments)
        {
            // Attachments marked Fail abort processing when they are missing or invalid; all other
            // attachments are skipped without a message.
            var required = (attachmentDefinition.MissingAttachmentAction == MissingAttachmentAction.Fail);
			if (attachmentDefinition.Path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
			{
				if (required)
				{
					AbortProcessing("DeliveryDefinition_AdditionalAttachments_InvalidPathCharacter", attachmentDefinition.Path);
				}
				// A path with invalid characters returns before the directory lookup, which could
				// fail on such a path.
				return; // bail, so we don't get into problems checking the folder existance
			}
			Boolean attachmentInStagingArea;
            var directoryName = Path.GetDirectoryName(attachmentDefinition.Path);
            if (!StagingAreaHelper.DoesAttachmentFolderExist(directoryName, out attachmentInStagingArea))
            {
                if (required)
                {
                    AbortProcessing("DeliveryProcessor_RequiredAdditionalAttachment_NonExistantDirectoryFormat",
                                    attachmentDefinition.Path, directoryName);
                }
                return;

            }

            // The file-name part works as a search pattern. Example: C:\In\*.pdf searches folder
            // C:\In with the pattern *.pdf, either in the staging area or on disk.
            var filePattern = Path.GetFileName(attachmentDefinition.Path);
            String[] attachmentFiles;
            if (attachmentInStagingArea)
            {
                attachmentFiles = StagingAreaHelper.GetAttachmentFiles(directoryName, filePattern);
            }
            else
            {
                attachmentFiles = Directory.GetFiles(directoryName, filePattern);
            }
            // Every match is added. When nothing matches, only a required attachment aborts.
            if (attachmentFiles.Length > 0)
            {
                additionalAttachments.AddRange(attachmentFiles);
            }
            else if (required)
            {
                AbortProcessing("DeliveryProcessor_RequiredAdditionalAttachment_MissingFileFormat",
                                attachmentDefinition.Path);
            }
        }

        private void ProcessDummyAttachmentPages(OutputStream outputStream, List<String> additionalAttachments, Report report)
        {
            // Placeholder pages stand for the attachments in the page output. The list is
            // remembered only when there is an AdditionalAttachments subscriber to report it to.
            Pages dummyPages = new Pages(additionalAttachments, report);
            if (AdditionalAttachments != null)
            {
                _additionalAttachmentsList = additionalAttachments;
                dummyPages.PrevPageCompleted += OnAdditionalAttachmentsCompleted;
            }
            dummyPages.BuildAttachmentPages();
            // The placeholder pages are attached to the stream only when at least one was built.
            if (dummyPages.Count > 0)
                outputStream.AdditionalAttachmentsDummyPages = dummyPages;
        }

        private void OnAdditionalAttachmentsCompleted(object sender, PageCompleteEventArgs e)
        {
            // The event is raised only when a list has been recorded. The last-page flag comes
            // from HasMore being false.
            if (AdditionalAttachments != null && _additionalAttachmentsList != null)
            {
                AdditionalAttachments(this,
                    new AdditionalAttachmentsDeliveryEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, e.OutputReportId,
                                                               _additionalAttachmentsList, e.CompletedPage, !e.HasMore));
            }
        }

        private static Boolean IsEtpOutput(DeliveryDefinition deliveryDefinition)
        {
            if (deliveryDefinition != null)
            {
                // Only file and email-attachment targets can be ETP. A missing FileType counts as
                // CSV, so it is not ETP.
                switch (deliveryDefinition.TargetType)
                {
                    case TargetType.File:
                    case TargetType.EmailAttach:
                        return deliveryDefinition.FileType.GetValueOrDefault(FileType.Csv) == FileType.Etp;
                }
            }
            return false;
        }

        private OutputStream GetStreamFromInstruction(List<OutputStream> streams, ReportInstruction reportInstruction)
        {
            foreach (var outputStream in streams)
            {
                // Matching is by object identity, so it finds the stream built for that exact
                // instruction object.
                if (Object.ReferenceEquals(outputStream.Instruction, reportInstruction))
                    return outputStream;
            }
            return null;
        }

        private OutputStream CreateCopiedStream(OutputStream originalStream, ReportInstruction reportInstruction, Int32 sequence, IList<IncludeFileInstruction> associatedInclusions)
        {
            OutputStream outputStream;

            var outputConfiguration = originalStream.OutputConfiguration.Clone() as DeliveryDefinition;
            // Only the first page set is cloned, and the null-conditional gives null pages when
            // that set is null.
            var pages = originalStream.ProcessedPageSets[0]?.Clone() as Pages;
            if (!String.IsNullOrEmpty(originalStream.ProcessedOutputFileName))
            {
                outputStream = new OutputStream(reportInstruction, sequence,
                            outputConfiguration, originalStream.UnresolvedFields, originalStream.IsDeliveryDefinitionInherited,
                            originalStream.ProcessedOutputFileName, pages);
            }
            else
            {
                outputStream = new OutputStream(reportInstruction, sequence,
                            outputConfiguration, originalStream.UnresolvedFields, originalStream.IsDeliveryDefinitionInherited,
                            pages);
            }

            // Copied pages produce no render events, so PageComplete is raised here for each one.
            // The last-page flag is set only for the final page when this is the last instruction.
            if (PageComplete != null && pages != null)
            {
                for (int i = 0; i < pages.Count; i++)
                {
                    PageComplete(this, new PageDeliveryEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, reportInstruction, pages.Report, pages[i],
                        sequence == _job.Instructions.Count - 1 && i == pages.Count - 1));
                }
            }

            // Include files are added only to page-based copies, matching how ProcessReport
            // handles them.
            if (String.IsNullOrEmpty(originalStream.ProcessedOutputFileName)
                && associatedInclusions.Count > 0 && DeliveryHelper.CanIncludeExternalPages(outputConfiguration))
            {
                ProcessIncludeFiles(outputStream, associatedInclusions);
            }

            return outputStream;
        }

        private void ProcessIncludeFiles(OutputStream outputStream, IList<IncludeFileInstruction> associatedInclusions)
        {
            // Imported page numbering continues after the report's own first page set. Example: a
            // 5-page report followed by two 3-page files gives offsets 5 and then 8.
            Int32 initialPageCount = 0;
            if (!CollectionHelper.IsNullOrEmpty(outputStream.ProcessedPageSets))
            {
                // the initial imported "page" starts on page 1 after we allow offset.
                initialPageCount = outputStream.ProcessedPageSets[0].Count;
            }

            foreach (IncludeFileInstruction instruction in associatedInclusions)
            {
                // In preview, an include file that needs interactive data asked for again turns
                // off caching, so the next preview imports it again.
                if (_isForPreview && _cachePreviewArtefacts && RepromptInteractiveDataRequested
                    && _interactiveIncludeFileIds.Contains(instruction.IncludeFileId))
                {
                    _cachePreviewArtefacts = false;
                }

                try
                {
                    InstrumentStart("Starting include file instruction " + instruction.Description);
                    _currentInstruction = instruction;
                    // One instruction can resolve to several files. A null result adds nothing.
                    var includeFilePaths = IncludeFileHelper.GetIncludeFilePaths(instruction.IncludeFileId, instruction.ConfiguredValue, 
                                                                                 instruction.RunTimeInputValues, instruction.ResolveMultiple,
                                                                                 instruction.ConnectionString, instruction.CurrentDataSelection,
                                                                                 StagingAreaHelper.DoesFileExist);
                    if (includeFilePaths != null)
                    {
                        foreach (var includeFilePath in includeFilePaths)
                        {
                            var includeFile = includeFilePath;
                            try
                            {
                                // The helper may replace the path with a local copy, so the path
                                // is passed by reference.
                                StagingAreaHelper.EnsureIncludeFileIsAvailable(ref includeFile);
                                var fileInfo = new Pages(includeFile, initialPageCount);
                                if (PageImported != null)
                                    fileInfo.PrevPageCompleted += OnImportedPageCompleted;

                                fileInfo.BuildImportedPages();
                                // Only files that gave pages move the offset forward and are added
                                // to the stream.
                                if (fileInfo.Count > 0)
                                {
                                    initialPageCount += fileInfo.Count;
                                    outputStream.AddImportedPages(fileInfo);
                                }
                                InstrumentLogMessage("File " + includeFile + " added to output");
                            }
                            catch (Exception exception)
                            {
                                // Errors treated as warnings are logged at severity 4 through
                                // ErrorLog, and the file is skipped. With no ErrorLog subscriber
                                // the error is dropped without a log entry. Any other error
                                // propagates.
                                if (instruction.TreatLoadErrorsAsWarnings)
                                {
                                    if (ErrorLog != null)
                                    {
                                        var reportloglevel = 4;
                                        var errorMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportLog_Severity"),
                                                                         Convert.ToString(reportloglevel, CultureInfo.InvariantCulture),
                                                                         exception.Message);
                                        var messageOrigin = String.Format(CultureInfo.InvariantCulture,
                                                                          ReportingResourceHelper.GetResourceString("IncludeFile_ErrorOriginFormat"),
                                                                          includeFile);
                                        ErrorLog(this, new ErrorLogEventArgs(_state, this._job.Id, this._job.Scheme.Id,
                                                                             reportloglevel, errorMessage, messageOrigin));
                                        InstrumentLogMessage("File " + includeFile + " encountered an error, and was not added to output");
                                    }
                                }
                                else
                                    throw;
                            }

                        }
                    }
                    // The end entry is written only when every file of the instruction was handled
                    // without an exception escaping.
                    InstrumentEnd("Include file instruction " + instruction.Description);
                }
                finally
                {
                    _currentInstruction = null;
                }
            }
        }

        private OutputStream ProcessOrphanedIncludeFiles(IList<BaseInstruction> instructions)
        {
            // Leading include files are used only when the scheme has a delivery definition that
            // allows external pages.
            DeliveryDefinition schemeDefinition = null;
            if (OutputSchemeBC.TryGetDeliveryDefinition(_job.Scheme, out schemeDefinition)
                && DeliveryHelper.CanIncludeExternalPages(schemeDefinition))
            {
                var orphanInclusions = new List<IncludeFileInstruction>();
                // Example: with [I0, C2, I3, R4] this collects I0 and I3, stopping at the first
                // report.
                foreach (var instruction in instructions)
                {
                    var includeFile = instruction as IncludeFileInstruction;
                    if (includeFile != null)
                        orphanInclusions.Add(includeFile);
                    else if (instruction is ReportInstruction)
                        break;
                }

                if (orphanInclusions.Count > 0)
                {
                    var deliveryDefinition = (DeliveryDefinition)schemeDefinition.Clone();
                    // Only built-in symbols are resolved, because no report has run yet. If any
                    // field stays unresolved, no stream is built and the orphans are skipped.
                    var unresolvedDeliveryFields = DeliveryHelper.ResolveBuiltInSymbols(deliveryDefinition);
                    if (unresolvedDeliveryFields == DeliveryFieldSet.None)
                    {
                        var firstPhantomInstruction = orphanInclusions[0];
                        // The stream takes the index of the first include file as its sequence, so
                        // it sorts before every report.
                        var sequence = instructions.IndexOf(firstPhantomInstruction);
                        var outputStream = new OutputStream(firstPhantomInstruction, sequence, deliveryDefinition, unresolvedDeliveryFields, true);
                        ProcessIncludeFiles(outputStream, orphanInclusions);

                        return outputStream;
                    }
                }
            }

            return null;
        }

        private void CleanupOrphanedIncludeFilePages(Pages pages)
        {
            // The PDF renderer calls this for each page set. Page sets held in the preview cache
            // are kept alive.
            if (pages != null)
            {
                if (_previewImportedPagesCache == null
                    || !_previewImportedPagesCache.Contains(pages))
                {
                    pages.CleanUp();
                }
            }
        }

        private void OnImportedPageCompleted(object sender, PageCompleteEventArgs e)
        {
            // Imported page events are raised only while an include-file instruction is running. A
            // missing imported-page count counts as 1.
            if (PageImported != null && (_currentInstruction is IncludeFileInstruction))
            {
                var instruction = (IncludeFileInstruction)_currentInstruction;
                PageImported(this, new PageImportedDeliveryEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, e.OutputReportId,
                                                    instruction, e.CompletedPage, e.ImportedPageCount.GetValueOrDefault(1), !e.HasMore));
            }
        }

        private void OnPageCompleted(object sender, PageCompleteEventArgs e)
        {
            var report = sender as Report;
            if (PageUpdated != null)
            {
                // Every completed page gets an update handler when anyone listens for updates,
                // whatever instruction is running.
                e.CompletedPage.PageUpdated += OnPageChanged;
            }
            // The completion event needs a report as sender and a running report instruction.
            if (PageComplete != null && (_currentInstruction is ReportInstruction) && report != null)
            {
                var instruction = (ReportInstruction)_currentInstruction;
                PageComplete(this, new PageDeliveryEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, instruction, report, e.CompletedPage, !e.HasMore));
            }
        }

        private void OnPageChanged(object sender, PageUpdatedEventArgs e)
        {
            var report = sender as Report;
            if (PageUpdated != null && (_currentInstruction is ReportInstruction))
            {
                var instruction = (ReportInstruction)_currentInstruction;
                // Update events are forwarded only while a report instruction runs, with the items
                // that were added to the page.
                PageUpdated(this, new PageDeliveryEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, instruction, report, e.UpdatedPage, e.AddedItems));
            }
        }

        private String GenerateTempFileName(DeliveryDefinition deliveryDefinition)
        {
            if (!_tempFolder.Exists)
                _tempFolder.Create();

            // Names are numbered from zero with four digits. Example: when 0000.pdf exists and
            // 0001.pdf does not, the result is 0001.pdf. Email bodies always get .htm.
            var extension = deliveryDefinition.TargetType == TargetType.EmailBody ? ".htm"
                                                            : DeliveryDefinitionManagerBC.RetrieveFileExtention(deliveryDefinition);
            var i = -1;
            String filePath;
            do
            {
                i++;

                var fileName = String.Format(CultureInfo.InvariantCulture, "{0:D4}{1}", i, extension);
                filePath = Path.Combine(_tempFolder.FullName, fileName);

            } while (File.Exists(filePath));

            return filePath;
        }

        private DeliveryDefinition GetEffectiveDeliveryDefinition(ReportInstruction reportInstruction, out Boolean isInherited)
        {
            var outputReport = OutputSchemeBC.GetOutputReportById(_job.Scheme, reportInstruction.RunReportId);

            // Returns the definition used at run time for the report and sets isInherited when it
            // comes from the scheme rather than the report.
            return DeliveryHelper.GetRuntimeDeliveryDefinition(_job.Scheme, outputReport, out isInherited);
        }

        /// <summary>
        /// Executes the processing command.
        /// </summary>
        /// <param name="instruction">The instruction object containing configuredValue and runtimeInputValue.</param>
        private void ExecuteProcessingCommand(ProcessingCommandInstruction instruction)
        {
            if (instruction != null)
            {
                IContextManager commandManager;
                try
                {
                    // An empty connection string loads the default context manager. A load failure
                    // is handled and the command is skipped with no abort.
                    if (String.IsNullOrEmpty(instruction.ContextManagerConnectionString))
                    {
                        commandManager = DataProviderHelper.LoadContextManager(null);
                    }
                    else
                    {
                        commandManager = DataProviderHelper.LoadContextManager(instruction.ContextManagerConnectionString);
                    }
                }
                catch (Exception e)
                {
                    commandManager = null;

                    ExceptionHelper.Instance.ProcessException(e);
                }

                if (commandManager != null)
                {
                    // An unknown command id returns null, and then nothing runs and no events are
                    // raised.
                    var command = commandManager.GetProcessingCommand(instruction.CommandId);
                    if (command != null)
                    {
                        if (_isForPreview && _cachePreviewArtefacts)
                        {
                            // Caching is switched off unless the command runs only once on
                            // preview (PreviewAndProcess). It is also switched off when an interactive command has to
                            // reprompt. In either case, reusing the cached preview would skip work
                            // that has to run again.
                            if (command.RunningMode != ProcessingCommandRunningMode.PreviewAndProcess
                                || ( RepromptInteractiveDataRequested && (command is IInteractiveCommand) ))
                            {
                                _cachePreviewArtefacts = false;
                            }
                        }
                        // In preview, only PreviewAndProcess commands run. Outside preview, every
                        // command runs.
                        if (!_isForPreview
                            || command.RunningMode == ProcessingCommandRunningMode.PreviewAndProcess)
                        {
                            if (ProcessingCommandStarted != null)
                                ProcessingCommandStarted(this, new ProcessingCommandEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, instruction, command.Name));

                            // Settings are applied before the execution mode is set and before
                            // CanExecute is asked.
                            command.ApplyProcessingCommandSettings(instruction.SettingValues);

                            CollationFlowHelper.SetProcessingCommandExecutionMode(command, _isForPreview);
                            if (command.CanExecute(instruction.ConfiguredValue, instruction.RuntimeInputValue, instruction.CurrentDataSelection))
                            {
                                using (IProgressMonitor monitor = _isForPreview ? ProgressHelper.BeginMonitoredUiTask(
                                                        false, ReportingResourceHelper.GetResourceString("Processing_ExecutingProcessCommand_ProgressFormat"), command.Name)
                                                        : null)
                                {
                                    try
                                    {
                                        // A command that returns false aborts processing with its
                                        // name. The finally block still clears the execution mode.
                                        if (!command.Execute(instruction.ConfiguredValue, instruction.RuntimeInputValue, instruction.CurrentDataSelection))
                                            AbortProcessing("PageProcessing_CommandFailed", command.Name);
                                    }
                                    finally
                                    {
                                        // The execution mode set before CanExecute is cleared
                                        // here, or below when CanExecute returns false.
                                        CollationFlowHelper.ClearProcessingCommandExecutionMode(command);
                                    }
                                }
                            }
                            else
                            {
                                CollationFlowHelper.ClearProcessingCommandExecutionMode(command);
                            }

                            // The finished event is raised both when the command ran and when
                            // CanExecute declined.
                            if (ProcessingCommandFinished != null)
                                ProcessingCommandFinished(this, new ProcessingCommandEventArgs(DeliveryState.Processing, _job.Id, _job.Scheme.Id, instruction, command.Name));
                        }
                    }
                }
            }
        }


        private static Boolean IsFileOutput(DeliveryDefinition deliveryDefinition)
        {
            // Only file and email-attachment targets count as file output. Printer, inherited,
            // email-body, unknown and null definitions do not.
            if (deliveryDefinition == null)
                return false;

            switch (deliveryDefinition.TargetType)
            {
                case TargetType.Printer:
                case TargetType.Inherit:
                case TargetType.EmailBody:
                    return false;

                case TargetType.File:
                case TargetType.EmailAttach:
                    return true;

                default:
                    return false;
            }
        }

        private void AddFileToCleanUp(String filePath)
        {
            // Blank paths are ignored. Other paths are stored upper-cased so the set compares them
            // without regard to case.
            if (!String.IsNullOrWhiteSpace(filePath))
                _filesToCleanUp.Add(filePath.ToUpperInvariant());
        }

        private void PreventFileCleanUp(String filePath)
        {
            // Removal uses the same upper-casing, so a path queued in a different case is still
            // found.
            if (!String.IsNullOrWhiteSpace(filePath))
                _filesToCleanUp.Remove(filePath.ToUpperInvariant());
        }

        private void AddFolderToCleanUp(String folderPath)
        {
            // Folders are deleted recursively in CleanUpTemporaryFiles, so everything inside the
            // folder goes with it.
            if (!String.IsNullOrWhiteSpace(folderPath))
                _foldersToCleanUp.Add(folderPath.ToUpperInvariant());
        }

        private void InstrumentStart(String message)
        {
            if (InstrumentationLog != null)
            {
                // The start entry carries the start flag without the end flag. InstrumentEnd sets
                // the reverse, and InstrumentLogMessage sets neither.
                InstrumentationLog(this, new InstrumentationLogEventArgs(_state, this._job.Id, this._job.Scheme.Id, true, false, message));
            }
        }

        private void InstrumentEnd(String message)
        {
            if (InstrumentationLog != null)
            {
                InstrumentationLog(this, new InstrumentationLogEventArgs(_state, this._job.Id, this._job.Scheme.Id, false, true, message));
            }
        }

        private void InstrumentEnd(OutputStreamGroup streamGroup)
        {
            if (InstrumentationLog != null)
            {
                String message;
                // The message is chosen from the group's target type. Printer entries add the
                // printer name when there is a key definition.
                switch (streamGroup?.DeliveryTargetType)
                {
                    case TargetType.Printer:
                        message = "Sending to printer";
                        if (streamGroup?.KeyDeliveryDefinition != null)
                            message += " " + streamGroup.KeyDeliveryDefinition.PrinterName;
                        break;
                    case TargetType.File:
                        message = "Writing to file " + streamGroup?.OutputFilePath;
                        break;
                    case TargetType.EmailAttach:
                        message = "Writing to file and sending email";
                        break;
                    case TargetType.EmailBody:
                        message = "Sending email";
                        break;
                    default:
                        message = "Unexpected delivery TargetType " + streamGroup?.DeliveryTargetType.ToString();
                        break;
                }
                InstrumentationLog(this, new InstrumentationLogEventArgs(_state, this._job.Id, this._job.Scheme.Id, false, true, message));
            }
        }

        private void InstrumentLogMessage(String message)
        {
            if (InstrumentationLog != null)
            {
                // Plain log lines, such as the include-file messages, carry neither the start flag
                // nor the end flag.
                InstrumentationLog(this, new InstrumentationLogEventArgs(_state, this._job.Id, this._job.Scheme.Id, false, false, message));
            }
        }

        #endregion - Static Methods  -
    }
}
