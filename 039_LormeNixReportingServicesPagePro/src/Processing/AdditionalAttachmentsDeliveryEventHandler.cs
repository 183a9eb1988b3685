namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Represents the method that will handle a delivery event of with additional attachments being generated.
    /// </summary>
    public delegate void AdditionalAttachmentsDeliveryEventHandler(object sender, AdditionalAttachmentsDeliveryEventArgs e);
}
