namespace LormeNix.PlugIn.PanelUtils
{
    /// <summary>
    /// How a board lies in a panel export (a board's PartOrientation): flat (0, the default) or
    /// on edge (1), as parts 015 and 103 read and write it.
    /// </summary>
    public enum Orientation
    {
        OnFlat,
        OnEdge
    }
}
