namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Represents the method that will handle a logging event event. 
    /// </summary>
    public delegate void InstrumentationLogEventHandler(object sender, InstrumentationLogEventArgs e);
}
