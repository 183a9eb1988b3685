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
        FinalDeliveryPending
    }
}
