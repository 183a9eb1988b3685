namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// What the quick search window does with its results: open one (and close the dialog that
    /// called it), let the user select results to keep, or only show results selected before.
    /// </summary>
    public enum QuickSearchWindowMode
    {
        OpenSingleSearchResult,
        OpenSingleSearchResultAndCloseCallerDialog,
        SaveSelectedSearchResults,
        DisplaySelectedSearchResults,
    }
}
