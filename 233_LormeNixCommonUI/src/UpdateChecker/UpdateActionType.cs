/*
 * Lists three update actions, from notifying only to downloading and applying.
 */
namespace LormeNix.Common.UI.UpdateChecker
{
    public enum UpdateActionType
    {
        NotifyOnly = 0,
        NotifyAndDownload = 1,
        NotifyDownloadAndApply = 2
    }
}
