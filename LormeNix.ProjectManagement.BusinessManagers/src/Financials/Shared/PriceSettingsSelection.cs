namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// Which price setting (a labor cost scheme, say) an item's pricing takes: none, the current
    /// one of its parent, or the one selected for it (the pricing screens of part 182 show the
    /// selected scheme itself in place of Selected; the resources name None and Current).
    /// </summary>
    public enum PriceSettingsSelection
    {
        None,
        Current,
        Selected
    }
}
