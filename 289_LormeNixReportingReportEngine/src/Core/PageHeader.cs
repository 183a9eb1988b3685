/*
 * Handler signatures for page-completed and page-updated events, each taking a sender and event
 * arguments.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public delegate void PageCompletedHandler(object sender, PageCompleteEventArgs e);

    public delegate void PageUpdatedHandler(object sender, PageUpdatedEventArgs e);
}
