using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Specifies the status of the delivery object.
    /// </summary>
    [Serializable]
    public enum DeliveryStatus
    {
        /// <summary>
        /// The delivery has not started yet. This is the test when the object has just been created.
        /// </summary>
        NotStarted,

        /// <summary>
        /// The delivery object is in mid process.
        /// </summary>
        InProgress,

        /// <summary>
        /// The delivery object is waiting for user interaction.
        /// </summary>
        Waiting,

        /// <summary>
        /// The delivery process had successfully completed.
        /// </summary>
        Completed,

        /// <summary>
        /// The delivery process was cancelled by the user.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The delivery process failed before completion.
        /// </summary>
        Failed,

        /// <summary>
        /// This is the pending stage for delivery tasks that are expected to complete their processing of a report
        /// at some point in the future, the most obvious example being print delivery tasks.
        /// </summary>
        FinalDeliveryPending,

        // The states of a job in the delivery service's queue (part 097), which tells them apart
        // from the ones above: a job being delivered cannot be deleted, a job with an error can be
        // retried, a job waiting for a report is completed by the user, and a job left in progress
        // by a previous run is pending again when the queue is reloaded.

        /// <summary>The job's output is being delivered to its targets.</summary>
        Delivering,

        /// <summary>The job stopped with an error; it can be retried.</summary>
        Error,

        /// <summary>The job waits for a report that is missing.</summary>
        MissingReport,

        /// <summary>The job was reloaded from the saved queue and waits to run again.</summary>
        Pending,

        /// <summary>The job's queue is paused.</summary>
        Paused,

        /// <summary>The job's files wait in the staging area for delivery.</summary>
        Staged,

        /// <summary>The job is being cancelled.</summary>
        Cancelling,

        /// <summary>The job's reports are being processed.</summary>
        Processing
    }
}
