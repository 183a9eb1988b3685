using LormeNix.Reporting.Services.PrintingService;
using LormeNix.Reporting.Services.PageProcessingService.Processing.Utils;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Provides the definition for a type that knows how to delivery output such as images, pdf, or fax.
    /// </summary>
    /// <remarks>
    /// The Delivery name could be confusing, but thinking about it, we are basically delivering a packet of output to the client
    /// (email or print) its just that by the time we get to the satellite, it has been sub-divided into smaller self-contained packets.
    /// 
    /// A letter may exist in an email whilst being about to be printed. In this case a key document ("letter") has been constructed which
    /// may subdivide the information to be used as subsequent DeliveryDefinitions.
    /// </remarks>
    public interface IDeliveryProcessor
    {
        #region Events
        /// <summary>
        /// Occurs as each envelope delivery is processed.
        /// </summary>
        event DeliveryEventHandler DeliveryStarted;

        event DeliveryEventHandler DeliveryFinished;

        /// <summary>
        /// Occurs as each processing step is started.
        /// </summary>
        event ProcessingCommandEventHandler ProcessingCommandStarted;

        event ProcessingCommandEventHandler ProcessingCommandFinished;

        event ReportDeliveryEventHandler ReportStarted;

        event ReportDeliveryEventHandler ReportFinished;

        event PageDeliveryEventHandler PageComplete;

        event PageDeliveryEventHandler PageUpdated;

        event PageImportedDeliveryEventHandler PageImported;

        /// <summary>
        /// Occurs once all the envelopes of a given delivery definition having been processed, but before out putting is complete.
        /// </summary>
        event PostProcessDeliveryEventHandler PostProcessCommand;

        /// <summary>
        /// Occurs when there is an entry in the Instrumentation log.
        /// </summary>
        event InstrumentationLogEventHandler InstrumentationLog;

        event ErrorLogEventHandler ErrorLog;

        /// <summary>
        /// Raised when additional attachments are generated during delivery.
        /// </summary>
        event AdditionalAttachmentsDeliveryEventHandler AdditionalAttachments;
        #endregion

        #region Methods

        /// <summary>
        /// Begins a delivery of the page preview.
        /// </summary>
        void DeliverPreview();

        /// <summary>
        /// Called when the outside application wants to send cancel the delivery of the deliverable.
        /// </summary>
        void RequestCancellation();
        #endregion
    }
}
