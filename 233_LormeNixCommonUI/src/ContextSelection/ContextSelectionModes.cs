namespace LormeNix.Common.UI.ContextSelection
{
    /// <summary>
    /// What the multi-context selection is made for: the common selection, copying a structure or
    /// an order transaction into an existing one, the selection of the suite dialogs, or the
    /// secondary context of a report (limited to the contexts given).
    /// </summary>
    public enum ContextSelectionBehaviour
    {
        Common,
        CopyOTToExistingProject,
        CopyStructureToExistingOT,
        SuiteDialogService,
        ReportingSecondaryContext,
        AllowLocalSearch,
        CopyStructure,
        CopyTransaction,
        FullModel,
        SelectAContext,
        // Read by the Management report data provider (part 044), appended.
        RestrictedToSecondaryContextPart,
        PrimarySelection
    }

    /// <summary>
    /// Whether the contexts offered come from a saved filter or a saved search.
    /// </summary>
    public enum ContextSelectionSearchMode
    {
        Filter,
        Search,
    }
}
