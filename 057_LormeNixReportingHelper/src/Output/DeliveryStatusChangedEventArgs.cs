using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.Helper.Output
{
    /// <summary>
    /// Class to hold the status changed event args
    /// </summary>
    public class DeliveryStatusChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Delivery job
        /// </summary>
        public DeliveryJob DeliveryJob;
        
        /// <summary>
        /// Delivery status
        /// </summary>
        public DeliveryStatus DeliveryStatus;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deliveryJob"></param>
        /// <param name="status"></param>
        public DeliveryStatusChangedEventArgs(DeliveryJob deliveryJob, DeliveryStatus status)
        {
            // Both fields are public and writable, so a handler can replace the job or status
            // other handlers will see.
            DeliveryJob = deliveryJob;
            DeliveryStatus = status;
        }
    }
}
