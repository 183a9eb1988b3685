/*
 * Which panel corner a cut sits at; None (zero) means none.
 */
namespace LormeNix.Production.Output.CDT.Enums
{
    public enum CDTPanelCutPosition
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 3,
        BottomRight = 4,

    }
}
