/*
 * Declares handler delegates for grid and tree-list events (new values, row custom drawing, node
 * cell styles, node events, cell alignment, cell clicks) and a small glyph enum for radial menus.
 */
using LormeNix.DevEx.Structure.BarItems;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    public delegate void LormeNixDevExProcessNewValueEventHandler(object sender, LormeNixDevExProcessNewValueEventArgs e);

    public delegate void LormeNixDevExRowObjectCustomDrawEventHandler(object sender, LormeNixDevExRowObjectCustomDrawEventArgs e);

    public delegate void LormeNixDevExGetCustomNodeCellStyleEventHandler(object sender, LormenixDevExpressGetCustomNodeCellStyleEventArgs e);

    public delegate void LormeNixDevExNodeEventHandler(object sender, LormenixDevExpressNodeEventArgs e);

    public delegate void LormeNixDevExRowCellAlignmentEventHandler(object sender, LormeNixDevExRowCellAlignmentEventArgs e);

    /// <summary>
    /// Default is 0, so an unset RadialMenuGlyphType field reads as Default rather than Close.
    /// </summary>
    public enum RadialMenuGlyphType
    {
        Default,
        Close,
    }

    public delegate void LormeNixDevExRowCellClickEventHandler(object sender, LormeNixDevExpressRowCellClickEventArgs e);
}
