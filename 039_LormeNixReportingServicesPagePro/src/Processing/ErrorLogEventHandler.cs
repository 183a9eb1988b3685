namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Represents the method that will handle a logging an error message event. 
    /// </summary>
    public delegate void ErrorLogEventHandler(object sender, ErrorLogEventArgs e);
}
