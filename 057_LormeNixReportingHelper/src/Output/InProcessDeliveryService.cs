using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using Context = LormeNix.Reporting.BusinessEntities.OutputContext.Context;

namespace LormeNix.Reporting.Helper.Output
{
    /// <summary>
    /// Main Class for processing output delivery jobs within this process Used by the Reports Viewer Suite.
    /// </summary>
    public class InProcessDeliveryService
    {
        #region Fields

        DeliveryWorkerThread _deliveryThread;

        #endregion
        /// <summary>
        /// Raised whenever the status of a delivery job changes.
        /// </summary>
        public event EventHandler StatusChanged;
        /// <summary>
        /// Constructor.
        /// </summary>
        public InProcessDeliveryService()
        {
            // Clean up any left-over delivery artefacts.
            DeliveryHelper.CleanUpDeliveryFolders(DeliveryProcessor.BaseTempFolderPath);
        }

        /// <summary>
        /// Determines whether a delivery is currently in progress.
        /// </summary>
        public bool IsProcessingJob
        {
            get
            {
                // A null worker means none has been started yet or it was shut down, and in either
                // case no job is running.
                return (_deliveryThread != null && _deliveryThread.IsProcessingJob);
            }
        }

        /// <summary>
        /// Add a new delivery job to the process queue to deliver the specified.
        /// </summary>
        /// <param name="scheme">The output scheme to use for the job.</param>
        /// <param name="context">The report context to use for the job.</param>
        /// <param name="instructions">The collection of instructions to write out as artefacts.</param>
        /// <param name="textActivePreviewSessionId">The id of the session in which the print previews were produced in the text format.</param>
        /// <param name="seatId">The viewer seat identifier.</param>
        /// <returns>true if the job was put in the queue, false if the queue was already full</returns>
        public bool AddJob(OutputScheme scheme, Context context, ReadOnlyCollection<BaseInstruction> instructions, 
            Guid textActivePreviewSessionId, string seatId)
        {

            // Make sure we have a valid worker thread
            this.EnsureWorkerThreadRunning();

            // Only one job runs at a time. While the worker is busy the request is refused and
            // false is returned rather than queued.
            if (!_deliveryThread.IsProcessingJob)
            {
                // Generate the client environment description that will be used by Space Doctor to output in the correct font, etc.
                var clientEnvironment = OutputSchemeDeliveryHelper.CreateEnvironmentDescription(seatId);

                // Create and queue a new job to process
                var job = new DeliveryJob(scheme, context, instructions, textActivePreviewSessionId, clientEnvironment);

                // Starting is set before the hand-off so the job already has a status when the
                // worker raises BeginDelivery and moves it to Processing.
                job.SafeSetStatus(DeliveryStatus.InProgress);

                if (_deliveryThread.ProcessDeliveryJob(job))
                {
                    return true;
                }
            }

            // False covers both a busy worker and a worker that declined the job.
            return false;
        }

        /// <summary>
        /// Determine whether the cached preview artefacts can be used to perform a delivery.
        /// </summary>
        /// <param name="scheme">The output scheme to use for the job.</param>
        /// <param name="context">The report context to use for the job.</param>
        /// <param name="textActivePreviewSessionId">The id of the session in which the print previews were produced in the text format.</param>
        /// <param name="seatId">The viewer seat identifier.</param>
        /// <returns>true if the specified check is valid, false if otherwise.</returns>
        public bool CanDeliverPreviewArtefacts(OutputScheme scheme, Context context, Guid textActivePreviewSessionId, string seatId)
        {
            // The cached job is read once so that every comparison below checks the same instance.
            var previewJob = DeliveryProcessor.CachedPreviewJob;
            return (
                previewJob != null &&
                previewJob.Scheme.Equals(scheme) &&
                ReferenceEquals(previewJob.OutputContext, context) &&
                previewJob.TextActivePreviewSessionId == textActivePreviewSessionId &&
                previewJob.SubmitEnvironment.SeatId == seatId
            );
        }

