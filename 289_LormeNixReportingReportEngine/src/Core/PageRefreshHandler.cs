/*
 * Handler signature for page refresh events, taking a sender and arguments.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public delegate void PageRefreshHandler(object sender, PageRefreshEventArgs e);
}
