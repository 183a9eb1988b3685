/*
 * Declares five event-handler delegate types, each receiving the raising object and its own
 * event-arguments type, for page, report, command, post-process and imported-page notifications.
 */
using System;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Every handler returns void, so subscribers send nothing back to the raiser through the
    /// delegate itself.
    /// </summary>
    public delegate void PageDeliveryEventHandler(Object sender, PageDeliveryEventArgs e);
    public delegate void ReportDeliveryEventHandler(Object sender, ReportDeliveryEventArgs e);
    public delegate void ProcessingCommandEventHandler(Object sender, ProcessingCommandEventArgs e);
    public delegate void PostProcessDeliveryEventHandler(Object sender, PostProcessEventArgs e);
    public delegate void PageImportedDeliveryEventHandler(Object sender, PageImportedDeliveryEventArgs e);
}