        /// <summary>
        /// Add a delivery job to the queue to immediately re-deliver preview render artefacts
        /// </summary>
        /// <returns>true if the job was put in the queue, false if the queue was already full</returns>
        public bool DeliverPreviewArtefacts(OutputScheme scheme, Context context, Guid textActivePreviewSessionId, string seatId)
        {
            // Make sure we have a valid worker thread
            EnsureWorkerThreadRunning();

            // Both cached artefacts and an idle worker are required; otherwise false is returned
            // without creating a job.
            if (DeliveryProcessor.HasPreviewArtefacts && !_deliveryThread.IsProcessingJob)
            {
                // Generate the client environment description that will be used by Space Doctor to output in the correct font, etc.
                var clientEnvironment = OutputSchemeDeliveryHelper.CreateEnvironmentDescription(seatId);

                // Create and queue a new job to process (no instructions!)
                var job = new DeliveryJob(scheme, context, null, textActivePreviewSessionId, clientEnvironment);

                job.SafeSetStatus(DeliveryStatus.InProgress);

                if (_deliveryThread.DeliverPreviewArtefacts(job))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Request that any existing print preview artefacts are deleted.
        /// </summary>
        public void CleanupCachedPreviewArtefacts()
        {
            DeliveryProcessor.CleanupCachedPreviewJob();
        }

        /// <summary>
        /// Request to shut the process down.
        /// </summary>
        public void RequestShutdown()
        {
            // If there is an existing worker thread, request it terminates
            if (_deliveryThread != null)
            {
                _deliveryThread.RequestShutdown();
                // Clearing the field means the next AddJob or DeliverPreviewArtefacts creates a
                // fresh worker. The old worker keeps its subscriptions to this instance's
                // handlers.
                _deliveryThread = null;
            }
        }

        void EnsureWorkerThreadRunning()
        {
            if (_deliveryThread == null)
            {
                // There is no existing thread so create one and attach to its event handlers
                _deliveryThread = new DeliveryWorkerThread();

                // Handlers are attached only when the worker is created, so repeated calls never
                // subscribe twice.
                _deliveryThread.BeginDelivery += this.OnBeginDelivery;
                _deliveryThread.EndDelivery += this.OnEndDelivery;
                _deliveryThread.DeliveryError += this.OnDeliveryError;
                _deliveryThread.PostProcessCommand += this.OnPostProcessCommand;
            }
        }

        #region Event Handlers

        void OnBeginDelivery(DeliveryJob job)
        {
            // if the job is not already marked as processing
            if (job.Status != DeliveryStatus.Processing)
            {
                job.SafeSetStatus(DeliveryStatus.Processing);
                this.OnStatusChanged(new DeliveryStatusChangedEventArgs(job, job.Status));
            }
        }

        void OnEndDelivery(DeliveryJob job)
        {
            // if the job has not been marked as completed
            if (job.Status != DeliveryStatus.Completed)
            {
                // Any status other than Completed is replaced, including Error, so after a
                // delivery ends the job is either Completed or NotStarted.
                job.SafeSetStatus(DeliveryStatus.NotStarted);     // set the job back to it's default state.
            }

            this.OnStatusChanged(new DeliveryStatusChangedEventArgs(job, job.Status));
        }

        void OnDeliveryError(DeliveryJob job)
        {
            // The Error status is reported at once. A later EndDelivery for the same job resets it
            // to NotStarted.
            job.SafeSetStatus(DeliveryStatus.Error);
            this.OnStatusChanged(new DeliveryStatusChangedEventArgs(job, job.Status));
        }

        void OnPostProcessCommand(object sender, PostProcessEventArgs e)
        {
            // Run the post processing command and ignore any exceptions
            Exception exception;
            // Only a failed command is reported, and the exception is discarded. Listeners receive
            // PostProcessEventArgs here, not DeliveryStatusChangedEventArgs, so StatusChanged
            // handlers must not assume one argument type. Unlike OnStatusChanged, nothing is
            // logged when no one is listening.
            if (!OutputSchemeDeliveryHelper.TryRunPostProcessingCommand(e.CommandInfo, out exception) && StatusChanged != null)
            {
                // Raise the status changed event to notify anything hosting the delivery service logic that a failure has occurred
                StatusChanged(this, e);
            }
        }

        void OnStatusChanged(DeliveryStatusChangedEventArgs args)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null handler to invoke.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, args);
            }
            else
            {
                // The event is missed and the notification won't come through, if the viewer has lost a split somehow. 
                // In this scenario, if a delivery job is queued, the viewer can see a seat running but it doesn't process a run and the progress screen stays. 
                LormeNix.Foundation.Core.Logging.SuiteLogger.Instance.WriteInfo("Reports Viewer - Missed StatusChanged event in InProcessDeliveryService.");
            }
        }
        #endregion
    }
}
