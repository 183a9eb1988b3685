/*
 * Lists three window layout choices: horizontal tiling, vertical tiling, or cascade.
 */
namespace LormeNix.Dashboard.UI.Docking
{
    public enum Arrangement
    {
        TileHorizontally,
        TileVertically,
        Cascade
    }
}
