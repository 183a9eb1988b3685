/*
 * Lists an update check's outcomes: up to date, update available, or error.
 */
namespace LormeNix.Common.UI.UpdateChecker
{
    public enum UpdateCheckStatus
    {
        UpToDate = 0,
        UpdateAvailable = 1,
        Error = 2
    }
}
