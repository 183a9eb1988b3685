using System;
using System.Threading;
using System.Windows.Threading;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.DeliveryService
{
    /// <summary>
    /// Wraps a thread for processing delivery jobs.
    /// Application shutdown events do not bypass thread affinity triggering teardown exceptions.
    /// We use the thread's dispatcher to request shutdown rather than application
    /// Application is created on main UI thread OnStartup event susbcribed by QueueService
    /// Application.Exit is subscribed to by the worker thread DeliveryWorkerThread
    /// </summary>
    public class DeliveryWorkerThread
    {
        #region Delegates

        /// <summary>
        /// The begin delivery event handler.
        /// </summary>
        public event DeliveryServiceEventHandler BeginDelivery;

        /// <summary>
        /// The end delivery event handler.
        /// </summary>
        public event DeliveryServiceEventHandler EndDelivery;

        /// <summary>
        /// The error delivery event handler.
        /// </summary>
        public event DeliveryServiceEventHandler DeliveryError;

        /// <summary>
        /// The post process command event handler.
        /// </summary>
        public event PostProcessDeliveryEventHandler PostProcessCommand;

        #endregion // Delegates

        /// <summary>
        /// The thread runs a WPF dispatcher loop; every job callback below executes on it, one at a
        /// time, in the order queued.
        /// </summary>
        private readonly Thread _processingThread;
        /// <summary>
        /// The session ID.
        /// </summary>
        private static Guid _sessionId;
        private Dispatcher _backgroundThreadDispatcher;
        private DeliveryProcessor _executingJob;
        private bool _isStarted;
        private bool _isExitHandlerRegistered;

        /// <summary>
        /// Gets a value indicating whether is executing a job.
        /// </summary>
        public bool IsProcessingJob => _executingJob != null;

        /// <summary>
        /// Gets the current job
        /// </summary>
        public DeliveryJob CurrentJob => _executingJob?.Job;

        /// <summary>
        /// Initializes static members of the <see cref="DeliveryWorkerThread"/> class.
        /// </summary>
        static DeliveryWorkerThread()
        {
            // One session ID is shared by every worker instance in the process and passed to each
            // DeliveryProcessor.
            _sessionId = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeliveryWorkerThread"/> class.
        /// </summary>
        public DeliveryWorkerThread()
        {
            _isStarted = false;
            _isExitHandlerRegistered = false;

            // Registration succeeds only on the thread that owns Application.Current, so it is
            // retried on every later enqueue until it succeeds once.
            EnsureExitHandlerRegistered();

            // Create background thread which will run message loop queueing up and processing delivery jobs
            _processingThread = new Thread(StartBackgroundThread);
            _processingThread.Name = "ReportingDeliveryServiceThread";
            _processingThread.SetApartmentState(ApartmentState.STA);

            // Thread started, now BLOCK until dispatcher started so we can write to it
            _processingThread.Start();

            // Block until thread started
            while (_isStarted == false)
            {
                // The constructor returns only once the worker has published its dispatcher, so
                // the public methods never see a null dispatcher after construction. If the thread
                // fails before setting the flag, this loop never ends.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Processes a job.
        /// </summary>
        /// <param name="job">
        /// The job.
        /// </param>
        /// <returns>
        /// The process delivery job.
        /// </returns>
        public bool ProcessDeliveryJob(DeliveryJob job)
        {
            // Returns false, without queueing, once the dispatcher has begun shutting down; the
            // caller must then handle the job itself.
            if (_isStarted && (_backgroundThreadDispatcher.HasShutdownStarted == false))
            {
                EnsureExitHandlerRegistered();

                // Queued asynchronously, so true means only that the job was queued, not that it
                // was delivered.
                _backgroundThreadDispatcher.BeginInvoke(new Action<DeliveryJob>(OnDeliverJob), job);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Deliver resources saved in the preview cache. No DeliveryJob is supplied, since most of the required information
        /// is obtained from the Preview Artefacts.
        ///.
        /// </summary>
        /// <param name="dummyJob">
        /// The dummy job.
        /// </param>
        /// <returns>
        /// The deliver preview artefacts.
        /// </returns>
        public bool DeliverPreviewArtefacts(DeliveryJob dummyJob)
        {
            if (_isStarted && (_backgroundThreadDispatcher.HasShutdownStarted == false))
            {
                EnsureExitHandlerRegistered();

                _backgroundThreadDispatcher.BeginInvoke(new Action<DeliveryJob>(RedeliverPreviewArtefacts), dummyJob);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The deliver staged files.
        /// </summary>
        /// <param name="stagedJob">
        /// The staged job.
        /// </param>
        /// <returns>
        /// The deliver staged files.
        /// </returns>
        public bool DeliverStagedFiles(DeliveryJob stagedJob)
        {
            if (_isStarted && (_backgroundThreadDispatcher.HasShutdownStarted == false))
            {
                EnsureExitHandlerRegistered();

                _backgroundThreadDispatcher.BeginInvoke(new Action<DeliveryJob>(OnDeliverStagedFiles), stagedJob);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets a flag to halt the job between pages.
        /// </summary>
        /// <returns>True if the flag was set, otherwise false.</returns>
        /// <remarks>This flag is reset at the start of a new job.</remarks>
        public bool RequestCancelCurrentJob()
        {
            // Read once into a local, because the worker thread can clear the field between the
            // null check and the call.
            DeliveryProcessor job = _executingJob;
            if (job == null)
            {
                return false;
            }

            // Only a flag is set, and the processor acts on it between pages; a job that has
            // already finished is unaffected.
            job.RequestCancellation();
            return true;
        }

        /// <summary>
        /// Allow teardown exceptions during shutdown.
        /// </summary>
        public void RequestShutdown()
        {
            // Does nothing if the dispatcher was never published. Jobs already queued at Normal
            // priority ahead of the shutdown request still run first.
            if (_backgroundThreadDispatcher != null)
            {
                _backgroundThreadDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Starts the background thread.
        /// </summary>
        private void StartBackgroundThread()
        {
            _backgroundThreadDispatcher = Dispatcher.CurrentDispatcher;
            // The dispatcher must be stored before the flag is set, because the constructor stops
            // waiting as soon as it sees the flag.
            _isStarted = true;

            Dispatcher.Run();
        }
        /// <summary>
        /// Application is created on main UI thread OnStartup event susbcribed by QueueService
        /// Application.Exit is subscribed to by the worker thread DeliveryWorkerThread
        /// </summary>
        private void EnsureExitHandlerRegistered()
        {
            if (!_isExitHandlerRegistered)
            {
                var currentApplication = System.Windows.Application.Current;
                // Exit can only be subscribed from the application's own thread; from any other
                // thread this is skipped silently and left for a later call.
                if (currentApplication != null && currentApplication.CheckAccess())
                {
                    _isExitHandlerRegistered = true;
                    {
                        currentApplication.Exit += OnApplicationExit;
                    }
                }
            }
        }

        /// <summary>
        /// Implements the job with a job item.
        /// </summary>
        /// <param name="job">
        /// The job.
        /// </param>
        private void OnDeliverJob(DeliveryJob job)
        {
            if (job != null)
            {
                // The error message and the keep-in-queue flag are cleared before each run, so a
                // retried job is not reported as failed because of a previous attempt.
                job.ErrorMessage = null;
                job.KeepInQueueOnFailure = false;

                if (this.BeginDelivery != null)
                {
                    this.BeginDelivery(job);
                }

                // _executingJob is set before any work starts, so IsProcessingJob and cancellation
                // see this job for the whole attempt.
                var processor = new DeliveryProcessor(_sessionId, job, false);
                _executingJob = processor;
                processor.PostProcessCommand += this.OnPostProcessCommand;
                var instrumentationLogger = new DeliveryInstrumentationLogger(processor);
                
                try
                {
                    // When BeginDelivery returns false, nothing is delivered, but FinishDelivery
                    // still runs. The job then counts as successful unless an error message was
                    // set.
                    if (processor.BeginDelivery())
                    {
                        var outputStreamsGroups = PageNumbering<OutputStream, OutputStreamGroup>.GroupOutputStreams(processor.ProcessInstructions(), job.Scheme.MergePrinterSettings, false);
                        
                        // File names are allocated over all groups before any output is delivered.
                        processor.AllocateFileNames(outputStreamsGroups);
                        processor.DeliverOutput(outputStreamsGroups);

                    }
                }
                catch (Exception e)
                {
                    HandleDeliveryException(job, e);
                }
                finally
                {
                    // Runs on success, on exception and on an early exit, so EndDelivery and
                    // DeliveryError fire exactly once per job and the processor is always ended.
                    FinishDelivery(job, processor, instrumentationLogger);
                }
            }
        }

        /// <summary>
        /// Re-deliver the cached preview artefacts.
        /// </summary>
        /// <param name="dummyJob">The dummy job.</param>
        private void RedeliverPreviewArtefacts(DeliveryJob dummyJob)
        {
            var processor = new DeliveryProcessor(_sessionId, dummyJob, false);
            _executingJob = processor;
            processor.PostProcessCommand += this.OnPostProcessCommand;
            var instrumentationLogger = new DeliveryInstrumentationLogger(processor);

            try
            {
                // Without cached preview streams nothing is delivered, yet EndDelivery is still
                // raised for the dummy job.
                if (DeliveryProcessor.HasPreviewArtefacts
                    && processor.BeginDelivery())
                {
                    using (InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.Delivery, "Delivery of preview artefacts"))
                    {
                        // Cached command lines are reset before redelivery, so the commands from a
                        // previous delivery of the same preview are not reused.
                        DeliveryProcessor.ResetCachedJobCommandLines();
                        processor.AllocateFileNames(DeliveryProcessor.CachedPreviewStreams);
                        processor.DeliverOutput(DeliveryProcessor.CachedPreviewStreams);
                    }
                }
            }
            catch (Exception e)
            {
                HandleDeliveryException(dummyJob, e);
            }
            finally
            {
                FinishDelivery(dummyJob, processor, instrumentationLogger);
            }
        }

        /// <summary>
        /// Re-deliver staged files in stage work folder.
        /// </summary>
        /// <param name="stagedJob">
        /// The staged job.
        /// </param>
        private void OnDeliverStagedFiles(DeliveryJob stagedJob)
        {
            stagedJob.ErrorMessage = null;
            var processor = new DeliveryProcessor(_sessionId, stagedJob, false);
            _executingJob = processor;
            processor.PostProcessCommand += this.OnPostProcessCommand;
            var instrumentationLogger = new DeliveryInstrumentationLogger(processor);

            try
            {
                // This overload is called with true for staged delivery, unlike the job and
                // preview paths.
                if (processor.BeginDelivery(true))
                {
                    using (InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.Delivery, "Delivery of staged files"))
                    {
                        processor.DeliverStagedFiles();
                    }
                }
            }
            catch (Exception e)
            {
                HandleDeliveryException(stagedJob, e);
            }
            finally
            {
                FinishDelivery(stagedJob, processor, instrumentationLogger);
            }
        }

        private static void HandleDeliveryException(DeliveryJob job, Exception ex)
        {
            // log to windows event viewer
            var sysException = new SystemException("Delivery exception:", ex);
            LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(sysException);

            // Trailing spaces and line breaks are trimmed, so the message shows on a single line.
            // For example, "Disk full\r\n" with an inner exception "Access denied" gives "Disk
            // full - Access denied".
            string errorMessage = ex.Message.TrimEnd(' ','\r','\n');

            if (InstrumentationManager.Instance.IsLogging)
            {
                // log - add exception to instrumentation
                var exceptionDescription = "Delivery exception:" + Environment.NewLine;
                if (ex.InnerException != null)
                {
                    exceptionDescription += errorMessage + Environment.NewLine + ex.InnerException.Message.TrimEnd(' ','\r','\n');
                }
                else
                {
                    exceptionDescription += errorMessage;
                }
                InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Delivery, exceptionDescription);
            }

            if (ex.InnerException != null)
            {
                errorMessage += " - " + ex.InnerException.Message.TrimEnd(' ','\r','\n');
            }

            // A non-empty message here is what makes FinishDelivery raise DeliveryError rather
            // than EndDelivery.
            job.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Called when processing is complete.
        /// </summary>
        /// <param name="job">
        /// The job.
        /// </param>
        /// <param name="deliveryProcessor">
        /// The delivery processor.
        /// </param>
        /// <param name="instrumentationLogger">
        /// The instrumentation logger.
        /// </param>
        private void FinishDelivery(DeliveryJob job, DeliveryProcessor deliveryProcessor, DeliveryInstrumentationLogger instrumentationLogger)
        {
            deliveryProcessor.EndDelivery();
            instrumentationLogger.Dispose();
            // Cleared before the end events are raised, so handlers already see IsProcessingJob as
            // false.
            _executingJob = null;

            // Success or failure is decided only by whether ErrorMessage is empty, not by whether
            // an exception was thrown.
            if (string.IsNullOrEmpty(job.ErrorMessage))
            {
                if (this.EndDelivery != null)
                {
                    this.EndDelivery(job);
                }
            }
            else
            {
                if (this.DeliveryError != null)
                {
                    this.DeliveryError(job);
                }
            }
        }

        /// <summary>
        /// The on post process command.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnPostProcessCommand(object sender, PostProcessEventArgs e)
        {
            PostProcessDeliveryEventHandler handler = PostProcessCommand;
            if (handler != null)
            {
                // The original sender, the processor, is passed on unchanged.
                handler(sender, e);
            }
        }

        /// <summary>
        /// Application is created on main UI thread OnStartup event susbcribed by QueueService
        /// Application.Exit is subscribed to by the worker thread DeliveryWorkerThread
        /// </summary>
        /// <param name="sender">Application</param>
        /// <param name="e">ExitEventArgs</param>
        private void OnApplicationExit(object sender, System.Windows.ExitEventArgs e)
        {
            // The shutdown check stops a second shutdown from being queued when RequestShutdown
            // has already run.
            if ((_backgroundThreadDispatcher != null) &&
                (_backgroundThreadDispatcher.HasShutdownStarted == false))
            {
                _backgroundThreadDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
        }
    }
}
