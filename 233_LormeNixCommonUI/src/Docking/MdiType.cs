namespace LormeNix.Common.UI.Docking
{
    /// <summary>
    /// How a docking shell shows its documents: as standard (floating) windows or as tabs.
    /// </summary>
    public enum MdiType
    {
        Standard,
        Tabbed,
    }
}
