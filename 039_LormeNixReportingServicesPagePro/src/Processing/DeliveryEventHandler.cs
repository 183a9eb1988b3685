namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Represents the method that will handle a delivery event.
    /// </summary>
    public delegate void DeliveryEventHandler(object sender, DeliveryEventArgs e);
}
