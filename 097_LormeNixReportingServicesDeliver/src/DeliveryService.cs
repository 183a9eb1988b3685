/*
 * Runs a single shared service object that holds a queue of delivery jobs, passes one waiting job
 * at a time to a background worker, and reports progress to client callback channels. Client
 * operations (AddJob, RetryJobs, CompleteDeliveryJobs, DeleteJobs, StartQueue, PauseQueue) change
 * the queue while holding a lock on `_jobQueue`, then call DispatchNextDeliveryJob and broadcast
 * through OnDeliveryStatusChanged or OnProcessingQueueChanged. The worker raises begin, end, error
 * and post-process events that come back into the same dispatch-and-notify path, so finishing one
 * job starts the next. Callback channels are keyed by client base address and guarded by locking
 * the dictionary itself. Failed or unregistered channels move to a cleanup set that a one-shot
 * timer empties, and a Windows session ending stops dispatch and can hold up shutdown while a job
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Common.Factory;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.DeliveryServiceCallback;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.DeliveryService
{
    /// <summary>
    /// One instance serves every client call, so all instance fields are shared across sessions and
    /// calls can arrive concurrently; the locks on `_jobQueue`, `_callbackDictionary` and
    /// `_cleanupDictionary` are what serialise access.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class DeliveryService : IDeliveryService
    {
        #region private fields

        /// <summary>
        /// Holds every job, including failed, missing-report and cancelled ones that stay until
        /// retried or deleted; it also stores the persisted started flag. It is the lock object for
        /// every scan or change of the queue.
        /// </summary>
        private DeliveryJobQueue _jobQueue;
        private DeliveryWorkerThread _backgroundThread;
        /// <summary>
        /// Normally changed through the Started setter, which persists it; OnSessionEnding writes
        /// the field directly, so that change is not persisted.
        /// </summary>
        private bool _started;
        /// <summary>
        /// At most one channel per client base address; RegisterClient overwrites an existing entry
        /// for the same address.
        /// </summary>
        private Dictionary<string, CallbackChannel> _callbackDictionary;
        /// <summary>
        /// Channels waiting to close or to be cleaned up by the timer, keyed by the channel's
        /// SessionId.
        /// </summary>
        private Dictionary<Guid, CallbackChannel> _cleanupDictionary;
        /// <summary>
        /// Created disarmed; MarkForCleanup arms it for a single run and OnCallbackChannelClosed
        /// disarms it when nothing is left to clean up.
        /// </summary>
        private Timer _cleanupTimer;
        /// <summary>
        /// Static and set only in OnSessionEnding; once true it blocks StartQueue and
        /// DispatchNextDeliveryJob for the rest of the process.
        /// </summary>
        private static bool _sessionEnding;
        /// <summary>
        /// One id shared by every preview processor built in this process.
        /// </summary>
        private static Guid _previewSessionId = Guid.NewGuid();
        /// <summary>
        /// Assigned from outside through TrayWindow; it stays null unless set, and every use checks
        /// for null.
        /// </summary>
        private static IShutdownBlockingWindow _trayWindow;

        /// <summary>
        /// Runs once per process before the first instance is built, turning off cached
        /// user-facility mappings for all later lookups.
        /// </summary>
        static DeliveryService()
        {
            LoggedInUserHelper.CacheUserFacilityMappings = false;
        }

        #endregion

        /// <summary>
        /// First operation that occurs, sets up the delivery queue, and the background worker thread.
        /// </summary>
        public DeliveryService()
        {
            // The queue must exist before the started flag is read from it at the end of the
            // constructor.
            _jobQueue = new DeliveryJobQueue();

            _callbackDictionary = new Dictionary<string, CallbackChannel>();
            _cleanupDictionary = new Dictionary<Guid, CallbackChannel>();
            // Both due time and period are Infinite, so Cleanup does not run until MarkForCleanup
            // calls Change.
            _cleanupTimer = new Timer(Cleanup, null, Timeout.Infinite, Timeout.Infinite);

            EventLogger.CheckEventLogExists();
            EventLogger.WriteInformationEntry("Command", "Initialising new instance");

            // Registers the data-access, business and manager-business factories for this process
            // before any job work starts.
            FactoryHelper.InitializeCompositeFactory<IDataAccessController>(DACFactory.Instance);
            FactoryHelper.InitializeCompositeFactory<IBusinessController>(BCFactory.Instance);
            FactoryHelper.InitializeCompositeFactory<IBusinessController>(ManagerBCFactory.Instance);

            //Ensure all ReportEngineConfig settings are initialised in init phase
            RdlEngineConfig.RdlEngineConfigInit();
            
            // Initialize the Entity custom report item manager
            EntityCustomReportItemHelper.InitializeCriManager();
            
            // Everything below depends on the engine setup above having completed.
            EventLogger.WriteInformationEntry("Command", "Created new instance");

            // `_started` is still false here, so a stored value of true differs and goes through
            // the setter, which writes true back to the queue; a stored false leaves everything
            // untouched.
            Started = _jobQueue.GetStartedAttribute();

            // The worker's events are wired before any dispatch below, so the first job's begin,
            // end and error events reach this instance.
            _backgroundThread = new DeliveryWorkerThread();
            _backgroundThread.BeginDelivery += OnBeginDelivery;
            _backgroundThread.EndDelivery += OnEndDelivery;
            _backgroundThread.DeliveryError += OnDeliveryError;
            _backgroundThread.PostProcessCommand += OnExecutePostProcessCommand;

            // The staging helper raises this event; OnExecuteStagingAreaCommand forwards it to a
            // queue-manager client.
            StagingAreaHelper.ExecuteStagingAreaCommand += OnExecuteStagingAreaCommand;

            // cleanup the base temp folder
            DeliveryHelper.CleanUpDeliveryFolders(DeliveryProcessor.BaseTempFolderPath);

            // Subscribes to the WPF application's session-ending event so a Windows logoff or
            // shutdown can stop the queue.
            System.Windows.Application.Current.SessionEnding += OnSessionEnding;

            // Jobs already in the queue when the instance is built are resumed straight away, but
            // only if the persisted flag says the queue was running.
            if (_started && _jobQueue.Count > 0)
            {
                DispatchNextDeliveryJob();
            }
        }

        #region public properties

        /// <summary>
        /// Read-only static view of the shutdown flag for code outside this class.
        /// </summary>
        public static bool SessionEnding
        {
            get { return _sessionEnding; }
        }

        public static IShutdownBlockingWindow TrayWindow
        {
            get { return _trayWindow; }
            set { _trayWindow = value; }
        }

        /// <summary>
        /// Used only to make log entries readable; it reads Count without taking the dictionary
        /// lock.
        /// </summary>
        public string CallbackDictionaryStatus
        {
            get { return _callbackDictionary.Count == 0 ? "empty" : "not empty"; }
        } 
        /// <summary>
        /// The setter persists the flag only when the value actually changes, so setting the same
        /// value twice writes to the queue once.
        /// </summary>
        internal bool Started
        {
            get { return _started; }
            private set
            {
                // persist the state only if the value has changed
                if (_started != value)
                {
                    _started = value;
                    _jobQueue.UpdateStartedAttribute(_started);
                }
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Create a delivery processor to be used as the main implementation class for the preview.
        /// </summary>
        public static IDeliveryProcessor CreatePreviewDeliveryProcessor(OutputScheme scheme, Context context,
            ReadOnlyCollection<BaseInstruction> instructions, Guid textActivePreviewSessionId, ClientEnvironment clientEnvironment,
            bool repromptInteractiveData, HashSet<Guid> interactiveIncludeFileIds)
        {
            // A preview never goes into the queue: it builds a job and wraps it in a processor
            // straight away, using the shared preview session id and the two interactive settings
            // given by the caller.
            DeliveryJob job = new DeliveryJob(scheme, context, instructions, textActivePreviewSessionId, clientEnvironment);
            return new DeliveryProcessor(_previewSessionId, job, true)
                       {
                           RepromptInteractiveDataRequested = repromptInteractiveData,
                           InteractiveIncludeFileIds = interactiveIncludeFileIds
                       };
        }

        #endregion

        #region internal methods


        /// <summary>
        /// Replaces id references in the scheme with entities loaded fresh from the database,
        /// skipping the entity cache, for every output report and for the scheme-level delivery
        /// definition, then realises its templates. It mutates the scheme in place; AddJob calls it
        /// before queueing and RetryJobs calls it again so a retried job picks up current
        /// definitions.
        /// </summary>
        internal static void DecodeScheme(OutputScheme scheme)
        {
            // Output reports
            ReportDefinitionManagerBC mbc = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
            // An output report whose ReportDefinitionId is Guid.Empty keeps whatever
            // ReportDefinition it already carries.
            foreach (OutputReport outputReport in scheme.OutputReports)
            {
                // Note: we must bypass the EntityLayerCache because the service can be re-used across different databases, so we cannot trust any cached objects 

                // ReportDefinition
                if (outputReport.ReportDefinitionId != Guid.Empty)
                {
                    // Each lookup goes past the cache, so a scheme decoded twice may end up with
                    // different entity objects if the database changed in between.
                    ReportDefinition definition = mbc.GetEntityBypassingCache(outputReport.ReportDefinitionId);
                    outputReport.ReportDefinition = definition;
                }

                // A report without its own delivery definition is left alone here; delivery then
                // falls back to the scheme-level definition below.
                if (outputReport.DeliveryDefinition != null)
                {
                    // DeliveryDefinition.PrinterRequirePageSize
                    if (outputReport.DeliveryDefinition.PrinterRequirePageSizeId.HasValue)
                    {
                        // Each of the four optional ids is resolved on its own, so a definition
                        // may end up with any mix of page size, language, unit and printer filled
                        // in.
                        ReportingRequiredPageSizeManagerBC rrpsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>();
                        outputReport.DeliveryDefinition.PrinterRequirePageSize = rrpsManager.GetEntityBypassingCache(outputReport.DeliveryDefinition.PrinterRequirePageSizeId.Value);
                    }

                    // DeliveryDefinition.Language
                    if (outputReport.DeliveryDefinition.LanguageId.HasValue)
                    {
                        ReportingLanguageManagerBC rlManager = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
                        outputReport.DeliveryDefinition.Language = rlManager.GetEntityBypassingCache(outputReport.DeliveryDefinition.LanguageId.Value);
                    }

                    // DeliveryDefinition.Unit
                    if (outputReport.DeliveryDefinition.UnitId.HasValue)
                    {
                        ReportingUnitSetManagerBC rusManager = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
                        outputReport.DeliveryDefinition.Unit = rusManager.GetEntityBypassingCache(outputReport.DeliveryDefinition.UnitId.Value);
                    }
                      
                    // DeliveryDefinition.OutputLogicalPrinter
                    if (outputReport.DeliveryDefinition.OutputLogicalPrinterId.HasValue)
                    {
                        OutputLogicalPrinterManagerBC olpManager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                        outputReport.DeliveryDefinition.OutputLogicalPrinter = olpManager.GetEntityBypassingCache(outputReport.DeliveryDefinition.OutputLogicalPrinterId.Value);
                    }
                }
            }

            // Scheme delivery definition
            if (scheme.DeliveryDefinition != null)
            {
                // DeliveryDefinition.PrinterRequirePageSize
                if (scheme.DeliveryDefinition.PrinterRequirePageSizeId.HasValue)
                {
                    // Same four lookups as for each report, applied to the scheme-level
                    // definition.
                    ReportingRequiredPageSizeManagerBC rrpsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>();
                    scheme.DeliveryDefinition.PrinterRequirePageSize = rrpsManager.GetEntityBypassingCache(scheme.DeliveryDefinition.PrinterRequirePageSizeId.Value);
                }

                // DeliveryDefinition.Language
                if (scheme.DeliveryDefinition.LanguageId.HasValue)
                {
                    ReportingLanguageManagerBC rlManager = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
                    scheme.DeliveryDefinition.Language = rlManager.GetEntityBypassingCache(scheme.DeliveryDefinition.LanguageId.Value);
                }

                // DeliveryDefinition.Unit
                if (scheme.DeliveryDefinition.UnitId.HasValue)
                {
                    ReportingUnitSetManagerBC rusManager = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
                    scheme.DeliveryDefinition.Unit = rusManager.GetEntityBypassingCache(scheme.DeliveryDefinition.UnitId.Value);
                }

                // DeliveryDefinition.OutputLogicalPrinter
                if (scheme.DeliveryDefinition.OutputLogicalPrinterId.HasValue)
                {
                    OutputLogicalPrinterManagerBC olpManager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
                    scheme.DeliveryDefinition.OutputLogicalPrinter = olpManager.GetEntityBypassingCache(scheme.DeliveryDefinition.OutputLogicalPrinterId.Value);
                }
            }

            // Scheme .. realise designer template header...
            ReportDefinitionManagerBC.RealiseTemplatesForEntity<OutputScheme>(null, scheme, true);
        }

        /// <summary>
        /// Attempts to make the next job 'in progress' and dispatch to the background thread,
        /// if the background thread is currently idle.
        /// </summary>
        private bool DispatchNextDeliveryJob()
        {
            // Logs the three conditions that decide whether a job can be dispatched.
            EventLogger.WriteInformationEntry("OnDeliveryStatusChanged","Started:        {0}\r\nProcessing:     {1}\r\nSession ending: {2}",
                _started,
                _backgroundThread.IsProcessingJob,
                _sessionEnding);

            // Nothing is dispatched while the queue is paused, while the worker already has a job,
            // or once the session is ending; this is what keeps at most one job running at a time.
            if (_started && !_backgroundThread.IsProcessingJob && !_sessionEnding)
            {
                DeliveryJob job = null;

                // The first Waiting job in queue order is chosen; for a queue [Error, Waiting A,
                // Waiting B], A is picked. It is marked InProgress inside the lock so any later
                // scan no longer sees it as Waiting.
                lock (_jobQueue)
                {
                    foreach (DeliveryJob queuedJob in _jobQueue)
                    {
                        if (queuedJob.Status == DeliveryStatus.Waiting)
                        {
                            job = queuedJob;
                            queuedJob.SafeSetStatus(DeliveryStatus.InProgress);
                            break;
                        }
                    }
                }

                if (job != null)
                {
                    // A job that already has staged files waiting is sent down the delivery-only
                    // path instead of being processed from scratch.
                    if (job.PendingStagedFiles != null && job.PendingStagedFiles.Count > 0)
                    {
                        // not processing a job, but we have files waiting to be delivered...
                        _backgroundThread.DeliverStagedFiles(job);
                    }
                    else
                    {
                        _backgroundThread.ProcessDeliveryJob(job);
                    }

                    // True means a job was handed to the worker; false means the gate was closed
                    // or no job was Waiting. No caller shown here uses the result.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds and returns the job with the specified id in the queue, if there is one.
        /// </summary>
        private DeliveryJob GetJob(Guid jobId)
        {
            // Linear search under the queue lock; null means the id is not in the queue.
            lock (_jobQueue)
            {
                foreach (DeliveryJob job in _jobQueue)
                {
                    if (job.Id == jobId)
                    {
                        return job;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// returns true if the failed job can be removed from the queue, false if the queue must keep it
        /// </summary>
        private bool CanFailedJobBeRemoved(DeliveryJob job)
        {
            // A job flagged to stay on failure is never removed. Otherwise it is removed unless
            // one of the reports it ran has a runtime delivery definition whose target is
            // something other than Inherit. For example, instructions running reports {R1, R2},
            // where R2's definition targets something concrete, give false and the job stays; with
            // no report instructions, or null instructions, the result is true.
            if (!job.KeepInQueueOnFailure)
            {
                // now check if there was any report that actually produced attachments...

                if (job.Instructions != null)
                {
                    // A set, so two instructions that run the same report are only checked once.
                    HashSet<Guid> reportIdList = new HashSet<Guid>();
                    foreach (BaseInstruction instruction in job.Instructions)
                    {
                        ReportInstruction reportInstruction = instruction as ReportInstruction;
                        if (reportInstruction != null)
                        {
                            reportIdList.Add(reportInstruction.RunReportId);
                        }
                    }

                    if (reportIdList.Count > 0
                        && job.Scheme != null
                        && job.Scheme.OutputReports != null)
                    {
                        foreach (OutputReport outputReport in job.Scheme.OutputReports)
                        {
                            if (reportIdList.Contains(outputReport.Id))
                            {
                                // The runtime definition is worked out from both the scheme and
                                // the output report, not just the report's own definition.
                                DeliveryDefinition deliveryDefinition = DeliveryHelper.GetRuntimeDeliveryDefinition(job.Scheme, outputReport);
                                if (deliveryDefinition != null
                                    && deliveryDefinition.TargetType != TargetType.Inherit)
                                {
                                    // there is something that may be in the queue...
                                    return false;
                                }
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the job and its current status to every ready client. Channels that are not ready
        /// and need cleanup, or that throw a permanent communication failure, are collected and
        /// removed only after the loop, all under the dictionary lock.
        /// </summary>
        private void OnDeliveryStatusChanged(DeliveryJob job)
        {
            lock (_callbackDictionary)
            {
                // This reads job.Scheme.Name, so every job passed in here is expected to have a
                // scheme.
                EventLogger.WriteInformationEntry("OnDeliveryStatusChanged", "Starting - callback list is {0}\r\nScheme: {1} - status: {2}", CallbackDictionaryStatus, job.Scheme.Name, job.Status);
                if (_callbackDictionary.Count > 0)
                {
                    // created a second list here in case a callback channel becomes faulted or closed during this interation,
                    // which would otherwise modify the _callbackDictionary and cause an 'InvalidOperationException : Collection was modified during the iteration'
                    List<CallbackChannel> channelsForCleanup = new List<CallbackChannel>();
                    // Each channel gets its own try block, so one failing client does not stop the
                    // others from being notified.
                    foreach (CallbackChannel callback in _callbackDictionary.Values)
                    {
                        try
                        {
                            if (callback.IsReady)
                            {
                                EventLogger.WriteInformationEntry("OnDeliveryStatusChanged", "Calling OnDeliveryStatusChanged method");
                                callback.OnDeliveryStatusChanged(job, job.Status);
                            }
                            else
                            {
                                // remove it but don't notify - this may happen if a client has recently called unregister
                                if (callback.NeedsCleanup)
                                {
                                    channelsForCleanup.Add(callback);
                                }
                            }
                        }
                        catch (Exception callbackError)
                        {
                            // Only aborted or faulted channels are added to the cleanup list by
                            // this handler; other exceptions are logged and the channel stays
                            // registered.
                            HandleCallbackException("OnDeliveryStatusChanged", callbackError, callback, channelsForCleanup);
                        }
                    }

                    // now safe to cleanup the callback list
                    MarkChannelsForCleanup(channelsForCleanup);
                }
                else
                {
                    // Having no registered clients is logged as a warning but is not an error.
                    EventLogger.WriteWarningEntry("OnDeliveryStatusChanged", "Callback list is empty");
                }

                EventLogger.WriteInformationEntry("OnDeliveryStatusChanged", "Finished");
            }
        }

        /// <summary>
        /// Handles the worker's begin event.
        /// </summary>
        private void OnBeginDelivery(DeliveryJob job)
        {
            // Clients are notified only on the transition into Delivering, so a repeated begin
            // event for the same job sends nothing.
            if (job.Status != DeliveryStatus.Delivering)
            {
                job.SafeSetStatus(DeliveryStatus.Delivering);
                OnDeliveryStatusChanged(job);
            }
        }

        /// <summary>
        /// Handles the worker's end event, removes the finished job, then either winds down for
        /// shutdown or dispatches the next job.
        /// </summary>
        private void OnEndDelivery(DeliveryJob job)
        {
            // remove the completed job - (optionally it is completed, and optionally it is error).
            lock (_jobQueue)
            {
                // MissingReport and Cancelled jobs stay in the queue, MissingReport for
                // CompleteDeliveryJobs and Cancelled for StartQueue or RetryJobs. Every other
                // ending removes the job, marks it Completed and deletes its staged files.
                if (job.Status != DeliveryStatus.MissingReport && job.Status != DeliveryStatus.Cancelled)
                {
                    _jobQueue.Remove(job);
                    job.SafeSetStatus(DeliveryStatus.Completed);
                    StagingAreaHelper.CleanupStagedFiles(job);
                }
            }

            // During shutdown no further job is dispatched; clients are told the result and the
            // tray window lets the shutdown held by OnSessionEnding continue.
            if (_sessionEnding)
            {
                OnDeliveryStatusChanged(job);
                OnProcessingQueueChanged();

                if (TrayWindow != null)
                {
                    TrayWindow.UnblockShutdown();
                }

                return;
            }

            // With report caching bypassed, the parsed RDL cache is flushed after each delivery so
            // the next job reparses its report definitions.
            if (ReportingDataProvider.Instance.BypassReportCache)
            {
                // flush the cache after a delivery
                RDLParser.FlushCache();
            }

            // Dispatching comes before the notifications, so the queue broadcast already shows the
            // next job as in progress.
            DispatchNextDeliveryJob();
            OnDeliveryStatusChanged(job);
            OnProcessingQueueChanged();
        }

        /// <summary>
        /// Handles the worker's error event: the job becomes Error and is removed if
        /// CanFailedJobBeRemoved allows it.
        /// </summary>
        private void OnDeliveryError(DeliveryJob job)
        {
            job.SafeSetStatus(DeliveryStatus.Error);
            // This broadcast runs before any removal, so clients see the failed job counted in
            // hasFailedJobs even if it is about to leave the queue.
            OnProcessingQueueChanged();

            // When removal is allowed, the job leaves the queue and its staged files are deleted;
            // otherwise it stays as Error and can be retried.
            if (CanFailedJobBeRemoved(job))
            {
                lock (_jobQueue)
                {
                    _jobQueue.Remove(job);
                    StagingAreaHelper.CleanupStagedFiles(job);
                }
            }
            
            // Staging is switched off and pending staged files cleared, so if this job is retried
            // DispatchNextDeliveryJob takes the full processing path, not the staged-files path.
            if (job.UsesStaging)
            {
                job.UsesStaging = false;
                job.DeferDelivery = false;
                StagingAreaHelper.CleanupStagedFiles(job);
                job.ClearPendingStagedFiles();
            }

            // The failure does not stop the queue; the next Waiting job is dispatched.
            DispatchNextDeliveryJob();
            OnDeliveryStatusChanged(job);
        }

        /// <summary>
        /// Sends the overall queue status to every ready client, passing the full job list only to
        /// queue-manager clients.
        /// </summary>
        private void OnProcessingQueueChanged()
        {
            // The status is worked out under the queue lock before the callback lock is taken, so
            // this method holds only one of the two at a time.
            bool hasFailedJobs;
            DeliveryServiceStatus currentStatus = GetCurrentStatus(out hasFailedJobs);

            lock (_callbackDictionary)
            {
                EventLogger.WriteInformationEntry("OnProcessingQueueChanged", "Starting - callback list is {0}", CallbackDictionaryStatus);
                if (_callbackDictionary.Count > 0)
                {
                    List<CallbackChannel> channelsForCleanup = new List<CallbackChannel>();
                    foreach (CallbackChannel callback in _callbackDictionary.Values)
                    {
                        try
                        {
                            if (callback.IsReady)
                            {
                                EventLogger.WriteInformationEntry("OnProcessingQueueChanged", "Calling OnProcessingQueueChanged method");
                                // Non-manager clients get null in place of the job list and only
                                // see the summary status.
                                callback.OnProcessingQueueChanged(currentStatus, hasFailedJobs, callback.IsQueueManager ? _jobQueue.Jobs : null);
                            }
                            else
                            {
                                if (callback.NeedsCleanup)
                                {
                                    channelsForCleanup.Add(callback);
                                }
                            }
                        }
                        catch (Exception callbackError)
                        {
                            HandleCallbackException("OnProcessingQueueChanged", callbackError, callback, channelsForCleanup);
                        }
                    }

                    MarkChannelsForCleanup(channelsForCleanup);
                }
                else
                {
                    EventLogger.WriteWarningEntry("OnProcessingQueueChanged", "Callback list is empty");
                }

                EventLogger.WriteInformationEntry("OnProcessingQueueChanged", "Finished");
            }
        }

        /// <summary>
        /// Sends the current queue status to one newly registered client. RegisterClient calls it
        /// while already holding the callback lock, which is allowed because C# lock is re-entrant
        /// on the same thread.
        /// </summary>
        private void SynchroniseInitialQueueStatus(string clientAddress)
        {
            bool hasFailedJobs;
            DeliveryServiceStatus currentStatus = GetCurrentStatus(out hasFailedJobs);

            lock (_callbackDictionary)
            {
                EventLogger.WriteInformationEntry("SyncInitialQueueStatus", "Synchronising initial queue status for client at: {0}", clientAddress);

                CallbackChannel callback;
                // The address may be missing if the entry was removed between registration and
                // this call; that case is only logged.
                if (_callbackDictionary.TryGetValue(clientAddress, out callback))
                {
                    // A list of one is used so the shared exception handler and cleanup method can
                    // be reused for a single channel.
                    List<CallbackChannel> oneItemCleanUpList = new List<CallbackChannel>(1);
                    try
                    {
                        if (callback.IsReady)
                        {
                            callback.OnProcessingQueueChanged(currentStatus, hasFailedJobs, callback.IsQueueManager ? _jobQueue.Jobs : null);
                        }
                        else
                        {
                            if (callback.NeedsCleanup)
                            {
                                oneItemCleanUpList.Add(callback);
                            }
                        }
                    }
                    catch (Exception callbackError)
                    {
                        HandleCallbackException("SyncInitialQueueStatus", callbackError, callback, oneItemCleanUpList);
                    }

                    MarkChannelsForCleanup(oneItemCleanUpList);
                }
                else
                {
                    EventLogger.WriteWarningEntry("SyncInitialQueueStatus", "Client at address '{0}' was not found.", clientAddress);
                }

                EventLogger.WriteInformationEntry("SyncInitialQueueStatus", "Finished");
            }

        }


        /// <summary>
        /// Called by the 'OutputDistributorJob' class - this routine is external to the service
        /// and is implemented on Distribution ViewModel
        /// </summary>
        private void OnExecutePostProcessCommand(object sender, PostProcessEventArgs e)
        {
            // Tries queue-manager clients one after another until one reports that it ran the
            // post-processing command; other clients are never asked.
            lock (_callbackDictionary)
            {
                EventLogger.WriteInformationEntry("PostProcessingCommandCallBack", "Starting - callback list is {0}", CallbackDictionaryStatus);

                if (_callbackDictionary.Count > 0)
                {
                    bool processed = false;

                    // created a second list here in case a callback channel becomes faulted or closed during this interation,
                    // which would otherwise modify the _callbackDictionary and cause an 'InvalidOperationException : Collection was modified during the iteration'
                    List<CallbackChannel> channelsForCleanup = new List<CallbackChannel>();
                    foreach (CallbackChannel callback in _callbackDictionary.Values)
                    {
                        // Channels that are not ready are skipped without being considered for
                        // cleanup here.
                        if (callback.IsQueueManager)
                        {
                            try
                            {
                                if (callback.IsReady)
                                {
                                    EventLogger.WriteInformationEntry("PostProcessingCommandCallBack", "Calling OnExecutePostProcessingCommand()");
                                    // A false result moves on to the next queue manager. If every
                                    // one returns false, or none is ready, the warning below is
                                    // logged and the command is not run.
                                    if (callback.ExecutePostProcessingCommand(e.CommandInfo))
                                    {
                                        // successfully called the callback back - stop looping...
                                        processed = true;
                                        break;
                                    }

                                    // A channel that declined the command and needs cleanup is
                                    // dropped after the loop.
                                    if (callback.NeedsCleanup)
                                    {
                                        channelsForCleanup.Add(callback);
                                    }
                                }
                            }
                            catch (Exception callbackError)
                            {
                                HandleCallbackException("PostProcessingCommandCallBack", callbackError, callback, channelsForCleanup);
                            }
                        }
                    }

                    if (!processed)
                    {
                        EventLogger.WriteWarningEntry("PostProcessingCommandCallBack", "Callback not processed");
                    }

                    MarkChannelsForCleanup(channelsForCleanup);
                }
                else
                {
                    EventLogger.WriteWarningEntry("PostProcessingCommandCallBack", "Callback list is empty");
                }

                EventLogger.WriteInformationEntry("PostProcessingCommandCallBack", "Finished");
            }
        }

        /// <summary>
        /// Passes the staging command by reference to queue-manager clients in turn, so changes one
        /// client makes to commandInfo are visible to the next and to the caller; the loop stops at
        /// the first result marked Successful.
        /// </summary>
        private void OnExecuteStagingAreaCommand(ref StagingAreaCommandInfo commandInfo)
        {
            lock (_callbackDictionary)
            {
                EventLogger.WriteInformationEntry("StagingAreaCommandCallBack", "Starting - callback list is {0}", CallbackDictionaryStatus);

                if (_callbackDictionary.Count > 0)
                {
                    // created a second list here in case a callback channel becomes faulted or closed during this interation,
                    // which would otherwise modify the _callbackDictionary and cause an 'InvalidOperationException : Collection was modified during the iteration'
                    List<CallbackChannel> channelsForCleanup = new List<CallbackChannel>();
                    foreach (CallbackChannel callback in _callbackDictionary.Values)
                    {
                        if (callback.IsQueueManager)
                        {
                            try
                            {
                                if (callback.IsReady)
                                {
                                    EventLogger.WriteInformationEntry("StagingAreaCommandCallBack", "Calling OnExecutePostProcessingCommand()");
                                    // If no client sets Successful, the caller gets commandInfo as
                                    // changed by the last client that was tried.
                                    callback.ExecuteStagingAreaCommand(ref commandInfo);
                                    if (commandInfo.Successful)
                                    {
                                        // successfully called the callback back - stop looping...
                                        break;
                                    }
                                }
                                else
                                {
                                    // remove it but don't notify - this may happen if a client has recently called unregister
                                    if (callback.NeedsCleanup)
                                    {
                                        channelsForCleanup.Add(callback);
                                    }
                                }
                            }
                            catch (Exception callbackError)
                            {
                                HandleCallbackException("StagingAreaCommandCallBack", callbackError, callback, channelsForCleanup);
                            }
                        }
                    }

                    MarkChannelsForCleanup(channelsForCleanup);
                }
                else
                {
                    EventLogger.WriteWarningEntry("StagingAreaCommandCallBack", "Callback list is empty");
                }

                EventLogger.WriteInformationEntry("StagingAreaCommandCallBack", "Finished");
            }
        }

        /// <summary>
        /// Answers a client's keep-alive request on its own channel. Queue-manager channels also
        /// get the extra KeepAlive call.
        /// </summary>
        private void OnKeepAliveRequested(string clientBaseAddress)
        {
            lock (_callbackDictionary)
            {
                List<CallbackChannel> oneItemCleanUpList = new List<CallbackChannel>(1);

                CallbackChannel callback;
                // An unknown address is only logged; a client is not registered by sending a
                // keep-alive.
                if (_callbackDictionary.TryGetValue(clientBaseAddress, out callback))
                {
                    try
                    {
                        if (callback.IsReady)
                        {
                            callback.OnKeepAlive();
                            if (callback.IsQueueManager)
                            {
                                callback.KeepAlive();
                            }
                        }
                        else
                        {
                            // remove it but don't notify - this may happen if a client has recently called unregister
                            if (callback.NeedsCleanup)
                            {
                                oneItemCleanUpList.Add(callback);
                            }
                        }
                    }
                    catch (Exception callbackError)
                    {
                        HandleCallbackException("KeepAliveCallBack", callbackError, callback, oneItemCleanUpList);
                    }

                    // now safe to cleanup the callback list
                    MarkChannelsForCleanup(oneItemCleanUpList);
                }
                else
                {
                    EventLogger.WriteWarningEntry("KeepAliveCallBack", "Callback channel not found for client address: {0}.", clientBaseAddress);
                }
            }

        }

        /// <summary>
        /// Logs every callback failure, but only aborted or faulted communication objects are
        /// treated as dead and added to the cleanup list; other exceptions leave the channel
        /// registered so it is tried again next time.
        /// </summary>
        private void HandleCallbackException(string eventCategory, Exception callbackException, CallbackChannel callback, List<CallbackChannel> channelsForCleanup)
        {
            EventLogger.WriteErrorEntry(eventCategory, "Calling callback method: {0}\r\n{1}", callbackException.Message, callbackException.StackTrace);

            if (callbackException is CommunicationObjectAbortedException || callbackException is CommunicationObjectFaultedException)
            {
                // it's a permanent faulted state
                channelsForCleanup.Add(callback);
            }
        }

        /// <summary>
        /// Counts Error and MissingReport jobs under the queue lock. A paused queue reports Stopped
        /// whatever it holds. A started queue reports InProgress while any job falls outside those
        /// two statuses, otherwise Completed. For example, 3 jobs with 1 Error and 1 MissingReport
        /// give 3 &gt; 2, so InProgress; 2 jobs both Error give Completed with hasFailedJobs true;
        /// an empty started queue gives Completed.
        /// </summary>
        private DeliveryServiceStatus GetCurrentStatus(out bool hasFailedJobs)
        {
            lock (_jobQueue)
            {
                int failedJobCount = 0;
                int missingReportJobCount = 0;
                foreach (DeliveryJob job in _jobQueue)
                {
                    if (job.Status == DeliveryStatus.Error)
                    {
                        failedJobCount++;
                    }
                    else if (job.Status == DeliveryStatus.MissingReport)
                    {
                        missingReportJobCount++;
                    }
                }

                // hasFailedJobs counts Error jobs only; MissingReport jobs do not set it.
                hasFailedJobs = failedJobCount > 0;

                if (!_started)
                {
                    return DeliveryServiceStatus.Stopped;
                }

                if (_jobQueue.Count > (failedJobCount + missingReportJobCount))
                {
                    return DeliveryServiceStatus.InProgress;
                }

                return DeliveryServiceStatus.Completed;
            }
        }

        /// <summary>
        /// Stops dispatch when Windows is logging off or shutting down, and cancels the session end
        /// while a job is still being processed.
        /// </summary>
        private void OnSessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            // this event is raised during the shut down of Windows (all users) - stop the service from picking any new
            // jobs (it is secondary to this that all apps/services shutdown automatically anyway)
            _sessionEnding = true;
            // Set directly, not through Started, so the persisted flag keeps its old value and a
            // queue that was running starts again the next time the service is built.
            _started = false;

            // Cancelling the event asks Windows not to end the session; OnEndDelivery later
            // unblocks the tray window once the running job ends.
            if (_backgroundThread.IsProcessingJob)
            {
                // there is a job in progress - prevent the system from shutting down
                e.Cancel = true;
                
                // The tray window, if one was assigned, shows the localised blocking message.
                if (TrayWindow != null)
                {
                    TrayWindow.BlockShutdown(ReportingResourceHelper.GetResourceString("DeliveryService_Message_BlockingShutdown"));
                }
            }
        }

        #endregion

        #region IDeliveryService implementation

        /// <summary>
        /// Decodes the scheme and queues a job only if at least one instruction is a
        /// ReportInstruction; otherwise the request is dropped with no notification and no error.
        /// </summary>
        public void AddJob(OutputScheme scheme, Context context, ReadOnlyCollection<BaseInstruction> instructions, Guid textActivePreviewSessionId, ClientEnvironment clientEnvironment)
        {
            EventLogger.WriteInformationEntry("Command","Adding scheme: {0}", scheme.Name);

            // Decoding happens before the instruction check, so a scheme that is then rejected has
            // still been loaded from the database.
            DecodeScheme(scheme);

            // if the list does not contain at least one report instruction - don't bother adding
            bool hasReportInstructions = false;
            foreach (BaseInstruction instruction in instructions)
            {
                if (instruction is ReportInstruction)
                {
                    hasReportInstructions = true;
                    break;
                }
            }

            if (hasReportInstructions)
            {
                // New jobs are queued at the end, so they are dispatched after any earlier Waiting
                // jobs.
                DeliveryJob job = new DeliveryJob(scheme, context, instructions, textActivePreviewSessionId, clientEnvironment);

                lock (_jobQueue)
                {
                    _jobQueue.Add(job);
                }

                // Dispatch may not start this job if another is running or the queue is paused;
                // the broadcast reports the new queue either way.
                DispatchNextDeliveryJob();
                OnProcessingQueueChanged();
            }
        }

        public List<DeliveryJob> GetDeliveryJobList()
        {
            // this is the main point of failure if the code plex assemblies are not the same version - 
            // exception will be along the lines of:
            // 'The call failed with the following message: An unexpected error occurred processing the request. Object reference not set to an instance of an object.'
            
            EventLogger.WriteInformationEntry("Command","GetDeliveryJobList: job count = {0}", _jobQueue.Count);
            // Returns the queue's Jobs list, which serialises the jobs back to the client.
            return _jobQueue.Jobs;
        }

        /// <summary>
        /// Resets Error and Cancelled jobs to Waiting, decoding their schemes again first; jobs in
        /// any other status are logged and left alone.
        /// </summary>
        public void RetryJobs(List<Guid> jobIds)
        {
            bool changed = false, notFound = false;;
            foreach(Guid jobId in jobIds)
            {
                DeliveryJob job = GetJob(jobId);
                if (job != null)
                {
                    EventLogger.WriteInformationEntry("Command", "Retry job {0}", job.Scheme.Name);
                    if (job.Status == DeliveryStatus.Error || job.Status == DeliveryStatus.Cancelled)
                    {
                        DecodeScheme(job.Scheme);

                        // The previous error text and deferred-delivery flag are cleared so the
                        // retried job starts clean.
                        job.ErrorMessage = null;
                        job.DeferDelivery = false;
                        job.SafeSetStatus(DeliveryStatus.Waiting);
                        OnDeliveryStatusChanged(job);

                        changed = true;
                    }
                }
                else
                {
                    notFound = true;
                }
            }


            // Dispatch happens only if something changed and the queue is running; a paused queue
            // keeps the retried jobs Waiting until StartQueue.
            if (_started && changed)
            {
                DispatchNextDeliveryJob();
            }

            // A queue-wide broadcast is sent only when some id was not found; found jobs are
            // reported one by one through OnDeliveryStatusChanged above.
            if (notFound)
            {
                OnProcessingQueueChanged();
            }
        }

        /// <summary>
        /// Puts MissingReport jobs back to Waiting at the end of the queue; ids in other statuses
        /// are ignored and unknown ids only cause a broadcast.
        /// </summary>
        public void CompleteDeliveryJobs(List<Guid> jobIds)
        {
            bool completed = false;
            bool notFound = false;

            foreach (Guid jobId in jobIds)
            {
                DeliveryJob job = GetJob(jobId);
                if (job != null)
                {
                    EventLogger.WriteInformationEntry("Command", "Complete job {0} delivery", job.Scheme.Name);
                    if (job.Status == DeliveryStatus.MissingReport)
                    {
                        // always move this to the end of the queue, for logging purposes, etc
                        lock (_jobQueue)
                        {
                            // Removing and adding again inside one lock moves the job to the end,
                            // so jobs that were already Waiting are dispatched first.
                            _jobQueue.Remove(job);
                            job.SafeSetStatus(DeliveryStatus.MissingReport, DeliveryStatus.Waiting);
                            _jobQueue.Add(job);
                        }

                        completed = true;
                        // Set on success too, so any completed job always leads to a queue
                        // broadcast below.
                        notFound = true;
                    }
                }
                else
                {
                    notFound = true;
                }
            }


            if (_started && completed)
            {
                DispatchNextDeliveryJob();
            }

            if (notFound)
            {
                OnProcessingQueueChanged();
            }
        }

        /// <summary>
        /// Cancels and removes each found job unless it is Delivering, deleting its staged files;
        /// jobs being delivered stay and are skipped.
        /// </summary>
        public void DeleteJobs(List<Guid> jobIds)
        {
            bool notFound = false;
            foreach(Guid jobId in jobIds)
            {
                DeliveryJob job = GetJob(jobId);
                if (job != null)
                {
                    EventLogger.WriteInformationEntry("Command","Delete job {0}", job.Scheme.Name);
                    if (job.Status != DeliveryStatus.Delivering)
                    {
                        // The Cancelled status is broadcast before removal so clients can update
                        // that job before the queue change is sent.
                        job.SafeSetStatus(DeliveryStatus.Cancelled);
                        OnDeliveryStatusChanged(job);

                        lock (_jobQueue)
                        {
                            _jobQueue.Remove(job);
                            StagingAreaHelper.CleanupStagedFiles(job);
                        }

                        // Set after each deletion, so any deletion also leads to the queue
                        // broadcast below.
                        notFound = true;
                    }
                }
                else
                {
                    notFound = true;
                }
            }


            if (notFound)
            {
                OnProcessingQueueChanged();
            }
        }

        /// <summary>
        /// Puts Cancelled jobs back to Waiting, persists the started flag and dispatches. Clients
        /// are told the current status even when the queue was already running or the session is
        /// ending and nothing changed.
        /// </summary>
        public void StartQueue()
        {
            EventLogger.WriteInformationEntry("Command","Start queue");

            if (!_started && !_sessionEnding)
            {
                lock (_jobQueue)
                {
                    foreach (DeliveryJob job in _jobQueue)
                    {
                        // Called with Cancelled and Waiting for every job, so cancelled jobs, such
                        // as one cancelled by PauseQueue, can be picked up again.
                        job.SafeSetStatus(DeliveryStatus.Cancelled, DeliveryStatus.Waiting);
                    }
                }

                Started = true;

                DispatchNextDeliveryJob();
            }

            OnProcessingQueueChanged();
        }

        /// <summary>
        /// Persists the paused state and asks the worker to cancel its current job; because
        /// OnEndDelivery keeps Cancelled jobs, that job stays queued for StartQueue to resume.
        /// </summary>
        public void PauseQueue()
        {
            EventLogger.WriteInformationEntry("Command","Pause queue");

            if (_started)
            {
                Started = false;
                _backgroundThread.RequestCancelCurrentJob();
            }

            OnProcessingQueueChanged();
        }

        /// <summary>
        /// Returns the in-memory flag, which after a session end can differ from the persisted one.
        /// </summary>
        public bool IsQueueStarted()
        {
            EventLogger.WriteInformationEntry("Command","Check queue status, started = {0}", _started.ToString());
            return _started;
        }

        /// <summary>
        /// Stores the calling client's callback channel under its base address, replacing any
        /// earlier channel there, and sends it the current queue status straight away.
        /// </summary>
        public void RegisterClient(string clientBaseAddress, bool isQueueManager)
        {
            lock (_callbackDictionary)
            {
                CallbackChannel existingChannel;
                // If the address is already registered, the old channel goes to the cleanup set;
                // its dictionary entry is then overwritten below.
                if (_callbackDictionary.TryGetValue(clientBaseAddress, out existingChannel))
                {
                    // this may happen if a client has restarted (after crashing) without
                    // calling unregister first - it means thet their original callback
                    // channel is dead, but still exists in our callback dictionary, 
                    // so we need to remove it and add this new channel.
                    MarkForCleanup(existingChannel);
                }

                // registering adds the callback to the list
                IDeliveryServiceCallback callback = OperationContext.Current.GetCallbackChannel<IDeliveryServiceCallback>();
                // OperationContext.Current is only set during a WCF operation, so this method has
                // to run as a service call to get the callback channel.
                _callbackDictionary[clientBaseAddress] = new CallbackChannel(clientBaseAddress, callback, isQueueManager);

                // Called while still holding the callback lock, so no broadcast can reach the new
                // client before its initial status.
                SynchroniseInitialQueueStatus(clientBaseAddress);
            }
        }

        /// <summary>
        /// Sends the client's channel to the cleanup set and removes its entry; an unknown address
        /// is a no-op because Dictionary.Remove returns false.
        /// </summary>
        public void UnregisterClient(string clientBaseAddress)
        {
            lock (_callbackDictionary)
            {
                CallbackChannel callbackChannel;
                if (_callbackDictionary.TryGetValue(clientBaseAddress, out callbackChannel))
                {
                    MarkForCleanup(callbackChannel);
                }

                _callbackDictionary.Remove(clientBaseAddress);
            }
        }

        public void KeepAlive(string clientBaseAddress)
        {
            OnKeepAliveRequested(clientBaseAddress);
        }

        #endregion

        #region cleanup functions

        /// <summary>
        /// Removes each channel from the callback dictionary by its address and sends it to the
        /// cleanup set. It takes no lock itself; every caller shown calls it while holding the
        /// callback lock.
        /// </summary>
        private void MarkChannelsForCleanup(List<CallbackChannel> channelsForCleanup)
        {
            foreach (CallbackChannel channel in channelsForCleanup)
            {
                _callbackDictionary.Remove(channel.ClientBaseAddress);
                MarkForCleanup(channel);
            }
        }


        private void MarkForCleanup(CallbackChannel callbackChannel)
        {
            // A channel whose own state and queue-manager state are both Closed has nothing left
            // to release, so it is not tracked.
            if (callbackChannel.State == CommunicationState.Closed && callbackChannel.QueueManagerState == CommunicationState.Closed)
            {
                // skip if it's already 'fully cleaned-up' or has no active session
                return;
            }

            lock (_cleanupDictionary)
            {
                // Each add resets the timer to fire once, 60 seconds after the most recent channel
                // was marked, not 60 seconds after the first.
                _cleanupDictionary.Add(callbackChannel.SessionId, callbackChannel);
                _cleanupTimer.Change(_cleanupTimeout, Timeout.Infinite);
            }

            // Channels that close on their own before the timer fires are removed early by
            // OnCallbackChannelClosed.
            callbackChannel.Closed += OnCallbackChannelClosed;
        }

        /// <summary>
        /// Drops a closed channel from the cleanup set and unsubscribes, so the handler runs at
        /// most once for it; once the set is empty the timer is disarmed.
        /// </summary>
        private void OnCallbackChannelClosed(object sender, EventArgs e)
        {
            lock (_cleanupDictionary)
            {
                CallbackChannel callbackChannel = sender as CallbackChannel;
                if (callbackChannel != null)
                {
                    _cleanupDictionary.Remove(callbackChannel.SessionId);
                    callbackChannel.Closed -= OnCallbackChannelClosed;
                }

                // Checked even when the sender is not a CallbackChannel, so an empty set always
                // stops the timer.
                if(_cleanupDictionary.Count == 0)
                {
                    _cleanupTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }


        /// <summary>
        /// One minute between the last channel being marked and the timer running Cleanup.
        /// </summary>
        private int _cleanupTimeout = 60000; // milliseconds
        /// <summary>
        /// Runs on a thread-pool thread when the timer fires: calls Cleanup on every channel still
        /// in the set, then empties it, all under the cleanup lock so no channel is added or
        /// removed meanwhile.
        /// </summary>
        private void Cleanup(object state)
        {
            lock (_cleanupDictionary)
            {
                foreach (CallbackChannel callbackChannel in _cleanupDictionary.Values)
                {
                    callbackChannel.Cleanup();
                }

                _cleanupDictionary.Clear();

            }
        }

        #endregion

    }
}
