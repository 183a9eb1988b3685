/*
 * Names the three selection levels that MultiWallProperties.SelectionType can hold; Minimum is
 * zero and is the default.
 */
namespace LormeNix.PlugIn.Settings
{
    public enum SelectionType
    {
        Minimum,
        Standard,
        Custom
    }
}
