/*
 * Lists three update dialog choices: download, remind, or ignore.
 */
namespace LormeNix.Common.UI.UpdateChecker
{
    public enum UpdateDialogOption
    {
        Download = 0,
        Remind = 1,
        Ignore = 2
    }
}
